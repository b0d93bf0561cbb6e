/*
 * Handlers on the partial JSAPI class answer requests from the hybrid web page about syncing,
 * autosync, mail, login refresh, field service templates and flows, quick actions, settings,
 * layouts, record types and related lists. Each handler takes a RequestObject, a dictionary of
 * parsed parameters and a callback, builds its reply with Response or ErrorResponse, and passes
 * that reply to the callback. The synchronous handlers return an already completed Task, while the
 * async ones await their work before invoking the callback. The field _globalSyncRegistration is
 * shared between handlers: JSAPI_registersync sets it, and JSAPI_syncdata reads it to decide
 * whether it must subscribe to sync notifications itself.
 */
using Android.Webkit;
using Android.OS;
using Android.Content;
using Android.Net;
using Android.App;
using Android.Runtime;
using Android.Util;
using AppResources = Resources.AppResources;
using Salesforce;
using Garnovia;
using Xamarin.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using xpulsar.Droid;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar {
    public partial class JSAPI
        : xpulsar.Navigation.IDispatchToHomeAppHandler
        , IMessageObserver
        , IDisposable {

        //**************************************************************
        protected Task JSAPI_registersync(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            // The flag comes from request.Data rather than from dict, and a Data value that is not
            // a string becomes null before BoolUtil.ToBoolean sees it. The stored result is what
            // JSAPI_syncdata later checks before adding its own subscriptions.
            string requestedString = request.Data as string;
            _globalSyncRegistration = BoolUtil.ToBoolean(requestedString);
            if (_globalSyncRegistration) {
                log.Info("JSAPI Registering for Sync Notifications");

                // syncFinished handles the done notification, while syncProgress handles both the
                // started and update notifications, so every progress message reaches the page
                // through the same handler.
                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_DONE, this.syncFinished);
                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_STARTED, this.syncProgress);
                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_UPDATE, this.syncProgress);
            }
            else {
                log.Info("JSAPI Unregistering for Sync Notifications");

                // These are the same three notifications that the registering branch subscribes
                // to.
                this.Unsubscribe<UserSession>(Setting.NOTIF_SYNC_STARTED);
                this.Unsubscribe<UserSession>(Setting.NOTIF_SYNC_DONE);
                this.Unsubscribe<UserSession>(Setting.NOTIF_SYNC_UPDATE);
            }

            // The reply echoes the stored flag, so an unregister request gets {"registered":
            // false} back.
            Dictionary<string, bool> responseResultDict = new Dictionary<string, bool> {
                { "registered", _globalSyncRegistration }
            };
            RequestObject responseObj = Response("registersyncResponse", responseResultDict);
            callback(responseObj);

            // All of the work above runs synchronously, so the returned task is already complete.
            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_syncdata(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            log.Info("JSAPI Sync Requested");

            // need to register for NOTIF_SYNC_DONE so we can send notifications back to the hybrid side to update views
            if (!_globalSyncRegistration) {
                // When the page has not registered globally, the same three subscriptions are
                // added here so that sync results still reach the page. When the flag is set,
                // JSAPI_registersync has already added them and this block is skipped.
                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_DONE, this.syncFinished);
                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_STARTED, this.syncProgress);
                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_UPDATE, this.syncProgress);
            }

            // The arguments start out set up for a normal sync, and the block below may set them
            // up again for a mini sync or a single-object sync.
            var syncArgs = new SyncArgs();
            syncArgs.initializeForNormalSync();
            {
                bool miniSyncEnabled = false;
                // Both mode flags are read from string values in dict, so the page sends them as
                // text.
                dict.TryGetBoolFromStringValue("miniSyncEnabled", out miniSyncEnabled);

                bool singleObjectSyncEnabled = false;
                dict.TryGetBoolFromStringValue("singleObjectSyncEnabled", out singleObjectSyncEnabled);

                StringList miniSyncObjectList = new StringList();
                object miniSyncObjectListObj;
                // The value is copied only when it is a List<string>. A value of any other type
                // leaves miniSyncObjectList empty.
                if (dict.TryGetValue("miniSyncObjectList", out miniSyncObjectListObj)) {
                    (miniSyncObjectListObj as List<string>)?.ForEach(str => miniSyncObjectList.Add(str));
                }

                var spApplication = this.SfSub;
                // A non-empty object list turns mini sync on even when the flag is false or
                // missing. For example, miniSyncObjectList ["Account"] with no miniSyncEnabled key
                // gives a mini sync of Account only.
                if (!miniSyncEnabled && miniSyncObjectList.Count > 0) {
                    miniSyncEnabled = true;
                }

                // When mini sync is on but no object types were given, the list is taken from
                // SfSub.getSObjectTypes instead.
                if (miniSyncEnabled && miniSyncObjectList.Count == 0) {
                    miniSyncObjectList = spApplication.getSObjectTypes();
                }

                // Mini sync wins: when both mode flags are set, singleObjectSyncEnabled is ignored
                // because of the else-if below.
                if (miniSyncEnabled) {
                    syncArgs.initializeForMiniSync();

                    syncArgs.miniSyncObjectTypeList = miniSyncObjectList;

                    string reachabilityStartTime = "";
                    string reachabilityEndTime = "";
                    // The start and end strings are passed on exactly as received, with no date
                    // parsing in this method.
                    dict.TryGetStringValue("reachabilityStartTime", out reachabilityStartTime);
                    dict.TryGetStringValue("reachabilityEndTime", out reachabilityEndTime);

                    syncArgs.reachabilityStartDate = reachabilityStartTime;
                    syncArgs.reachabilityEndDate = reachabilityEndTime;

                    object reachabilityObj;
                    // The map is built only when the value is a Dictionary<string, object>. Within
                    // it, entries whose value is not a List<string> are skipped. If the whole
                    // value has the wrong type, syncArgs keeps whatever map initializeForMiniSync
                    // left in place.
                    if (dict.TryGetValue("reachabilityDateFieldMap", out reachabilityObj)) {
                        Dictionary<string, object> reachabilityDict = reachabilityObj as Dictionary<string, object>;
                        if (null != reachabilityDict) {
                            StringStringListDict reachabilityDateFieldMap = new StringStringListDict();
                            foreach (KeyValuePair<string, object> pair in reachabilityDict) {
                                StringList fieldList;
                                List<string> reachFieldList = pair.Value as List<string>;
                                if (null != reachFieldList) {
                                    fieldList = new StringList();
                                    reachFieldList.ForEach(str => fieldList.Add(str));
                                    reachabilityDateFieldMap[pair.Key] = fieldList;
                                }
                            } // end of foreach
                            syncArgs.reachabilityDateFieldMap = reachabilityDateFieldMap;
                        } // end of if
                    } // end of if
                }
                else if (singleObjectSyncEnabled) {
                    // The root id and both lists below are optional, and each overrides the
                    // defaults from initializeForSingleObjectSync only when it is present.
                    syncArgs.initializeForSingleObjectSync();

                    string singleObjectRootId;
                    dict.TryGetStringValue("rootObjectId", out singleObjectRootId);
                    // A missing or empty rootObjectId leaves syncArgs.rootObjectId as the
                    // initializer set it.
                    if (!string.IsNullOrEmpty(singleObjectRootId)) {
                        syncArgs.rootObjectId = singleObjectRootId;
                    }

                    object parentIdFieldListObj;
                    // Once the key exists, a value that is not a List<string> still assigns an
                    // empty list, replacing the default.
                    if (dict.TryGetValue("parentIdFieldList", out parentIdFieldListObj)) {
                        StringList parentIdFieldList = new StringList();
                        (parentIdFieldListObj as List<string>)?.ForEach(str => parentIdFieldList.Add(str));
                        syncArgs.parentIdFieldList = parentIdFieldList;
                    }

                    object childRelationshipListObj;
                    if (dict.TryGetValue("childRelationshipList", out childRelationshipListObj)) {
                        StringList childRelationshipList = new StringList();
                        (childRelationshipListObj as List<string>)?.ForEach(str => childRelationshipList.Add(str));
                        syncArgs.childRelationshipList = childRelationshipList;
                    }
                }
            }

            string syncDesc = "";
            // syncDesc is used only in the log line. A normal sync logs an empty suffix.
            if (syncArgs.isMiniSync()) {
                syncDesc = "(mini sync)";
            }
            else if (syncArgs.isSingleObjectOnlySync()) {
                syncDesc = "(single object sync)";
            }
            log.Info($"Manual sync requested {syncDesc}");

            // NOTE: we do not expose the success and failure callbacks via javascript API
            //       for normal hybrid sync, this side does not care whether sync succeeded or failed
            //       for other syncs, other notifications may be published (which the hybrid side subscribes to)
            App.currentSession.SyncInBackgroundIfPossible(syncArgs);

            Dictionary<string, bool> responseResultDict = new Dictionary<string, bool> {
                { "requested", true }
            };
            RequestObject responseObj = Response("syncDataResponse", responseResultDict);
            callback.Invoke(responseObj);
            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_interruptsync(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject responseObj = null;

            log.Info("JSAPI sync interrupt requested");
            // errContainer collects error details from requestSyncInterrupt and is read only when
            // the interrupt fails.
            ErrorContainer errContainer = new ErrorContainer();
            var spApplication = this.SfSub;
            // Any result other than SYNC_RESULT_SUCCESS counts as failure. The page gets a localized
            // message, and the detailed error text goes only to the log.
            var retVal = spApplication.requestSyncInterrupt(errContainer);
            if (SyncResult_t.SYNC_RESULT_SUCCESS != retVal) {
                responseObj = this.ErrorResponse(AppResources.OnlineStatusPage_SyncButton_Clicked_Sync_was_unable_to_be_interrupted_at_this_time_);
                // The formatted error messages are written to the log only and are never sent to
                // the page.
                string errString = errContainer.getFormattedMessages();
                log.Error($"Sync interrupt failed with sync result code: {retVal}, and error message: {errString}");
            }
            else {
                Dictionary<string, bool> responseResultDict = new Dictionary<string, bool> {
                    { "success", true }
                };
                // On success the page receives {"success": true}.
                responseObj = Response("interruptSyncResponse", responseResultDict);
            }

            callback.Invoke(responseObj);
            return Task.FromResult(true);
        }

        protected async Task JSAPI_mail(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            log.Info("JSAPI mail");

            // to, cc and attach are fetched as plain objects and then cast to List<string> in the
            // call below, so a value of any other type reaches sendEmail as null.
            dict.TryGetValue("to", out object to);
            dict.TryGetValue("cc", out object cc);

            dict.TryGetStringValue("body", out string body);
            dict.TryGetStringValue("subject", out string subject);

            dict.TryGetValue("attach", out object attachmentTargetIds);

            // The attachment list is taken from the "attach" key and passed to sendEmail by its
            // named parameter.
            bool success = await xpulsar.Util.Mailer.sendEmail(to as List<string>, subject, body, cc as List<string>, attachments: attachmentTargetIds as List<string>);
            // When sendEmail returns false, no reply object is built, and the callback receives
            // null.
            if (success) {
                response = Response("mailResponse", "success");
            }

            callback.Invoke(response);
        }

        protected Task JSAPI_getautosyncstatus(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            // The current AutosyncEnabled value is read from the OnlineManager singleton and
            // turned into text by BoolUtil.fromBoolean before it is logged and returned.
            string statusStulyp = BoolUtil.fromBoolean(OnlineStatus.OnlineManager.Instance.AutosyncEnabled);
            log.Info("JS API queried autosync status mode: " + statusStulyp);
            RequestObject responseObj = Response("getAutosyncStatusResponse", statusStulyp);
            callback.Invoke(responseObj);

            return Task.FromResult(true);
        }

        protected Task JSAPI_setautosyncstatus(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject responseObj = null;

            // The value must be a non-empty string in request.Data. A null, empty or non-string
            // value takes the error branch.
            string str = request.Data as string;
            if (!string.IsNullOrEmpty(str)) {
                bool setEnabled = BoolUtil.ToBoolean(str);
                string enabledStr = (setEnabled) ? "On" : "Off";
                log.Info("JS API Requested Autosync " + enabledStr);
                OnlineStatus.OnlineManager.Instance.AutosyncEnabled = setEnabled;

                // After the write, the property is read back rather than echoing setEnabled, so
                // the reply shows the value the manager actually holds.
                string statusStulyp = BoolUtil.fromBoolean(OnlineStatus.OnlineManager.Instance.AutosyncEnabled);
                log.Info("JS API queried autosync status mode: " + statusStulyp);
                responseObj = Response("setAutosyncStatusResponse", statusStulyp);
            }
            else {
                responseObj = ErrorResponse("missing SetAutosyncStatus value!");
            }

            callback.Invoke(responseObj);
            return Task.FromResult(true);
        }

        protected async Task JSAPI_refreshlogin(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            // A logout request needs a "logout" key whose text BoolUtil.ToBoolean reads as true. A
            // missing key falls through to a session refresh.
            bool shouldLogout = dict.TryGetStringValue("logout", out string shouldLogoutStr)
                ? BoolUtil.ToBoolean(shouldLogoutStr)
                : false;
            if (shouldLogout) {
                // On the logout path, the page receives its OK reply before LogoutSession is
                // awaited, so the reply goes out before the logout runs.
                response = Response("refreshLoginResponse", "OK");
                callback(response);
                await App.currentSession.LogoutSession(true);
            }
            else {
                // On the refresh path, the callback runs from inside RefreshSession's completion
                // delegate and gets OK or an error depending on the success value passed in.
                await App.currentSession.RefreshSession(success => {
                    response = success ? Response("refreshLoginResponse", "OK") : ErrorResponse("Failed Login Refresh");
                    callback(response);
                });
            }
        }

        //**************************************************************
        protected Task JSAPI_getfsltemplate(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            string templateId;
            string templateName;
            // The template dictionary is fetched up front because it is needed both to look up a
            // template by name and to return the whole set when no id or name is given.
            var allFieldServiceTemplatesDict = SFSubUtilLocator.SubUtil.getFieldServiceReportDictionary();

            // Template JSON retrieval
            string templateJSON = null;
            // TemplateId takes precedence over TemplateName and is used even when the dictionary
            // is null.
            if (dict.TryGetStringValue("TemplateId", out templateId)) {
                templateJSON = SFSubUtilLocator.SubUtil.getFieldServiceTemplate(templateId);
                response = Response("fslTemplateResponse", templateJSON);
            }
            else if (allFieldServiceTemplatesDict != null) {
                if (dict.TryGetStringValue("TemplateName", out templateName)) {
                    // The name is turned into an id through the dictionary, and the template JSON
                    // is then fetched by that id.
                    allFieldServiceTemplatesDict?.TryGetValue(templateName, out templateId);
                    templateJSON = SFSubUtilLocator.SubUtil.getFieldServiceTemplate(templateId);
                    response = Response("fslTemplateResponse", templateJSON);
                }
                else {
                    // When neither TemplateId nor TemplateName is given, the whole template
                    // dictionary is returned.
                    response = Response("fslTemplateResponse", allFieldServiceTemplatesDict);
                }
            }
            else {
                // The error is returned only when no TemplateId was given and the dictionary could
                // not be fetched.
                response = ErrorResponse("Error returning template information");
            }

            callback.Invoke(response);
            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_getfslflows(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            var allFslFlowsDict = SFSubUtilLocator.SubUtil.getFieldServiceFlowDictionary();

            // An empty flow dictionary still counts as success, and only null produces the error.
            if (allFslFlowsDict != null) {
                response = Response("fslFlowsResponse", allFslFlowsDict);
            }
            else {
                response = ErrorResponse("Error returning flow information");
            }

            callback.Invoke(response);
            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_executefslflow(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            string flowId;
            string flowName = null;

            // Because || short-circuits, FlowName is looked up only when FlowId is not found. When
            // FlowId is present, flowName stays null.
            if (dict.TryGetStringValue("FlowId", out flowId) || dict.TryGetStringValue("FlowName", out flowName)) {
                // The object, user, parent, label and extension values are all optional, and each
                // is passed on as whatever TryGetStringValue yields for its key.
                dict.TryGetStringValue("Id", out string objectId);
                dict.TryGetStringValue("UserId", out string userId);
                dict.TryGetStringValue("ParentId", out string parentId);
                dict.TryGetStringValue("ActionLabel", out string actionLabel);
                dict.TryGetStringValue("AppExtensionName", out string appExtensionName);

                // No extra parameters are passed, only an empty StringStringDict. The reply is
                // sent from ExecuteFlow's completion delegate, so the task returned below can
                // finish before the page gets its answer.
                PulsarAppUtil.ExecuteFlow(flowName, flowId, actionLabel, appExtensionName, userId, objectId, parentId, new StringStringDict(),
                    executed => {
                        var jsonData = new Dictionary<string, bool> {
                            { "executed" , executed }
                        };
                        
                        // The page receives {"executed": true|false} as reported by the flow
                        // runner.
                        callback(Response("executefslflowResponse", jsonData));
                    });
            }
            else {
                // This error covers the case where neither FlowId nor FlowName is present.
                string error = "Error retrieving flow information";
                log.Error(error);
                callback(ErrorResponse(error));
            }

            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_getquickactions(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            // The object type comes from the request itself, not from dict.
            var objectType = request.ObjectType;

            // for the quick actions, we want to always pass in a recordtype id that represents what the hybrid webview knows about
            // and then pass that recordtype id down to the SDK code so that the appropriate quickactions are returned (which may
            // consider recordtype id as a factor)
            if (dict.TryGetStringValue("RecordTypeName", out string recordTypeId)) {
                // A RecordTypeName is turned into an id first. If that conversion yields null or
                // whitespace, the explicit RecordTypeId below is used instead.
                recordTypeId = RecordTypeInfo.GetRecordTypeIdFromDeveloperName(recordTypeId);
            }

            // For example, an unknown RecordTypeName yields a blank id, and a RecordTypeId sent
            // alongside it is then used.
            if (string.IsNullOrWhiteSpace(recordTypeId)) {
                dict.TryGetStringValue("RecordTypeId", out recordTypeId);
            }

            // Only a null list produces the error reply, so an empty list is still returned as a
            // success.
            List<LayoutObject.QuickActionListItem> quickActionsList = SFSubUtilLocator.SubUtil.getQuickActionListForSObjectType(objectType, recordTypeId);

            if (quickActionsList != null) {
                response = Response("quickactionsResponse", quickActionsList);
            }
            else {
                response = ErrorResponse("Error returning quickAction information");
            }

            callback.Invoke(response);
            return Task.FromResult(true);
        }

        //**************************************************************
        protected async Task JSAPI_executequickaction(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            string quickActionName = null;
            string objectType = request.ObjectType;

            // Every value is turned into a string with as, so any non-string parameter becomes
            // null in dictWithStrings.
            var dictWithStrings = dict?.ToDictionary(pair => pair.Key, pair => pair.Value as string);
            if (dictWithStrings.TryGetValue("ActionName", out quickActionName)) {
                // ActionName and ContextId are taken out so that only the remaining entries go to
                // ExecuteQuickAction as its parameters, with ContextId used as the record id.
                dictWithStrings.Remove("ActionName");
                dictWithStrings.TryGetValue("ContextId", out var recordId);
                dictWithStrings.Remove("ContextId");

                // The TaskCompletionSource turns the callback-style ExecuteQuickAction into
                // something this method can await.
                var tcs = new TaskCompletionSource<Tuple<bool, string>>();

                bool executed = QuickActionUtil.ExecuteQuickAction(quickActionName, recordId, dictWithStrings,
                    (success, objectId) => {
                        var tuple = new Tuple<bool, string>(success, objectId);
                        tcs.SetResult(tuple);
                    });

                // The callback below runs only after the completion delegate has called SetResult.
                var quickActionResult = await tcs.Task;

                // Two separate values are reported: executed is the value ExecuteQuickAction
                // returned, and quickActionResult is the success flag from its delegate. The
                // object id in Item2 is not included in the reply.
                var jsonData = new Dictionary<string, string> {
                    { "executed" , BoolUtil.fromBoolean(executed) },
                    { "quickActionResult" , BoolUtil.fromBoolean(quickActionResult.Item1) },
                };

                response = Response("executeQuickActionResponse", jsonData);
            }
            else {
                string error = "Error retrieving quick action name";
                log.Error(error);
                response = ErrorResponse(error);
            }

            callback.Invoke(response);
        }

        //**************************************************************
        protected Task JSAPI_exit(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            // NOTE: pointless to call a response function as webview is exiting
            this.ExitWebViewAction?.Invoke();

            return Task.FromResult(false);
        }

        //**************************************************************
        protected Task JSAPI_getsetting(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            string key = null;

            if (dict.TryGetStringValue("key", out key)) {
                string settingValue = null;
                // GetSetting fills settingValue through ref and returns whether the key exists.
                bool exists = Setting.Instance.GetSetting(key, ref settingValue);

                var settingDict = new Dictionary<string, string>();
                settingDict.Add("exists", BoolUtil.fromBoolean(exists));
                // The setting value is stored under the requested key itself. For example, a key
                // "theme" with value "dark" gives {"exists": ..., "theme": "dark"}, and a missing
                // value becomes "".
                settingDict.Add(key, settingValue ?? "");

                response = Response("getSettingResponse", settingDict);
            }
            else {
                response = ErrorResponse("getSetting:  Missing setting key!");
            }

            callback.Invoke(response);

            return Task.FromResult(true);
        }

        //**************************************************************
        protected async Task JSAPI_getsettingattachment(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            string settingKey = null;

            if (dict.TryGetStringValue("key", out settingKey)) {
                string settingValue = null;
                bool settingExists = Setting.Instance.GetSetting(settingKey, ref settingValue);

                string attachmentPath = null;
                // The attachment path is fetched separately, and the reply needs both the setting
                // and its attachment to exist.
                bool attachmentExists = Setting.Instance.GetAttachmentForSetting(settingKey, ref attachmentPath);

                string attachmentFile = null;
                if (settingExists && attachmentExists) {
                    // The attachment is copied into the HTML data cache and the cached path is
                    // returned to the page. An empty result means the copy failed, so an error is
                    // sent and the method returns early.
                    attachmentFile = await DocumentUtil.CopyFileToHTMLDataCache(attachmentPath);
                    if (string.IsNullOrEmpty(attachmentFile)) {
                        string errorString = "getSettingAttachment: setting attachment file does not exist or could not be accessed: " + attachmentPath;
                        response = ErrorResponse(errorString);
                        callback(response);
                        return;
                    }

                    // FileName holds only the name part, while FilePath holds the full cached
                    // path, and the setting value sits under its own key.
                    var fileName = Path.GetFileName(attachmentFile);

                    var resultDict = new Dictionary<string, string>();
                    resultDict.Add("FileName", fileName);
                    resultDict.Add("FilePath", attachmentFile);
                    resultDict.Add(settingKey, settingValue);

                    response = Response("getSettingAttachmentResponse", resultDict);
                    callback(response);
                }
                else {
                    response = ErrorResponse("getSettingAttachment: Setting attachment does not exist!");
                    callback(response);
                }
            }
            else {
                response = ErrorResponse("getSettingAttachment: Missing setting key!");
                callback(response);
            }
        }

        //**************************************************************
        protected Task JSAPI_getcompactlayoutfields(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            string objectType;
            string recordTypeId;

            // Unlike the other layout handlers, this one reads ObjectType from dict. A missing or
            // empty value ends the call with an error and a false task result.
            if (dict.TryGetStringValue("ObjectType", out objectType) == false || string.IsNullOrEmpty(objectType)) {
                response = this.ErrorResponse("Missing ObjectType value!");
                callback(response);
                return Task.FromResult(false);
            }

            dict.TryGetStringValue("RecordTypeId", out recordTypeId);
            // A 15-character id is converted to its 18-character form. An empty input is allowed
            // through, but a non-empty input that converts to empty is rejected.
            string convertedRecordTypeId = SFDCUtil.convert15CharTo18CharId(recordTypeId);
            if (string.IsNullOrEmpty(convertedRecordTypeId) && !string.IsNullOrEmpty(recordTypeId)) {
                response = this.ErrorResponse("Record type id failed to convert to 18 char version");
                callback(response);
                return Task.FromResult(false);
            }

            var errCon = new ErrorContainer();
            StringList compactLayoutFields = new StringList();
            var spApplication = this.SfSub;
            // The returned result is cast to DbResult_t, and the field names are written into
            // compactLayoutFields.
            DbResult_t retVal = (DbResult_t)spApplication.getCompactLayoutFieldList(errCon, objectType, convertedRecordTypeId, compactLayoutFields);
            if (DbResult_t.DB_RESULT_OK != retVal) {
                // The detailed errors stay in errCon, and the page gets only this generic text.
                string errString = "Failed to retrieve compact layout fields. See log for more details.";
                response = this.ErrorResponse(errString);
                callback(response);
                return Task.FromResult(false);
            }

            response = Response("getCompactLayoutFieldsResponse", compactLayoutFields);
            callback(response);

            return Task.FromResult(true);
        }

        protected async Task JSAPI_getlightningactions(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;
            string objectType = request.ObjectType;
            // ObjectId is optional and is passed on as whatever TryGetStringValue yields.
            dict.TryGetStringValue("ObjectId", out string objectId);

            string recordTypeId;
            // The record type is resolved the same way as in JSAPI_getquickactions: a name first,
            // then RecordTypeId when the name gives a blank id.
            if (dict.TryGetStringValue("RecordTypeName", out recordTypeId)) {
                recordTypeId = RecordTypeInfo.GetRecordTypeIdFromDeveloperName(recordTypeId);
            }

            if (string.IsNullOrWhiteSpace(recordTypeId)) {
                dict.TryGetStringValue("RecordTypeId", out recordTypeId);
            }

            // The action list is fetched asynchronously and awaited before the reply is built.
            List<Dictionary<string, string>> lightningActionsList = 
                await SFSubUtilLocator.SubUtil.GetLightningActionList(objectType, objectId, recordTypeId);

            if (lightningActionsList == null) {
                // A null list produces the error, and the message includes the object type and the
                // record type id that was used.
                response = ErrorResponse("Error returning " + objectType + " (" + recordTypeId + ") lightning action list information");
            }
            else {
                response = Response("lightningactionsResponse", lightningActionsList);
            }

            callback.Invoke(response);
        }

        //**************************************************************
        protected Task JSAPI_getlayout(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            var objectType = request.ObjectType;
            if (dict.TryGetStringValue("RecordTypeName", out string recordTypeId)) {
                recordTypeId = RecordTypeInfo.GetRecordTypeIdFromDeveloperName(recordTypeId);
            }

            if (string.IsNullOrWhiteSpace(recordTypeId)) {
                dict.TryGetStringValue("RecordTypeId", out recordTypeId);

            }

            // The layout comes back as a JSON string, and a null or empty string is treated as an
            // error.
            var layout = SFSubUtilLocator.SubUtil.GetSObjectLayoutJson(objectType, recordTypeId);

            if (string.IsNullOrEmpty(layout)) {
                response = ErrorResponse("Error returning " + objectType + " (" + recordTypeId + ") layout information");
            }
            else {
                response = Response("layoutResponse", layout);
            }

            callback.Invoke(response);
            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_getlayoutfields(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            var objectType = request.ObjectType;
            if (dict.TryGetStringValue("RecordTypeName", out string recordTypeId)) {
                recordTypeId = RecordTypeInfo.GetRecordTypeIdFromDeveloperName(recordTypeId);
            }

            if (string.IsNullOrWhiteSpace(recordTypeId)) {
                dict.TryGetStringValue("RecordTypeId", out recordTypeId);

            }

            // by default assume we're asking for display layout information
            SFLayoutMode layoutMode = SFLayoutMode.LayoutModeDisplay;
            {
                string modeString;
                if (dict.TryGetStringValue("LayoutMode", out modeString)) {
                    // The mode text is compared in lower case, so only "edit" in any letter case
                    // picks edit mode, and any other value keeps display mode.
                    layoutMode = (modeString.ToLower() == "edit") ? SFLayoutMode.LayoutModeEdit : layoutMode;
                }
            }

            // The layout is built from the object type, the resolved record type id and the chosen
            // mode.
            SFLayout layout = new SFLayout(objectType, recordTypeId, layoutMode);

            if (layout == null) {
                response = ErrorResponse("Error returning " + objectType + " (" + recordTypeId + ") layout field information");
            }
            else {
                var fieldInfo = layout.FieldInfoList;
                // Each field info entry is turned into a dictionary with toDictionary, and the
                // page receives them as an array.
                var fieldDictArray = fieldInfo.Select(fi => fi.toDictionary()).ToArray();
                response = Response("layoutFieldsResponse", fieldDictArray);
            }

            callback.Invoke(response);
            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_getlayoutsections(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            var objectType = request.ObjectType;
            if (dict.TryGetStringValue("RecordTypeName", out string recordTypeId)) {
                recordTypeId = RecordTypeInfo.GetRecordTypeIdFromDeveloperName(recordTypeId);
            }

            if (string.IsNullOrWhiteSpace(recordTypeId)) {
                dict.TryGetStringValue("RecordTypeId", out recordTypeId);
            }

            // by default assume we're asking for display layout information
            SFLayoutMode layoutMode = SFLayoutMode.LayoutModeDisplay;
            {
                string modeString;
                if (dict.TryGetStringValue("LayoutMode", out modeString)) {
                    // The LayoutMode rule is the same as in JSAPI_getlayoutfields: "edit" in any
                    // case selects edit mode, and anything else means display.
                    layoutMode = (modeString.ToLower() == "edit") ? SFLayoutMode.LayoutModeEdit : layoutMode;
                }
            }

            SFLayout layout = new SFLayout(objectType, recordTypeId, layoutMode);

            // Sections are numbered by their position starting at 0, so the third heading gets
            // "section": "2".
            var headingStructList = layout.getSectionHeadings();
            var sectionDictList = new List<Dictionary<string, string>>();
            for (int i = 0; i < headingStructList.Count; ++i) {
                var headingStruct = headingStructList[i];
                Dictionary<string, string> sectionDict = new Dictionary<string, string>();

                sectionDict.Add("section", i.ToString());
                // A null heading becomes "", and shouldDisplay is turned into text with
                // BoolUtil.fromBoolean.
                sectionDict.Add("heading", headingStruct.headingString ?? "");
                sectionDict.Add("display", BoolUtil.fromBoolean(headingStruct.shouldDisplay));

                sectionDictList.Add(sectionDict);
            }

            response = Response("layoutSectionsResponse", sectionDictList.ToArray());

            callback.Invoke(response);
            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_getrecordtypeinfo(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            // NOTE: flag to use the cache because this will be called too many consecutive times on page load
            var objectType = request.ObjectType;
            ObjectRecordTypeInfo recordTypeInfo = new ObjectRecordTypeInfo(objectType, true);

            // A null list produces the error reply. Otherwise each record type is reduced to its
            // name and id.
            var recordTypeList = recordTypeInfo?.GetAvailableRecordTypes();
            if (recordTypeList != null) {
                List<Dictionary<string, string>> jsonResult = new List<Dictionary<string, string>>();

                foreach (var recordType in recordTypeList) {
                    var recordTypeDict = new Dictionary<string, string> {
                        ["RecordTypeName"] = recordType.RecordTypeName,
                        ["RecordTypeId"] = recordType.RecordTypeId,
                    };

                    jsonResult.Add(recordTypeDict);
                }

                // The page receives a list of {RecordTypeName, RecordTypeId} pairs in the order
                // GetAvailableRecordTypes returned them.
                response = Response("recordtypeinfoResponse", jsonResult);
            }
            else {
                response = ErrorResponse("Error returning " + objectType + " RecordType information");
            }

            callback.Invoke(response);

            return Task.FromResult(true);
        }

        //**************************************************************
        protected Task JSAPI_getrelatedlists(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
            RequestObject response = null;

            var objectType = request.ObjectType;
            // The record type id is resolved the same way as in the other layout handlers: the
            // name first, then the explicit id.
            if (dict.TryGetStringValue("RecordTypeName", out string recordTypeId)) {
                recordTypeId = RecordTypeInfo.GetRecordTypeIdFromDeveloperName(recordTypeId);
            }

            if (string.IsNullOrWhiteSpace(recordTypeId)) {
                dict.TryGetStringValue("RecordTypeId", out recordTypeId);
            }

            // Related lists are always read with the display-mode layout, and a LayoutMode
            // parameter is not consulted here.
            SFLayoutMode layoutMode = SFLayoutMode.LayoutModeDisplay;
            SFLayout layout = new SFLayout(objectType, recordTypeId, layoutMode);
            if (layout != null) {
                // A null related list result gives the same error message as the outer branch.
                var relatedListInfo = layout.getRelatedListInfo();
                if (relatedListInfo != null) {
                    response = Response("relatedlistResponse", relatedListInfo);
                }
                else {
                    response = ErrorResponse("Error returning " + objectType + " (" + recordTypeId + ") related list information");
                }
            }
            else {
                response = ErrorResponse("Error returning " + objectType + " (" + recordTypeId + ") related list information");
            }

            callback.Invoke(response);
            return Task.FromResult(true);
        }
    }
}
