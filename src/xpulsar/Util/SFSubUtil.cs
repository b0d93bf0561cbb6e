/*
 * Wraps the current session's subsystem object, reached through App.currentSession.SfSub, behind a
 * lazily created singleton, and turns its status codes, out parameters and native collections into
 * nullable results, dictionaries and lists for callers. It covers sync status and progress, schema
 * and layout JSON, sync parameters copied from Setting.Instance into the subsystem before a sync,
 * quick action and field service data, list views, and initial sync record limits. Most methods
 * resolve the subsystem again through Sfsub() on every call, so they act on whichever session is
 * current instead of holding a reference. The action-list path runs GetLightningActionList, then
 * the app extension and quick action queries, then CustomizedActions, which may replace the
 * default ordering with one produced by a per-object setting. Failures are mostly logged and
 * reported as null, false or empty values rather than thrown.
 */
using Garnovia;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace xpulsar.Util
{
    /// <summary>
    /// Holds no instance fields; all state it reads or changes lives in the session subsystem and
    /// in Setting.Instance, so the single instance can serve any session.
    /// </summary>
    public class SFSubUtil : ISFSubUtil
    {
        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static ISFSubUtil _instance;
        /// <summary>
        /// Builds the object through the private constructor on first read and returns that same
        /// object on every later read.
        /// </summary>
        public static ISFSubUtil Instance => _instance ?? (_instance = new SFSubUtil());

        //
        // Sobject (table) names
        //
        public const string SOBJECT_FLOWMETADATA_SCREEN = "FLOW_METADATA_SCREEN";

        /// <summary>
        /// Private so that Instance is the only way to obtain an object of this class.
        /// </summary>
        private SFSubUtil()
        {
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. O'Hara
        /// becomes O''Hara. The callers add the surrounding quotes themselves. A null value comes
        /// back as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        #region Global Subsystem Methods

        /// <summary>
        /// Returns the subsystem of the current session, or null when there is no session or the
        /// session has none. LUAssert reports the null case with the given message and location,
        /// and the reference is then returned unchanged, which is why many callers still apply ?.
        /// to the result.
        /// </summary>
        public ISalesforceSubsystem Sfsub()
        {
            // The ?. on currentSession makes a missing session give null here instead of a
            // NullReferenceException.
            ISalesforceSubsystem sfsub = App.currentSession?.SfSub;
            ErrorUtil.LUAssert(sfsub != null, "SfSubUtil: accessed null session or non-existent subsystem", "SFSubUtil.cs", "Sfsub", 312);
            return sfsub;
        }

        #endregion Global Subsystem Methods

        #region Sync Status Methods

        /// <summary>
        /// Asks the subsystem for the sync window and run counters of a normal sync and copies them
        /// into a new SalesforceSyncInfo. Any result other than DB_RESULT_OK is logged and gives
        /// null. The subsystem is used without ?., so this needs an active session.
        /// </summary>
        public SalesforceSyncInfo GetSyncInfo()
        {
            ErrorContainer error = new ErrorContainer();
            string syncWindowBeginDate;
            string syncWindowEndDate;
            // These defaults go in by ref, and the subsystem may overwrite them; the window dates
            // are pure out values.
            int syncGeneration = 0;
            int syncSuccessRuns = 0;
            bool runAnalyzeThisSuccessRun = false;
            SyncState_t state = SyncState_t.SYNC_STATE_DONE;

            SyncArgs syncArgs = new SyncArgs();
            // The arguments are set up for a normal sync before the query, so the returned window
            // and counters describe that kind of sync.
            syncArgs.initializeForNormalSync();

            var sfsub = Sfsub();
            // The subsystem returns an int code, which is cast to DbResult_t for the comparison
            // below.
            DbResult_t result = (DbResult_t)sfsub.getSyncInfo(error, syncArgs, out syncWindowBeginDate, out syncWindowEndDate,
                                            ref syncGeneration, ref syncSuccessRuns, ref runAnalyzeThisSuccessRun, ref state);
            if (result != DbResult_t.DB_RESULT_OK)
            {
                log.Error($"GetSyncInfo failed {result}");
                return null;
            }

            SalesforceSyncInfo syncInfo = new SalesforceSyncInfo();
            syncInfo.syncWindowBeginDate = syncWindowBeginDate;
            syncInfo.syncWindowEndDate = syncWindowEndDate;
            syncInfo.syncGeneration = syncGeneration;
            syncInfo.syncSuccessRuns = syncSuccessRuns;
            syncInfo.runAnalyzeThisSuccessRun = runAnalyzeThisSuccessRun;
            syncInfo.state = state;

            return syncInfo;
        }

        /// <summary>
        /// Every out value is first set to a hidden state: not visible, pass -1, empty text, 0
        /// percent. That way each early return leaves them defined. Progress is read from
        /// UserSession only when a session exists and its sync thread is running.
        /// </summary>
        public void GetSyncProgressInfo(out bool isVisible, out int passNumber, out string statusText, out double percentDone)
        {
            isVisible = false;
            passNumber = -1;
            statusText = "";
            percentDone = 0;

            // Reads SfSub directly instead of calling Sfsub(), so a missing session ends quietly
            // here without reaching the assert.
            ISalesforceSubsystem sfsub = App.currentSession?.SfSub;
            if (sfsub == null)
            {
                return;
            }

            bool isSyncInProgress = sfsub.getSyncThreadRunning();
            if (!isSyncInProgress)
            {
                return;
            }

            isVisible = true;

            // The values go in by ref, so whatever ReadSyncProgressInfo does not set keeps the
            // defaults from above.
            UserSession.ReadSyncProgressInfo(ref passNumber, ref statusText, ref percentDone);
        }

        /// <summary>
        /// Flattens the progress values into the string keys syncpass, syncpercent and syncstatus.
        /// isVisible is dropped, so with no sync running the result is pass "-1", percent "0" and
        /// an empty status.
        /// </summary>
        public Dictionary<string, string> GetSyncProgressDetails()
        {
            bool isVisible;
            int passNumber;
            string statusText;
            double percentDone;
            GetSyncProgressInfo(out isVisible, out passNumber, out statusText, out percentDone);

            Dictionary<string, string> fields = new Dictionary<string, string>();

            fields["syncpass"] = string.Format("{0}", passNumber);
            // string.Format uses the current culture, so a fractional percent such as 42.5 can
            // come out as "42,5" under cultures that use a decimal comma.
            fields["syncpercent"] = string.Format("{0}", percentDone);
            fields["syncstatus"] = statusText ?? "";

            return fields;
        }

        #endregion Sync Status Methods

        #region Schema/Layout Metadata Methods

        /// <summary>
        /// A null or empty type returns false before the subsystem is touched. Otherwise the
        /// subsystem answers, and a missing subsystem counts as false.
        /// </summary>
        public bool HaveSObject(string sobjectType)
        {
            if (string.IsNullOrEmpty(sobjectType))
            {
                return false;
            }

            return (Sfsub()?.haveSObject(sobjectType)) ?? false;
        }

        /// <summary>
        /// No input check here; null names are passed on to the subsystem, and a missing subsystem
        /// gives false.
        /// </summary>
        public bool SObjectHasField(string sobjectType, string fieldName)
        {
            return (Sfsub()?.sObjectHasField(sobjectType, fieldName)) ?? false;
        }

        /// <summary>
        /// Reads one field of one record. The counter filled by the subsystem is treated as a
        /// status: any nonzero value is logged and gives null. A missing subsystem also gives null,
        /// because value stays null and the counter stays 0.
        /// </summary>
        public string ValueForSObjectField(string sobjectType, string sobjectId, string fieldName)
        {
            ErrorContainer error = new ErrorContainer();
            int rowsAffected = 0;

            string value = Sfsub()?.readSObjectValueForField(error, sobjectType, sobjectId, fieldName, ref rowsAffected);
            if (rowsAffected != 0)
            {
                log.Error("Error retrieving value for object field(" + sobjectType + ", " + sobjectId + ", " + fieldName);
                return null;
            }

            return value;
        }

        /// <summary>
        /// Runs a raw SQL query through the counting overload of readSqlList. A nonzero count is
        /// only logged; the records are still returned, so callers must check the list themselves.
        /// The result is null when there is no subsystem.
        /// </summary>
        public SObjectDataList ReadSQLList(string sqlQuery)
        {
            ErrorContainer error = new ErrorContainer();
            int resultCount = 0;
            SObjectDataList records = Sfsub()?.readSqlList(error, sqlQuery, ref resultCount);

            if (resultCount != 0)
            {
                log.Error(string.Format("ReadSqlList: query failed ({0})", resultCount));
            }

            return records;
        }

        /// <summary>
        /// Returns describe JSON only for types the subsystem knows. getDescribe signals success
        /// with 0, and a missing subsystem maps to -1, so both failures fall through to null.
        /// </summary>
        public string GetSObjectSchemaJson(string sobjectType)
        {
            if (HaveSObject(sobjectType))
            {
                string schemaJson = null;
                ErrorContainer error = new ErrorContainer();
                int result = Sfsub()?.getDescribe(error, sobjectType, out schemaJson) ?? -1;
                if (result == 0)
                {
                    return schemaJson;
                }
            }

            return null;
        }

        /// <summary>
        /// Accepts "Global" even when HaveSObject rejects it, so a global layout can be fetched by
        /// that name. It reads App.currentSession.SfSub with no null guard, so it needs an active
        /// session.
        /// </summary>
        public string GetSObjectLayoutJson(string sobjectType, string recordTypeId)
        {
            if (HaveSObject(sobjectType) || sobjectType == "Global")
            {
                ErrorContainer error = new ErrorContainer();
                // The initial empty string is replaced by the out value of getDescribeLayout.
                string layoutJson = "";

                ISalesforceSubsystem sfsub = App.currentSession.SfSub;
                DbResult_t result = (DbResult_t)sfsub.getDescribeLayout(error, sobjectType, recordTypeId, out layoutJson);

                // A not-found result skips handleDbResult, so it is never passed to that handler,
                // but it still is not DB_RESULT_OK and therefore still gives null below. Every
                // other code is passed through handleDbResult, and the code that handler returns
                // decides the outcome.
                if (result != DbResult_t.DB_RESULT_RECORD_NOT_FOUND)
                {
                    result = ErrorUtil.handleDbResult(result, error, false);
                }

                if (result != DbResult_t.DB_RESULT_OK)
                {
                    return null;
                }

                return layoutJson;
            }

            return null;
        }

        /// <summary>
        /// No ?. on Sfsub() here. HaveSObject returns true only after Sfsub() gave a subsystem
        /// moments earlier, so this relies on the session not changing in between.
        /// </summary>
        public DictList GetSObjectSearchLayoutFields(string sobjectType)
        {
            if (HaveSObject(sobjectType))
            {
                DictList fields = Sfsub().getListLayoutDetails(sobjectType);
                return fields;
            }

            return null;
        }

        #endregion Schema/Layout Metadata Methods

        #region Sync Parameter Methods

        /// <summary>
        /// A null argument becomes an empty list, so the subsystem always receives a list and a
        /// null call clears the disabled types.
        /// </summary>
        public void SetSyncListViewDisabledObjectTypeList(StringList disabledObjectList)
        {
            disabledObjectList = disabledObjectList ?? new StringList();
            Sfsub()?.setSyncListViewDisabledObjectTypeVector(disabledObjectList);
        }

        public void SetSyncConflictResolvePolicy(SyncConflictResolvePolicy_t policyType)
        {
            Sfsub()?.setSyncConflictResolvePolicy(policyType);
        }

        /// <summary>
        /// Applies the caller's policy first, then overrides it with the global setting (the one
        /// read for a null object type) when that setting exists. The setting therefore wins, and
        /// the argument only counts while the setting is unset. Example: the caller passes policy A
        /// and the setting text converts to policy B, so the subsystem ends with B.
        /// </summary>
        public void UpdateGlobalSyncConflictResolvePolicy(SyncConflictResolvePolicy_t policyType)
        {
            SetSyncConflictResolvePolicy(policyType);

            string policySetting = Setting.Instance.syncConflictResolvePolicy(null);
            if (policySetting != null)
            {
                SyncConflictResolvePolicy_t policyValue = sftool.syncConflictResolvePolicy(policySetting);
                SetSyncConflictResolvePolicy(policyValue);
            }
        }

        public void ClearFieldLevelSyncPolicyMap()
        {
            Sfsub()?.clearFieldLevelSyncPolicyMap();
        }

        /// <summary>
        /// Builds the key the subsystem uses for an object and field pair. Entries placed in the
        /// field-level map must use keys built this way, or the subsystem's lookups will not find
        /// them.
        /// </summary>
        public string FieldLevelPolicyKey(string objectType, string policyKey)
        {
            return Sfsub()?.fieldLevelSyncConflictPolicyKey(objectType, policyKey);
        }

        public void SetFieldLevelSyncPolicyMap(SyncConflictResolvePolicyDict policyMap)
        {
            Sfsub()?.setFieldLevelSyncPolicyMap(policyMap);
        }

        /// <summary>
        /// Rebuilds the field-level conflict policies from scratch. It clears the subsystem map,
        /// reads each object's policy setting, parses it into field and policy pairs separated by
        /// ';' or ',', converts each policy text with sftool and installs the whole map in one
        /// call. Objects with no setting end up with no field-level policies.
        /// </summary>
        public void UpdateIndividualSyncConflictPoliciesForObjects(IList<string> sObjects)
        {
            ClearFieldLevelSyncPolicyMap();

            SyncConflictResolvePolicyDict individualSyncPolicyMap = new SyncConflictResolvePolicyDict();
            foreach (string objectType in sObjects)
            {
                string syncPolicySetting = Setting.Instance.syncConflictResolvePolicy(objectType);
                if (!string.IsNullOrEmpty(syncPolicySetting))
                {
                    Dictionary<string, string> syncPolicyList;
                    StringUtil.ParseStringToDict(syncPolicySetting, out syncPolicyList, true, false, ";,");
                    foreach (KeyValuePair<string, string> kvp in syncPolicyList)
                    {
                        // Pairs with an empty field name or an empty policy text are skipped
                        // instead of producing a key with a blank part.
                        if (kvp.Key.Length > 0 && kvp.Value.Length > 0)
                        {
                            string key = FieldLevelPolicyKey(objectType, kvp.Key);
                            // Assignment through the indexer means a field repeated in a setting
                            // keeps its last policy instead of throwing, as Add would.
                            individualSyncPolicyMap[key] = sftool.syncConflictResolvePolicy(kvp.Value);
                        }
                    }
                }
            }

            // The map is installed even when empty, which together with the clear above removes
            // all earlier field-level policies.
            SetFieldLevelSyncPolicyMap(individualSyncPolicyMap);
        }

        /// <summary>
        /// Clears the per-object sync field lists in the subsystem, then sets a list only for
        /// objects whose setting is non-empty. Fields are parsed with ';' or ',' as separators, so
        /// objects without a setting keep no field restriction after the clear.
        /// </summary>
        public void UpdateSyncFieldsForObjects(IList<string> sObjects)
        {
            Sfsub()?.clearSObjectSyncFieldsMap();

            foreach (string sObject in sObjects)
            {
                string syncFieldsSetting = Setting.Instance.syncFieldsForObject(sObject);
                if (!string.IsNullOrEmpty(syncFieldsSetting))
                {
                    List<string> syncFieldsForSObject;
                    StringUtil.ParseStringToList(syncFieldsSetting, out syncFieldsForSObject, true, false, ";,");

                    // The parsed List<string> is copied into a StringList because
                    // setSyncFieldsForSObject takes that collection type.
                    StringList syncFieldsList = new StringList();
                    foreach (string field in syncFieldsForSObject)
                    {
                        syncFieldsList.Add(field);
                    }

                    Sfsub()?.setSyncFieldsForSObject(sObject, syncFieldsList);
                }
            }
        }

        /// <summary>
        /// Unlike its neighbours, this call has no ?., so it needs an active session.
        /// </summary>
        public void SetMetadataSyncEnabled(bool isEnabled)
        {
            Sfsub().setMetadataSyncEnabled(isEnabled);
        }

        /// <summary>
        /// Passes the raw override setting to the subsystem only when it is non-empty. An empty or
        /// missing setting leaves the subsystem's current override map as it is.
        /// </summary>
        public void UpdateSyncObjectsLastModifiedDate()
        {
            // Starts as an empty string so the Length check is defined if GetSetting leaves the
            // value untouched.
            string fieldOverrideMapSettings = "";
            Setting.Instance.GetSetting(Setting.kPulsarSettingSyncObjectsLastModifiedDateField, ref fieldOverrideMapSettings);
            if (fieldOverrideMapSettings.Length > 0)
            {
                Sfsub()?.setLastModifiedDateFieldOverrideMap(fieldOverrideMapSettings);
            }
        }

        /// <summary>
        /// Decides whether the coming sync runs reachability. It acts only when the boolean setting
        /// can be read. It then reads that setting's date and the date already held by the
        /// subsystem. The setting's value and date are adopted only when the setting date is later
        /// than the held date, or when no date is held. Example: held date D1 and setting date D2
        /// later than D1, so the setting value and D2 are passed on; if both dates are the same,
        /// false and an empty date are passed instead.
        /// </summary>
        public void SetReachabilityOnNextSync()
        {
            bool runReachabilityThisSync = false;
            string runReachabilitySettingDate = "";
            bool runReachabilityOnNextSyncValue = false;
            bool bRunReachabilityOnNextSyncValue = Setting.Instance.GetBoolSetting(Setting.kPulsarSettingRunReachabilityOnNextSync, ref runReachabilityOnNextSyncValue);

            if (bRunReachabilityOnNextSyncValue)
            {
                string runReachabilityOnNextSyncSettingDate = null;
                // The success flag is reused here, so from this point it means that the setting's
                // date was found.
                bRunReachabilityOnNextSyncValue = Setting.Instance.GetSettingDate(Setting.kPulsarSettingRunReachabilityOnNextSync, ref runReachabilityOnNextSyncSettingDate);

                string currentOverrideDate = null;
                DbResult_t dbResult = (DbResult_t)Sfsub()?.dbGetReachabilityOnNextSyncSettingDate(out currentOverrideDate);
                // A not-found result from the subsystem also counts as usable, so a store with no
                // saved date does not block the run.
                bRunReachabilityOnNextSyncValue = bRunReachabilityOnNextSyncValue && (dbResult == DbResult_t.DB_RESULT_OK
                                                                                   || dbResult == DbResult_t.DB_RESULT_RECORD_NOT_FOUND);
                if (bRunReachabilityOnNextSyncValue)
                {
                    // A held date that is empty always allows the run. When the held date is
                    // present, the setting date must be non-empty and strictly later. An empty
                    // setting date against a present held date leaves the run off.
                    if ((runReachabilityOnNextSyncSettingDate.Length > 0 && currentOverrideDate.Length > 0 &&
                        DateUtil.IsLeftDateLaterThanRightDate(runReachabilityOnNextSyncSettingDate, currentOverrideDate)) ||
                        currentOverrideDate.Length == 0)
                    {
                        runReachabilityThisSync = runReachabilityOnNextSyncValue;
                        runReachabilitySettingDate = runReachabilityOnNextSyncSettingDate;
                    }
                }
                // Both values are pushed even when the decision is no, so earlier values in the
                // subsystem are replaced by false and an empty date.
                Sfsub()?.setRunReachabilityThisSync(runReachabilityThisSync);
                Sfsub()?.setReachabilityOnNextSyncSettingDate(runReachabilitySettingDate);
            }
        }

        /// <summary>
        /// Passes the cascade-delete setting to the subsystem unchanged.
        /// </summary>
        public void SetServerDeletesShouldCascadeLocalDeletes()
        {
            var serverDeletesShouldCascadeLocalDeletesSetting = Setting.Instance.serverDeletesShouldCascadeLocalDeletes();
            Sfsub()?.setServerDeletesLocalCascade(serverDeletesShouldCascadeLocalDeletesSetting);
        }

        /// <summary>
        /// Builds the set of object types to sync and appends it to the caller's list. The list is
        /// neither cleared nor checked for duplicates. The base set comes from the sync objects
        /// setting, or from sftool's standard type names when that setting is missing or empty. It
        /// is joined into a comma string and handed to the subsystem together with the relationship
        /// directives setting. The names the subsystem returns replace the set before the removals
        /// below.
        /// </summary>
        public void ParseSyncObjectSetting(ref Garnovia.StringList syncObjectList)
        {
            //
            // formulate the objects to sync
            //
            HashSet<string> objectsNotNeeded = null;
            string unnecessaryObjectsListSetting = null;
            // GetSetting's return value guards the read, and && makes Length run only after a
            // successful read.
            if (Setting.Instance.GetSetting(Setting.kPulsarSettingSyncObjects, ref unnecessaryObjectsListSetting) &&
                unnecessaryObjectsListSetting.Length > 0)
            {
                objectsNotNeeded = new HashSet<string>();
                // The set created just above is replaced by the out value of ParseStringToSet.
                StringUtil.ParseStringToSet(unnecessaryObjectsListSetting, out objectsNotNeeded, true, true, ",;");
            }
            else
            {
                Garnovia.StringList unnecessaryFilteredObjects = new Garnovia.StringList();
                Garnovia.sftool.pushStandardSObjectTypeNames(unnecessaryFilteredObjects);
                // Loading the names into a HashSet removes duplicates, and HashSet enumeration
                // order is unspecified, so the joined string's order is too.
                objectsNotNeeded = new HashSet<string>(unnecessaryFilteredObjects);
            }

            string unnecessaryObjectsString = null;
            // Joins the set with commas, e.g. {Account, Case} gives "Account,Case". An empty set
            // leaves the string null.
            for (int i = 0; i < objectsNotNeeded.Count; i++)
            {
                if (i > 0)
                {
                    unnecessaryObjectsString += ",";
                }
                string objectType = objectsNotNeeded.ElementAt(i);
                unnecessaryObjectsString += objectType;
            }

            //
            // get the relationship and required objects to sync
            //
            unnecessaryObjectsListSetting = null;
            // The variable is reset to null before this second read, so a failed directives read
            // cannot pass the sync objects setting on by mistake.
            Setting.Instance.GetSetting(Setting.kPulsarSettingSyncRelationshipDirectives, ref unnecessaryObjectsListSetting);
            // The subsystem combines the directives with the joined names and returns a
            // comma-separated list, which is parsed into a new set that replaces the old one.
            var objectNames = Sfsub().relationshipSyncObjectsString(unnecessaryObjectsListSetting, unnecessaryObjectsString);
            StringUtil.ParseStringToSet(objectNames, out objectsNotNeeded, false, false, ",");

            //
            // remove attachment object type for sf users because we no longer use it, and instead rely on contentversion
            //
            ISalesforceSession session = App.currentSession?.SfSess;
            // The null check on the session means Attachment stays in the set when no session is
            // available.
            if (null != session && session.isUsernameFromSalesforce())
            {
                objectsNotNeeded.Remove("Attachment");
            }

            // 
            // remove all external custom objects (__x) from sync list
            //
            objectsNotNeeded.RemoveWhere(x => x.EndsWith("__x"));

            // The names are appended in the set's enumeration order.
            foreach (string objectType in objectsNotNeeded)
            {
                syncObjectList.Add(objectType);
            }
        }

        /// <summary>
        /// No copy is made: sortedList is the same object as unsortedList, so the caller's list is
        /// changed in place and also returned. For users matching isDRAVEVIOUser, each listed name
        /// that is present is moved to the end in list order, so those names finish last as a
        /// group. Example: [Lead, Task, Account] becomes [Task, Account, Lead]. Other users get the
        /// list back unchanged.
        /// </summary>
        public StringList SortObjectListWithHacks(StringList unsortedList)
        {
            StringList sortedList = unsortedList;
            // currentSession is used without a null guard, so this needs an active session.
            if (App.currentSession.isDRAVEVIOUser())
            {
                StringList importantObjectList = new StringList
                {
                    "Account",
                    "Case",
                    "Entitlement",
                    "ContentDocumentLink",
                    "Product2",
                    "Group",
                    "User",
                    "Contact",
                    "Lead"
                };
                foreach (string s in importantObjectList)
                {
                    if (unsortedList.Contains(s))
                    {
                        sortedList.Remove(s);
                        sortedList.Add(s);
                    }
                }
            }
            return sortedList;
        }

        #endregion Sync Parameter Methods

        #region Quick Actions Methods
        public void setQuickActionsEnabled(bool quickActionsEnabled)
        {
            Sfsub()?.setQuickActionsEnabled(quickActionsEnabled);
        }

        public bool getQuickActionsEnabled()
        {
            // A missing subsystem counts as quick actions being disabled.
            return (Sfsub()?.getQuickActionsEnabled()) ?? false;
        }

        /// <summary>
        /// Returns null for a blank name, for disabled quick actions, or when the subsystem has no
        /// map for that action. Otherwise it converts the subsystem's StringStringDict to a
        /// Dictionary.
        /// </summary>
        public Dictionary<string, string> getQuickActionDictionary(string quickActionName)
        {
            if (string.IsNullOrWhiteSpace(quickActionName))
            {
                return null;
            }

            if (!getQuickActionsEnabled())
            {
                return null;
            }

            StringStringDict dictionary = Sfsub()?.getQuickActionMap(quickActionName);
            if (dictionary == null)
            {
                return null;
            }

            return IDictionaryExtension.toDictionary(dictionary);
        }

        /// <summary>
        /// Loads the layout JSON of one quick action. Any nonzero return from the subsystem is
        /// logged and gives null, and the error container is discarded.
        /// </summary>
        public string getQuickActionLayout(string quickActionName)
        {
            if (string.IsNullOrWhiteSpace(quickActionName) || Sfsub() == null)
            {
                return null;
            }

            if (!getQuickActionsEnabled())
            {
                return null;
            }

            string layoutJson = null;
            int retVal = Sfsub().getQuickActionLayout(new ErrorContainer(), quickActionName, out layoutJson);
            if (retVal != 0)
            {
                log.Error("Error retrieving layout for QuickAction (" + quickActionName + ")");
                return null;
            }

            return layoutJson;
        }

        /// <summary>
        /// Builds an SFLayout in display mode for the object and record type and returns the quick
        /// actions of that layout. Blank types, a missing subsystem and disabled quick actions give
        /// null first.
        /// </summary>
        public List<LayoutObject.QuickActionListItem> getQuickActionListForSObjectType(string sobjectType, string recordTypeId)
        {
            if (string.IsNullOrWhiteSpace(sobjectType) || Sfsub() == null)
            {
                return null;
            }

            if (!getQuickActionsEnabled())
            {
                return null;
            }

            SFLayout layoutUtil = new SFLayout(sobjectType, recordTypeId, SFLayoutMode.LayoutModeDisplay);
            List<LayoutObject.QuickActionListItem> quickActionList = layoutUtil.QuickActions();

            return quickActionList;
        }
        #endregion Quicks Actions Methods

        #region Field Service Methods
        public void setFieldServiceEnabled(bool fieldServiceEnabled)
        {
            Sfsub()?.setFieldServiceEnabled(fieldServiceEnabled);
        }

        public bool getFieldServiceEnabled()
        {
            // A missing subsystem counts as field service being disabled.
            return (Sfsub()?.getFieldServiceEnabled()) ?? false;
        }

        /// <summary>
        /// Reads IsShowEditFullRecord from the chosen mobile settings record. bool.TryParse accepts
        /// "true" or "false" in any case. An unparsable value, a missing key or missing settings
        /// all leave the result false.
        /// </summary>
        public bool getFieldServiceFullEditOnRecordsEnabled()
        {
            bool fullEditEnabled = false;
            // Set the server enabled flag from the mobile setting fields
            Dictionary<string, string> settings = getFieldServiceMobileSettings();
            string value = null;
            if (null != settings && settings.TryGetValue("IsShowEditFullRecord", out value) && value?.Length > 0)
            {
                bool.TryParse(value, out fullEditEnabled);
            }
            return fullEditEnabled;
        }

        /// <summary>
        /// Chooses the mobile settings record for the current user. The first choice is the one
        /// assigned to the user's profile through MobileSettingsAssignment; the fallback is the one
        /// flagged IsDefault. The result is null when field service is off, the settings type is
        /// absent, neither query returns rows, or the first row has no Id.
        /// </summary>
        public string getFieldServiceMobileSettingsId()
        {
            if (!getFieldServiceEnabled() || !HaveSObject("FieldServiceMobileSettings"))
            {
                return null;
            }

            //
            // check for a profile settings first
            //
            ErrorContainer dbError = new ErrorContainer();
            // One result list is shared by both queries, and the fallback runs only if the first
            // query added nothing. Return codes are ignored here; an empty list is the failure
            // signal.
            SObjectDataList queryResults = new SObjectDataList();
            string sql = "SELECT Id FROM [FieldServiceMobileSettings]";

            string profileId = App.currentSession.CurrentUserProfileId;
            // An empty profile id, or a missing assignment type, skips the profile query and goes
            // straight to the default record.
            if (HaveSObject("MobileSettingsAssignment") && profileId.Length > 0)
            {
                // The subquery's LIMIT 1 takes at most one assigned settings id for the profile,
                // and the id is escaped before it is placed in the literal.
                sql += " WHERE Id IN (SELECT FieldServiceMobileSettingsId FROM MobileSettingsAssignment WHERE ProfileId = '" + EscapeSqlLiteral(profileId) + "' LIMIT 1)";
                Sfsub().readSqlList(dbError, sql, queryResults);
            }

            if (queryResults.Count == 0)
            {
                // IsDefault is compared with the string literal 'TRUE', the form this query
                // expects the stored flag to match.
                sql = "Select Id from FieldServiceMobileSettings WHERE IsDefault='TRUE'";
                Sfsub().readSqlList(dbError, sql, queryResults);
            }

            if (queryResults.Count == 0)
            {
                return null;
            }

            SObjectData result = queryResults[0];
            string value = null;
            // getField returns false when the row has no Id field, and that case gives null as
            // well.
            if (!result.getField("Id", out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Fetches the whole settings row (SELECT *) for the id chosen by
        /// getFieldServiceMobileSettingsId and returns the first row as a dictionary. Both steps
        /// log and return null on failure. This includes the case where field service is simply
        /// disabled, because the id lookup gives null then too.
        /// </summary>
        public Dictionary<string, string> getFieldServiceMobileSettings()
        {
            string settingsId = getFieldServiceMobileSettingsId();
            if (null == settingsId)
            {
                log.Error("Failed to retrieve the FS Mobile Settings Id");
                return null;
            }

            ErrorContainer dbError = new ErrorContainer();
            string sql = "SELECT * FROM [FieldServiceMobileSettings] WHERE Id = '" + EscapeSqlLiteral(settingsId) + "'";
            SObjectDataList queryResults = new SObjectDataList();
            Sfsub().readSqlList(dbError, sql, queryResults);

            if (queryResults.Count == 0)
            {
                log.Error("Failed to retrive the FS Mobile Settings");
                return null;
            }

            Dictionary<string, string> settings = queryResults[0].toDictionary();

            return settings;
        }
        #endregion Field Service Methods

        #region User Permission Methods
        /// <summary>
        /// Returns false, with a log entry, for an empty name. Otherwise the subsystem fills the
        /// value by ref, and it stays false if the subsystem leaves it alone. Sfsub() is used
        /// without ?., so this needs an active session.
        /// </summary>
        public bool getUserPermission(string permissionName)
        {
            if (string.IsNullOrEmpty(permissionName))
            {
                log.Error("getUserPermission: permission name was nil or empty");
                return false;
            }

            bool isOffline = !UserSession.hasConnectivity();
            ErrorContainer error = new ErrorContainer();
            bool permissionValue = false;
            Sfsub().getUserPermission(error, permissionName, ref permissionValue);
            return permissionValue;
        }

        #endregion User Permission Methods

        #region Quick Actions, Field Service Actions, Field Service AppExtensions, Fields Service Reports

        /// <summary>
        /// Lists app extensions of type Flow, iOS or Android that apply to the object type. An
        /// optional settings id narrows them to one mobile settings record. A row with an empty or
        /// missing ScopedToObjectTypes applies to every type. Otherwise its comma list, with spaces
        /// trimmed, must contain the type with exact case. Example: "Account, WorkOrder" keeps the
        /// row for WorkOrder but drops it for workorder.
        /// </summary>
        public List<Dictionary<string, string>> getAppExtensionsForObjectType(string sobjectType, string fsmsId = null)
        {
            if (string.IsNullOrEmpty(sobjectType))
            {
                return null;
            }

            if (!getQuickActionsEnabled())
            {
                return null;
            }

            if (HaveSObject("AppExtension"))
            {
                // A null or empty fsmsId adds no condition, so extensions of all settings records
                // are read.
                string sqlConditionForSpecificSettingsCheck = string.IsNullOrEmpty(fsmsId) ? "" : " AND (FieldServiceMobileSettingsId = '" + EscapeSqlLiteral(fsmsId) + "')";
                ErrorContainer dbError = new ErrorContainer();
                SObjectDataList results = new SObjectDataList();
                string sql = "Select * from AppExtension WHERE Type IN('Flow','iOS','Android')" + sqlConditionForSpecificSettingsCheck;

                // This readSqlList overload fills the list passed in, and its returned code
                // decides success; a non-OK code is logged and gives null.
                DbResult_t result = (DbResult_t)Sfsub().readSqlList(dbError, sql, results);
                if (result != DbResult_t.DB_RESULT_OK)
                {
                    log.Error(string.Format("failed to retrieve any AppExtensions ({0})", result));
                    return null;
                }

                List<Dictionary<string, string>> appExtensions = new List<Dictionary<string, string>>();
                foreach (SObjectData appExtension in results)
                {
                    string scopedToObjectTypesStr = null;
                    Dictionary<string, string> appEx = appExtension.toDictionary();
                    if (appEx.TryGetValue("ScopedToObjectTypes", out scopedToObjectTypesStr) && 
                        !string.IsNullOrEmpty(scopedToObjectTypesStr))
                    {
                        // StringSplitOptions.None keeps empty entries, and Trim makes "A, B" match
                        // "B".
                        IEnumerable<string> scopedTo = scopedToObjectTypesStr.Split(",",StringSplitOptions.None).Select(s => s.Trim());
                        if (!scopedTo.Contains(sobjectType))
                        {
                            continue;
                        }
                    }
                    appExtensions.Add(appEx);
                }

                return appExtensions;
            }
            
            return null;
        }

        /// <summary>
        /// Maps the quick actions of the "Global" layout, read with the fixed record type id, into
        /// action dictionaries with an empty contextId and type QuickAction. That list is offered
        /// to CustomizedActions as both the default and the record quick actions. When no
        /// customization setting exists, the plain list is returned, and it may itself be null.
        /// </summary>
        public async Task<List<Dictionary<string, string>>> GetGlobalActions()
        {
            var quickActionList = getQuickActionListForSObjectType("Global", "012000000000000AAA");
            var quickActions = quickActionList?.Select(qa =>
            {
                var dict = new Dictionary<string, string>
                {
                    { "label", qa.label },
                    { "value", qa.quickActionName },
                    { "targetSobjectType", qa.targetSobjectType },
                    { "contextId", "" },
                    { "type", "QuickAction" }
                };
                return dict;
            }).ToList();

            // Only two keys are supplied, so parent or app extension items in a global custom
            // definition find no list and are skipped with a warning.
            Dictionary<string, List<Dictionary<string, string>>> actions = new Dictionary<string, List<Dictionary<string, string>>>(2)
            {
                { "defaultActions", quickActions },
                { "quickActions", quickActions }
            };

            var customizedActions = await CustomizedActions(actions, "Global", null, "012000000000000AAA");

            var result = customizedActions ?? quickActions;

            return result;
        }

        /// <summary>
        /// Returns null when the object has no custom action setting, which tells callers to keep
        /// their default list. Otherwise it runs the setting text through PSL against an edit-mode
        /// view model of the record and splits the result into items, each split on ':'. Items take
        /// these forms: "default"; "custom:label:documentId"; "kind:name", where kind is qa, flow,
        /// link or the platform name; and "parent:kind:name". Resolved actions are returned in
        /// definition order, and unresolvable items are skipped.
        /// </summary>
        private static async Task<List<Dictionary<string, string>>> CustomizedActions(
            Dictionary<string, List<Dictionary<string, string>>> actionDict, 
            string sobjectType, 
            string objectId, 
            string recordTypeId)
        {
            List<Dictionary<string, string>> defaultActions = null;
            List<Dictionary<string, string>> parentQuickActions = null;
            List<Dictionary<string, string>> quickActions = null;
            List<Dictionary<string, string>> parentAppEx = null;
            List<Dictionary<string, string>> appEx = null;

            // TryGetValue leaves a list null when its key is absent, and any item that needs that
            // list is then skipped.
            actionDict.TryGetValue("defaultActions", out defaultActions);
            actionDict.TryGetValue("parentQuickActions", out parentQuickActions);
            actionDict.TryGetValue("quickActions", out quickActions);
            actionDict.TryGetValue("parentAppEx", out parentAppEx);
            actionDict.TryGetValue("appEx", out appEx);

            var layoutKey = "pulsar.fsl.layout.{0}.lightningbolt.listitems";
            var customItemList = Setting.Instance.GetFormattedSetting(layoutKey, sobjectType, recordTypeId);
            if (!string.IsNullOrWhiteSpace(customItemList))
            {
                var viewModel = new ObjectDetailPageViewModel(sobjectType, null, objectId, SFLayoutMode.LayoutModeEdit);
                var psl = new PSL(viewModel);
                var results = await psl.Execute(
                    customItemList,
                    Resources.AppResources.SFSubUtil_GetLightningActionList_Loading_custom_actions___,
                    settingTag: "pulsar.fsl.layout." + sobjectType + ".lightningbolt.listitems");

                // sourceId only labels warnings, so a faulty item can be traced to its object and
                // record type.
                var sourceId = sobjectType + "," + recordTypeId;
                var resultString = results.ResultString;
                var customItems = new List<string>();
                StringUtil.ParseStringToList(resultString, out customItems, true, false, null);

                var customActions = new List<Dictionary<string, string>>();
                // platform is compared with the trimmed, lower-cased item type, so an item can
                // name the current device platform as its kind.
                var platform = DeviceUtil.Platform(true);
                foreach (string item in customItems)
                {
                    var parts = new List<string>();
                    // An item such as parent:qa:X is expected to give three parts, with the kind
                    // first.
                    StringUtil.ParseStringToList(item, out parts, false, false, ":");

                    if (parts.Count < 1)
                    {
                        log.Warn("Invalid format for item (" + item + ") in custom lightning layout definition (" + sourceId + ")");
                        continue;
                    }
                    // Trimming and lower-casing let " Default" or "QA" match the comparisons
                    // below.
                    var type = parts[0].Trim().ToLower();
                    if (parts.Count == 1)
                    {
                        // A bare "default" inserts the whole default list at that position; any
                        // other single-part item is logged and ignored.
                        if (string.Equals(type, "default"))
                        {
                            customActions.AddRange(defaultActions ?? new List<Dictionary<string, string>>());
                        }
                        else
                        {
                            log.Warn("Invalid format for item (" + item + ") in custom lightning layout definition (" + sourceId+ ")");
                        }
                        continue;
                    }
                    Dictionary<string, string> actionDictionary = new Dictionary<string, string>();

                    // NOTE: we don't add labels here because we need to go back and get the "real" label. This way
                    // the user can specify a customer-facing override, and can also specify localized labels based
                    // on the current user's language.
                    if (string.Equals(type, "custom"))
                    {
                        // A custom item needs both a label and a document id. The resulting action
                        // carries the object type and record id so it is tied to this record.
                        if (parts.Count < 3)
                        {
                            log.Warn("Invalid format for custom document item (" + parts?.ToString() + ") in custom lightning layout definition (" + sourceId + ")");
                            continue;
                        }
                        var label = parts[1].Trim();
                        var documentId = parts[2].Trim();
                        actionDictionary["objectType"] = sobjectType;
                        actionDictionary["contextId"] = objectId;
                        actionDictionary["type"] = "Custom";
                        actionDictionary["label"] = label;
                        actionDictionary["documentId"] = documentId;
                    }
                    else
                    {
                        // A parent item needs a kind and a name after the parent marker.
                        var isParentFlag = string.Equals(type, "parent");
                        if (isParentFlag && parts.Count < 3)
                        {
                            log.Warn("Invalid format for custom parent item (" + parts?.ToString() + ") in custom lightning layout definition (" + sourceId + ")");
                            continue;
                        }
                        List<Dictionary<string, string>> actions = null;
                        // For parent items the second part is the kind; for other items the first
                        // part is the kind.
                        var layoutType = isParentFlag ? parts[1].Trim() : type;

                        // qa chooses a quick action list; flow, the platform name or link chooses
                        // an app extension list; the parent flag picks the parent or record
                        // variant. Any other kind leaves actions null, and the item is skipped
                        // below.
                        if (isParentFlag && string.Equals(layoutType, "qa"))
                        {
                            actions = parentQuickActions;
                        }
                        else if (!isParentFlag && string.Equals(layoutType, "qa"))
                        {
                            actions = quickActions;
                        }
                        else if (isParentFlag && (
                            string.Equals(layoutType, "flow") ||
                            string.Equals(layoutType, platform) ||
                            string.Equals(layoutType, "link")))
                        {
                            actions = parentAppEx;
                        }
                        else if (!isParentFlag && (
                            string.Equals(layoutType, "flow") ||
                            string.Equals(layoutType, platform) ||
                            string.Equals(layoutType, "link")))
                        {
                            actions = appEx;
                        }

                        if (actions == null)
                        {
                            log.Warn("Invalid format for custom parent item (" + parts?.ToString() + ") in custom lightning layout definition (" + sourceId + ")");
                            continue;
                        }

                        // The name sits in the third part for parent items and in the second part
                        // otherwise.
                        var identifier = isParentFlag ? parts[2].Trim() : parts[1].Trim();
                        // isLink is computed before layoutType is rewritten below, so the test
                        // sees the kind as written in the item.
                        var isLink = layoutType.Equals("windows", StringComparison.OrdinalIgnoreCase) ||
                                     layoutType.Equals("link", StringComparison.OrdinalIgnoreCase);

                        // A link's kind becomes Platform(false), so the substitution step in
                        // GetLightningActionList later treats it as a platform item.
                        layoutType = layoutType.Equals("windows", StringComparison.OrdinalIgnoreCase) ? "Windows" : layoutType ;
                        layoutType = layoutType.Equals("link", StringComparison.OrdinalIgnoreCase) ? DeviceUtil.Platform(false) : layoutType;
                        if (isLink)
                        {
                            // Links are matched case-insensitively by name, and the first match is
                            // taken. Its type is then overwritten in place, which changes the same
                            // dictionary object held in the source list.
                            actionDictionary = actions.Find(x => FindLinkByName(x, identifier));
                            if (null != actionDictionary)
                            {
                                actionDictionary["type"] = layoutType;
                            }
                        }
                        else
                        {
                            // First, try without the parent object type
                            actionDictionary = lightningItemFromArray(identifier, actions);
                            if (null == actionDictionary)
                            {
                                // If not found, try with the parent object type
                                var possibleFullName = sobjectType + "." + identifier;
                                if (isLink)
                                {
                                    actionDictionary = actions.Find(x => FindLinkByName(x, identifier));
                                    if (null != actionDictionary)
                                    {
                                        actionDictionary["type"] = layoutType;
                                    }
                                }
                                else
                                {
                                    // The prefix is the object type this method was called with,
                                    // even for parent items. Example: type Case and name NewTask
                                    // give Case.NewTask.
                                    actionDictionary = lightningItemFromArray(possibleFullName, actions);
                                }
                            }
                        }
                    }
                    // An identifier that matches nothing is dropped with no warning, unlike the
                    // format errors above.
                    if (null != actionDictionary)
                    {
                        customActions.Add(actionDictionary);
                    }
                }

                // This list is non-null even when nothing resolved, so the caller's ?? fallback
                // does not apply and an empty list is returned.
                return customActions;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an empty type and hands "Global" to GetGlobalActions. Otherwise it
        /// gathers app extensions and quick actions for the record, plus parent ones for a
        /// ServiceAppointment. It groups and sorts them into a default list and lets
        /// CustomizedActions replace that list. Before returning, it fills variables in
        /// platform-typed actions from the record's data.
        /// </summary>
        public async Task<List<Dictionary<string, string>>> GetLightningActionList(string sobjectType, string objectId, string recordTypeId)
        {
            if (string.IsNullOrEmpty(sobjectType))
            {
                return null;
            }
            else if (sobjectType == "Global")
            {
                var globalActions = await GetGlobalActions();
                return globalActions;
            }

            ISalesforceSubsystem sfsub = Sfsub();
            if (null == sfsub)
            {
                return null;
            }

            // An empty record type id falls back to the same fixed id used for global actions.
            recordTypeId = string.IsNullOrEmpty(recordTypeId) ? "012000000000000AAA" : recordTypeId;

            var settings = getFieldServiceMobileSettings();
            // Missing settings leave fsmsId null, and app extensions are then not narrowed to a
            // settings record.
            var fsmsId = settings?["Id"];

            List<Dictionary<string, string>> actionList = new List<Dictionary<string, string>>();
            List<Dictionary<string, string>> appExtensions = null;
            List<Dictionary<string, string>> quickActions = null;
            List<Dictionary<string, string>> parentQuickActions = null;
            List<Dictionary<string, string>> parentAppExtensions = null;

            List<Dictionary<string, string>> appExResults = getAppExtensionsForObjectType(sobjectType, fsmsId);
            // Each AppExtension row must carry AppExtensionLabel, AppExtensionName, LaunchValue
            // and Type, since the indexers throw on a missing key.
            appExtensions = appExResults?.Select(ex =>
            {
                var dict = new Dictionary<string, string>
                {
                    { "label", ex["AppExtensionLabel"] },
                    { "name", ex["AppExtensionName"] },
                    { "value", ex["LaunchValue"] },
                    { "contextId", objectId },
                    { "type", ex["Type"] }
                };
                return dict;
            }).ToList();

            var quickActionList = getQuickActionListForSObjectType(sobjectType, recordTypeId);
            quickActions = quickActionList?.Select(qa =>
            {
                var dict = new Dictionary<string, string>
                {
                    { "label", qa.label },
                    { "value", qa.quickActionName },
                    { "targetSobjectType", qa.targetSobjectType },
                    { "contextId", objectId },
                    { "type", "QuickAction" }
                };
                return dict;
            }).ToList();

            // Only a ServiceAppointment with a known record id gets its parent record's actions
            // added.
            if (sobjectType == "ServiceAppointment" && !string.IsNullOrEmpty(objectId))
            {
                string parentRecordId = null;
                ErrorContainer error = new ErrorContainer();
                SObjectDataList readResults = new SObjectDataList();
                string sql = "Select ParentRecordId, ParentRecordType From ServiceAppointment Where Id = '" + EscapeSqlLiteral(objectId) + "'";
                DbResult_t dbResult = (DbResult_t)sfsub.readSqlList(error, sql, readResults);
                if (dbResult == DbResult_t.DB_RESULT_OK && readResults.Count > 0)
                {
                    var parentTypeData = readResults[0];
                    var parentTypesDict = parentTypeData.toDictionary();
                    // The parent type and id come from the same row, and the parent's actions use
                    // that parent id as their contextId.
                    string parentSObjectType = parentTypesDict["ParentRecordType"];
                    parentRecordId = parentTypesDict["ParentRecordId"];
                    if (HaveSObject(parentSObjectType))
                    {
                        List<Dictionary<string, string>> parentAppExResults = getAppExtensionsForObjectType(parentSObjectType, fsmsId);
                        parentAppExtensions = parentAppExResults?.Select(ex =>
                        {
                            var dict = new Dictionary<string, string>
                            {
                                { "label", ex["AppExtensionLabel"] },
                                { "name", ex["AppExtensionName"] },
                                { "value", ex["LaunchValue"] },
                                { "contextId", parentRecordId },
                                { "type", ex["Type"] }
                            };
                            return dict;
                        }).ToList();

                        int recordTypeResult = 0;
                        // The parent's RecordTypeId selects its quick action layout, and an empty
                        // value falls back to the fixed id below.
                        var recordTypeIdForParent = sfsub.readSObjectValueForField(error, parentSObjectType, parentRecordId, "RecordTypeId", ref recordTypeResult);
                        if (dbResult == DbResult_t.DB_RESULT_OK)
                        {
                            recordTypeIdForParent = string.IsNullOrEmpty(recordTypeIdForParent) ? "012000000000000AAA" : recordTypeIdForParent;
                            var parentQuickActionList = getQuickActionListForSObjectType(parentSObjectType, recordTypeIdForParent);
                            // Only the first 8 parent quick actions are kept.
                            parentQuickActions = parentQuickActionList?.Take(8).Select(qa =>
                            {
                                var dict = new Dictionary<string, string>
                                {
                                    { "label", qa.label },
                                    { "value", qa.quickActionName },
                                    { "targetSobjectType", qa.targetSobjectType },
                                    { "contextId", parentRecordId },
                                    { "type", "QuickAction" }
                                };
                                return dict;
                            }).ToList();
                        }
                    }
                }
                else
                {
                    log.Error(string.Format("failed to retrieve parent record information for ServiceAppointment ({0},{1})", objectId, dbResult));
                }
            }

            // Only the first 8 record quick actions go into the combined default list, while the
            // uncapped list is still handed to customization.
            var quickActionsResults = quickActions?.Take(8).ToList();
            DictionaryWithLabelComparer dictionaryComparer = new DictionaryWithLabelComparer();
            List<Dictionary<string, string>> uniqueActionList = new List<Dictionary<string, string>>();
            List<Dictionary<string, string>> uniqueParentActionList = new List<Dictionary<string, string>>();

            // Types ios and android count as links, while flow and other types count as actions.
            // Both lists stay null when there are no app extensions.
            var parentAppExtensionsLinks = parentAppExtensions?.FindAll(FindLink);
            var parentAppExtensionsActions = parentAppExtensions?.FindAll(FindNonLink);
            var appExtensionsLinks = appExtensions?.FindAll(FindLink);
            var appExtensionsActions = appExtensions?.FindAll(FindNonLink);
            if (null != parentAppExtensionsActions)
            {
                // Parent entries are passed before record entries; actions are keyed by value and
                // links by name.
                ListUtil.GetUniqueStringDictList(uniqueActionList, parentAppExtensionsActions, "value");
            }
            if (null != appExtensionsActions)
            {
                ListUtil.GetUniqueStringDictList(uniqueActionList, appExtensionsActions, "value");
            }
            if (null != parentAppExtensionsLinks)
            {
                ListUtil.GetUniqueStringDictList(uniqueActionList, parentAppExtensionsLinks, "name");
            }
            if (null != appExtensionsLinks)
            {
                ListUtil.GetUniqueStringDictList(uniqueActionList, appExtensionsLinks, "name");
            }

            // push unique app extensions first
            uniqueActionList.Sort(dictionaryComparer);

            // unique record quick actions
            if (null != quickActions)
            {
                // quickActionsResults is null exactly when quickActions is, so this guard also
                // covers the list passed here.
                ListUtil.GetUniqueStringDictList(uniqueParentActionList, quickActionsResults, "value");
            }

            // unique parent quick actions
            if (null != parentQuickActions)
            {
                ListUtil.GetUniqueStringDictList(uniqueParentActionList, parentQuickActions, "value");
            }
            // push unique record quick actions and unique parent quick actions
            uniqueParentActionList.Sort(dictionaryComparer);

            // The app extension group comes first and the quick action group second, each sorted
            // on its own by DictionaryWithLabelComparer.
            actionList.AddRange(uniqueActionList);
            actionList.AddRange(uniqueParentActionList);

            // defaultActions holds the combined list, and the other four entries hold the raw
            // lists, so custom definitions can still reach actions cut off by the cap of 8.
            Dictionary<string, List<Dictionary<string, string>>> actions =
                new Dictionary<string, List<Dictionary<string, string>>>(5)
                {
                    { "defaultActions", actionList },
                    { "parentQuickActions", parentQuickActions },
                    { "quickActions", quickActions },
                    { "parentAppEx", parentAppExtensions },
                    { "appEx", appExtensions }
                };

            List<Dictionary<string, string>> returnActions = null;
            var customizedActions = await CustomizedActions(actions, sobjectType, objectId, recordTypeId);

            returnActions = customizedActions ?? actionList;
            // An empty list is returned before the record lookup, since there is nothing to
            // substitute.
            if (returnActions.Count == 0)
            {
                return returnActions;
            }
            // If the record data cannot be read, the error is logged and the actions are returned
            // with their variables left unreplaced.
            var objectData = SFObjectDataUtil.ObjectDataForId(objectId);
            if (null == objectData)
            {
                log.Error("GetLightningActionList failed to read object data (" + sobjectType + ", " + objectId);
                return returnActions;
            }

            // Do replacements right before returning results because quickActions could be cached
            var platform = DeviceUtil.Platform(false);
            // Only items whose type equals Platform(false) and that have a value get their
            // variables replaced from the record data, and the dictionaries are changed in place.
            for (int i = 0; i < returnActions.Count; i++)
            {
                Dictionary<string, string> actionItem = returnActions[i];

                string typeValue;
                string actionValue;
                if (actionItem.TryGetValue("type", out typeValue) && typeValue.Equals(platform)
                    && actionItem.TryGetValue("value", out actionValue))
                {
                    string resultValue = sftool.replaceAppExtensionVariablesInString(actionValue, objectData);
                    actionItem["value"] = resultValue;
                }
            }
            return returnActions;
        }

        /// <summary>
        /// FindAll predicate that keeps app extensions of type ios or android.
        /// </summary>
        private static bool FindLink(Dictionary<string, string> d)
        {
            return FindLinkHelper(d, false);
        }

        /// <summary>
        /// FindAll predicate that keeps every other type, such as flow.
        /// </summary>
        private static bool FindNonLink(Dictionary<string, string> d)
        {
            return FindLinkHelper(d, true);
        }

        /// <summary>
        /// Compares the type case-insensitively with ios and android and flips the answer when
        /// negate is true. A dictionary without a type key throws KeyNotFoundException.
        /// </summary>
        private static bool FindLinkHelper(Dictionary<string, string> d, bool negate)
        {
            string type = d["type"];
            var isLink = type.Equals("ios", StringComparison.OrdinalIgnoreCase) ||
                            type.Equals("android", StringComparison.OrdinalIgnoreCase);
            if (negate)
            {
                isLink = !isLink;
            }
            return isLink;
        }

        /// <summary>
        /// Case-insensitive name match used for link lookups. Only app extension dictionaries carry
        /// a name key, and link lookups only search those lists.
        /// </summary>
        private static bool FindLinkByName(Dictionary<string, string> d, string searchName)
        {
            string name = d["name"];
            return name.Equals(searchName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Platform-typed items are matched on name and all others on value, with ordinal,
        /// case-sensitive equality. The first match is returned, or null. Quick action dictionaries
        /// are therefore found by their action name stored under value.
        /// </summary>
        private static Dictionary<string, string> lightningItemFromArray(string identifier, List<Dictionary<string, string>> lightningItems)
        {
            var platform = DeviceUtil.Platform(false);
            foreach (Dictionary<string, string> item in lightningItems)
            {
                var idKey = item["type"].Equals(platform) ? 
                                "name" : 
                                "value";

                if (string.Equals(item[idKey], identifier))
                {
                    return item;
                }
            }
            return null;
        }

        public Dictionary<string, string> getFieldServiceReportDictionary()
        {
            // A missing subsystem or a missing map gives null.
            StringStringDict map = Sfsub()?.getFieldServiceReportMap();
            if (map == null)
            {
                return null;
            }
            return IDictionaryExtension.toDictionary(map);
        }

        /// <summary>
        /// Returns null when the subsystem reports a non-OK code, and also when there is no
        /// subsystem, because templateId stays null.
        /// </summary>
        public string getFieldServiceDefaultTemplateId()
        {
            string templateId = null;
            ISalesforceSubsystem sfsub = Sfsub();
            if (null != sfsub)
            {
                ErrorContainer error = new ErrorContainer();
                DbResult_t result = (DbResult_t)sfsub.getFieldServiceDefaultTemplateId(error, out templateId);
                if (result != DbResult_t.DB_RESULT_OK)
                {
                    log.Error(string.Format("failed to retrieve the FSL default template id ({0})", result));
                    return null;
                }
            }
            return templateId;
        }

        public string getFieldServiceTemplate(string templateId)
        {
            string layoutJson = null;

            ISalesforceSubsystem sfsub = Sfsub();
            if (null != sfsub)
            {
                // A null or empty id is replaced by the default template id before the lookup.
                if (templateId == null || templateId.Length == 0) { templateId = getFieldServiceDefaultTemplateId(); }

                ErrorContainer error = new ErrorContainer();
                int result = sfsub.getFieldServiceTemplate(error, templateId, out layoutJson);
                // Any nonzero result is logged with the id and gives null.
                if (result != 0)
                {
                    log.Error("failed to retrieve FSL Template for Id (" + templateId + ")");
                    return null;
                }
            }

            return layoutJson;
        }

        public Dictionary<string, string> getFieldServiceFlowDictionary()
        {
            StringStringDict dictionary = Sfsub()?.getFieldServiceFlowMap();
            // Converts the subsystem's flow map into a Dictionary.
            return IDictionaryExtension.toDictionary(dictionary);
        }

        public string getFieldServiceFlow(string flowId)
        {
            string layoutJson = null;
            ISalesforceSubsystem sfsub = Sfsub();
            if (null != sfsub)
            {
                ErrorContainer error = new ErrorContainer();
                // Any nonzero result is logged with the flow id and gives null; with no subsystem
                // the result stays null.
                int result = sfsub.getFieldServiceFlow(error, flowId, out layoutJson);
                if (result != 0)
                {
                    log.Error("failed to retrieve FSL Flow for Id (" + flowId + ")");
                    return null;
                }
            }
            return layoutJson;
        }

        #endregion Field Service Report Methods

        #region SItemSalesforceSearchViewController (search results) Methods

        /// <summary>
        /// Copies the subsystem's list view map, with view names as keys and view ids as values,
        /// into a new Dictionary. A blank type or missing subsystem gives null.
        /// </summary>
        public Dictionary<string, string> GetListViewDictionaryForObject(string objectType)
        {
            if (string.IsNullOrEmpty(objectType) || null == Sfsub())
            {
                return null;
            }

            var listViewDict = new Dictionary<string, string>();
            var listViewIdMap = Sfsub().getListViewIdMap(objectType);
            foreach (var item in listViewIdMap)
            {
                var listName = item.Key;
                var listId = item.Value;
                listViewDict.Add(listName, listId);
            }

            return listViewDict;
        }

        public Dictionary<string, object> GetListViewFullDictionary(string objectType, string listViewId)
        {
            // The id is converted to its 18-character form before the emptiness check, so a
            // 15-character id from a caller looks up the same view.
            listViewId = SFDCUtil.convert15CharTo18CharId(listViewId);

            if (string.IsNullOrEmpty(objectType) || string.IsNullOrEmpty(listViewId))
            {
                return null;
            }

            var dictionary = new Dictionary<string, object>();

            dictionary.Add("listId", listViewId);

            // whereClause is added only when the subsystem returns one, while fields and labels
            // are always added as List<string> copies.
            var whereClause = Sfsub()?.getListViewWhereClause(listViewId);
            if (null != whereClause)
            {
                dictionary.Add("whereClause", whereClause);
            }

            StringList fieldNames = Sfsub()?.getListViewFieldList(objectType, listViewId);
            StringList fieldLabels = Sfsub()?.getListViewFieldLabelList(objectType, listViewId);

            dictionary.Add("fields", new List<string>(fieldNames));
            dictionary.Add("labels", new List<string>(fieldLabels));
            return dictionary;
        }

        /// <summary>
        /// Returns true only when the id is non-empty and list views are enabled. orderBy then
        /// holds whatever the subsystem returns for that list, which may itself be empty.
        /// </summary>
        public bool GetListOrderByClause(string listId, out string orderBy)
        {
            orderBy = null;
            if (!string.IsNullOrEmpty(listId) && null != Sfsub() && Sfsub().getListViewsEnabled())
            {
                orderBy = Sfsub().getListViewOrderBy(listId);
                return true;
            }
            return false;
        }

        #endregion SItemSalesforceSearchViewController (search results) Methods

        #region Filtered Sync Methods

        /// <summary>
        /// Parses the initial sync limits setting into object type and limit pairs, with ':'
        /// separating each type from its limit. Types are lower-cased before they are passed to the
        /// subsystem. Only limits of 1 or more are applied. Example: "Account:500" sets account to
        /// 500, while "Case:0" or an unparsable limit is ignored.
        /// </summary>
        public void SetInitialFilterLimits()
        {
            string initialSyncLimitsDictString = Setting.Instance.GetInitialSyncRecordLimits();
            Dictionary<string, string> initialSyncLimitsDict = new Dictionary<string, string>();
            StringUtil.ParseStringToDictWithOptions(initialSyncLimitsDictString, out initialSyncLimitsDict, true, false, null, ':', 
                                          true, false, false);

            foreach (KeyValuePair<string, string> limit in initialSyncLimitsDict)
            {
                string objectTypeKey = limit.Key.ToLower();
                string recordLimitValue = limit.Value;
                Int32 recordLimit = 0;
                // A fixed en-US culture makes the limits parse the same for every user locale, so
                // with NumberStyles.Number "1,000" reads as 1000.
                CultureInfo culture = App.currentSession.GetCultureForLocale("en-US");
                // TryParse leaves recordLimit at 0 on failure, and the check below then skips the
                // entry.
                Int32.TryParse(recordLimitValue, System.Globalization.NumberStyles.Number, culture, out recordLimit);
                if (recordLimit >= 1)
                {
                    Sfsub()?.updateSoqlFilterLimitMap(objectTypeKey, recordLimit);
                }
            }
        }

        #endregion Filtered Sync Methods
    }
}
