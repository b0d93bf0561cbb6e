/*
 * Handles JavaScript bridge requests for records, files and documents. Each handler reads its
 * arguments from dict, while request carries the object type or raw data, and answers through
 * callback with Response, ErrorResponse or, on some paths, null. Record lookups build query text
 * and run it through QueryUtil.executeQuery, where a null result means the query failed. Handlers
 * that open a record page push it from the main thread and wait on a completion source that the
 * page's Disappearing event sets, so the answer goes out only after the user leaves the page.
 */
#define TRACE_SOQL

using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Json;
using System.Linq;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using Acr.UserDialogs;
using Garnovia;

using Xamarin.Forms;

using xpulsar.Navigation;
using xpulsar.Util;

namespace xpulsar
{
    /// <summary>
    /// JSAPI is used to create an API for HTML5 apps to use to issue requests, receive callbacks/responses.
    /// Requests can touch native implementation of various device capabilities e.g. for camera, capture, audio, file access etc...
    /// </summary>
    public partial class JSAPI : IDispatchToHomeAppHandler, IMessageObserver, IDisposable {

        /// <summary>
        /// Returns a local file path and a thumbnail path for every attachment row that matches
        /// filter, downloading files that are not cached yet. filter goes into the query text as
        /// given; when it is missing, "(1 = 1)" selects every row.
        /// </summary>
        protected async Task JSAPI_queryattachment(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            if (!dict.TryGetStringValue("filter", out string filter)) {
                filter = "(1 = 1)";
            }

            ISalesforceSubsystem ss = this.SfSub;
            // The record type must be synced locally, because its field list builds the SELECT.
            if (!ss.haveSObject("Attachment")) {
                callback(ErrorResponse("queryAttachment failed -- Attachment SObject not synced"));
                return;
            }
            SObject so = ss.safeGetSObject("Attachment");
            var attFields = so.getSoqlFieldList();

            string sqlQuery = "SELECT " + attFields + " FROM Attachment WHERE " + filter;
            log.Info("JSAPI queryAttachment: " + sqlQuery);

            // Null means the query failed; an empty array means no rows matched, and that gives an
            // empty response list.
            Dictionary<string,string>[] attachments = QueryUtil.executeQuery(sqlQuery);
            if (attachments == null) {
                callback(ErrorResponse("queryAttachment failed -- see Pulsar log"));
                return;
            }

            var attachmentDictList = new List<Dictionary<string,string>>();

            foreach (var attachment in attachments) {
                var objId = attachment["Id"];

                // Rows with an empty Id are skipped instead of failing the request.
                if (!string.IsNullOrEmpty(objId)) {
                    log.Debug("JSAPI queryAttachment: " + objId);
                    // Downloads are awaited one at a time, so N rows mean up to N downloads in
                    // sequence. A failed download drops that row from the response but does not
                    // fail the request.
                    var result = await AttachmentUtil.DownloadAttachmentIfNecessary(objId);
                    if (result.WasSuccessful) {
                        var filePath = result.FilePath ?? "";
                        var thumbPath = result.ThumbPath ?? "";
                        // Only paths go back, not the row's fields, and a missing path becomes an
                        // empty string.
                        attachmentDictList.Add(new Dictionary<string, string>{{"FileURL", filePath}, {"ThumbURL", thumbPath}});
                    }
                    else {
                        log.Error("JSAPI queryAttachment: download/cache failed for Attachment " + objId);
                    }
                }
            }

            var r = Response("queryAttachmentResponse",
                attachmentDictList,
                "Attachment"
            );
            callback(r);

        }

        /// <summary>
        /// Follows the same steps as JSAPI_queryattachment for content version rows, downloading
        /// through ContentUtil.
        /// </summary>
        protected async Task JSAPI_querycontent(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            if (!dict.TryGetStringValue("filter", out string filter)) {
                filter = "(1 = 1)";
            }

            ISalesforceSubsystem ss = this.SfSub;
            if (!ss.haveSObject("ContentVersion")) {
                callback(ErrorResponse("queryContent failed -- ContentVersion not synced"));
                return;
            }
            SObject so = ss.safeGetSObject("ContentVersion");
            var attFields = so.getSoqlFieldList();

            //See: https://help.salesforce.com/articleView?id=000302015&type=1&mode=1
            string sqlQuery = "SELECT " + attFields + " FROM ContentVersion WHERE " + filter;
            log.Info("JSAPI queryContent: " + sqlQuery);

            // Null means the query failed; no matching rows give an empty list instead.
            Dictionary<string,string>[] contents = QueryUtil.executeQuery(sqlQuery);
            if (contents == null) {
                callback(ErrorResponse("queryContent failed -- see Pulsar log"));
                return;
            }

            var contentDictList = new List<Dictionary<string,string>>();

            foreach (var content in contents) {
                var objId = content["Id"];

                if (!string.IsNullOrEmpty(objId)) {
                    log.Debug("JSAPI queryContent: " + objId);
                    // A failed download only drops this row; the rest are still returned.
                    var result = await ContentUtil.DownloadContentIfNecessary(objId);
                    if (result.WasSuccessful) {
                        var filePath = result.FilePath ?? "";
                        var thumbPath = result.ThumbPath ?? "";
                        contentDictList.Add(new Dictionary<string, string>{{"FileURL", filePath}, {"ThumbURL", thumbPath}});
                    }
                    else {
                        log.Error("JSAPI queryContent: download/cache failed for Content " + objId);
                    }
                }
            }

            var r = Response("queryContentResponse",
                contentDictList,
                "ContentVersion"
            );
            callback(r);

        }


        /// <summary>
        /// Reports whether the record type named by request.ObjectType is available locally; the
        /// bool is converted by BoolUtil.fromBoolean before it is sent.
        /// </summary>
        protected Task JSAPI_sobjectexists(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject ret = null;
            string objectType = request.ObjectType;
            if (string.IsNullOrEmpty(objectType)) {
                ret = ErrorResponse("Error objecttype required for sobjectexists query");
            }
            else {
                ISalesforceSubsystem ss = this.SfSub;
                var exists = ss.haveSObject(objectType);
                ret = Response("sobjectExistsResponse", BoolUtil.fromBoolean(exists), objectType);
            }
            callback(ret);
            // Nothing is awaited, so the returned task is already complete; the answer has gone
            // through callback.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Opens a record page for one record and answers only after the user leaves that page,
        /// sending the record's fields as read afterwards so that changes made on the page are
        /// included.
        /// </summary>
        protected async Task JSAPI_viewobject(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            var objectType = request.ObjectType;
            if (string.IsNullOrWhiteSpace(objectType)) {
                callback(ErrorResponse("viewObject: object type is not specified, or is not valid"));
                return;
            }
            if (!dict.TryGetStringValue("Id", out string objId) || string.IsNullOrWhiteSpace(objId)) {
                callback(ErrorResponse("viewObject: object id is not specified, or is not valid (" + objId + ")"));
                return;
            }

            log.Info("JSAPI viewobject: " + objectType + ", " + objId);

            var editmode = false;
            // editmode is removed from dict once read and picks an edit layout or a display
            // layout.
            if (dict.TryGetBoolFromStringValue("editmode", out bool boolval)) {
                dict.Remove("editmode");
                editmode = boolval;
            }

            // sanity check the object id
            {
                // Querying on Id alone makes an unknown record fail before any page is pushed.
                var args = new Dictionary<string,string> { {"Id", objId} };
                var sql = QueryUtil.selectStatementFromDictionary(args, objectType);
                var objArray = QueryUtil.executeQuery(sql);
                if (objArray == null || objArray.Length == 0) {
                    callback(ErrorResponse("viewObject: object " + objectType + " id " + objId + " not found"));
                    return;
                }
            }

            SFLayoutMode mode = editmode ? SFLayoutMode.LayoutModeEdit : SFLayoutMode.LayoutModeDisplay;
            // Completed with null when the page disappears; that null makes the re-select below
            // fall back to objId.
            var tcs = new TaskCompletionSource<string>();
            // The view model and the page are built and pushed through Hlp.MainThreadActionAsync;
            // closing the page is waited for separately through tcs.
            await Hlp.MainThreadActionAsync ( async delegate {
                Page page;
                page = new ObjectSplitPage(await ObjectSplitPageViewModel.Factory(objectType, objId, mode));
                page.Disappearing += (sender, e) => {
                    tcs.TrySetResult(null);
                };

                await PushAsync(page);
            });
            // Waits for the Disappearing event, which can come long after the push.
            var resultId = await tcs.Task;

            // re-select the same object, grab all columns for the response.
            {
                var args = new Dictionary<string,string> { {"Id", resultId ?? objId } };
                var sql = QueryUtil.selectStatementFromDictionary(args, objectType);
                // If the re-select fails, the response still goes out, carrying an empty array.
                var objArray = QueryUtil.executeQuery(sql) ?? new Dictionary<string, string>[0];
                var retObj = Response("viewResponse", objArray, objectType);
                callback(retObj);
                return;
            }
        }

        /// <summary>
        /// Runs a query built from every remaining string argument, shows the record page for Id in
        /// display mode, and after the page closes returns the rows found before it opened.
        /// </summary>
        protected async Task JSAPI_viewrelated(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            var objectType = request.ObjectType;

            RequestObject retObj = null;

            // Both Id and relationshipName are required; without them retObj stays null, and
            // callback receives that null.
            if (dict.TryGetStringValue("Id", out var objId) && dict.TryGetStringValue("relationshipName", out var relationshipName)) {
                log.Info("JSAPI viewrelated: " + objectType + ", " + objId + ", " + relationshipName);

                dict.Remove("relationshipName");

                // relationshipName has already been removed, so it is not part of the query;
                // values that are not strings are passed as null.
                var args = dict.ToDictionary(pair => pair.Key, pair => pair.Value as string);
                var sql = QueryUtil.selectStatementFromDictionary(args, objectType);
                var objArray = QueryUtil.executeQuery(sql);
                if (objArray == null || objArray.Length == 0) {
                    callback(ErrorResponse("viewRelated: object " + objectType + " id " + objId + " not found"));
                    return;
                }

                // Unlike JSAPI_viewobject, this builds the view model and page before switching to
                // the main thread.
                var page = new ObjectSplitPage(await ObjectSplitPageViewModel.Factory(objectType, objId, layoutMode: SFLayoutMode.LayoutModeDisplay));
                var tcs = new TaskCompletionSource<bool>();
                await Hlp.MainThreadActionAsync ( async delegate {
                    page.Disappearing += (sender, e) => {
                        tcs.TrySetResult(true);
                    };

                    await PushAsync(page);
                });
                await tcs.Task;

                // The rows are the ones read before the page opened; changes made on the page are
                // not read again.
                retObj = Response("viewResponse", objArray, objectType);
            }
            callback(retObj);
        }

        /// <summary>
        /// Changes the title of the WebPage being displayed.
        /// </summary>
        protected Task JSAPI_setcontenttitle(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            // Without a title, callback receives null. With one, Ok is sent as soon as the update
            // is queued, before it runs, and the update does nothing when the top page is not a
            // web page.
            if (dict.TryGetStringValue("title", out var contentTitle)) {
                log.Info("JSAPI setcontenttitle: " + contentTitle);
                Device.BeginInvokeOnMainThread(() => {
                    var topPage = App.CurrentApp.GetTopPage() as PlatformWebPage;
                    topPage?.UpdatePageTitle(contentTitle);
                });
                response = Response("contenttitleResponse", "Ok");
            }
            callback(response);
            return Task.FromResult(false);
        }

        /// <summary>
        /// Sets the confirmation message to show when the WebPage is navigated away from (or app is quit).
        /// </summary>
        protected async Task JSAPI_setleavepagemessage(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            // When Data is not a string, or the top page is not a web page, callback receives
            // null. An empty string is kept as the message; "(Empty)" appears only in the log.
            if (request.Data is string message) {
                var messageToLog = message.Length == 0 ? "(Empty)" : message;
                log.Info("JSAPI setLeavePageMessage: " + messageToLog);

                TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

                Device.BeginInvokeOnMainThread(() => {
                    var topPage = App.CurrentApp.GetTopPage() as PlatformWebPage;
                    if (topPage != null) {
                        topPage.LeavePageConfirmationMessage = message;
                        response = Response("leavePageMessageResponse", "Ok");
                    }
                    // Set after response is assigned on the main thread, so the awaiting code
                    // reads the final response.
                    tcs.SetResult(true);
                });

                await tcs.Task;
            }

            callback(response);
        }

        /// <summary>Returns URL representing a content document for a given ID.</summary> 
        protected async Task JSAPI_getcontenturl(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            // Finds a local content document by Id, or by Title when no Id is given, makes sure
            // its file is downloaded, stages it as HTML and returns the staged path, a local URL
            // and the title. Any failure along the way leaves response null.
            RequestObject response = null;
            var docsub = App.currentSession.DocSub;
            string documentId = null;
            var ec = new ErrorContainer();
            string filepath;

            var documentTitle = string.Empty;

            var didParseId = dict.TryGetStringValue("Id", out documentId);
            if (!didParseId) {
                bool didParseTitle = dict.TryGetStringValue("Title", out var title);
                if (didParseTitle) {
                    // The title lookup also fills documentId; a non-zero status is only logged,
                    // and an empty documentId then skips everything below.
                    int status = docsub.getLocalFullPathFilenameAndIdByTitle(ec, title, out filepath, out documentId);
                    if (status != 0) {
                        log.Error(string.Format("docsub->getLocalDocumentIndexAndTitle failed ({0})", status));
                    }
                }
            }

            if (!string.IsNullOrEmpty(documentId)) {
                log.Info("JSAPI getcontenturl: " + documentId);
                // The Id is converted by SFDCUtil before any lookup, and an empty result skips the
                // rest.
                documentId = SFDCUtil.convert15CharTo18CharId(documentId);

                if (documentId.Length > 0) {
                    filepath = string.Empty;

                    // The user could already have the latest version of the ContentVersion file
                    // downloaded, so first check to see if it's available locally (or querying the server to see if it's out of date).

                    int documentIndex = -1;
                    // documentIndex is the local index that every later document call uses; status
                    // 0 means the document was found.
                    int status = docsub.getLocalDocumentIndexAndTitle(ec, documentId, ref documentIndex, out documentTitle);

                    if (status != 0) {
                        log.Error(string.Format("docsub->getLocalDocumentIndexAndTitle failed ({0})", status));
                    }
                    else {
                        // 'Install' downloads the ContentVersion's file data (on demand) and caches it on the device.
                        await DocumentUtil.ExecuteDocumentAction(docbutton_t.DS_BUTTON_INSTALL, documentIndex);

                        status = docsub.getLocalFullPathFilename(ec, documentIndex, out filepath);
                        if (status != 0) {
                            log.Error(string.Format("docsub->getLocalFullPathFilename failed ({0})", status));
                            // An empty path makes the staging step below skip, which leaves
                            // response null.
                            filepath = string.Empty;
                        }
                    }

                    if (filepath.Length > 0) {
                        // A null staging result means no response is built.
                        String stagedPath = await DocumentUtil.StageHTMLFile(filepath, documentId);
                        if (stagedPath == null) {
                            log.Error("JSAPI getContentURL: Error staging target file " + filepath);
                        }
                        else {
                            // Resources are set up after staging and before any URL is returned.
                            await DocumentUtil.SetupHTMLResources(documentId);

                            String path = await FileUtil.GetLocalFullPathFromPathAsync(stagedPath);
                            String newPath = await FileUtil.GetLocalURLFromPathAsync(stagedPath);
                            (var withNavigationBar, var withNavigation) = DocumentUtil.GetUINavigationQueryParametersForId(documentId);
                            if (withNavigation) {
                                string uiQueryParameter = "?hideNavigationBar=true";
                                newPath += uiQueryParameter;
                                path += uiQueryParameter;
                            }
                            else if (withNavigationBar) {
                                string uiQueryParameter = "?hideNavigation=true";
                                newPath += uiQueryParameter;
                                path += uiQueryParameter;
                            }

                            if (string.IsNullOrEmpty(documentTitle)) {
                                status = docsub.getLocalDocumentIndexAndTitle(ec, documentId, ref documentIndex, out documentTitle);
                                ErrorUtil.LUAssert(status == 0, "Assertion failure");
                            }

                            var urlDict = new Dictionary<string, string>();
                            urlDict.Add("filepath", path);
                            urlDict.Add("url", newPath);
                            urlDict.Add("title", documentTitle);
                            // The response names ContentDocument as its object type.
                            response = Response("contentURLResponse", urlDict, "ContentDocument", null);
                        }
                    }
                }
            }

            callback(response);
        }

        /// <summary>Returns custom label value for the specified base key and locale</summary>
        protected Task JSAPI_getcustomlabels(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            // An empty locale counts as missing, so the user's locale is used.
            var hasLocale = dict.TryGetStringValue("locale", out string locale) && !string.IsNullOrEmpty(locale);
            if (!hasLocale) {
                locale = App.currentSession?.CurrentUserLocale;
                if (string.IsNullOrEmpty(locale)) {
                    log.Error("getCustomLabels: locale is null, using en_US");
                    locale = "en_US";
                }
            }
            log.Debug("getCustomLabels using locale: " + locale);

            IList<string> labelNames;
            // A missing or empty labelNames gives an empty result dictionary, not an error.
            if (!dict.TryGetStringArrayValue("labelNames", out labelNames) || labelNames.Count <= 0)
                labelNames = new List<string>();
            ErrorUtil.LUAssert(labelNames != null, "Assertion failure");

            var customLabelsDict = new Dictionary<string, string>();
            foreach (string labelName in labelNames) {
                // Null names are skipped and do not appear in the result.
                if (labelName == null) {
                    continue;
                }
                var storageKey = sftool.CS_PROPERTY_CUSTOM_LABEL(labelName, locale);
                string customLabelValue = null;
                if (Setting.Instance.GetLocalProperty(storageKey, ref customLabelValue)) {
                    customLabelsDict.Add(labelName, customLabelValue);
                }
                else {
                    // Fallback applies only to the user's locale; a caller-given locale, or en_US
                    // itself, goes straight to a null value. Example: pt-BR splits into pt and BR,
                    // so pt is tried and then en_US.
                    if (!hasLocale && locale != "en_US") {
                        // `locale` comes from the current user.
                        // as a fallback:
                        // 1. first fall back to `LANG`, if there is one
                        //    this would fall back from locale `de_DE` to language `de`
                        // 2. next fall back to a guess of en_US
                        var localeParts = locale.Split(new char[] { '_', '-' });
                        // A locale with no separator has no language part to try and goes on to
                        // en_US.
                        if (localeParts.Length > 1) {
                            // locale is in the format {LANG}_{COUNTRY} or {LANG}-{COUNTRY}
                            var langCode = localeParts[0];
                            log.Debug($"getCustomLabels did not find value for label name `{labelName}`, falling back to `{langCode}`");
                            storageKey = sftool.CS_PROPERTY_CUSTOM_LABEL(labelName, langCode);
                            if (Setting.Instance.GetLocalProperty(storageKey, ref customLabelValue)) {
                                customLabelsDict.Add(labelName, customLabelValue);
                                continue;
                            }
                        }
                        log.Debug($"getCustomLabels did not find value for label name `{labelName}`, falling back to `en_US`");
                        storageKey = sftool.CS_PROPERTY_CUSTOM_LABEL(labelName, "en_US");
                        if (Setting.Instance.GetLocalProperty(storageKey, ref customLabelValue)) {
                            customLabelsDict.Add(labelName, customLabelValue);
                            continue;
                        }
                    }
                    log.Debug($"getCustomLabels did not find any value for label name `{labelName}`");
                    // The key is present with a null value, so the caller can tell that the label
                    // was looked up and not found.
                    customLabelsDict.Add(labelName, null);
                }
            }

            var resp = Response("getCustomLabelsResponse", customLabelsDict);
            callback(resp);
            return Task.FromResult(0);
        }

        /// <summary> Opens a MMF containing decoded base 64 as an octet-stream, generates a PDF and stores it locally. </summary>
        protected async Task JSAPI_saveas(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            string displayRaw = null;
            // displayresult is parsed by BoolUtil.ToBoolean; when it is missing, the file is not
            // opened.
            bool shouldDisplay = dict.TryGetStringValue("displayresult", out displayRaw) ? BoolUtil.ToBoolean(displayRaw) : false;

            var hasFilename = dict.TryGetStringValue("filename", out string filename)
                || dict.TryGetStringValue("fileName", out filename);
            var hasDataUri = dict.TryGetStringValue("datauri", out string dataUri);

            dict.TryGetStringValue("docnode", out string docnode);
            docnode = docnode ?? "window.document"; // Javascript 'window.document' for building output html

            dict.TryGetStringValue("headernode", out string headernode);
            dict.TryGetStringValue("footernode", out string footernode);

            dict.TryGetValue("printoptions", out object printoptions);
            // A top-level papersize is copied in only when printoptions has none, so a nested
            // value takes priority; when neither is present, null is stored.
            var printoptionsDict = printoptions as Dictionary<string, object> ?? new Dictionary<string, object>();
            if (!printoptionsDict.ContainsKey("papersize")) {
                dict.TryGetStringValue("papersize", out string paperSize);
                printoptionsDict["papersize"] = paperSize;
            }

            if (hasFilename) {
                // Every invalid file-name character splits the name, and the pieces are rejoined
                // with underscores. Example: a/b.pdf becomes a_b.pdf.
                var safeFilename = string.Join("_", filename.Split(Path.GetInvalidFileNameChars()));
                if (!FileUtil.IsFileNameValid(safeFilename)) {
                    callback(ErrorResponse("Error: invalid characters in filename"));
                    return; // nothing to do
                }

                if (hasDataUri && !string.IsNullOrEmpty(dataUri)) {
                    var base64String = dataUri.Substring(dataUri.IndexOf("base64,") + 7);
                    var bytes = Convert.FromBase64String(base64String);
                    var fs = DependencyService.Get<IFileService>();
                    var pdf = await fs.WriteStageFile(safeFilename, bytes, "datacache");
                    if (fs.isNullFile(pdf)) {
                        callback(ErrorResponse("Error: Unable to save file."));
                        return;
                    }

                    if (shouldDisplay) {
                        // Opening the file is queued on the main thread and not awaited, so the
                        // response below goes out right away.
                        Device.BeginInvokeOnMainThread(async () => {
                            // this should probably be called display rather than share.
                            var success = false;
                            success = await fs.LaunchFile(pdf);
                            if (!success) {
                                log.Error("File could not be opened! " + pdf?.path);
                            }
                        });
                    }

                    var pdfDict = new Dictionary<string, string>();
                    pdfDict.Add("FilePath", pdf.path);
                    var result = Response("saveasResponse",
                        pdfDict
                    );
                    callback(result);
                }
                else {
                    var tcs = new TaskCompletionSource<bool>();
                    // The delegate sends the answer, and tcs keeps this handler from finishing
                    // until the delegate has run.
                    PDFRequestAction?.Invoke(safeFilename, docnode, headernode, footernode, printoptionsDict, delegate(String filePath) {
                        // A null path from the PDF producer means the PDF was not made.
                        if (filePath == null) {
                            callback(ErrorResponse("Error: PDF generation failed"));
                        }
                        else {
                            if (shouldDisplay) {
                                // Opening is queued and not awaited, so the response below is sent
                                // first.
                                Device.BeginInvokeOnMainThread(async () => {
                                    // this should probably be called display rather than share.
                                    var success = false;
                                    var file = await FileUtil.GetFileFromPathAsync(filePath);
                                    if (file != null) {
                                        var fs = DependencyService.Get<IFileService>();
                                        success = await fs.LaunchFile(file);
                                    }

                                    if (!success) {
                                        log.Error("File could not be opened! " + file?.path);
                                    }
                                });
                            }

                            var pdfDict = new Dictionary<string, string>();
                            pdfDict.Add("FilePath", filePath);
                            var result = Response("saveasResponse",
                                pdfDict
                            );
                            callback(result);
                        }
                        // Set on both outcomes, so the await below ends as soon as the delegate
                        // has run.
                        tcs.SetResult(true);
                    });

                    await tcs.Task;
                }
            }
            else {
                callback(ErrorResponse("Error: missing filename"));
            }
        }

        /// <summary>
        /// Maps a record Id to its type name through SFObjectInfo, and an empty result is an error.
        /// The task's true or false only mirrors the outcome; the answer itself goes through
        /// callback.
        /// </summary>
        protected Task JSAPI_objecttypeforid(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            if (dict.TryGetStringValue("objectId", out string objectId)) {
                string objectType = SFObjectInfo.SObjectTypeForId(objectId);
                if (string.IsNullOrEmpty(objectType)) {
                    callback(ErrorResponse("Error: ObjectTypeForId - No object type for object Id: " + objectId));
                    return Task.FromResult(false);
                }

                var typeDict = new Dictionary<string, string>();
                typeDict.Add("objectType", objectType);
                var result = Response("objectTypeForIdResponse",
                    typeDict
                );
                callback(result);
                return Task.FromResult(true);
            }

            callback(ErrorResponse("Error: ObjectTypeForId - object Id not provided."));
            return Task.FromResult(false);
        }

        /// <summary>
        /// Invokes OS-specific native functionality to display printing options.
        /// No args needed.
        /// </summary>
        protected Task JSAPI_print(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            // Success is sent right after PrintRequestAction is invoked, so no print outcome is
            // ever reported.
            var response = "success";
            PrintRequestAction?.Invoke();
            callback(Response("printResponse", response));
            return Task.FromResult(false);
        }

        protected Task JSAPI_getplatform(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            // The platform text from DeviceUtil.Platform(true) is sent unchanged.
            var platform = DeviceUtil.Platform(true);
            callback(Response("platformResponse", platform));
            return Task.FromResult(false);
        }

        /// <summary>
        /// Lists a folder's files as a map from file name to full path; a folder that cannot be
        /// read gives an error response, and a missing folder argument gives its own error.
        /// </summary>
        protected async Task JSAPI_getfilelist(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            if (dict.TryGetStringValue("folder", out string folderPath)) {
                var folder = await FileUtil.GetFolderFromPathAsync(folderPath);
                List<string> fileList = null;
                try {
                    // Any exception while listing is logged as a warning and then reported as an
                    // access error.
                    fileList = await folder.GetFileNamesAsync();
                }
                catch (Exception ex) {
                    log.Warn("getFileList: " + ex.Message);   // Folder could not be accessed, may not exist, or does not exist at location.
                }
                if (fileList == null) {
                    response = ErrorResponse("getFileList: unable to access folder '" + folderPath + "'");
                }
                else {
                    var fileListDict = new Dictionary<string, string>();
                    for (var i = 0; i < fileList.Count; i++) {
                        var path = fileList[i];
                        var fileName = Path.GetFileName(path);
                        // Assignment by index, so two entries with the same file name keep the
                        // last path instead of throwing.
                        fileListDict[fileName] = path;
                    }

                    response = Response("fileListResponse", fileListDict);
                }
            }
            else {
                response = ErrorResponse("getFileList: missing folder parameter");
            }

            callback(response);
        }

        protected async Task JSAPI_deletefile(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            // Without filePath, callback receives null.
            if (dict.TryGetStringValue("filePath", out string filePath)) {
                var success = await FileUtil.DeleteFileAsync(filePath);
                if (!success) {
                    response = ErrorResponse("deleteFile: delete failed");
                }
                else {
                    response = Response("deleteFileResponse", "Ok");
                }
            }
            callback(response);
        }

        protected async Task JSAPI_getfilecachepath(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            // Returns the path of the document staging data cache folder, or an error when it
            // cannot be found.
            var folder = await FileUtil.GetDocumentStagingDataCacheDirectory();
            if (folder == null) {
                response = ErrorResponse("getfilecachepath: HTML cache path not found.");
            }
            else {                                // Folder found, success
                response = Response("getFileCachePathResponse", folder.path);
            }
            callback(response);
        }

        /// <summary>
        /// Returns a file's contents as base64, together with its path and its size in bytes.
        /// </summary>
        protected async Task JSAPI_getfiledata(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            if (!dict.TryGetStringValue("filePath", out string filePath)) {
                callback(ErrorResponse("getFileData: 'filePath' key not specified"));
                return;
            }
            var stream = await FileUtil.GetFileStreamFromPathAsync(filePath);
            if (stream == null) {
                callback(ErrorResponse("getFileData: file data retrieval failed: " + filePath));
                return;
            }

            // The length is read and the stream rewound before encoding, so the whole file is
            // encoded from its first byte.
            var length = stream.Length;
            stream.Position = 0;

            var b64 = AttachmentUtil.GetBase64StringFromStream(stream);

            var pDict = new Dictionary<string, string>();
            pDict["filePath"] = filePath;
            pDict["base64"] = b64;
            // Size is the stream length in bytes, sent as text.
            pDict["fileSize"] = $"{length}";
            callback(Response("getFileDataResponse", pDict));
        }

        protected async Task JSAPI_getlocation(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            var locDict = new Dictionary<string, string>();
            var position = await LocationUtil.GetDevicePositionAsync();
            // Without a position, callback receives null.
            if (position != null) {
                // The coordinates are sent as text formatted with the current culture.
                locDict["latitude"] = $"{position.Latitude}";
                locDict["longitude"] = $"{position.Longitude}";
                response = Response("getLocationResponse", locDict);
            }
            callback(response);
        }
    }
}
