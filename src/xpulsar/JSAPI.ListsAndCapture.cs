/*
 * Serves script-side API requests that read synced records, open list and lookup pages, scan
 * barcodes, and capture photos, files and signatures. It also reports sync state back to the
 * script. Each request handler takes the request, its argument dictionary and a callback, and
 * checks its inputs. It then answers through the callback with a typed Response or an
 * ErrorResponse. Handlers that show UI switch to the main thread through Hlp.MainThreadActionAsync
 * and often reply later from a closure, so the returned Task can complete before the callback
 * fires. syncProgress and syncFinished push events through CallJSHandler instead of answering a
 * request.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Linq;
using System.IO;
using Acr.UserDialogs;
using Autofac;
using Newtonsoft.Json;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

using xpulsar.ListViewPerformance;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.Util;

using Garnovia;

using xpulsar.OnlineStatus;

namespace xpulsar
{
    public partial class JSAPI : IDispatchToHomeAppHandler, IMessageObserver, IDisposable
    {
        /// <summary>
        /// Resolves each relationship chain in "fields" against one record and answers with a map
        /// from chain to value. The checks run in order (object type synced, then objectId present,
        /// then fields list valid), and the first one that fails decides the error. For example,
        /// fields ["Name","Account.Name"] yields {"Name": value, "Account.Name": value}. The
        /// handler always finishes synchronously.
        /// </summary>
        protected Task JSAPI_lookupfieldvalue(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;

            string objectType = request.ObjectType;
            bool formatValue = false;
            // The same formatValue flag is applied to every chain in the request, so formatting
            // cannot be chosen per field.
            dict.TryGetBoolFromStringValue("formatValue", out formatValue);
            if (!SFSubUtilLocator.SubUtil.HaveSObject(objectType))
            {
                response = ErrorResponse("lookupFieldValue: ObjectType " + objectType + " is not synced.");
            }
            else if (!dict.TryGetStringValue("objectId", out string objectid) || String.IsNullOrEmpty(objectid))
            {
                response = ErrorResponse("lookupFieldValue: You must provide a valid objectId.");
            }
            else if (!dict.TryGetValue("fields", out object fields) || !(fields is List<string>))
            {
                response = ErrorResponse("lookupFieldValue: You must provide a valid array of relationship chains.");
            }
            else
            {
                ISalesforceSubsystem sfSub = this.SfSub;
                // objectType only supplies the SObject description that is used to interpret the
                // chains. The record itself is loaded by Id alone on the next line.
                SObject so = sfSub.safeGetSObject(objectType);
                SObjectData sod = SFObjectDataUtil.ObjectDataForId(objectid);
                int numFields = (fields as List<string>).Count;
                Dictionary<string, string> chainResults = new Dictionary<string, string>(numFields);

                // iterate over each relationship chain and fetch value
                foreach (var chain in (fields as List<string>))
                {
                    // The description and the record data are shared across all chains, so each
                    // chain is walked starting from the same record.
                    var chainValue = LayoutUtil.ValueForRelationshipChain(chain, so, sod, formatValue);

                    // save this chain/value to the dictionary
                    chainResults[chain] = chainValue;
                }

                // write the dictionary to the response and return it 
                response = Response("lookupFieldValueResponse", chainResults, objectType);
            }

            // Both the error branches and the success branch reach this single callback.
            callback(response);

            return Task.FromResult<Boolean>(true);
        }

        /// <summary>
        /// Runs the same per-chain lookup as lookupFieldValue over many records and answers with a
        /// list of chain maps, one per record. The records come from a "query" (run through
        /// JSAPI_select) or from an explicit "objects" Id list. The query is preferred when both
        /// are given.
        /// </summary>
        protected Task JSAPI_searchresults(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;

            string objectType = request.ObjectType;
            bool formatValue = false;
            dict.TryGetBoolFromStringValue("formatValue", out formatValue);

            // function to do the lookups and push the response back to the caller.
            Action<List<string>> doLookups = (List<string> objectList) =>
            {
                List<Dictionary<string, string>> results = new List<Dictionary<string, string>>();
                ISalesforceSubsystem sfSub = this.SfSub;
                SObject so = sfSub.safeGetSObject(objectType);

                // iterate over each relationship chain and fetch value
                foreach (var objId in objectList)
                {
                    SObjectData sod = SFObjectDataUtil.ObjectDataForId(objId);
                    // "fields" is read again for every record. It was already checked to be a
                    // List<string> before either path can call doLookups.
                    int numFields = (dict["fields"] as List<string>).Count;
                    Dictionary<string, string> chainResults = new Dictionary<string, string>(numFields);
                    
                    foreach (var chain in (dict["fields"] as List<string>))
                    {
                        var chainValue = LayoutUtil.ValueForRelationshipChain(chain, so, sod, formatValue);

                        // save this chain/value to the dictionary
                        chainResults[chain] = chainValue;
                    }

                    // Add an entry for the ID, since all search results will have at least one field.
                    chainResults["@@Id"] = objId;
                    // Results are appended in the order of objectList, so the output follows the
                    // query row order or the caller's Id order.
                    results.Add(chainResults);
                }

                // write the dictionary to the response and return it 
                response = Response("searchResultsResponse", results, objectType);

                callback(response);
            };
                

            if (!SFSubUtilLocator.SubUtil.HaveSObject(objectType))
            {
                response = ErrorResponse("searchResults: ObjectType " + objectType + " is not synced.");
            }
            else if (!dict.TryGetValue("fields", out object fields) || !(fields is List<string>))
            {
                response = ErrorResponse("searchResults: You must provide a valid array of relationship chains.");
            }
            else
            {
                // check to see if we have a select query
                dict.TryGetStringValue("query", out string query);
                object objects;
                dict.TryGetValue("objects", out objects);
                // An empty or missing query falls through to the "objects" list. A non-empty query
                // wins even when "objects" is also supplied.
                if (!String.IsNullOrEmpty(query))
                {
                    // we have a select query - pass it on and handle the response (if valid).
                    return JSAPI_select(request, dict, (JSAPI.RequestObject resp) =>
                    {
                        // Any response type other than "selectResponse" counts as failure. The
                        // select call's own error text is replaced with a generic searchResults
                        // message.
                        if (resp.Type != "selectResponse")
                        {
                            // error from the call, just pass it on
                            callback(ErrorResponse("searchResults: select query returned error"));
                            return;
                        }

                        // The select data must be a list of string-keyed row dictionaries. Any
                        // other shape is reported as invalid results instead of being partially
                        // processed.
                        List<Dictionary<string, object>> data = resp.Data as List<Dictionary<string, object>>;
                        if (data == null)
                        {
                            callback(ErrorResponse("searchResults: lookup returned invalid results"));
                            return;
                        }

                        // Each row is reduced to its Id, and the row order is kept. Rows are then
                        // looked up again through doLookups so that the requested chains can cross
                        // relationships.
                        List<string> objectList = data.Select(obj =>
                        {
                            String objId = "";
                            obj.TryGetStringValue("Id", out objId);
                            return objId;
                        }).ToList();

                        doLookups(objectList);
                    });

                }
                else if (objects != null && objects is List<string>)
                {
                    doLookups(objects as List<string>);
                    return Task.FromResult<Boolean>(true);
                }
                else
                {
                    response = ErrorResponse("searchResults: no valid objects!");
                }
            }

            // Only the error branches of this method reach this callback, with response already
            // set to an error.
            callback(response);

            return Task.FromResult<Boolean>(true);
        }
        /// <summary>
        /// Opens a record picker for objectType and answers with the full query row of the record
        /// the user picks. Cancelling the picker returns an empty array instead of an error. The
        /// experimental setting chooses between the newer list page and the legacy reference list
        /// page. Both pages report the choice through selectcb.
        /// </summary>
        protected async Task JSAPI_lookupobject(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;

            string objectType = request.ObjectType;
            SFObjectInfo info;

            if (!string.IsNullOrEmpty(objectType) && SFObjectInfo.GetSFObjectInfo(objectType, out info))
            {
                string listViewId;

                // closeWindow is handed only to the legacy page. It sends a success response with
                // an empty result array, which lets the script tell a cancel apart from a failure.
                Action closeWindow = () =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Dictionary<string, string>[] results = new Dictionary<string, string>[0];
                        response = Response("lookupObjectResponse", results, objectType);
                        callback(response);
                    });
                };

                // selectcb runs a fresh query by the chosen Id, so the reply holds the full row
                // rather than what the list displayed. If the item is missing or has a blank Id,
                // the reply is an error. The callback is always delivered on the main thread.
                Action<IDictionary<string, string>> selectcb = (item) => {
                    if (item != null && item.Count > 0 && item.TryGetValue("Id", out string selId) && !string.IsNullOrWhiteSpace(selId))
                    {

                        Dictionary<string, string> nameIdPair = new Dictionary<string, string>();
                        nameIdPair["Id"] = selId;

                        // The select statement is built from a single {"Id": selId} pair, so it
                        // targets exactly the chosen record.
                        string selectStatement = QueryUtil.selectStatementFromDictionary(nameIdPair, objectType);

                        var results = QueryUtil.executeQuery(selectStatement);
                        response = Response("lookupObjectResponse", results, objectType);
                    }
                    else
                    {
                        response = ErrorResponse("Error returning selected item. Data missing!");
                    }
                    Device.BeginInvokeOnMainThread(() => { callback(response); });
                };

                // Convert the values to a string
                Dictionary<string, string> filtersDict = dict.ToDictionary(pair => pair.Key, pair => pair.Value as string);
                // Extract the listviewid is given
                filtersDict.TryGetValue("@@listviewid", out listViewId);

                // We apparently do not have a listview to use, so no place to apply filters!
                // Move them to the whereClause
                string whereClause = null;
                // When a list view id is given, whereClause stays null and the list view does the
                // filtering instead.
                if (String.IsNullOrEmpty(listViewId))
                {
                    filtersDict.TryGetValue("@@whereClause", out whereClause);
                    // An explicit "@@whereClause" is used as-is. Otherwise a clause is built from
                    // every string argument in filtersDict.
                    whereClause = String.IsNullOrEmpty(whereClause) ? QueryUtil.whereClauseFromDictionary(filtersDict) : whereClause;
                }


                string title = Resources.AppResources.Select + " " + info.Label();
                // This await ends once the page has been pushed. In the experimental path it ends
                // once a selection result arrives. The legacy path answers later through selectcb
                // or closeWindow.
                await Hlp.MainThreadActionAsync(async () =>
                {
                    try
                    {
                        // check Setting switch to see which path to take.
                        bool experimentalFeature = Setting.Instance.ExperimentalFeaturesEnabled;
                        if (experimentalFeature)
                        {
                            // The view model and the page are resolved together from the
                            // container, keyed by objectType, so they are already bound to each
                            // other.
                            var viewModelAndPage = IoCHelper.Container.Resolve<IViewAndViewModelResolver>().ResolveViewModelAndPage<NewReferenceListViewModel, string>(objectType);
                            var page = viewModelAndPage.Item2;
                            var vm = viewModelAndPage.Item1;
                            vm.Title = title;
                            vm.InitialListviewId = listViewId;
                            vm.ForceEnableListViewSelector = true;
                            NewObjectListPage newPage = page as NewObjectListPage;
                            newPage.ShowHomeButton = false;
                            await LUNavigation.PushAsync(newPage);
                            // This suspends until the new list page completes ResultSource.
                            // selectcb is called only when the result is a string dictionary.
                            var selectedItem = await vm.ResultSource.Task;
                            if (selectedItem is IDictionary<string, string> r) selectcb?.Invoke(r);
                        }
                        else
                        {
                            var referencePage = ReferenceListPageViewModel.GetReferenceListPage(title, objectType, selectcb, closeWindow, true, whereClause, listViewId);
                            var svm = referencePage.ViewModel as IReferenceListPageViewModel;
                            svm.ForceEnableListViewSelector = true;
                            await LUNavigation.PushAsync(referencePage);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception while building or pushing a page is only logged. No
                        // response is sent to the callback for this request.
                        log.Error("JSAPI_lookupobject : " + ex.Message);
                    }
                });
            }
            else
            {
                // This branch is reached when objectType is empty or has no SFObjectInfo.
                response = ErrorResponse("lookup object failed - invalid objectType");
                callback(response);
            }
        }



        /// <summary>
        /// Answers with the list view dictionary for objectType. A null result, or a result that is
        /// not a Dictionary&lt;string,string&gt;, falls through to the generic error.
        /// </summary>
        protected Task JSAPI_listviewinfo(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;

            string objectType = request.ObjectType;
            if (!String.IsNullOrEmpty(objectType) && SFSubUtilLocator.SubUtil.GetListViewDictionaryForObject(objectType) is Dictionary<string, string> objDict)
            {
                response = Response("listviewInfoResponse", objDict, objectType);
                callback(response);

                return Task.FromResult<Boolean>(true);
            }

            response = ErrorResponse("listview info request failed");
            callback(response);


            return Task.FromResult<Boolean>(true);
        }

        protected Task JSAPI_listviewmetadata(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;

            string listviewmetadataErr = "listview metadata request failed";
            string objectType = request.ObjectType;
            string listId;
            dict.TryGetStringValue("@@listviewid", out listId);
            // Both values are checked before the lookup, so the metadata fetch never receives an
            // empty key.
            if (String.IsNullOrEmpty(objectType) || String.IsNullOrEmpty(listId))
            {
                listviewmetadataErr += " -- objecttype or listview id missing";
                response = ErrorResponse(listviewmetadataErr);
            }
            else if (SFSubUtilLocator.SubUtil.GetListViewFullDictionary(objectType, listId) is Dictionary<string, Object> fullDict)
            {
                response = Response("listviewMetadataResponse", fullDict);
            }
            else
            {
                listviewmetadataErr += " -- unable to retrieve metadata for list id " + listId + " (" + objectType + ")";
                response = ErrorResponse(listviewmetadataErr);
            }

            callback(response);

            return Task.FromResult<Boolean>(true);
        }


        protected async Task JSAPI_viewlist(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;
            string listViewId;

            string objectType = request.ObjectType;
            SFObjectInfo info;
            if (!string.IsNullOrEmpty(objectType) && SFObjectInfo.GetSFObjectInfo(objectType, out info))
            {
                dict.TryGetStringValue("@@listviewid", out listViewId);

                var listLabel = info.LabelPlural() ?? "";

                // check Setting switch to see which path to take.
                bool experimentalFeature = Setting.Instance.ExperimentalFeaturesEnabled;
                // When experimental features are off, the legacy ObjectListPage is used. Its view
                // model is created before the main-thread switch.
                if (!experimentalFeature)
                {
                    var olpvm = new ObjectListPageViewModel(objectType);
                    olpvm.InitialListviewId = listViewId;
                    await Hlp.MainThreadActionAsync(async () =>
                    {
                        try
                        {
                            var viewObjectsPage = new ObjectListPage(olpvm, true);
                            await PushAsync(viewObjectsPage);
                        }
                        catch (Exception ex)
                        {
                            log.Error("JSAPI_viewlist : " + ex.Message);
                        }
                    });
                }
                else
                {
                    await Hlp.MainThreadActionAsync(async () =>
                    {
                        try
                        {
                            // The experimental path resolves the view model and page together from
                            // the container, then sets the initial list view on the view model
                            // before pushing.
                            var viewModelAndPage = IoCHelper.Container.Resolve<IViewAndViewModelResolver>().ResolveViewModelAndPage<NewObjectListViewModel, string>(objectType);
                            var page = viewModelAndPage.Item2;
                            var vm = viewModelAndPage.Item1;
                            vm.InitialListviewId = listViewId;
                            NewObjectListPage newPage = page as NewObjectListPage;

                            await PushAsync(newPage);
                        }
                        catch (Exception ex)
                        {
                            log.Error("JSAPI_viewlist : " + ex.Message);
                        }
                    });
                }

                // The success flag is the string "true", which matches the all-string response
                // dictionaries used by other handlers.
                Dictionary<string, string> results = new Dictionary<string, string>();
                results.Add("success", "true");

                // all is Ok, setup the response
                response = Response("viewListResponse", results, objectType);
            }
            else
            {
                // Here the error text says "lookup object", the same as in lookupobject, so the
                // script cannot tell the two apart from the message alone.
                response = ErrorResponse("lookup object failed - invalid objectType");
            }

            callback(response);
        }

        /// <summary>
        /// Ensures camera permission and then shows the barcode scanner. scanCallback answers with
        /// {"barcode": value}. No navigation result is needed, because the scanner reports through
        /// scanCallback.
        /// </summary>
        protected async Task JSAPI_scanbarcode(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;
            // This is a bit different from other lookups - no navigation needed. Request / callback will handle this.

            // check for permission to use camera - don't bother continuing if not allowed.
            var permissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            // The permission request is made only when the current status is not Granted.
            if (permissionStatus != PermissionStatus.Granted)
            {
                Console.WriteLine("Does not have camera permission granted, requesting.");
                var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Camera });

                // A denial is recognised only when the result contains a Camera entry that is not
                // Granted. A result without a Camera entry proceeds to the scanner.
                if (results.ContainsKey(Permission.Camera) && results[Permission.Camera] != PermissionStatus.Granted)
                {
                    // The alert is shown on the main thread before the error reply, and it is
                    // awaited, so the script hears of the denial after the alert call completes.
                    await Hlp.MainThreadActionAsync(async () =>
                    {
                        await ErrorUtil.ShowAlert(Resources.AppResources.Alert_Title_Error, Resources.AppResources.PermissionToUseCameraDenied);
                    });

                    response = ErrorResponse("Error returning barcode. Permission to use camera denied.");
                    callback(response);

                    return;
                }
            }
            // function to return the barcode response to the caller
            Action<string> scanCallback = (scannedValue) =>
            {
                if (String.IsNullOrWhiteSpace(scannedValue))
                {
                    response = ErrorResponse("Error returning barcode. Data missing!");
                }
                else
                {
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("barcode", scannedValue);

                    response = Response("scanBarcodeResponse", data);
                }
                callback(response);
            };

            await Hlp.MainThreadActionAsync(async () =>
            {
                try
                {
                    // If pushing the scanner throws, the error is only logged and scanCallback is
                    // never invoked.
                    await LayoutUtil.pushBarcodeScanner(scanCallback, null, Resources.AppResources.Accept);
                }
                catch (Exception ex)
                {
                    log.Error("JSAPI_scanbarcode : " + ex.Message);
                }
            });
        }



        /// <summary>
        /// Scans a barcode and resolves it to a record of objectType, then answers with that
        /// record's query row. The scan actions come from request.FieldName rather than from the
        /// argument dictionary. The remaining arguments become a WHERE clause that limits the
        /// candidate records.
        /// </summary>
        protected Task JSAPI_scanobject(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;

            // Extract the action
            string action = request.FieldName;
            // keep track of the object type - we need to know it in the callback
            string objectType = request.ObjectType;

            SFObjectInfo info;
            // objectType and the action text must both be non-blank, and objectType must have
            // SFObjectInfo. Otherwise the request ends with an error.
            if (!string.IsNullOrWhiteSpace(objectType) && !string.IsNullOrWhiteSpace(action) && SFObjectInfo.GetSFObjectInfo(objectType, out info))
            {
                // Convert the values to a string for what we actually pass down the line                
                Dictionary<string, string> dictStrings = dict.ToDictionary(pair => pair.Key, pair => pair.Value as string);
                // Parse our single action into a set of action strings for what the BarcodeScanner can handle
                StringUtil.ParseStringToSet(action, out HashSet<string> actionStrings, true, true, ",;", false);
                // Build the where clause from the dictionary 
                string whereClause = QueryUtil.whereClauseFromDictionary(dictStrings);
                // Define our closure to handle the scanned barcode result
                Action<IDictionary<string, string>> scancb = async (item) =>
                {
                    if (item?.Count > 0 && item.TryGetValue("Id", out string selId) && !string.IsNullOrWhiteSpace(selId))
                    {
                        // success - return the results of the select query
                        Dictionary<string, string> nameIdPair = new Dictionary<string, string>();
                        nameIdPair["Id"] = selId;

                        // build the query from the WHERE clause in the dict
                        string selectStatement = QueryUtil.selectStatementFromDictionary(nameIdPair, objectType);

                        var results = QueryUtil.executeQuery(selectStatement);

                        response = Response("scanObjectResponse", results, objectType);
                    }
                    else
                    {
                        response = ErrorResponse("Error returning selected item. Data missing!");
                    }
                    callback(response);
                };
                // None of the scan actions should be navigation pages beyond what is already on the
                // stack, so there is no need to execute them within a MainThread context or lock to
                // ensure we don't get interleaved pages with what's already pushed on the stack. Note
                // that this method is called from its own task and is not on the MainThread.
                LayoutUtil.showReferenceBarCodeScanner(actionStrings, objectType, whereClause, scancb);
                // The method returns before any scan happens. The response arrives later through
                // scancb.
                return Task.FromResult(true);
            }
            else
            {
                response = ErrorResponse("scan object failed - invalid objectType");
                callback(response);
                return Task.FromResult(true);
            }
        }

        /// <summary>
        /// Takes one photo from the camera on the main thread and answers with its file path and
        /// content type. quality and maxSide are passed through as strings. If the camera yields
        /// anything other than exactly one attachment, the request is treated as cancelled.
        /// </summary>
        protected async Task JSAPI_cameraphoto(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;
            AttachmentModel att = null;

            await Hlp.MainThreadActionAsync(async () =>
            {
                try
                {
                    dict.TryGetStringValue("quality", out string quality);
                    dict.TryGetStringValue("maxSide", out string maxSide);
                    var attachments = await AttachmentUtil.CreateAttachment(AttachSource_t.Camera, null, quality, maxSide, false, true);
                    // Zero or several attachments both leave att null, which leads to the
                    // cancelled-or-invalid error below.
                    if (attachments.Count == 1)
                    {
                        att = attachments[0];
                    }
                }
                catch (Exception ex)
                {
                    log.Error("JSAPI_cameraphoto : " + ex.Message);
                }
            });

            // An attachment without a File is rejected too, because the reply needs File.Path.
            if (att == null || att.File == null)
            {
                response = ErrorResponse("cameraPhoto error - cancelled or invalid file");
            }
            else
            {

                Dictionary<string, string> photoResponse = new Dictionary<string, string>();
                photoResponse.Add("FilePath", att.File.Path);
                photoResponse.Add("ContentType", att.ContentType);
                response = Response("cameraPhotoResponse", photoResponse);
            }

            callback(response);
        }

        /// <summary>
        /// Turns picker output into a list of {"FilePath","ContentType"} maps under the response
        /// type the caller names. The photo picker and file picker share this method. A null or
        /// empty list means the user cancelled or the pick failed, and either case gives an error.
        /// </summary>
        void HandlePickerData(IList<AttachmentModel> files, string okResponseType, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;

            if (files == null || files.Count == 0)
            {
                response = ErrorResponse("picker error - cancelled or invalid file(s)");
            }
            else
            {
                List<Dictionary<string, string>> pickerResponse = new List<Dictionary<string, string>>();
                foreach (var f in files)
                {
                    // Each entry reads f.File.Path, so every returned attachment is expected to
                    // carry a File.
                    pickerResponse.Add(new Dictionary<string, string> { { "FilePath", f.File.Path }, { "ContentType", f.ContentType } });
                }

                response = Response(okResponseType, pickerResponse);
            }

            callback(response);
        }

        /// <summary>
        /// Lets the user pick images from the photo library with the given quality and maxSide. It
        /// answers through HandlePickerData as "cameraPhotoPickerResponse". If the picker throws,
        /// files stays null and the reply is an error.
        /// </summary>
        protected async Task JSAPI_cameraphotopicker(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            IList<AttachmentModel> files = null;

            await Hlp.MainThreadActionAsync(async () =>
            {
                try
                {
                    dict.TryGetStringValue("quality", out string quality);
                    dict.TryGetStringValue("maxSide", out string maxSide);
                    files = await AttachmentUtil.CreateAttachment(AttachSource_t.PhotoLibrary, null, quality, maxSide, false, true);
                }
                catch (Exception ex)
                {
                    log.Error("JSAPI_cameraphotopicker : " + ex.Message);
                }
            });

            HandlePickerData(files, "cameraPhotoPickerResponse", callback);
        }

        /// <summary>
        /// Works like the photo-library picker but uses the file system as the source, and answers
        /// as "filePickerResponse".
        /// </summary>
        protected async Task JSAPI_filepicker(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            IList<AttachmentModel> files = null;

            await Hlp.MainThreadActionAsync(async () =>
            {
                try
                {
                    dict.TryGetStringValue("quality", out string quality);
                    dict.TryGetStringValue("maxSide", out string maxSide);
                    files = await AttachmentUtil.CreateAttachment(AttachSource_t.FileSystem, null, quality, maxSide, false, true);
                }
                catch (Exception ex)
                {
                    log.Error("JSAPI_filepicker : " + ex.Message);
                }
            });

            HandlePickerData(files, "filePickerResponse", callback);
        }

        /// <summary>
        /// Shows a signature capture page and answers with the saved file path. If "TargetId" and
        /// the request object type are both given, the object's detail view model is loaded and
        /// passed to the page. Otherwise a warning is logged and capture goes ahead without a
        /// target.
        /// </summary>
        protected async Task JSAPI_capturesignature(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            // first, parse the dictionary for the keys we are expecting
            dict.TryGetStringValue("SignatureText", out string agreementText);
            dict.TryGetStringValue("Format", out string format);
            dict.TryGetStringValue("FileName", out string fileName);

            IObjectDetailPageViewModel odpvm = null;
            dict.TryGetStringValue("TargetId", out string objId);
            string objectType = request.ObjectType;
            if (!string.IsNullOrEmpty(objectType) && !string.IsNullOrEmpty(objId))
            {
                log.Info("JSAPI capturesignature (attach to object type " + objectType + ", with Id " + objId + ")");

                // The split-page view model is built in display mode and awaited before the
                // main-thread switch, so the page is created with its detail view model already
                // available.
                var splitPageViewModel = await ObjectSplitPageViewModel.Factory(objectType, objId, SFLayoutMode.LayoutModeDisplay);

                odpvm = splitPageViewModel.DetailPVM;
            }

            if (odpvm == null)
            {
                log.Warn("JSAPI capturesignature : no object found for " + objectType + " TargetId : " + objId);
            }

            JSAPI.RequestObject response = null;

            // This is the callback once SigCap is complete
            Action<String> signaturecb = (filePath) =>
            {
                // An empty path from the capture page means the operation failed or was cancelled,
                // and the script receives an error.
                if (string.IsNullOrEmpty(filePath))
                {
                    response = ErrorResponse("capture signature operation failed.");
                }
                else
                {
                    Dictionary<string, string> sigResult = new Dictionary<string, string>();
                    sigResult.Add("FilePath", filePath);
                    response = Response("captureSignatureResponse", sigResult, objectType);
                }
                callback(response);
            };

            await Hlp.MainThreadActionAsync(async () =>
            {
                try
                {
                    // Image mode is chosen only when Format equals "image", ignoring case. A
                    // missing Format gives false.
                    SignatureCapturePage signatureCapture = new SignatureCapturePage(agreementText, (format?.Equals("image", StringComparison.OrdinalIgnoreCase) ?? false), fileName, signaturecb, odpvm);
                    await PushAsync(signatureCapture);
                }
                catch (Exception ex)
                {
                    log.Error("JSAPI_capturesignature : " + ex.Message);
                }
            });
        }

        /// <summary>
        /// Answers with the last sync attempt and the last successful sync. lastsyncattempt is
        /// always the sync window begin date.
        /// </summary>
        protected Task JSAPI_syncinfo(JSAPI.RequestObject request, Dictionary<string, Object> dict, JSAPI.JSAPICallback callback)
        {
            JSAPI.RequestObject response = null;

            SalesforceSyncInfo syncInfo = SFSubUtilLocator.SubUtil.GetSyncInfo();
            if (syncInfo != null)
            {
                // The window end date counts as the last success only when at least one run has
                // succeeded. For example, syncSuccessRuns 0 gives "NEVER".
                string lastSyncSuccessDate = syncInfo.syncSuccessRuns > 0 ? syncInfo.syncWindowEndDate : "NEVER";
                Dictionary<string, string> syncInfoResults = new Dictionary<string, string>
                {
                    { "lastsyncattempt", syncInfo.syncWindowBeginDate },
                    { "lastsuccessfulsync", lastSyncSuccessDate }
                };

                response = Response("syncinfoResponse", syncInfoResults);
            }
            else
            {
                response = ErrorResponse("failed to retrieve current sync info");
            }

            callback(response);

            return Task.FromResult<Boolean>(true);
        }

        /// <summary>
        /// Forwards the current sync progress to the script as a "syncDataUpdate" event. Nothing is
        /// sent when there are no details or no handler is attached.
        /// </summary>
        public void syncProgress(UserSession s)
        {
            var progressUpdate = SFSubUtilLocator.SubUtil.GetSyncProgressDetails();
            if (progressUpdate != null)
            {
                CallJSHandler?.Invoke("syncDataUpdate", progressUpdate);
            }
        }

        /// <summary>
        /// Sends "syncDataFinished" with the last sync result. When _globalSyncRegistration is
        /// false, it also unsubscribes from the started, done and update notifications, so no
        /// further sync events reach this object until it subscribes again.
        /// </summary>
        public void syncFinished(UserSession s)
        {
            bool success = OnlineManager.Instance.LastSyncResult;
            CallJSHandler?.Invoke("syncDataFinished", new Dictionary<string, bool> { ["success"] = success });

            if (!_globalSyncRegistration)
            {
                this.Unsubscribe<UserSession>(Setting.NOTIF_SYNC_STARTED);
                this.Unsubscribe<UserSession>(Setting.NOTIF_SYNC_DONE);
                this.Unsubscribe<UserSession>(Setting.NOTIF_SYNC_UPDATE);
            }
        }
    }

}
