/*
 * Handles the record-editing calls of the JavaScript bridge. Each handler reads its arguments from
 * the request's dictionary and does the work through view-model, utility or device services. It
 * always ends by passing one RequestObject to the callback, which is null when required arguments
 * are missing or the work yields nothing. Creates and updates load an ObjectSplitPageViewModel,
 * apply field values to its DetailPVM, then validate and save, while deletes reuse that model's
 * delete action. Creates, updates and service-report uploads share _objectSaveSemaphore, so only
 * one of them runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using xpulsar.DependencyServices;
using xpulsar.ListViewPerformance;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar
{
    public partial class JSAPI : IDispatchToHomeAppHandler, IMessageObserver, IDisposable
    {
        // API for creating attachments and service reports from file paths
        protected async Task JSAPI_createattachmentfromfilepath(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            // Both ParentId and FilePath are required; without either of them nothing is uploaded
            // and the callback at the end receives a null response.
            if (dict.TryGetStringValue("ParentId", out string parentId) && dict.TryGetStringValue("FilePath", out string filepath))
            {
                log.Info("JSAPI createAttachmentfromfilepath: " + filepath);
                AttachmentResult result;

                string contentType = null;
                string fileName = null;

                // The non-short-circuit | makes both lookups run, so fileName and contentType are
                // each filled whenever present, even when Name alone already makes the condition
                // true.
                if (dict.TryGetStringValue("Name", out fileName) | dict.TryGetStringValue("ContentType", out contentType))
                {
                    // we received content type and/or filename - create custom AttachmentModel to provide modified filename/content type
                    AttachmentModel model = new AttachmentModel
                    {
                        File = new Plugin.Media.Abstractions.MediaFile(filepath, null),
                        ContentType = contentType
                    };

                    // With only ContentType supplied, fileName is still null here and falls back
                    // to the last path segment, so a FilePath of /data/x/photo.jpg uploads under
                    // the name photo.jpg.
                    fileName = fileName ?? Path.GetFileName(filepath);

                    result = await AttachmentUtil.UploadFileAsAttachment(parentId, fileName, model);
                }
                else
                {
                    // With neither a custom name nor a content type, the full file path goes in
                    // the name position and no model is given.
                    result = await AttachmentUtil.UploadFileAsAttachment(parentId, filepath, null);
                }

                if (result.WasSuccessful)
                {
                    response = Response("createAttachmentResponse", result.AttachmentId, "Attachment", null);
                }
                else
                {
                    log.Error("JSAPI: CreateAttachment: create failed");
                    // The upload result's own message becomes the error text sent back to the
                    // page.
                    response = ErrorResponse(result.Message);
                }
            }

            callback.Invoke(response);
        }

        protected async Task JSAPI_createservicereportfromfilepath(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // Waits for the shared save semaphore so this upload never overlaps a create, update
            // or another report upload; the finally block releases it even when the upload throws.
            await _objectSaveSemaphore.WaitAsync();
            try
            {
                RequestObject response = null;
                // FilePath, ParentId and TemplateId are all required; if any one is missing the
                // response stays null.
                if (dict.TryGetStringValue("FilePath", out string filepath) && dict.TryGetStringValue("ParentId", out string parentId) && dict.TryGetStringValue("TemplateId", out string templateId))
                {
                    log.Info("JSAPI createServiceReportFromFilepath: " + filepath);
                    ServiceReportResult result;

                    string contentType = null;
                    string filename = null;

                    // Both keys are optional, so the return values are ignored and a missing key
                    // leaves its variable null.
                    dict.TryGetStringValue("DocumentName", out filename);
                    dict.TryGetStringValue("ContentType", out contentType);
                    
                    // Only a non-empty DocumentName switches to the custom model; a ContentType
                    // sent on its own has no effect, because the else branch passes no model.
                    if (!String.IsNullOrEmpty(filename))
                    {
                        // we received a document name - create custom ContentModel to provide modified filename/content type
                        ContentModel model = new ContentModel
                        {
                            File = new Plugin.Media.Abstractions.MediaFile(filepath, null),
                            ContentType = contentType
                        };

                        filename = filename ?? Path.GetFileName(filepath);

                        result = await ContentUtil.UploadFileAsServiceReport(parentId, templateId, filename, model);
                    }
                    else
                    {
                        result = await ContentUtil.UploadFileAsServiceReport(parentId, templateId, filepath, null);
                    }

                    if (result.WasSuccessful)
                    {
                        response = Response("createServiceReportResponse", result.ReportId, "ServiceReport", null);
                    }
                    else
                    {
                        log.Error("JSAPI: CreateServiceReport: create failed");
                        response = ErrorResponse(result.Message);
                    }
                }
                // The callback runs inside the try, so the semaphore is still held while the
                // caller handles the response.
                callback.Invoke(response);
            }
            finally
            {
                _objectSaveSemaphore.Release();
            }
        }

        protected async Task JSAPI_dismisstohome(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // executed is always reported as true, because the response is built before any page
            // is popped.
            var data = new Dictionary<string, string> {
                {"executed", BoolUtil.fromBoolean(true)}
            };
            RequestObject response = null;
            response = Response("dismisstohomeResponse", data);
            
            // Popping is queued onto the UI thread and not awaited, so the callback below fires
            // before navigation finishes and the caller learns nothing about its outcome.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Find top page on stack
                var top = App.CurrentApp.GetTopPage();
                var pageStack = top?.Navigation?.NavigationStack;

                // Pop off all pages until there's 1 left on the stack
                while (pageStack != null && pageStack.Count > 1)
                {
                    // Each pass pops one page with animation; the loop stops once only the root
                    // page is left.
                    await LUNavigation.PopAsync(true);
                }
            });

            // Send response        
            callback.Invoke(response);                
        }

        protected async Task JSAPI_dispatchtohomeapp(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // Forward request to handler
            var executed = App.currentSession.DispatchToHomeAppHandler?.HandleDispatchToHomeApp(dict) ?? false;

            // Send response
            var data = new Dictionary<string, string> {
                { "executed", BoolUtil.fromBoolean(executed) }
            };
            // executed is false both when no handler is registered and when the handler returns
            // false for the request.
            RequestObject response = null;
            response = Response("dispatchtohomeappResponse", data);
            callback.Invoke(response);
        }

        protected async Task JSAPI_getunfilteredpicklist(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // Runs the shared picklist lookup with isFiltered false, so values come from the field
            // info itself rather than from the view model's dependency filtering.
            await JSAPI_getpicklist_internal(request, dict, callback, false);
        }

        protected async Task JSAPI_getpicklist(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // Runs the shared picklist lookup with isFiltered true, so values are narrowed by the
            // view model, including any controlling field value sent in the request.
            await JSAPI_getpicklist_internal(request, dict, callback, true);
        }

        /// <summary>
        /// Builds a create-mode view model for the object type only to read one field's picklist
        /// from it: object type and field name come from the request, and the dictionary supplies
        /// values that can steer filtering. An empty field name, an unknown object type or a null
        /// view model leaves the response null.
        /// </summary>
        private async Task JSAPI_getpicklist_internal(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback, bool isFiltered)
        {
            RequestObject response = null;

            string objectType = request.ObjectType;
            string fieldName = request.FieldName;

            if (!String.IsNullOrEmpty(fieldName) && SFObjectInfo.GetSFObjectInfo(objectType, out SFObjectInfo objectInfo))
            {
                // When the request names no record type, the master record type id is written into
                // the caller's dictionary, so the view model below is always built with one.
                if (!dict.TryGetStringValue("RecordTypeId", out string dictRT))
                {
                    dict["RecordTypeId"] = LayoutUtil.MASTER_RECORDTYPE_ID;
                }

                log.Info("JSAPI getPicklist: " + objectType + "," + fieldName);
                // Values that are not strings become null in dataDict because of the as cast.
                Dictionary<string, string> dataDict = dict.ToDictionary(pair => pair.Key, pair => pair.Value as string);
                
                // The request values seed a new, unsaved record; the view model is used here only
                // to read picklist data and default values.
                var ospvm = await ObjectSplitPageViewModel.Factory(objectType, null, SFLayoutMode.LayoutModeCreate, dataDict, null, false, null);

                if (ospvm != null)
                {
                    List<IDictionary<string, string>> picklistValues = null;
                    var detailpvm = ospvm.DetailPVM;
                    String defaultValue = null;

                    if (isFiltered)
                    {
                        // fieldInfo can be null when the field is not on the layout; the default
                        // value is fetched before that check, so it is asked for even then.
                        SFLayoutFieldInfo fieldInfo = detailpvm.FieldInfoForName(fieldName);
                        defaultValue = detailpvm.DefaultValueForPicklistField(fieldInfo);

                        if (fieldInfo != null)
                        {
                            // Only the controlling field's value, from the first matching key, is
                            // written into the in-memory record, so filtering sees the requested
                            // controller value. For example, with ControllerName Country and
                            // dataDict holding Country=US, US is saved before the valid items are
                            // computed.
                            foreach (var i in dataDict)
                            {
                                if (i.Key == fieldInfo.ControllerName)
                                {
                                    await detailpvm.SaveFieldInMemory(fieldInfo.ControllerName, i.Value, false);
                                    break;
                                }
                            }
                        }
                        // For JSAPI explicitly call getValidPicklistItemsForField
                        // on the "created" object.
                        picklistValues = detailpvm.GetValidPicklistItemsForField(fieldName);

                    }
                    else
                    {
                        // Since this is not filtered, we'll explicitly get the
                        // the item from the fieldInfo
                        SFLayoutFieldInfo fieldInfo = detailpvm.FieldInfoForName(fieldName);
                        // If field isn't available on the layout, the fieldInfo
                        // will be nil, we'll create a fieldInfo to look for the
                        // Enhanced Picklist as well.
                        if (fieldInfo == null)
                        {
                            fieldInfo = new SFLayoutFieldInfo(fieldName);
                        }
                        defaultValue = detailpvm.DefaultValueForPicklistField(fieldInfo);
                        picklistValues = fieldInfo.PicklistValues;

                        // A field with no values yields an empty list, so the response then
                        // carries empty arrays instead of failing.
                        if (picklistValues == null)
                        {
                            picklistValues = new List<IDictionary<string, string>>(); // Create an empty list
                        }
                    }

                    ErrorUtil.LUAssert(picklistValues != null, "Assertion failure");

                    List<string> items = new List<string>();
                    List<string> itemLabels = new List<string>();

                    // Each option must carry both value and label keys; the two lists are filled
                    // in step, so itemIds[i] always pairs with itemLabels[i].
                    foreach (IDictionary<string, string> option in picklistValues)
                    {
                        items.Add(option["value"]);
                        itemLabels.Add(option["label"]);
                    }

                    var data = new Dictionary<string, object>
                    {
                        { "itemIds", items.ToArray() },
                        { "itemLabels", itemLabels.ToArray() },
                        { "defaultValue", defaultValue }
                    };

                    // The response carries the object type alongside the ids, labels and default
                    // value.
                    response = Response("picklistResponse", data, objectType);
                }
            }

            // Send response                       
            callback.Invoke(response);
        }

        protected async Task JSAPI_create(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            // The semaphore stays held for the whole operation, including the interactive create
            // page opened on validation failure, because the finally block runs only after
            // JSAPI_showcreate returns.
            await _objectSaveSemaphore.WaitAsync();
            try
            {
                string objectType = request.ObjectType;


                if (SFObjectInfo.GetSFObjectInfo(objectType, out SFObjectInfo objectInfo))
                {
                    // Perform a create with the given data set
                    var searchArgs = GetArgsFromRequest(request);
                    // If searchArgs is nil then searchContext was nil.
                    bool skipLayoutRequiredFieldCheck = false;
                    // skipLayoutRequiredFieldCheck stays false when there are no search args or
                    // they do not carry the flag.
                    if (searchArgs != null)
                    {
                        searchArgs.TryGetBoolFromStringValue("skipLayoutRequiredFieldCheck", out skipLayoutRequiredFieldCheck);
                    }

                    // The default record type is written into dict itself, so the same dict handed
                    // to JSAPI_showcreate on validation failure already carries it.
                    if (!dict.TryGetStringValue("RecordTypeId", out string dictRT))
                    {
                        dict["RecordTypeId"] = LayoutUtil.MASTER_RECORDTYPE_ID;
                    }
                    Dictionary<string, string> dataDict = dict.ToDictionary(pair => pair.Key, pair => pair.Value as string);
                    var ospvm = await ObjectSplitPageViewModel.Factory(objectType, null, SFLayoutMode.LayoutModeCreate, dataDict, null);
                    log.Info("JSAPI create: " + objectType);

                    // failureItem and failureMessage from validation feed both the alert and,
                    // through the wrapper callback, the error response.
                    if (ospvm.DetailPVM.ObjectDidPassValidation(out string failureItem, out string failureMessage, skipLayoutRequiredFieldCheck))
                    {
                        bool isCreate = false;
                        bool saveResult = await ospvm.DetailPVM.SaveButtonPressedAsync(isCreate);
                        if (saveResult)
                        {
                            // A save that succeeds but leaves no Id on the record ends, like a
                            // failed save, with a null response.
                            if (ospvm.DetailPVM.SObjectData.getField("Id", out string id))
                            {
                                response = Response("createResponse", id, objectType);
                            }
                        }
                        else
                        {
                            log.Error("JSAPI: create failed");
                        }
                    }
                    else
                    {
                        // Validation failed so show create page with validation error
                        await ErrorUtil.ShowAlert(failureItem, failureMessage);
                        // This wrapper turns the create page's outcome into the response for the
                        // original create call: a missing or empty createId becomes an error
                        // carrying the validation message, otherwise a createResponse with the new
                        // Id.
                        JSAPICallback showCreateCallback = (req) =>
                        {
                            var data = (Dictionary<string, string>)req.Data;
                            bool result = data.TryGetValue("createId", out string createId);
                            if (!result || String.IsNullOrEmpty(createId))
                            {
                                response = ErrorResponse(failureMessage);
                            }
                            else
                            {
                                //  still do a create response for backwards compatability
                                //   even though we're going to the create page
                                response = Response("createResponse", createId, objectType);
                            }

                            // send the response from the entire operation
                            callback.Invoke(response);
                        };

                        await JSAPI_showcreate(request, dict, showCreateCallback);
                        // Returning here skips the final callback below, so the caller is answered
                        // only once, from the wrapper; the finally block still releases the
                        // semaphore.
                        return;
                    }
                }

                // Send response
                callback.Invoke(response);
            }
            finally
            {
                _objectSaveSemaphore.Release();
            }
        }

        protected async Task JSAPI_showcreate(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            string objectType = request.ObjectType;

            if (SFObjectInfo.GetSFObjectInfo(objectType, out SFObjectInfo objectInfo))
            {


                if (!dict.TryGetStringValue("RecordTypeId", out string dictRT))
                {
                    dict["RecordTypeId"] = LayoutUtil.MASTER_RECORDTYPE_ID;
                }
                // Perform a create with the given data set
                Dictionary<string, string> dataDict = dict.ToDictionary(pair => pair.Key, pair => pair.Value as string);

                log.Info("JSAPI showcreate: " + objectType);

                // The completion source links the create page's callback to this awaiting method,
                // so the response is sent only after the page reports its outcome.
                var tcs = new TaskCompletionSource<Tuple<bool, string>>();

                // TrySetResult ignores any later calls, so a page that reports more than once
                // still produces a single response.
                void JSAPICreateCallBack(bool createResult, string createId) => tcs.TrySetResult(Tuple.Create(createResult, createId));

                async Task pushCreatePage()
                {
                    await ViewUtil.PushDetailPageForObject(null, objectType, dataDict, false, SFLayoutMode.LayoutModeCreate, null, JSAPICreateCallBack);
                }

                // JSAPICreateCallBack sets the result on the tcs when the create page is dismissed
                await Hlp.MainThreadActionAsync(pushCreatePage);

                var resp = await tcs.Task;

                // Send response
                var data = new Dictionary<string, string>
                {
                   { "createResult", BoolUtil.fromBoolean(resp.Item1) },
                   { "createId", resp.Item2 }
                };
                // createResult is sent in BoolUtil's string form, and createId is passed through
                // as the page reported it.
                response = Response("showcreateResponse", data, objectType);
            }

            // Send response
            callback.Invoke(response);
        }

        protected async Task JSAPI_update(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            await _objectSaveSemaphore.WaitAsync();
            try
            {
                RequestObject response = null;
                string objectType = request.ObjectType;

                // Id is required; without it no record is loaded and the callback receives null.
                if (dict.TryGetStringValue("Id", out string objId))
                {
                    // Perform an update on
                    log.Info("JSAPI update: " + objectType + ", " + objId);
                    var searchArgs = GetArgsFromRequest(request);
                    // If searchArgs is nil then searchContext was nil.
                    bool skipLayoutRequiredFieldCheck = false;
                    if (searchArgs != null)
                    {
                        searchArgs.TryGetBoolFromStringValue("skipLayoutRequiredFieldCheck", out skipLayoutRequiredFieldCheck);
                    }

                    // Loads the stored record in edit mode with no data; the request's values are
                    // applied one at a time below.
                    var ospvm = await ObjectSplitPageViewModel.Factory(objectType, objId, SFLayoutMode.LayoutModeEdit, null);
                    // set the updated values to the object
                    foreach (string key in dict.Keys)
                    {
                        // Every entry TryGetStringValue yields as a string, Id included, is
                        // written into the in-memory record; other entries are skipped.
                        if (dict.TryGetStringValue(key, out string value))
                        {
                            await ospvm.DetailPVM.SaveFieldInMemory(key, value, false);
                        }
                    }
                    // then do the save

                    if (ospvm.DetailPVM.ObjectDidPassValidation(out string failureItem, out string failureMessage, skipLayoutRequiredFieldCheck))
                    {
                        bool isCreate = false;
                        bool saveResult = await ospvm.DetailPVM.SaveButtonPressedAsync(isCreate);
                        // objId is overwritten with the Id read back after saving; a failed save
                        // leaves the response null with no error text.
                        if (saveResult && ospvm.DetailPVM.SObjectData.getField("Id", out objId))
                        {
                            response = Response("updateResponse", objId, objectType);
                        }
                    }
                    else
                    {
                        // Validation failed so show the validation error
                        await ErrorUtil.ShowAlert(failureItem, failureMessage);
                        // Unlike create, a failed validation here answers with the error directly
                        // and opens no page.
                        response = ErrorResponse(failureMessage);
                    }
                }

                // Send response
                callback.Invoke(response);
            }
            finally
            {
                _objectSaveSemaphore.Release();
            }
        }

        protected async Task JSAPI_updatequery(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            if (dict.TryGetStringValue("query", out string queryStr))
            {
                // Surrounding whitespace and newlines are stripped before the query is classified
                // and run.
                queryStr = queryStr.Trim(StringUtil.WhitespaceAndNewLineChars());

                log.Info("JSAPI updateQuery: " + queryStr);

                // Queries not recognised as updates are never run, and the callback then receives
                // null.
                if (QueryUtil.isUpdateQuery(queryStr))
                {
                    var result = await QueryUtil.UpdateSQLQuery(queryStr);
                    if (result.Success)
                    {
                        log.Info(result.Message);
                        response = Response("updateQueryResponse", "success");
                    }
                    else
                    {
                        log.Error(result.Message);
                        response = ErrorResponse(result.Message);

                    }
                }
            }

            callback.Invoke(response);
        }

        protected async Task JSAPI_delete(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            string objectType = request.ObjectType;

            // Without an Id the method only logs and sends a null response.
            if (dict.TryGetStringValue("Id", out string objId))
            {
                log.Info("JSAPI delete: " + objectType + ", " + objId);
                // The whole request dictionary, with non-string values turned to null, goes to the
                // factory along with the Id.
                Dictionary<string, string> dataDict = dict.ToDictionary(pair => pair.Key, pair => pair.Value as string);
                var ospvm = await ObjectSplitPageViewModel.Factory(objectType, objId, SFLayoutMode.LayoutModeEdit, dataDict);
                // A delete that reports failure leaves the response null.
                if (await ospvm.DetailPVM.DeleteButtonPressedAsync())
                {
                    response = Response("deleteResponse", objId, objectType);
                }
            }
            else
            {
                log.Error("DeleteObject: delete failed");
            }

            // Send response
            callback.Invoke(response);
        }

        protected async Task JSAPI_deletebatch(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            string objectType = request.ObjectType;

            // An absent or empty objectIdList is rejected up front, before any record is loaded.
            if (!dict.TryGetStringArrayValue("objectIdList", out IList<string> objectIdList) || objectIdList.Count <= 0)
            {
                response = ErrorResponse("batch object delete failed - no input to delete");
                callback.Invoke(response);
                return;
            }

            // The object type is checked once for the whole batch rather than per record.
            if (!SFSubUtil.Instance.HaveSObject(objectType))
            {
                response = ErrorResponse("batch object delete failed - invalid objectType");
                callback.Invoke(response);
                return;
            }

            var resultDict = new Dictionary<string, object>();

            string errorPrefix = "delete failed";
            bool allSuccessful = true;

            // IDs are handled one after another, and a failure on one does not stop the rest.
            // resultDict is keyed by ID, so a repeated ID makes Add throw.
            foreach (var objectId in objectIdList)
            {
                // process each ID on its own
                var result = new Dictionary<string, string>();
                result["objectId"] = objectId;
                result["success"] = "TRUE"; // assume we'll be successful

                // No data is passed, so each record is loaded as stored before being deleted.
                var ospvm = await ObjectSplitPageViewModel.Factory(objectType, objectId, SFLayoutMode.LayoutModeEdit);

                if (ospvm?.DetailPVM == null)
                {
                    // couldn't load the record
                    allSuccessful = false;
                    result["error"] = errorPrefix + " - error loading record or record does not exist";
                    result["success"] = "FALSE";
                }
                else
                {
                    var deleteSuccess = await ospvm.DetailPVM.DeleteButtonPressedAsync();
                    if (!deleteSuccess)
                    {
                        allSuccessful = false;
                        result["error"] = errorPrefix + " - Error occurred during object delete";
                        result["success"] = "FALSE";
                    }
                }

                // add this result to the return
                resultDict.Add(objectId, result);
            }

            // Send response
            if (resultDict.Count > 0)
            {
                // For objectIdList [a, b] where b cannot be loaded, results holds a with success
                // TRUE and b with success FALSE plus an error text, and summary.success reports
                // false.
                var data = new Dictionary<string, Dictionary<string, object>>
                {
                   {"summary", new Dictionary<string,object>()},
                   {"results", resultDict }
                };
                data["summary"]["success"] = BoolUtil.fromBoolean(allSuccessful);

                response = Response("deletebatchResponse", data, objectType);
            }
            else
            {
                response = ErrorResponse("object delete failed - invalid input");
            }

            // Send response
            callback.Invoke(response);
        }

        protected async Task JSAPI_readbluetooth(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // When no Bluetooth service is registered, the call ends at once with an error
            // response.
            var service = DependencyService.Get<IBluetoothService>();
            if (service == null)
            {
                RequestObject response = ErrorResponse("Could not resolve IBluetoothService");
                callback.Invoke(response);
                return;
            }

            try
            {
                var tcs = new TaskCompletionSource<Dictionary<Guid, Shiny.BluetoothLE.IPeripheral>>();

                // The token source cancels itself after 10000 ms, and that cancellation is the
                // only thing that completes tcs, so the call always scans for about ten seconds
                // before answering.
                using (var cts = new CancellationTokenSource(10000))
                {
                    // When the timer fires, discovery is stopped and the devices collected so far
                    // become the result; false means the callback is not run on a captured
                    // synchronization context.
                    cts.Token.Register(() =>
                    {
                        service.StopDiscovering();
                        var devices = service.Devices;
                        tcs.SetResult(devices);
                    }, false);

                    service.DiscoverDevices();

                    var result = await tcs.Task;

                    var deviceNamesById = new Dictionary<string, string>();
                    foreach (var device in result)
                    {
                        // Each device's Guid key becomes a string, so the response maps id text to
                        // device name.
                        deviceNamesById.Add(device.Key.ToString(), device.Value.Name);
                    }

                    RequestObject response = Response("readbluetoothDataResponse", deviceNamesById);
                    callback.Invoke(response);
                }
            }
            catch (Exception e)
            {
                // Any exception during discovery or collection is sent back as error text instead
                // of escaping the handler.
                RequestObject errResponse = ErrorResponse(e.ToString());
                callback.Invoke(errResponse);
            }
        }

        protected async Task JSAPI_readbluetoothdevice(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // deviceId, service and characteristic must all be present, since the dictionary
            // indexer is used; these lookups run before the try block, so a missing key is not
            // turned into an error response.
            var deviceId = dict["deviceId"] as string;
            var serviceId = dict["service"] as string;
            var characteristicId = dict["characteristic"] as string;

            var service = DependencyService.Get<IBluetoothService>();
            if (service == null)
            {
                RequestObject response = ErrorResponse("Could not resolve IBluetoothService");
                callback.Invoke(response);

                return;
            }

            try
            {
                // The device is looked up by id first, then the given service and characteristic
                // are read from it; any failure along the way becomes an error response.
                var device = await service.GetDevice(deviceId);

                var dataIoTDevice = await service.ReadDataAsync(device, serviceId, characteristicId);

                RequestObject response = Response("readbluetoothResponse", dataIoTDevice);
                callback.Invoke(response);
            }
            catch (Exception e)
            {
                RequestObject response = ErrorResponse(e.ToString());
                callback.Invoke(response);
            }
        }

        protected async Task JSAPI_userphoto(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            try
            {
                // Both photos are copied into the HTML data cache, and only the copies' paths are
                // turned into local URLs.
                var smallPhotoPath = await DocumentUtil.CopyFileToHTMLDataCache(App.currentSession.CurrentUserSmallPhotoPath);
                var fullPhotoPath = await DocumentUtil.CopyFileToHTMLDataCache(App.currentSession.CurrentUserFullPhotoPath);

                var smallPhotoUrl = await FileUtil.GetLocalURLFromPathAsync(smallPhotoPath);
                var fullPhotoUrl = await FileUtil.GetLocalURLFromPathAsync(fullPhotoPath);

                var everything = new Dictionary<string, string>
                {
                    { "fullphoto", fullPhotoUrl },
                    { "smallphoto", smallPhotoUrl }
                };
                response = Response("userPhotoResponse", everything);
            }
            catch (Exception ex)
            {
                // A failure in any step is only logged, and the callback then receives a null
                // response.
                log.Error("UserPhoto: Unable to retrieve user photo : " + ex.Message);
            }

            callback.Invoke(response);
        }

        protected Task JSAPI_userinfo(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // Package up all the data we have and send it back.
            SalesforceSyncInfo info = SFSubUtilLocator.SubUtil.GetSyncInfo();
            // Reports NEVER when there is no sync info or no sync run has succeeded; otherwise it
            // reports the end date of the sync window.
            string lastSuccessfulSyncDate = info != null && info.syncSuccessRuns > 0 ? info.syncWindowEndDate : "NEVER";

            // instanceurl is built from the session's server name with an https scheme and a
            // trailing slash, and devicelanguage comes from the current UI culture name,
            // separately from the session's userlanguage.
            var userInfoData = new Dictionary<string, string>
            {
                { "username", App.currentSession.sessionDetails.Username },
                { "userid", App.currentSession.sessionDetails.UserId },
                { "locale", App.currentSession.CurrentUserLocale },
                { "userlanguage", App.currentSession.CurrentUserLanguage },
                { "instanceurl", "https://" + App.currentSession.SfSess.getServerName() + "/" },
                { "organizationid", App.currentSession.CurrentOrganizationId },
                { "userprofileid", App.currentSession.CurrentUserProfileId },
                { "userprofilename", App.currentSession.CurrentUserProfileName },
                { "userroleid", App.currentSession.CurrentUserRoleId },
                { "userrolename", App.currentSession.CurrentUserRoleName },
                { "userfullname", App.currentSession.CurrentUserFullName },
                { "sessionid", App.currentSession.SfSess.getSessionId() },
                { "lastsuccessfulsync", lastSuccessfulSyncDate },
                { "version", GeneratedInfo.GENERATED_BUNDLE_VERSION },
                { "devicelanguage", CultureInfo.CurrentUICulture.Name }
            };

            callback.Invoke(Response("userInfoResponse", userInfoData));
            // The handler does no asynchronous work, so it answers straight away and returns an
            // already completed task.
            return Task.FromResult(true);
        }
    }
}
