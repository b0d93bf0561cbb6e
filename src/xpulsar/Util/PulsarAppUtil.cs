/*
 * Connects a native Pulsar dispatcher to the Xamarin.Forms app. InitializePulsarApp creates a
 * dispatcher, registers a CRUD delegate with the SObject module, and installs subscribers for flow
 * screens and quick actions. CRUD requests arrive as JSON lists of field dictionaries and run on a
 * background task through object view models; the JSON result list goes back through
 * SObjectCRUDFinished. Flow screen messages either add a screen to PulsarFlowBackgroundPage or,
 * once the flow finishes, hide it and run the callback that ExecuteFlow stored in static fields;
 * RunFlowCallback clears those fields, so only one flow is tracked at a time. Small extension
 * methods and result holder classes follow.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.ComponentModel;
using Garnovia;
using Xamarin.Forms;
using Acr.UserDialogs;
using xpulsar.Droid;
using PCLStorage;


namespace xpulsar.Util
{
    public class PulsarAppUtil
    {
        /// <summary>
        /// Keys looked up in the JSON property dictionaries passed to the flow and quick action
        /// subscribers; a lookup finds a value only if the incoming text matches these strings
        /// exactly.
        /// </summary>
        const string FlowLabel = "FlowLabel";
        const string RunningFlow = "FlowRunning";
        const string PausedFlow = "FlowPaused";
        const string FinishedFlow = "FlowFinished";
        const string ScreenLayout = "FlowScreenLayout";
        const string ScreenDisplayed = "FlowScreenDisplayed";
        const string ScreenResult = "FlowScreenResult";
        const string AllowBack = "FlowAllowBack";
        const string ActionCallInProgress = "FlowActionCallInProgress";
        const string FlowErrorMessage = "FlowErrorMessage";
        const string AppExtensionName = "AppExtensionName";
        const string IsStarted = "QuickActionIsStarted";
        const string ActionName = "QuickActionName";
        const string ParentId = "QuickActionParentId";
        const string ResultId = "QuickActionResultId";
        const string IsFailed = "QuickActionFailed";
        const string ActionDefaults = "QuickActionDefaults";

        /// <summary>
        /// Compared with the AppExtensionName of a finished flow; an exact match turns on
        /// SkipCompletionScreen.
        /// </summary>
        const string ServiceReportFlowName = "Service_Report_Flow";

        /// <summary>
        /// Keys of each per-record dictionary in the CRUD result list that is serialized back to
        /// the dispatcher.
        /// </summary>
        static readonly string RESULTID_KEY = "resultId";
        static readonly string SUCCESS_KEY = "success";

        /// <summary>
        /// Flag text written into CRUD results and compared with the AllowBack value; the
        /// comparison is ordinal, so "true" in lower case does not count as TRUE.
        /// </summary>
        const string STATE_VALUE_TRUE = "TRUE";
        const string STATE_VALUE_FALSE = "FALSE";

        /// <summary>
        /// Per-thread storage for the last serialized CRUD result text, so each thread reads and
        /// writes its own copy.
        /// </summary>
        [ThreadStatic]
        private static string LingeringString = "";

        /// <summary>
        /// Built on first access, without locking; date-like strings stay as plain text, and null
        /// values are left out when serializing.
        /// </summary>
        static JsonSerializer _serializer;
        public static JsonSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new JsonSerializer
                    {
                        Settings = new Newtonsoft.Json.JsonSerializerSettings()
                        {
                            DateParseHandling = Newtonsoft.Json.DateParseHandling.None,
                            NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
                        },
                    };
                }
                return _serializer;
            }
        }

        /// <summary>
        /// Identity and completion callback of the one flow started by ExecuteFlow; RunFlowCallback
        /// reads them and then resets them to null.
        /// </summary>
        static string CurrentFlowId;
        static string CurrentFlowName;
        static Action<bool> FlowCallback;

        /// <summary>
        /// Delegate wrappers around the static handlers, kept as instance fields and handed to the
        /// dispatcher and the SObject module during initialization.
        /// </summary>
        Garnovia.PulsarCRUDSObjectsDelegate pulsarCRUDHandler = new PulsarCRUDSObjectsDelegate(CRUDHandler);
        Garnovia.PulsarUISubscriberDelegate pulsarFlowScreenHandler = new PulsarUISubscriberDelegate(pulsarFlowScreenDisplaySubscriber);
        Garnovia.PulsarUISubscriberDelegate pulsarQuickActionHandler = new PulsarUISubscriberDelegate(pulsarQuickActionSubscriber);


        /// <summary>
        /// The dispatcher is initialized before any handler is registered, and the flow callback is
        /// cleared, so a restart does not carry over a callback from an earlier flow.
        /// </summary>
        public void InitializePulsarApp()
        {
            PulsarAppDispatcher pAppDispatcher = new PulsarAppDispatcher();
            pAppDispatcher.initializePulsarApp();
            // Leaves FlowCallback null, which is what the assertion in ExecuteFlow expects before
            // it stores a new callback.
            FlowCallback = null;
            RegisterSObjectCRUDHandler();
            pAppDispatcher.setFlowUISubscriber(this.pulsarFlowScreenHandler);
            pAppDispatcher.setQuickActionUISubscriber(this.pulsarQuickActionHandler);
        }

        public void RegisterSObjectCRUDHandler()
        {
             // Registers the CRUD delegate on the module singleton, so every CRUD request from the
             // module comes to CRUDHandler.
             PulsarSObjectModule _retVal = PulsarSObjectModule.get_instance();
            _retVal.setCRUDSObjectsFunc(pulsarCRUDHandler);
        }

        /// <summary>
        /// Returns at once. The work continues on a thread-pool task, and every path inside that
        /// task ends by calling SObjectCRUDFinished: with the serialized result list, with the
        /// current per-thread text on null input or an unknown operation, or with an empty string
        /// on an exception.
        /// </summary>
        public static void CRUDHandler(string crudType, string objectType, string jsonData)
        {
            try
            {
                LingeringString = "";
                
                // This runs on its own thread, don't await
                Task.Run(async () =>  {

                    PulsarAppDispatcher pAppDispatcher = new PulsarAppDispatcher();
                    try {
                    // A new serializer is created here instead of the shared Serializer property
                    // with its custom settings.
                    var serializer = new JsonSerializer();

                    // Expects a JSON array of objects with string values, one object per record;
                    // the literal JSON null yields null and takes the early-return path.
                    List<Dictionary<string, string>> propsDict = serializer.Deserialize<List<Dictionary<string, string>>>(jsonData);

                    if (null == propsDict)
                    {
                        log.Error("*** Flow CRUD Subscriber encountered null properties dict...");
                        pAppDispatcher.SObjectCRUDFinished(LingeringString);
                        return;
                    }
                    
                    List<Dictionary<string, string>> resultList;
                    // The operation is chosen by its first letter, ignoring case. "Create", "c"
                    // and "CREATE" all run createHandler, and "upsert" runs updateHandler. A null
                    // crudType throws here, and the inner catch reports an empty string.
                    string lcType = crudType.ToLower();
                    if (lcType.StartsWith("c"))
                    {
                        resultList = await createHandler(objectType, propsDict);
                    }
                    else if (lcType.StartsWith("u"))
                    {
                        resultList = await updateHandler(objectType, propsDict);
                    }
                    else if (lcType.StartsWith("d"))
                    {
                        resultList = await deleteHandler(objectType, propsDict);
                    }
                    else
                    {
                        // Shouldn't ever be here, but a fallback
                        noopHandler(objectType, jsonData);
                        pAppDispatcher.SObjectCRUDFinished(LingeringString);
                        return;
                    }

                    // Example: two create records, where the first saves and gets Id X and the
                    // second fails validation, serialize to
                    // [{"resultId":"X","success":"TRUE"},{"resultId":"","success":"FALSE"}].
                    LingeringString = serializer.Serialize(resultList);
                    pAppDispatcher.SObjectCRUDFinished(LingeringString);
                    }
                    catch (Exception e)
                    {
                        // Catches failures from deserializing, from the handlers and from
                        // reporting, so the dispatcher still receives a reply.
                        log.Error("CRUDHandler() : " + e.Message);
                        pAppDispatcher.SObjectCRUDFinished("");
                    }
                });
            }
            catch (Exception e)
            {
                // Covers only the start of the task; exceptions inside the task are handled by the
                // inner catch.
                ErrorUtil.LUAssert(false, "CRUDHandler() : " + e.Message);
            }

        }
        /// <summary>
        /// Creates one record for each input dictionary and returns one result for each, in input
        /// order. If the object type is not synced or has no object info, it returns an empty list,
        /// which serializes as "[]".
        /// </summary>
        private static async Task<List<Dictionary<string,string>>> createHandler(string objectType, List<Dictionary<string,string>> dataList)
        {
            List<Dictionary<string, string>> resultList = new List<Dictionary<string,string>>();

            SFObjectInfo objInfo;
            if (!SFSubUtilLocator.SubUtil.HaveSObject(objectType) || !SFObjectInfo.GetSFObjectInfo(objectType, out objInfo))
            {
                log.Error("Object type " + objectType + " not synced!");
                return resultList;
            }

            foreach (var dataDict in dataList)
            {
                string recordTypeIdTemp;
                // Records that arrive without a RecordTypeId get the master record type before the
                // view model is built; this changes the caller's dictionary in place.
                if (!dataDict.TryGetValue("RecordTypeId", out recordTypeIdTemp))
                {
                    dataDict["RecordTypeId"] = LayoutUtil.MASTER_RECORDTYPE_ID;
                }

                // Builds a create-mode view model seeded with the record's field values; each
                // record is processed one after another and awaited before the next starts.
                var ospvm = await ObjectSplitPageViewModel.Factory(objectType, null, SFLayoutMode.LayoutModeCreate, dataDict, null, false);
                log.Info("SObject Create: " + objectType);
                ospvm.DetailPVM.Layout.IsFlowContext = true;


                // A result starts as a failure and is changed only when validation, save and the
                // Id lookup all succeed.
                Dictionary<string, string> result = new Dictionary<string, string>();
                result[RESULTID_KEY] = "";
                result[SUCCESS_KEY] = STATE_VALUE_FALSE;
                string objId;
                string failMessageTemp;
                string failMessageLocalTemp;
                // Client-side checks are off, and because of the short-circuit, the save runs only
                // after validation passes.
                if (ospvm.DetailPVM.ObjectDidPassValidation(out failMessageTemp, out failMessageLocalTemp, /* performClientside */ false)
                    && await ospvm.DetailPVM.SaveButtonPressedAsync(/* resetFeedItemAttachmentListFlag */ false)
                )
                {
                    // Success case

                    if (ospvm.DetailPVM.SObjectData.getField("Id", out objId))
                    {
                        result[RESULTID_KEY] = objId;
                        result[SUCCESS_KEY] = STATE_VALUE_TRUE;
                    }
                    else
                    {
                        log.Error("Error occurred during object create");
                    }
                }

                resultList.Add(result);
            }
            return resultList;
        }

        /// <summary>
        /// Updates existing records by Id. A record without an Id still adds a failure entry, so
        /// the results stay aligned with the input by index.
        /// </summary>
        private static async Task<List<Dictionary<string,string>>> updateHandler(string objectType, List<Dictionary<string,string>> dataList)
        {
            List<Dictionary<string, string>> resultList = new List<Dictionary<string, string>>();
            SFObjectInfo objInfo;
            if (!SFSubUtilLocator.SubUtil.HaveSObject(objectType) || !SFObjectInfo.GetSFObjectInfo(objectType, out objInfo))
            {
                log.Error("Object type " + objectType + " not synced!");
                return resultList;
            }

            foreach (var dataDict in dataList)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result[RESULTID_KEY] = "";
                result[SUCCESS_KEY] = STATE_VALUE_FALSE;
                string objId;
                if (!dataDict.TryGetValue("Id", out objId))
                {
                    log.Error("Skipping SObject update-- no Id");
                    resultList.Add(result);
                    continue;
                }
                log.Info("SObject Update: " + objectType + ", " + objId);
                // Loads the stored record in edit mode; the incoming values are then applied over
                // it.
                var ospvm = await ObjectSplitPageViewModel.Factory(objectType, objId, SFLayoutMode.LayoutModeEdit, null, null, false);
                ospvm.DetailPVM.Layout.IsFlowContext = true;
                string valueTemp;
                // Every key is written into memory, the Id key included. Each write is blocked on
                // with Wait, so the fields are applied one at a time before validation runs.
                foreach (var fieldName in dataDict.Keys)
                {
                    if (dataDict.TryGetValue(fieldName, out valueTemp))
                        ospvm.DetailPVM.SaveFieldInMemory(fieldName, valueTemp, /* performcClientsideLookupfieldval */ false).Wait();
                }

                string failMessageTemp;
                string failMessage;
                if (ospvm.DetailPVM.ObjectDidPassValidation(out failMessageTemp, out failMessage, /* performClientside */ false)
                    && await ospvm.DetailPVM.SaveButtonPressedAsync(/* resetFeedItemAttachmentListFlag */ false)
                )
                {
                    result[RESULTID_KEY] = objId;
                    result[SUCCESS_KEY] = STATE_VALUE_TRUE;
                }
                else
                {
                    // The logged text is the localized validation message; when validation passes
                    // but the save fails, it is whatever validation left in that out parameter.
                    log.Error("Error occurred during object update - " + failMessage);
                }
                resultList.Add(result);
            }
            return resultList;
        }
        /// <summary>
        /// Deletes records by Id with the same checks as updateHandler: an empty list for an
        /// unsynced type, and a failure entry for a record without an Id.
        /// </summary>
        private static async Task<List<Dictionary<string, string>>> deleteHandler(string objectType, List<Dictionary<string,string>> dataList)
        {
            List<Dictionary<string, string>> resultList = new List<Dictionary<string, string>>();
            SFObjectInfo objInfo;
            if (!SFSubUtilLocator.SubUtil.HaveSObject(objectType) || !SFObjectInfo.GetSFObjectInfo(objectType, out objInfo))
            {
                log.Error("Object type " + objectType + " not synced!");
                return resultList;
            }

            foreach (var dataDict in dataList)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result[RESULTID_KEY] = "";
                result[SUCCESS_KEY] = STATE_VALUE_FALSE;
                string objId;
                if (!dataDict.TryGetValue("Id", out objId))
                {
                    log.Error("Skipping SObject delete-- no Id");
                    resultList.Add(result);
                    continue;
                }

                // The record is loaded in edit mode before the delete is attempted through the
                // view model.
                var ospvm = await ObjectSplitPageViewModel.Factory(objectType, objId, SFLayoutMode.LayoutModeEdit, null, null, false);
                ospvm.DetailPVM.Layout.IsFlowContext = true;
                log.Info("SObject Delete: " + objectType + ", " + objId);
                result[SUCCESS_KEY] = STATE_VALUE_FALSE;
                if (await ospvm.DetailPVM.DeleteButtonPressedAsync())
                {
                    result[RESULTID_KEY] = objId;
                    result[SUCCESS_KEY] = STATE_VALUE_TRUE;
                }
                else
                {
                    log.Error("Error occurred during object delete");
                }
                resultList.Add(result);
            }

            return resultList;
        }

        /// <summary>
        /// Fallback for unrecognized CRUD types; it clears the per-thread result text and returns
        /// that empty string.
        /// </summary>
        public static string noopHandler(string objectType, string jsonData)
        {
            LingeringString = "";
            return LingeringString;
        }

        /// <summary>
        /// Handles two kinds of message. When FlowRunning is absent and FlowFinished is present,
        /// the flow is treated as finished and the background page is hidden. Otherwise, if
        /// FlowScreenLayout is present, a screen is shown. A message with neither is ignored.
        /// </summary>
        public static void pulsarFlowScreenDisplaySubscriber( string jsonProps)
        {
            try
            {
                Dictionary<string, string> propsDict = Serializer.Deserialize<Dictionary<string, string>>(jsonProps);

                if (null == propsDict)
                {
                    log.Error("*** Flow Screen UI Subscriber encountered null properties dict...");
                    return;
                }

                PulsarAppDispatcher pAppDispatcher = new PulsarAppDispatcher();
                // Common fields for both cases

                string flowLabel;
                propsDict.TryGetValue(FlowLabel, out flowLabel);

                // The first TryGetValue sets flowId to null when it fails, and the second then
                // fills it from FlowFinished; if FlowRunning is present, flowId keeps that value
                // for the screen branch.
                if (!propsDict.TryGetValue(RunningFlow, out string flowId) &&
                    propsDict.TryGetValue(FinishedFlow, out flowId))
                {
                    // If flow finished, flowId should be present, and flowLabel is not running

                    propsDict.TryGetValue(FlowErrorMessage, out string flowErrorMessage);
                    propsDict.TryGetValue(AppExtensionName, out string appExtensionName);
                    // Set before MaybeHide, so the page knows whether to skip its completion
                    // screen while it hides.
                    PulsarFlowBackgroundPage.CurrentInstance.SkipCompletionScreen = appExtensionName == PulsarAppUtil.ServiceReportFlowName;
                    // When hiding proceeds, the dispatcher is told the flow terminated before the
                    // stored callback runs. RunFlowCallback always reports true, even when an
                    // error message was present.
                    PulsarFlowBackgroundPage.CurrentInstance.MaybeHide(flowErrorMessage, flowLabel, delegate (bool shouldProceed)
                    {
                        if (shouldProceed)
                        {
                            pAppDispatcher.FlowTerminated(flowId);
                            RunFlowCallback();
                        }
                        else
                        {
                            ErrorUtil.LUAssert(false, "pulsarFlowScreenDisplaySubscriber: MaybeHide() called when not showing for flowId `" + flowId + "!");
                        }
                    });
                    return;
                }

                if (propsDict.TryGetValue(ScreenLayout, out string screenLayout))
                {
                    propsDict.TryGetValue(PulsarAppUtil.RunningFlow, out flowId);
                    propsDict.TryGetValue(PulsarAppUtil.AllowBack, out string allowBack);
                    Action backAction = null;
                    // A back action is offered only from the second screen on. With ScreenIndex 0,
                    // no back action is created even if AllowBack is TRUE.
                    if (PulsarFlowBackgroundPage.CurrentInstance.ScreenIndex >= 1 && allowBack == STATE_VALUE_TRUE)
                    {
                        backAction = ()  => {
                            pAppDispatcher.FlowBackAction(flowId);
                        };
                    }

                    Action cancelAction= ()  => {
                            pAppDispatcher.FlowCancelAction(flowId);
                    };

                    // Copies the screen's entered values into the bridged dictionary type that the
                    // dispatcher accepts, then reports the screen finished for this flowId.
                    Action<IDictionary<string,string>> fromPulsarFlowScreenFinished = delegate (IDictionary<string, string> screenData)
                    {
                        var stringStringDict = new Garnovia.StringStringDict();
                        foreach (var k in screenData.Keys)
                        {
                            stringStringDict.Add(k, screenData[k]);
                        }
                        pAppDispatcher.FlowScreenFinished(flowId, stringStringDict);
                    };

                    // The dispatcher is told the screen is being displayed before the page adds
                    // it.
                    pAppDispatcher.FlowScreenDisplayInProgress(flowId);
                    // The completion delegate ignores its argument.
                    PulsarFlowBackgroundPage.CurrentInstance.AddScreenForFlow(flowLabel, screenLayout, cancelAction, fromPulsarFlowScreenFinished, backAction, delegate (bool proceed) { /* No una-op */ });
                }
            }
            catch (Exception e)
            {
                ErrorUtil.LUAssert(false, "pulsarFlowScreenDisplaySubscriber() : " + e.Message);
            }
        }

        /// <summary>
        /// Runs a quick action that the dispatcher requests. Messages that carry
        /// QuickActionIsStarted, or that lack QuickActionName, are ignored.
        /// </summary>
        public static void pulsarQuickActionSubscriber(string jsonProps)
        {
            try {
                Dictionary<string, string> propsDict = Serializer.Deserialize<Dictionary<string, string>>(jsonProps);

                if (null == propsDict)
                {
                    log.Error("*** QuickAction Flow UI Subscriber encountered null properties dict...");
                    return;
                }

                if (propsDict.TryGetValue(ActionName, out string actionName) &&
                    !propsDict.TryGetValue(IsStarted, out string isStarted))
                {
                    // QuickActionIsStarted will always be true when request to execute a quick action
                    // It is just present in request to UI, so if not present, we can execute the request
                    var pAppDispatcher = new PulsarAppDispatcher();

                    propsDict.TryGetValue(ParentId, out string parentId);
                    propsDict.TryGetValue(ActionDefaults, out string actionDefaultsStr);

                    Dictionary<string, string> actionDefaults = new Dictionary<string, string>();
                    // Default field values arrive as a nested JSON string. Empty input, or JSON
                    // that parses to null, leaves an empty dictionary.
                    if (!String.IsNullOrEmpty(actionDefaultsStr))
                    {
                        actionDefaults = Serializer.Deserialize<Dictionary<string, string>>(actionDefaultsStr);
                        if (null == actionDefaults)
                        {
                            log.Warn("No extra defaults for QuickAction");
                            actionDefaults = new Dictionary<string, string>();
                        }
                    }

                    propsDict.TryGetValue(FlowLabel, out string flowLabel);
                    propsDict.TryGetValue(RunningFlow, out string flowId);

                    Action flowCancelAction = null;
                    // Flow handling applies only when both the flow label and the running flow id
                    // are non-empty; otherwise the quick action runs on its own, with no back or
                    // cancel wiring.
                    if ((!String.IsNullOrEmpty(flowLabel)) && (!String.IsNullOrEmpty(flowId)))
                    {
                        propsDict.TryGetValue(AllowBack, out string allowBack);
                        // Clears any back action left by an earlier screen before deciding whether
                        // this step allows one.
                        PulsarFlowBackgroundPage.CurrentInstance.BackAction = null;
                        // Checked before the index is incremented, so a quick action at
                        // ScreenIndex 0 gets no back action.
                        if ((PulsarFlowBackgroundPage.CurrentInstance.ScreenIndex > 0) &&
                            (allowBack == STATE_VALUE_TRUE))
                        {
                            PulsarFlowBackgroundPage.CurrentInstance.BackAction = () =>
                            {
                                pAppDispatcher.FlowBackAction(flowId);
                            };
                        }
                        flowCancelAction = () =>
                        {
                            pAppDispatcher.FlowCancelAction(flowId);
                        };

                        // Example: with ScreenIndex 2 and label "Inspect", the index becomes 3 and
                        // the label is formatted from the resource string with 3 and "Inspect".
                        PulsarFlowBackgroundPage.CurrentInstance.ScreenIndex += 1;

                        flowLabel = String.Format(Resources.AppResources.PulsarAppUtil_pulsarQuickActionSubscriber_Step__0_____1_, PulsarFlowBackgroundPage.CurrentInstance.ScreenIndex, flowLabel);
                    }

                    // Executing is reported before the action starts, so the dispatcher hears of
                    // it even if the start fails.
                    pAppDispatcher.QuickActionExecuting(actionName);

                    // On completion, a failure inside a flow cancels the flow and sends no
                    // QuickActionFinished. Any other outcome reports QuickActionFinished, with the
                    // result Id on success or an empty Id on failure or a null Id. If the action
                    // cannot be started at all, QuickActionFailed is reported instead.
                    if (!QuickActionUtil.ExecuteQuickAction(actionName, parentId, actionDefaults,
                        delegate (bool success, string resultId)
                        {
                            string outPutResultId = "";
                            if ((!success) && (null != flowCancelAction))
                            {
                                // If failed QuickAction within a flow, then cancel flow on failure
                                flowCancelAction();
                            }
                            else
                            {
                                if (success)
                                {
                                    outPutResultId = resultId != null ? resultId : "";
                                }
                                pAppDispatcher.QuickActionFinished(actionName, outPutResultId);                                
                            }
                        }, true, flowLabel))
                    {
                        pAppDispatcher.QuickActionFailed(actionName);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorUtil.LUAssert(false, "pulsarQuickActionSubscriber() : " + e.Message);
            }
        }

        /// <summary>
        /// The stored callback is copied and all flow state is cleared before it is invoked, so a
        /// flow started from inside the callback finds FlowCallback null. Calling this with no
        /// stored callback only logs the message and clears the state.
        /// </summary>
        public static void RunFlowCallback()
        {
            log.Info("Running Flow Callback for name `"+CurrentFlowName+"` Id `"+CurrentFlowId+"`...");
            var cb = FlowCallback;
            FlowCallback = null;
            CurrentFlowId = null;
            CurrentFlowName = null;

            cb?.Invoke(true);
        }

        /// <summary>
        /// A null, empty or whitespace-only rule passes without contacting the dispatcher; any
        /// other rule is checked by the dispatcher against the screen data.
        /// </summary>
        public static bool RunFlowFieldValidationWithData(string validationRule, IDictionary<string, string> data)
        {
            if (string.IsNullOrWhiteSpace(validationRule))
                return true;

            var pAppDispatcher = new PulsarAppDispatcher();
            StringStringDict stringStringDict = data.ToBridgedDict();
                
            return pAppDispatcher.ValidateFlowScreenField(validationRule, stringStringDict);
        }

        /**
         * Execute a flow. This must run on the UI thread.
         *
         * @param flowName the developer name of the flow
         * @param flowId the flowId string to use for the flow
         * @param title the title of the flow (overriding the title configured in Flow Designer)
         * @param appExName the app extension name to associate with this flow
         * @param userId the user ID to run the flow as
         * @param contextRecordId the context record ID to run the flow with
         * @param contextParentId the human factors parent ID to run the flow with
         * @param inputDict the mapping from input variables to their values
         * @param callback the callback to run when the flow finishes, which receives a boolean
         * if the flow was run successfully (true) or not (false).
         */
        public static void ExecuteFlow(string flowName,
                                       string flowId,
                                       string title,
                                       string appExName,
                                       string userId,
                                       string contextRecordId,
                                       string contextParentId,
                                       StringStringDict inputDict,
                                       Action<bool> callback = null)
        {
            // Null arguments become empty strings, except userId, which falls back to the current
            // session's user.
            string name = flowName ?? "";
            string Id = flowId ?? "";
            string appExtensionName = appExName ?? "";
            string user = userId ?? App.currentSession.sessionDetails.UserId;
            string recordId = contextRecordId ?? "";
            string parentId = contextParentId ?? "";
            string flowTitle = title ?? "";

            // Work is moved to the main thread, where MaybeShow decides whether the flow page can
            // be shown.
            Device.BeginInvokeOnMainThread(() => {
                PulsarFlowBackgroundPage.CurrentInstance.MaybeShow(delegate (bool shouldProceed) {
                    if (shouldProceed)
                    {
                        // Asserts that no earlier flow callback is pending, then stores this
                        // flow's callback and identity, which RunFlowCallback later reads and
                        // clears.
                        ErrorUtil.LUAssert(null == FlowCallback, "Assertion failure");
                        FlowCallback = callback;
                        CurrentFlowName = name;
                        CurrentFlowId = Id;
                        PulsarAppDispatcher pAppDispatcher = new PulsarAppDispatcher();
                        pAppDispatcher.FlowRun(name,
                                               Id,
                                               flowTitle,
                                               appExtensionName,
                                               user,
                                               recordId,
                                               parentId,
                                               inputDict);
                    }

                    else
                    {
                        // When showing is refused, the flow is not run, the stored state is left
                        // untouched, and the caller's callback, if any, receives false.
                        ErrorUtil.LUAssert(false, "ExecuteFlow: dropping `"+flowName+"` ... because another one is already running!");
                        // Should not be possible, but not a fatal problem--just don't run this request
                        if (null != callback)
                        {
                            callback(false);
                        }
                    }

                });
            });
        }

    }

    /// <summary>
    /// Extension for the bridged StringList type.
    /// </summary>
    public static class StringListExtension
    {
        /// <summary>
        /// Appends each string in enumeration order; a null enumerable throws.
        /// </summary>
        public static void AddList(this StringList thisStringList, IEnumerable<string> enumerable)
        {
            foreach (String str in enumerable)
            {
                thisStringList.Add(str);
            }
        }
    }

    public static class XamarinFormsExtensions
    {
        /// <summary>
        /// Builds an #AARRGGBB string with alpha first. Each component from 0 to 1 is multiplied by
        /// 255 and truncated: R 1, G 0.5, B 0, A 1 gives 255, 127, 0, 255 and "#FFFF7F00".
        /// </summary>
        public static string GetHexString(this Xamarin.Forms.Color color)
        {
            int red = (int)(color.R * 255);
            int green = (int)(color.G * 255);
            int blue = (int)(color.B * 255);
            int alpha = (int)(color.A * 255);
            string hex = $"#{alpha:X2}{red:X2}{green:X2}{blue:X2}";
            return hex;
        }
    }

    /// <summary>
    /// Object for returning the result of a content document method.
    /// </summary>
    public class ContentResult
    {
        /// <summary>
        /// Backing field for MessageLocalized; the getter falls back to Message when this is empty.
        /// </summary>
        private string _messageLocalized;
        
        public bool WasSuccessful { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Example: with Message "Upload failed" and no localized text set, this returns "Upload
        /// failed"; if both are empty, it returns the stored localized value, which may be null.
        /// </summary>
        public string MessageLocalized
        {
            get {
                if(string.IsNullOrEmpty(_messageLocalized) && !string.IsNullOrEmpty(Message)) {
                    return Message;
                }
                return _messageLocalized;
            }
            set
            {
                _messageLocalized = value;
            }
        }

        public string FilePath { get; set; }

        public string ThumbPath { get; set; }

        public string ContentVersionId { get; set; }

        public string ContentDocumentId { get; set; }

        public string Title { get; set; }

        public bool ShowErrorAlert { get; set; }

        /// <summary>
        /// Error alerts are shown by default unless a caller turns them off.
        /// </summary>
        public ContentResult()
        {
            ShowErrorAlert = true;
        }
    }

    /// <summary>
    /// Object for returning the result of a service report method.
    /// </summary>
    public class ServiceReportResult
    {
        /// <summary>
        /// Same message rule as ContentResult; this class has no ShowErrorAlert setting.
        /// </summary>
        private string _messageLocalized;

        public bool WasSuccessful { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Returns Message when no localized text is set and Message is non-empty; otherwise it
        /// returns the stored localized value.
        /// </summary>
        public string MessageLocalized
        {
            get
            {
                if (string.IsNullOrEmpty(_messageLocalized) && !string.IsNullOrEmpty(Message))
                {
                    return Message;
                }
                return _messageLocalized;
            }
            set
            {
                _messageLocalized = value;
            }
        }

        public string FilePath { get; set; }

        public string ThumbPath { get; set; }

        public string ReportId { get; set; }

        public string Title { get; set; }
    }
}
