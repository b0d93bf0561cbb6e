/*
 * Answers the whole data, sync and metadata interface without any store behind it. Database-style
 * operations return the int 1, except calcNumUnpushedChanges, which returns 0. Sync and download
 * operations return SYNC_RESULT_ERROR, getAppState returns APP_STATE_ERROR, and every predicate
 * returns false. Out strings are set to string.Empty, ref arguments are left as the caller passed
 * them, and collections handed in for filling stay as given. Getters that return collections build
 * a new empty one per call. The class has no fields, so configuration passed to any set* method
 * has no effect on later calls, and no call order matters.
 */
using Garnovia;

namespace xpulsar
{
    public class DummySalesforceSubsystem : ISalesforceSubsystem
    {
        /// <summary>
        /// Sets s to empty whatever sql holds. Nothing is appended, and any text the caller's
        /// variable held before the call is replaced.
        /// </summary>
        public void appendSqlCommandToString(string sql, out string s)
        {
            s = string.Empty;
        }

        public void bridge_ping()
        {
        }

        /// <summary>
        /// Returns 0, the only int-returning member here that does not return 1. numUnpushedChanges
        /// is ref and never written, so a caller that passed 5 still reads 5.
        /// </summary>
        public int calcNumUnpushedChanges(ErrorContainer ec, ref uint numUnpushedChanges)
        {
            return 0;
        }

        /// <summary>
        /// Computes and stores nothing; the object ids and field names are not read.
        /// </summary>
        public void calculateAndPersistFormulas(ErrorContainer ec, string objectType, StringList objectIds, StringList fieldNames)
        {
        }

        public void clearFieldLevelSyncPolicyMap()
        {
        }

        public void clearSObjectSyncFieldsMap()
        {
        }

        public void clearSObjectSyncFilterMap()
        {
        }

        /// <summary>
        /// createId comes back empty and the result is 1. Every create, delete, read and update
        /// overload in this class returns that same code, so no call can be told apart from another
        /// by its result.
        /// </summary>
        public int createChatterPostOrComment(ErrorContainer ec, out string createId, bool isComment, SObjectData postData, string mentionsString)
        {
            createId = string.Empty; return 1;
        }

        public int createLinkedContentDocument(ErrorContainer ec, SObjectContentModel cm)
        {
            return 1;
        }

        public int createQuote(ErrorContainer ec, SObjectData quoteData, out string createId, bool localOnly)
        {
            createId = string.Empty; return 1;
        }

        /// <summary>
        /// The four createSObjectData overloads behave alike. localOnly and feedItemObjectType make
        /// no difference, and Id always comes back empty.
        /// </summary>
        public int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id)
        {
            Id = string.Empty; return 1;
        }

        public int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, bool localOnly)
        {
            Id = string.Empty; return 1;
        }

        public int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType)
        {
            Id = string.Empty; return 1;
        }

        public int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType, bool localOnly)
        {
            Id = string.Empty; return 1;
        }

        public int createSObjectDataLocal(ErrorContainer ec, string sobjectType, SObjectData value, string feedItemObjectType, out string Id)
        {
            Id = string.Empty; return 1;
        }

        /// <summary>
        /// dateVal is empty because no date is stored; a value given to
        /// setReachabilityOnNextSyncSettingDate does not appear here.
        /// </summary>
        public int dbGetReachabilityOnNextSyncSettingDate(out string dateVal)
        {
            dateVal = string.Empty; return 1;
        }

        /// <summary>
        /// Touches no database. This delete and the single-database delete below both return 1
        /// without removing any file.
        /// </summary>
        public int deleteAllUserDbs(ErrorContainer ec)
        {
            return 1;
        }

        public int deleteLinkedContentDocument(ErrorContainer ec, StringList documentIdList)
        {
            return 1;
        }

        public int deleteSalesforceDb(ErrorContainer ec)
        {
            return 1;
        }

        public int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id)
        {
            return 1;
        }

        /// <summary>
        /// failureMessage is empty even though the result is 1, so there is no text to explain the
        /// result. The same holds for the localOnly overload.
        /// </summary>
        public int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage)
        {
            failureMessage = string.Empty; return 1;
        }

        public int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage, bool localOnly)
        {
            failureMessage = string.Empty; return 1;
        }

        /// <summary>
        /// Changes no records and returns 1, as fixDirtyObjects below does.
        /// </summary>
        public int discardDirtyObjects(ErrorContainer ec)
        {
            return 1;
        }

        public int fixDirtyObjects(ErrorContainer ec)
        {
            return 1;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// localPath is empty together with SYNC_RESULT_ERROR, so there is no downloaded file to
        /// open.
        /// </summary>
        public SyncResult_t downloadAttachment(ErrorContainer ec, string attachmentId, string url, string fileName, out string localPath)
        {
            localPath = string.Empty; return SyncResult_t.SYNC_RESULT_ERROR;
        }

        /// <summary>
        /// filename comes back empty and preservedFilepath is not read; no file is written.
        /// </summary>
        public SyncResult_t downloadBase64Document(ErrorContainer ec, string objectType, string base64Field, string docId, out string filename, string preservedFilepath)
        {
            filename = string.Empty; return SyncResult_t.SYNC_RESULT_ERROR;
        }

        /// <summary>
        /// The string overloads of evalFormula set result to empty, while the SFDCFormulaResult
        /// overloads leave the passed result object untouched. All four return false whatever
        /// formulaStr or flags hold.
        /// </summary>
        public bool evalFormula(ErrorContainer ec, string objectType, SObjectData objectData, string formulaStr, uint flags, out string result)
        {
            result = string.Empty; return false;
        }

        public bool evalFormula(ErrorContainer ec, string objectType, SObjectData objectData, string formulaStr, uint flags, SFDCFormulaResult result)
        {
            return false;
        }

        public bool evalFormula(ErrorContainer ec, string objectId, string formulaStr, uint flags, out string result)
        {
            result = string.Empty; return false;
        }

        public bool evalFormula(ErrorContainer ec, string objectId, string formulaStr, uint flags, SFDCFormulaResult result)
        {
            return false;
        }

        /// <summary>
        /// Returns empty for every type and field pair, so keys built from two different pairs are
        /// equal.
        /// </summary>
        public string fieldLevelSyncConflictPolicyKey(string sobjectType, string fieldname)
        {
            return string.Empty;
        }

        /// <summary>
        /// sobjectType comes back empty, so the Id maps to no type.
        /// </summary>
        public int findSObjectforId(ErrorContainer ec, string Id, out string sobjectType)
        {
            sobjectType = string.Empty; return 1;
        }

        /// <summary>
        /// Ignores both res and truncateDateTimeSecs; the text returned is always empty.
        /// </summary>
        public string formulaResultString(SFDCFormulaResult res, bool truncateDateTimeSecs)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns APP_STATE_ERROR on every call, whatever init was given or returned.
        /// </summary>
        public AppState_t getAppState()
        {
            return AppState_t.APP_STATE_ERROR;
        }

        /// <summary>
        /// fieldNameList is handed in for filling but gets no entries, so it holds exactly what the
        /// caller put in.
        /// </summary>
        public int getCompactLayoutFieldList(ErrorContainer ec, string objectType, string recordTypeId, StringList fieldNameList)
        {
            return 1;
        }

        /// <summary>
        /// All four out strings are empty, including base64, so there is neither a file path nor
        /// inline content to show.
        /// </summary>
        public int getContentDocumentInfo(ErrorContainer ec, string contentDocumentId, out string filePath, out string thumbPath, out string base64, out string title)
        {
            filePath = string.Empty; thumbPath = string.Empty; base64 = string.Empty; title = string.Empty;
            return 1;
        }

        public int getContentDocumentPath(ErrorContainer ec, string contentDocumentId, out string filePath)
        {
            filePath = string.Empty; return 1;
        }

        public string getCustomListLayoutNameField(string sobjectType)
        {
            return string.Empty;
        }

        /// <summary>
        /// The describe and layout getters hand back empty strings as their JSON, so a parser
        /// receives no document at all rather than "{}".
        /// </summary>
        public int getDescribe(ErrorContainer ec, string tableName, out string schemaJson)
        {
            schemaJson = string.Empty; return 1;
        }

        public int getDescribeLayout(ErrorContainer ec, string tableName, string recordTypeId, out string layoutJson)
        {
            layoutJson = string.Empty; return 1;
        }

        public int getDescribeLayoutRecordTypeInfo(ErrorContainer ec, string tableName, out string layoutJson)
        {
            layoutJson = string.Empty; return 1;
        }

        /// <summary>
        /// Returns false with an empty feed type for every parent type.
        /// </summary>
        public bool getFeedSObjectType(string parentSObjectType, out string feedSObjectType)
        {
            feedSObjectType = string.Empty; return false;
        }

        public int getFieldServiceDefaultTemplateId(ErrorContainer ec, out string defaultId)
        {
            defaultId = string.Empty; return 1;
        }

        /// <summary>
        /// Field service, quick actions and list views all report disabled, even after their
        /// set*Enabled calls, because those setters store nothing.
        /// </summary>
        public bool getFieldServiceEnabled()
        {
            return false;
        }

        public int getFieldServiceFlow(ErrorContainer ec, string flowId, out string flowJson)
        {
            flowJson = string.Empty; return 1;
        }

        /// <summary>
        /// Each call builds a new empty dictionary, so a caller may modify it without affecting
        /// later calls.
        /// </summary>
        public StringStringDict getFieldServiceFlowMap()
        {
            return new StringStringDict();
        }

        public StringStringDict getFieldServiceReportMap()
        {
            return new StringStringDict();
        }

        public int getFieldServiceTemplate(ErrorContainer ec, string templateId, out string templateJson)
        {
            templateJson = string.Empty; return 1;
        }

        public FilterFieldList getFilterFieldList(string sobjectType)
        {
            return new FilterFieldList();
        }

        /// <summary>
        /// messageList stays as the caller passed it; sinceDate, userIdList and orderBy are not
        /// read.
        /// </summary>
        public int getLatestConversationMessages(ErrorContainer ec, string sinceDate, StringList userIdList, SObjectDataList messageList, string orderBy)
        {
            return 1;
        }

        public int getLatestConversations(ErrorContainer ec, string sinceDate, SObjectDataList messageList, string orderBy)
        {
            return 1;
        }

        /// <summary>
        /// The list-layout and list-view getters return new empty collections. Entries passed to
        /// setCustomListLayoutFields and the related setters never appear here.
        /// </summary>
        public StringList getLayoutableSObjectTypes()
        {
            return new StringList();
        }

        public DictList getListLayoutDetails(string sobjectType)
        {
            return new DictList();
        }

        public StringList getListLayoutFields(string sobjectType)
        {
            return new StringList();
        }

        public StringList getListViewFieldLabelList(string sobjectType, string listviewId)
        {
            return new StringList();
        }

        public StringList getListViewFieldList(string sobjectType, string listviewId)
        {
            return new StringList();
        }

        public StringStringDict getListViewIdMap(string sobjectType)
        {
            return new StringStringDict();
        }

        public bool getListViewsEnabled()
        {
            return false;
        }

        /// <summary>
        /// Returns an empty where clause, and getListViewOrderBy an empty order-by, for every list
        /// view id.
        /// </summary>
        public string getListViewWhereClause(string listviewId)
        {
            return string.Empty;
        }

        public string getListViewOrderBy(string listviewId)
        {
            return string.Empty;
        }

        public int getQuickActionLayout(ErrorContainer ec, string quickActionName, out string layoutJson)
        {
            layoutJson = string.Empty; return 1;
        }

        public StringStringDict getQuickActionMap(string quickActionName)
        {
            return new StringStringDict();
        }

        public bool getQuickActionsEnabled()
        {
            return false;
        }

        /// <summary>
        /// resolveOp is ref and keeps the caller's value. The three strings come out empty, and
        /// localValue and serverValue are not filled.
        /// </summary>
        public int getResolveInfo(ErrorContainer ec, ref ResolveOp_t resolveOp, out string sobjectType, out string Id, out string fieldName, SObjectFieldData localValue, SObjectFieldData serverValue)
        {
            sobjectType = string.Empty; Id = string.Empty; fieldName = string.Empty;
            return 1;
        }

        /// <summary>
        /// dateVal is empty regardless of any earlier setSessionRefreshDate call.
        /// </summary>
        public void getSessionRefreshDate(out string dateVal)
        {
            dateVal = string.Empty;
        }

        public StringList getSObjectTypes()
        {
            return new StringList();
        }

        /// <summary>
        /// Only the two date strings are written. syncGeneration, syncSuccessRuns,
        /// runAnalyzeThisSuccessRun and syncState keep whatever the caller passed: a syncGeneration
        /// of 7 is still 7 afterwards.
        /// </summary>
        public int getSyncInfo(ErrorContainer ec, SyncArgs sa, out string syncWindowBeginDate, out string syncWindowEndDate, ref int syncGeneration, ref int syncSuccessRuns, ref bool runAnalyzeThisSuccessRun, ref SyncState_t syncState)
        {
            syncWindowBeginDate = string.Empty; syncWindowEndDate = string.Empty;
            return 1;
        }

        /// <summary>
        /// No sync thread is ever started, so this is false on every call.
        /// </summary>
        public bool getSyncThreadRunning()
        {
            return false;
        }

        /// <summary>
        /// permission is ref and never written, in either overload. After the call the caller reads
        /// its own starting value, not a stored grant.
        /// </summary>
        public int getUserPermission(ErrorContainer ec, string permissionName, ref bool permission)
        {
            return 1;
        }

        public int getUserPermission(ErrorContainer ec, string permissionName, ref bool permission, bool useLocalProperty)
        {
            return 1;
        }

        /// <summary>
        /// The three direct permission checks report false for every user.
        /// </summary>
        public bool getUserPermissionManageUnlistedGroups()
        {
            return false;
        }

        public bool getUserPermissionModifyAllData()
        {
            return false;
        }

        public bool getUserPermissionViewAllData()
        {
            return false;
        }

        public StringList getWantedSObjectTypes()
        {
            return new StringList();
        }

        /// <summary>
        /// Returns false for any type name, including the names passed to init in
        /// wantedSObjectTypes.
        /// </summary>
        public bool haveSObject(string sobjectType)
        {
            return false;
        }

        /// <summary>
        /// Neither opens dbFileName nor records wantedSObjectTypes, so getWantedSObjectTypes still
        /// returns an empty list afterwards.
        /// </summary>
        public int init(ErrorContainer ec, string dbFileName, StringList wantedSObjectTypes)
        {
            return 1;
        }

        /// <summary>
        /// The callbacks are not kept, so none is ever invoked.
        /// </summary>
        public void initCallbacks(SalesforceSubsystemCallbacks cb)
        {
        }

        /// <summary>
        /// The three initialize* calls return 1 and set nothing up.
        /// </summary>
        public int initializeFieldService(ErrorContainer ec)
        {
            return 1;
        }

        public int initializeQuickActions(ErrorContainer ec)
        {
            return 1;
        }

        public int initializeSearchEngine(ErrorContainer ec)
        {
            return 1;
        }

        public bool isSafeToEditObjectData()
        {
            return false;
        }

        public int purgeTranslatedIdTable(ErrorContainer ec)
        {
            return 1;
        }

        /// <summary>
        /// value is not filled with any user data.
        /// </summary>
        public int readServerUserData(ErrorContainer ec, SObjectData value)
        {
            return 1;
        }

        /// <summary>
        /// These three overloads return a new, empty SObjectData but leave dbresult as the caller
        /// set it. Getting an object back is therefore no sign that a record was found.
        /// </summary>
        public SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult)
        {
            return new SObjectData();
        }

        public SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult, bool writeIntent)
        {
            return new SObjectData();
        }

        public SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult, bool writeIntent, bool skipBase64Fields)
        {
            return new SObjectData();
        }

        /// <summary>
        /// These four overloads return 1 and leave value unfilled; readFromServer, skipBase64Fields
        /// and extraArgs change nothing.
        /// </summary>
        public int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value)
        {
            return 1;
        }

        public int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer)
        {
            return 1;
        }

        public int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer, bool skipBase64Fields)
        {
            return 1;
        }

        public int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer, bool skipBase64Fields, StringStringDict extraArgs)
        {
            return 1;
        }

        /// <summary>
        /// dbresult keeps the caller's value and the field text comes back empty.
        /// </summary>
        public string readSObjectValueForField(ErrorContainer ec, string sobjectType, string Id, string field, ref int dbresult)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns a new empty list; result is ref and is not written.
        /// </summary>
        public SObjectDataList readSqlList(ErrorContainer ec, string sqlQuery, ref int result)
        {
            return new SObjectDataList();
        }

        /// <summary>
        /// list is left as passed, with no rows appended.
        /// </summary>
        public int readSqlList(ErrorContainer ec, string sqlQuery, SObjectDataList list)
        {
            return 1;
        }

        /// <summary>
        /// response is empty whatever sqlQuery holds.
        /// </summary>
        public int readSqlString(ErrorContainer ec, string sqlQuery, out string response)
        {
            response = string.Empty; return 1;
        }

        /// <summary>
        /// Fetches no content file; in the overload below, downloadBase64 makes no difference.
        /// </summary>
        public int refreshContentFile(ErrorContainer ec, string contentDocumentId)
        {
            return 1;
        }

        public int refreshContentFile(ErrorContainer ec, string contentDocumentId, bool downloadBase64)
        {
            return 1;
        }

        /// <summary>
        /// Returns empty, not rss or standardSyncObjects, for any pair of inputs.
        /// </summary>
        public string relationshipSyncObjectsString(string rss, string standardSyncObjects)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns SYNC_RESULT_ERROR and interrupts nothing, since this class starts no sync.
        /// </summary>
        public SyncResult_t requestSyncInterrupt(ErrorContainer ec)
        {
            return SyncResult_t.SYNC_RESULT_ERROR;
        }

        /// <summary>
        /// Neither resolve overload applies resolveAction or writes newValue anywhere; the second
        /// one also sets failureMessage to empty.
        /// </summary>
        public SyncResult_t resolve(ErrorContainer ec, ResolveAction_t resolveAction, string sobjectType, string Id, string fieldName, SObjectFieldData newValue)
        {
            return SyncResult_t.SYNC_RESULT_ERROR;
        }

        public SyncResult_t resolve(ErrorContainer ec, ResolveAction_t resolveAction, string sobjectType, string Id, string fieldName, SObjectFieldData newValue, out string failureMessage)
        {
            failureMessage = string.Empty; return SyncResult_t.SYNC_RESULT_ERROR;
        }

        /// <summary>
        /// createdId is empty, so offlineId maps to no created id, and serverDataPtr is not filled.
        /// </summary>
        public int resolveCreate(ErrorContainer ec, string offlineId, out string createdId)
        {
            createdId = string.Empty; return 1;
        }

        public int resolveCreate(ErrorContainer ec, string offlineId, out string createdId, SObjectData serverDataPtr)
        {
            createdId = string.Empty; return 1;
        }

        /// <summary>
        /// The safe* create, delete and update overloads return 1 like their counterparts without
        /// the prefix, and they change nothing.
        /// </summary>
        public int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id)
        {
            Id = string.Empty; return 1;
        }

        public int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, bool localOnly)
        {
            Id = string.Empty; return 1;
        }

        public int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType)
        {
            Id = string.Empty; return 1;
        }

        public int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType, bool localOnly)
        {
            Id = string.Empty; return 1;
        }

        public int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id)
        {
            return 1;
        }

        public int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage)
        {
            failureMessage = string.Empty; return 1;
        }

        public int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage, bool localOnly)
        {
            failureMessage = string.Empty; return 1;
        }

        /// <summary>
        /// Returns a new SObject on each call; the two-argument overload leaves blank exactly as it
        /// was passed.
        /// </summary>
        public SObject safeGetSObject(string sobjectType)
        {
            return new SObject();
        }

        public void safeGetSObject(string sobjectType, SObject blank)
        {
        }

        public int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value)
        {
            return 1;
        }

        public int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly)
        {
            return 1;
        }

        public int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly, SObjectData serverDataPtr)
        {
            return 1;
        }

        /// <summary>
        /// sendConfirmed is ref and not written, so it holds whatever the caller set before the
        /// call, and no message is sent.
        /// </summary>
        public int sendChatterPrivateMessage(ErrorContainer ec, string inReplyTo, StringList recipientList, string messageText, ref bool sendConfirmed)
        {
            return 1;
        }

        /// <summary>
        /// Every void setter from here to setSyncRecordReachabilityMaxRecordsInMemory discards its
        /// argument. No value given to one of them is visible through any getter or later call.
        /// </summary>
        public void setBase64DownloadObjectMap(string valueStr)
        {
        }

        public void setCDDirectSyncEnabled(bool cdDirectSyncEnabled)
        {
        }

        public void setCDLAllowedEntityMap(StringStringDict value)
        {
        }

        public void setCustomListLayoutFieldLabels(StringStringListDict values)
        {
        }

        public void setCustomListLayoutFields(StringStringListDict values)
        {
        }

        public void setCustomListLayoutNameField(StringStringDict value)
        {
        }

        public void setFieldLevelSyncPolicyMap(SyncConflictResolvePolicyDict fieldPolicyMap)
        {
        }

        public void setFieldServiceEnabled(bool value)
        {
        }

        public void setFilterFields(StringFilterFieldListDict values)
        {
        }

        public void setForcedSyncFlag(bool value)
        {
        }

        public void setInactiveLayoutsEnabled(bool value)
        {
        }

        public void setLastModifiedDateFieldOverrideMap(string fieldOverrideString)
        {
        }

        public void setLastModifiedDateFieldOverrideMap(StringStringDict fieldOverrideMap)
        {
        }

        public void setListViewsEnabled(bool value)
        {
        }

        public void setMaxWaves(int value)
        {
        }

        public void setMetadataSyncEnabled(bool metadataSyncEnabled)
        {
        }

        public void setObjectRichTextFieldMap(StringStringListDict objectFieldMap)
        {
        }

        /// <summary>
        /// Returns 1 and records no viewed state for the object.
        /// </summary>
        public int setObjectViewed(string sobjectType, string objectId)
        {
            return 1;
        }

        public void setQuickActionsEnabled(bool value)
        {
        }

        public void setReachabilityObjectVector(StringList vec)
        {
        }

        public void setReachabilityOnNextSyncSettingDate(string reachabilityOnNextSyncSettingDate)
        {
        }

        /// <summary>
        /// isNewerSetting is ref and keeps the caller's value, and dateVal is not stored;
        /// setRelSyncMainSettingDate below behaves the same way.
        /// </summary>
        public int setRelSyncCDLSettingDate(string dateVal, ref bool isNewerSetting)
        {
            return 1;
        }

        public int setRelSyncMainSettingDate(string dateVal, ref bool isNewerSetting)
        {
            return 1;
        }

        public void setRunReachabilityThisSync(bool runReachabilityThisSync)
        {
        }

        public void setServerDeletesLocalCascade(bool serverDeletesLocalCascade)
        {
        }

        public void setSessionRefreshDate(string dateVal)
        {
        }

        public void setSharedActivitiesSettingEnabled(bool sharedActivitiesSettingEnabled)
        {
        }

        public void setShouldIgnoreUserIdFilterObjectMap(string valueStr)
        {
        }

        public void setSObjectSyncFilterMap(string sobjectType, string syncFilter)
        {
        }

        public void setSoqlFilterByOwnerId(bool value)
        {
        }

        public void setSyncActivityWaveMax(int value)
        {
        }

        public void setSyncAnalyzeEnabled(bool value)
        {
        }

        public void setSyncAnalyzeFrequency(int value)
        {
        }

        public void setSyncConflictResolvePolicy(SyncConflictResolvePolicy_t policy)
        {
        }

        public void setSyncExistingFilesEnabled(bool syncExistingFilesEnabled)
        {
        }

        public void setSyncFieldsForSObject(string sobjectType, StringList value)
        {
        }

        public void setSyncListViewDisabledObjectTypeVector(StringList vec)
        {
        }

        public void setSyncObjectWaveMaxMap(string valueStr)
        {
        }

        public void setSyncRecordReachabilityFrequency(int value)
        {
        }

        public void setSyncRecordReachabilityIntervalDays(double value)
        {
        }

        public void setSyncRecordReachabilityMaxRecordsInMemory(int value)
        {
        }

        /// <summary>
        /// Has nothing to stop and returns at once, as Dispose does.
        /// </summary>
        public void shutdownNow()
        {
        }

        /// <summary>
        /// Returns false for every type and field name.
        /// </summary>
        public bool sObjectHasField(string sobjectType, string fieldName)
        {
            return false;
        }

        /// <summary>
        /// Every sync entry point returns SYNC_RESULT_ERROR and starts no work; sa is not read.
        /// </summary>
        public SyncResult_t sync(ErrorContainer ec, SyncArgs sa)
        {
            return SyncResult_t.SYNC_RESULT_ERROR;
        }

        public SyncResult_t syncBase64Documents(ErrorContainer ec)
        {
            return SyncResult_t.SYNC_RESULT_ERROR;
        }

        public SyncResult_t syncChatterConversations(ErrorContainer ec)
        {
            return SyncResult_t.SYNC_RESULT_ERROR;
        }

        /// <summary>
        /// Both translators return string.Empty rather than their input, so translating "abc"
        /// yields "".
        /// </summary>
        public string translateIdFromCache(string possibleGarnoviaId)
        {
            return string.Empty;
        }

        public string translateReverseIdFromCache(string possibleSalesforceId)
        {
            return string.Empty;
        }

        /// <summary>
        /// The three updateAttachmentBody overloads return 1 and write no body; isBase64Data and
        /// isCalledFromSync make no difference.
        /// </summary>
        public int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody)
        {
            return 1;
        }

        public int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody, bool isBase64Data)
        {
            return 1;
        }

        public int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody, bool isBase64Data, bool isCalledFromSync)
        {
            return 1;
        }

        /// <summary>
        /// The updateSObjectData overloads change no record and do not fill serverDataPtr.
        /// </summary>
        public int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value)
        {
            return 1;
        }

        public int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly)
        {
            return 1;
        }

        public int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly, SObjectData serverDataPtr)
        {
            return 1;
        }

        /// <summary>
        /// The limit for objectType is not stored.
        /// </summary>
        public void updateSoqlFilterLimitMap(string objectType, int value)
        {
        }

        /// <summary>
        /// numRecordsUpdated is ref and never written, so a caller that starts it at 0 still reads
        /// 0 rather than a count of updated rows. shouldPushLocalChanges is not read.
        /// </summary>
        public int updateSqlQuery(ErrorContainer ec, string sobjectType, string updateWhereClause, string updateQueryString, ref int numRecordsUpdated)
        {
            return 1;
        }

        public int updateSqlQuery(ErrorContainer ec, string sobjectType, string updateWhereClause, string updateQueryString, ref int numRecordsUpdated, bool shouldPushLocalChanges)
        {
            return 1;
        }

        /// <summary>
        /// Returns false and leaves fieldData untouched, whatever relationshipChain holds.
        /// </summary>
        public bool valueForRelationshipChain(string relationshipChain, SObject objSchema, SObjectData objData, SObjectFieldSchemaListEntry fieldSchema, SObjectFieldData fieldData)
        {
            return false;
        }
    }
}
