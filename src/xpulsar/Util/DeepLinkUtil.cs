/*
 * Turns incoming deep-link URIs into app navigation and record operations. HandleUrl reads the
 * action from the URI host, the object type and an optional record id from the first two path
 * segments, and the query string into a parameter dictionary. It first offers the request to a
 * home-app dispatch handler, then checks the action and object type and routes to a per-action
 * method. Query keys split into special parameters, copied into an options dictionary that picks
 * the target record and what happens after dismissal, and ordinary keys, used as field filters or
 * field changes. Several helpers strip keys from the caller's dictionary in place, so options must
 * be read before changes are taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Garnovia;
using Shiny.BluetoothLE;
using Xamarin.Forms;

using Acr.UserDialogs;
using Xamarin.Forms.Xaml;
using xpulsar.Util;
using Device = Xamarin.Forms.Device;

namespace xpulsar.Util
{
    /// <summary>
    /// Stateless static helper; its two lists are the only shared state and are only read with
    /// Contains, never changed.
    /// </summary>
    public static class DeepLinkUtil
    {
        #region Actions
        /// <summary>
        /// Action names, matched case-sensitively against the URI host in HandleUrl.
        /// </summary>
        private static string kDeepLinkViewAction = "view";
        private static string kDeepLinkEditAction = "edit";
        private static string kDeepLinkLaunchDocumentAction = "launchdocument";
        private static string kDeepLinkUpdateAction = "update";
        private static string kDeepLinkCreateAction = "create";
        private static string kDeepLinkListAction = "list";
        private static string kDeepLinkObjectsAction = "objects";
        private static string kDeepLinkQuickActionAction = "quickaction";
        private static string kDeepLinkFlowAction = "flow";
        #endregion Actions

        #region Parameter Names
        /// <summary>
        /// Query keys that steer how a link resolves rather than naming record fields:
        /// __field/__value search for a record, __create and __show are boolean flags, qa names a
        /// quick action and flow an app extension.
        /// </summary>
        private static string kDeepLinkShowAfter = "__show";
        private static string kDeepLinkIdSearchField = "__field";
        private static string kDeepLinkIdSearchValue = "__value";
        private static string kDeepLinkCreateIfNotExist = "__create";
        private static string kDeepLinkQuickActionName = "qa";
        private static string kDeepLinkFlowAppExtensionName = "flow";
        private static string kDeepLinkObjectIdParam = "Id";

        /// <summary>
        /// Keys in this list pass field filtering unchecked, are copied into options, and are
        /// stripped before building queries or change sets.
        /// </summary>
        private static List<string> SpecialParameters = new List<string> { kDeepLinkObjectIdParam, kDeepLinkShowAfter, kDeepLinkCreateIfNotExist, kDeepLinkIdSearchField, kDeepLinkIdSearchValue, kDeepLinkQuickActionName, kDeepLinkFlowAppExtensionName };
        #endregion Parameter Names

        /// <summary>
        /// Only these actions reach the switch in HandleUrl, but the home-app handler is consulted
        /// before this list is checked.
        /// </summary>
        private static List<string> ValidActions = new List<string> { kDeepLinkViewAction, kDeepLinkEditAction, kDeepLinkLaunchDocumentAction, kDeepLinkUpdateAction, kDeepLinkCreateAction, kDeepLinkListAction, kDeepLinkObjectsAction, kDeepLinkQuickActionAction, kDeepLinkFlowAction };

        /// <summary>
        /// Returns true when the home-app handler or an action method handled the link; false for
        /// an unknown action, an unknown object type, or an action method that reports failure.
        /// </summary>
        public static async Task<bool> HandleUrl(Uri pulsarUrl)
        {
            string objectType = pulsarUrl.Host;
            string[] absolutePath = pulsarUrl.AbsolutePath?.Split(new string [] {"/"}, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> queryParameters = pulsarUrl.Query != null ? Hlp.GetHTMLParams(pulsarUrl.Query) : null;

            string path0 = absolutePath != null && absolutePath.Length > 0 ? absolutePath[0] : null;
            string path1 = absolutePath != null && absolutePath.Length > 1 ? absolutePath[1] : null;

            // For launchdocument the only path segment is the document id, so it moves to path1
            // and the object type becomes ContentDocument; field filtering is skipped here, so
            // every query key survives.
            if (objectType.Equals(kDeepLinkLaunchDocumentAction)) {
                path1 = path0;
                path0 = "ContentDocument";
            } else {
                // Keeps special keys and only those keys that are fields of path0, e.g.
                // Name=A&Bogus=1&__show=true on an object with a Name field leaves Name and
                // __show.
                queryParameters = RemoveInvalidFieldParameters(path0, queryParameters);
            }

            // The path id overwrites any Id query key; a second segment equal to the first is not
            // treated as an id.
            if (!String.IsNullOrEmpty(path1) && path1 != path0) {
                queryParameters = AddIdToParameters(path1, queryParameters);
            }

            // The handler receives a copy of the parameters plus object and Id entries; if it
            // returns false, the built-in handling below continues.
            if (App.currentSession.DispatchToHomeAppHandler != null) {
                var pulsarUrlDictionary = queryParameters != null ? new Dictionary<string, string>(queryParameters) : new Dictionary<string, string>();
                pulsarUrlDictionary["object"] = path0;
                if (!String.IsNullOrEmpty(path1)) {
                    pulsarUrlDictionary["Id"] = path1;
                }
                var pulsarDtoHomeApp = new Dictionary<string, object>() {
                    { "action", objectType },
                    { "parameters", pulsarUrlDictionary }
                };
                if (App.currentSession.DispatchToHomeAppHandler.HandleDispatchToHomeApp(pulsarDtoHomeApp)) {
                    return true;
                }
            }
            if (!IsValidAction(objectType)) {
                await ShowInvalidActionAsync();
                return false;
            }
            // No path segment means no object type, which is reported the same way as an unsynced
            // one.
            var haveObject = path0 != null && SFSubUtilLocator.SubUtil.HaveSObject(path0);
            if (!haveObject) {
                await ShowInvalidObject();
                return false;
            }

            if (String.Equals(kDeepLinkViewAction, objectType)) {
                return await ViewObject(path0, queryParameters);
            } else if (String.Equals(kDeepLinkEditAction, objectType)) {
                return await EditObject(path0, queryParameters);
            } else if (String.Equals(kDeepLinkLaunchDocumentAction, objectType)) {
                return await LaunchDocumentObject(path0, queryParameters);
            } else if (String.Equals(kDeepLinkUpdateAction, objectType)) {
                return await UpdateObject(path0, queryParameters);
            } else if (String.Equals(kDeepLinkCreateAction, objectType)) {
                return await CreateObject(path0, queryParameters);
            } else if (String.Equals(kDeepLinkListAction, objectType)) {
                // list and objects share the view path.
                return await ViewObject(path0, queryParameters);
            } else if (String.Equals(kDeepLinkObjectsAction, objectType)) {
                return await ViewObject(path0, queryParameters);
            } else if (String.Equals(kDeepLinkQuickActionAction, objectType)) {
                return await QuickAction(path0, queryParameters);
            } else if (String.Equals(kDeepLinkFlowAction, objectType)) {
                return await Flow(path0, queryParameters);
            }
            return false;
        }

        /// <summary>
        /// Opens a record from an internal link string, deriving the type from the id alone;
        /// failures show an alert instead of returning a status.
        /// </summary>
        public static async Task HandleInternalObjectUrl(string pulsarUrl)
        {
            if (String.IsNullOrEmpty(pulsarUrl)) {
                log.Error("HandleInternalObjectUrl: empty Url");
                await ShowInvalidActionAsync();
                return;
            }
            // Splitting on slash, question mark and colon with empties removed makes the second
            // token the id, e.g. "rec:/X?y" gives rec, X, y and objectId X.
            string[] segments = pulsarUrl.Split(new string[] { "/", "?", ":" }, StringSplitOptions.RemoveEmptyEntries);
            var objectId = segments.Length > 1 ? segments[1] : null;
            if (String.IsNullOrEmpty(objectId)) {
                log.Error("HandleInternalObjectUrl: bad Url (" + pulsarUrl + ")");
                await ShowInvalidActionAsync();
                return;
            }
            // Empty when the id cannot be mapped to a known, synced object type.
            var objectType = SFObjectInfo.SObjectTypeForId(objectId);
            if (String.IsNullOrEmpty(objectType)) {
                log.Error("HandleInternalObjectUrl: Bad object Id (" + objectId + ") or objectType not synced");
                await ShowInvalidObject();
                return;
            }

            await Pulsar.ShowObject(objectType, objectId, null, false, SFLayoutMode.LayoutModeDisplay, null, null);
        }

        /// <summary>
        /// Finds matching records: none leads to an optional create or an alert, one is opened,
        /// several are offered in a list; returns false only when nothing matches and no create is
        /// requested.
        /// </summary>
        private static async Task<bool> ViewObject(string objectType, Dictionary<string, string> parameters)
        {
            log.Info("DeepLink: View Object");
            var options = OptionsFromParameters(parameters);
            var selectorId = SelectorIdFromOptions(objectType, options);

            // RemoveSpecialParameters edits parameters in place, so queryFields and parameters are
            // the same dictionary from here on; the create fallback therefore receives no special
            // keys.
            var queryFields = RemoveSpecialParameters(parameters);

            // An explicit record id wins; otherwise a non-Id search field that exists on the
            // object adds field = value to the filter, and an absent or unknown field leaves only
            // the ordinary field parameters as filters.
            if (!String.IsNullOrEmpty(selectorId)) {
                queryFields = AddIdToParameters(selectorId, queryFields);
            } else if (options.TryGetValue(kDeepLinkIdSearchField, out var searchField) && SFSubUtilLocator.SubUtil.SObjectHasField(objectType, searchField)) {
                options.TryGetValue(kDeepLinkIdSearchValue, out var searchValue);
                queryFields[searchField] = searchValue;
            }

            // The where clause is kept for the list shown when several records match; the full
            // select runs now.
            var whereClause = QueryUtil.whereClauseFromDictionary(queryFields);
            var queryStatement = QueryUtil.selectStatementFromDictionary(queryFields, objectType);
            var records = QueryUtil.executeQuery(queryStatement);

            options.TryGetValue(kDeepLinkCreateIfNotExist, out string createString);
            // __create counts only when present, non-empty and true according to
            // BoolUtil.ToBoolean.
            var createIfNotExists = !String.IsNullOrEmpty(createString) && BoolUtil.ToBoolean(createString);
            if (records == null || records.Length == 0) {
                if (createIfNotExists) {
                    return await CreateObject(objectType, parameters);
                }
                await ShowInvalidObject();
                return false;
            }
            if (records.Length == 1) {
                // The return value reflects whether the record carried an Id; ShowObject is called
                // either way.
                var success = records[0].TryGetValue("Id", out var objectId);
                await Pulsar.ShowObject(objectType, objectId, null, false, SFLayoutMode.LayoutModeDisplay, null, null);
                return success;
            }
            
            // records.Length > 1
            Action<IDictionary<string, string>> selectObjectHandler = new Action<IDictionary<string, string>>((IDictionary<string, string> objectData) => {
                objectData.TryGetValue("Id", out string objectId);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Pulsar.ShowObject(objectType, objectId, null, false, SFLayoutMode.LayoutModeDisplay, null, null);
                });
            });

            // Nothing happens when the list reports no records; the method still returns true once
            // the list is shown.
            Action noneFoundMessageHandler = new Action(() => {
            });

            await Pulsar.ShowList(objectType, selectObjectHandler, noneFoundMessageHandler, false, whereClause, null);

            return true;
        }

        /// <summary>
        /// Returns true once lookup starts, even if no record is found; the handler ignores a null
        /// id and builds the changes only when it runs, from the non-special keys.
        /// </summary>
        private static async Task<bool> EditObject(string objectType, Dictionary<string, string> parameters)
        {
            log.Info("DeepLink: Edit Object " + objectType);
            var options = OptionsFromParameters(parameters);
            var afterDismiss = AfterDismissFromOptions(objectType, options);
            Action<string> editHandler = async delegate(string objectId) {
                if (String.IsNullOrEmpty(objectId)) {
                    return;
                }
                var changes = ChangesFromParameters(parameters);
                await Pulsar.EditObject(objectType, objectId, changes, afterDismiss);
            };

            await ObjectForTypeFromOptions(objectType, options, editHandler);
            return true;
        }

        /// <summary>
        /// Relies on the Id that HandleUrl copied from the path; when an Id is given but no
        /// document action matches, both error lines are logged and false is returned.
        /// </summary>
        private static async Task<bool> LaunchDocumentObject(string objectType, Dictionary<string, string> parameters)
        {
            log.Info("DeepLink: LaunchDocument");
            parameters.TryGetValue(kDeepLinkObjectIdParam, out var objectId);
            if (!String.IsNullOrEmpty(objectId)) {
                var documentAction = DocumentUtil.DocumentButtonActionForId(objectId);
                if (documentAction != null) {
                    // The whole parameter dictionary, Id included, is passed on to the document
                    // lookup.
                    var downloadDocument = await DocumentUtil.GetDocument(documentAction, parameters, null);
                    // The resulting page is pushed on the UI thread, and true is returned without
                    // waiting for the push.
                    Device.BeginInvokeOnMainThread(async () => {
                        await xpulsar.Navigation.LUNavigation.PushAsync(downloadDocument);
                    });
                    return true;
                }
                log.Error("DeepLink: LaunchDocument Action could not find Document with Id: (" + objectId + ")");
            }
            log.Error("DeepLink: LaunchDocument Action must be called with 'DocumentId' parameter!");
            return false;
        }

        /// <summary>
        /// Same flow as EditObject, ending in Pulsar.UpdateObject instead.
        /// </summary>
        private static async Task<bool> UpdateObject(string objectType, Dictionary<string, string> parameters)
        {
            log.Info("DeepLink: Update Object " + objectType);
            var options = OptionsFromParameters(parameters);
            var afterDismiss = AfterDismissFromOptions(objectType, options);
            Action<string> updateHandler = async delegate (string objectId) {
                if (String.IsNullOrEmpty(objectId)) {
                    return;
                }
                var changes = ChangesFromParameters(parameters);
                await Pulsar.UpdateObject(objectType, objectId, changes, afterDismiss);
            };

            await ObjectForTypeFromOptions(objectType, options, updateHandler);
            return true;
        }

        /// <summary>
        /// Field values come from the non-special keys, and __show decides whether the record opens
        /// afterwards; when reached from ViewObject's fallback, the special keys are already gone,
        /// so __show is not applied.
        /// </summary>
        private static async Task<bool> CreateObject(string objectType, Dictionary<string, string> parameters)
        {
            log.Info("DeepLink: Create Object " + objectType);
            var options = OptionsFromParameters(parameters);
            Action<bool, string> afterDismiss = AfterDismissFromOptions(objectType, options);
            IDictionary<string, string> changes = ChangesFromParameters(parameters);
            await Pulsar.CreateObject(objectType, changes, afterDismiss);
            return true;
        }

        /// <summary>
        /// Options are copied before the handler strips special keys; the handler does nothing
        /// without a qa name or a record id.
        /// </summary>
        private static async Task<bool> QuickAction(string objectType, Dictionary<string, string> parameters)
        {
            log.Info("DeepLink: Quick Action for " + objectType);
            var options = OptionsFromParameters(parameters);
            Action <string> actionHandler = (string objectId) => {
                if (String.IsNullOrEmpty(objectId)) {
                    return;
                }
                var queryFields = ChangesFromParameters(parameters);
                options.TryGetValue(kDeepLinkQuickActionName, out var quickActionName);
                if (String.IsNullOrEmpty(quickActionName)) {
                    return;
                }
                Pulsar.ExecuteQuickAction(quickActionName, objectId, queryFields);
            };

            await ObjectForTypeFromOptions(objectType, options, actionHandler);
            return true;
        }

        /// <summary>
        /// Three preconditions return false without an alert: field service enabled, a mobile
        /// settings id, and a flow option naming the app extension.
        /// </summary>
        private static async Task<bool> Flow(string objectType, Dictionary<string, string> parameters)
        {
            log.Info("DeepLink: Flow for " + objectType);
            var options = OptionsFromParameters(parameters);
            if (!SFSubUtilLocator.SubUtil.getFieldServiceEnabled()) {
                return false;
            }
            var FSMSId = SFSubUtilLocator.SubUtil.getFieldServiceMobileSettingsId();
            if (String.IsNullOrEmpty(FSMSId)) {
                return false;
            }
            options.TryGetValue(kDeepLinkFlowAppExtensionName, out var appExtensionName);
            if (String.IsNullOrEmpty(appExtensionName)) {
                return false;
            }
            Action<string> actionHandler = (string objectId) => {
                if (String.IsNullOrEmpty(objectId)) {
                    return;
                }
                
                // Picks the first extension for this object type whose AppExtensionName exactly
                // equals the flow option; if none matches, nothing runs.
                var appExtensions = SFSubUtilLocator.SubUtil.getAppExtensionsForObjectType(objectType, FSMSId);
                var appExtension = appExtensions?.Where(appex => {
                   appex.TryGetValue("AppExtensionName", out var appName);
                   return appName == appExtensionName;
                }).FirstOrDefault();
                if (appExtension == null) {
                    return;
                }
                // Falls back to the signed-in session's UserId when options has no UserId entry.
                if (!options.TryGetValue("UserId", out var userId)) {
                    userId = App.currentSession.sessionDetails.UserId;
                }
                // A missing LaunchValue or AppExtensionLabel is passed on as an empty string.
                if(!appExtension.TryGetValue("LaunchValue", out var launchValue)) {
                    launchValue = "";
                }
                if(!appExtension.TryGetValue("AppExtensionLabel", out var label)) {
                    label = "";
                }
                
                PulsarAppUtil.ExecuteFlow(launchValue, null, label, appExtensionName, userId, objectId, null, new StringStringDict());
            };

            await ObjectForTypeFromOptions(objectType, options, actionHandler);
            return true;
        }

        #region Parameter Processing
        /// <summary>
        /// Changes and returns the same dictionary; removing first makes Add replace an existing Id
        /// instead of throwing on a duplicate key.
        /// </summary>
        private static Dictionary<string, string> AddIdToParameters(string id, Dictionary<string, string> parameters)
        {
            parameters.Remove(kDeepLinkObjectIdParam);
            parameters.Add(kDeepLinkObjectIdParam, id);
            return parameters;
        }

        /// <summary>
        /// Builds a new dictionary and leaves the input untouched, e.g. {Id, Name, __show} gives
        /// {Id, __show}.
        /// </summary>
        private static Dictionary<string, string> OptionsFromParameters(Dictionary<string, string> parameters)
        {
            var options = new Dictionary<string, string>();
            foreach (var parameter in parameters.Keys) {
                if (SpecialParameters.Contains(parameter)) {
                    options.Add(parameter, parameters[parameter]);
                }
            }
            return options;
        }

        /// <summary>
        /// Returns the caller's dictionary after stripping the special keys, not a copy.
        /// </summary>
        private static Dictionary<string, string> ChangesFromParameters(Dictionary<string, string> parameters)
        {
            var changes = RemoveSpecialParameters(parameters);
            return changes;
        }

        /// <summary>
        /// Remove on an absent key is a no-op, so any subset of special keys may be present.
        /// </summary>
        private static Dictionary<string, string> RemoveSpecialParameters(Dictionary<string, string> parameters)
        {
            foreach (var parameter in SpecialParameters) {
                parameters.Remove(parameter);
            }
            return parameters;
        }

        /// <summary>
        /// Builds a new dictionary; special keys are kept without a field check, and other keys
        /// only if the object type has a field of that name.
        /// </summary>
        private static Dictionary<string, string> RemoveInvalidFieldParameters(string objectType, Dictionary<string, string> parameters)
        {
            var changes = new Dictionary<string, string>();
            foreach (var parameter in parameters.Keys) {
                if (SpecialParameters.Contains(parameter)) {
                    changes.Add(parameter, parameters[parameter]);
                    continue;
                }
                if (SFSubUtilLocator.SubUtil.SObjectHasField(objectType, parameter)) {
                    changes.Add(parameter, parameters[parameter]);
                }
            }
            return changes;
        }

        /// <summary>
        /// Traces: Id=X gives X; __field=id&amp;__value=Y gives Y (case-insensitive match);
        /// __field=Name gives null, so ViewObject filters by Name; a missing or unknown field logs
        /// a warning and gives null.
        /// </summary>
        private static string SelectorIdFromOptions(string objectType, Dictionary<string, string> options)
        {
            options.TryGetValue(kDeepLinkObjectIdParam, out var selectorId);
            if (!String.IsNullOrEmpty(selectorId)) {
                return selectorId;
            }

            // When __field is absent, selectorField stays null and the warning shows an empty
            // field name.
            if (!options.TryGetValue(kDeepLinkIdSearchField, out var selectorField) || !SFSubUtilLocator.SubUtil.SObjectHasField(objectType, selectorField)) {
                log.Warn("DeepLinkUtil: Invalid object identifier field (" + selectorField + ") for " + objectType);
                return null;
            }

            options.TryGetValue(kDeepLinkIdSearchValue, out var selectorValue);

            if (!String.IsNullOrEmpty(selectorField) && selectorField.Equals("Id", StringComparison.OrdinalIgnoreCase)) {
                return selectorValue;
            }

            return null;
        }

        /// <summary>
        /// Exact, case-sensitive match against ValidActions.
        /// </summary>
        private static bool IsValidAction(string action)
        {
            return ValidActions.Contains(action);
        }
        #endregion Parameter Processing

        #region Support methods
        private static async Task ShowInvalidActionAsync()
        {
            await ErrorUtil.ShowAlert(Resources.AppResources.UserSession_HandleAppUri_Invalid_Link,
                                      Resources.AppResources.UserSession_HandleAppUri_The_Pulsar_content_link_format_is_unrecognized_or_unsupported_);
        }

        private static async Task ShowInvalidObject()
        {
            await ErrorUtil.ShowAlertAsync(Resources.AppResources.UserSession_HandleAppUri_Open_Link_Failure,
                                           Resources.AppResources.UserSession_HandleAppUri_A_linked_record_could_not_be_found__or_is_not_yet_synced);
        }

        /// <summary>
        /// Resolves one record id and passes it to completion; failure paths show an alert and call
        /// completion with null, which the action handlers ignore.
        /// </summary>
        private static async Task ObjectForTypeFromOptions(string objectType, Dictionary<string, string> options, Action<string> completion)
        {
            options.TryGetValue("Id", out string objectId);
            options.TryGetValue(kDeepLinkIdSearchField, out string searchField);
            options.TryGetValue(kDeepLinkIdSearchValue, out string searchValue);
            var haveObject = SFSubUtilLocator.SubUtil.HaveSObject(objectType);
            // A known object type with an Id option skips the query entirely.
            if (!String.IsNullOrEmpty(objectId) && haveObject) {
                completion(objectId);
                return;
            }

            // Without an Id, both __field and __value are required to search.
            if (String.IsNullOrEmpty(searchField) || String.IsNullOrEmpty(searchValue)) {
                await ShowInvalidObject();
                completion(null);
                return;
            }
                // Queries with a single field = value filter, keeping the where clause for the
                // selection list.
                var queryFields = new Dictionary<string, string> { { searchField, searchValue } };
                var whereClause = QueryUtil.whereClauseFromDictionary(queryFields);
                var queryStatement = QueryUtil.selectStatementFromDictionary(queryFields, objectType);
                var records = QueryUtil.executeQuery(queryStatement);
                if (records.Length == 0) {
                    await ShowInvalidObject();
                    completion(null);
                    return;
                }

                if (records.Length == 1) {
                    var record = records[0];
                    // Passes on the single match's Id, or null if the record lacks one.
                    record.TryGetValue("Id", out objectId);
                completion(objectId);
                    
                } else if (records.Length > 1) {
                    // The chosen record's Id is written back into the captured objectId and passed
                    // to completion on the UI thread.
                    Action<IDictionary<string, string>> selectObjectHandler = delegate (IDictionary<string, string> selectedObject) {
                        selectedObject.TryGetValue("Id", out objectId);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            completion(objectId);
                        });
                    };

                    // When the list finds nothing, completion receives null.
                    Action noneFoundMessageHandler = new Action(() => {
                        completion(null);
                    });

                await Pulsar.ShowList(objectType, selectObjectHandler, noneFoundMessageHandler, false, whereClause, null);
            }
        }

        /// <summary>
        /// __show is read once, when the delegate is built; the delegate ignores success and, when
        /// __show is true, opens whatever record id the caller passes to it.
        /// </summary>
        private static Action<bool, string> AfterDismissFromOptions(string objectType, Dictionary<string, string> options)
        {
            options.TryGetValue(kDeepLinkShowAfter, out string showOption);
            var showAfter = !String.IsNullOrEmpty(showOption) && BoolUtil.ToBoolean(showOption);
            Action<bool, string> afterDismiss = async delegate (bool success, string objectId) {
                if (showAfter) {
                    await Pulsar.ShowObject(objectType, objectId, null, false, SFLayoutMode.LayoutModeDisplay, null, null);
                }
            };
            return afterDismiss;
        }
        #endregion Support methods
    }
}
