/*
 * Declares the contract for a local Salesforce data layer: record create, read, update and delete,
 * SQL reads and updates, formula evaluation, sync and conflict resolution, content documents,
 * layout and describe metadata, and many sync configuration setters. Most data operations take an
 * ErrorContainer as their first argument and report through an int or SyncResult_t return value.
 * Their results come back through out parameters, ref parameters or caller-supplied objects that
 * the implementation fills. Many operations come as overload ladders in which each longer overload
 * appends trailing parameters. Because it extends IDisposable, every implementer must supply
 * Dispose, so holders can scope an instance with using.
 */
using System;

using Garnovia;

namespace xpulsar
{
    public interface ISalesforceSubsystem : IDisposable {
        /// <summary>
        /// s is an out parameter, so whatever the caller's variable held before the call is not
        /// visible to the implementation and is replaced on return.
        /// </summary>
        void appendSqlCommandToString(string sql, out string s);
        void bridge_ping();
        /// <summary>
        /// numUnpushedChanges is ref, so the caller must initialize it before the call; the count
        /// travels through it separately from the int return, and the caller's value stays if the
        /// implementation does not write it.
        /// </summary>
        int calcNumUnpushedChanges(ErrorContainer ec, ref uint numUnpushedChanges);
        void calculateAndPersistFormulas(ErrorContainer ec, string objectType, StringList objectIds, StringList fieldNames);
        void clearFieldLevelSyncPolicyMap();
        void clearSObjectSyncFieldsMap();
        void clearSObjectSyncFilterMap();
        /// <summary>
        /// isComment picks between the two shapes named by the method, mentionsString travels apart
        /// from postData, and the new record's id comes back through out createId.
        /// </summary>
        int createChatterPostOrComment(ErrorContainer ec, out string createId, bool isComment, SObjectData postData, string mentionsString);
        int createLinkedContentDocument(ErrorContainer ec, SObjectContentModel cm);
        int createQuote(ErrorContainer ec, SObjectData quoteData, out string createId, bool localOnly);
        /// <summary>
        /// The four createSObjectData overloads share the (ec, sobjectType, value, out Id) core;
        /// the others append localOnly, feedItemObjectType, or feedItemObjectType followed by
        /// localOnly.
        /// </summary>
        int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id);
        int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, bool localOnly);
        int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType);
        int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType, bool localOnly);
        /// <summary>
        /// Unlike the createSObjectData overload with the same parameter types, this one puts
        /// feedItemObjectType before out Id, so positional calls cannot be copied between the two
        /// unchanged.
        /// </summary>
        int createSObjectDataLocal(ErrorContainer ec, string sobjectType, SObjectData value, string feedItemObjectType, out string Id);
        /// <summary>
        /// The date comes back as text through out dateVal, while
        /// setReachabilityOnNextSyncSettingDate takes a string and returns nothing.
        /// </summary>
        int dbGetReachabilityOnNextSyncSettingDate(out string dateVal);
        int deleteAllUserDbs(ErrorContainer ec);
        int deleteLinkedContentDocument(ErrorContainer ec, StringList documentIdList);
        int deleteSalesforceDb(ErrorContainer ec);
        /// <summary>
        /// The ladder adds out failureMessage and then localOnly; only the longer overloads hand
        /// back a message.
        /// </summary>
        int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id);
        int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage);
        int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage, bool localOnly);
        int discardDirtyObjects(ErrorContainer ec);
        int fixDirtyObjects(ErrorContainer ec);
        /// <summary>
        /// Returns SyncResult_t rather than int, like the other download and sync operations, and
        /// the downloaded file's location arrives through out localPath.
        /// </summary>
        SyncResult_t downloadAttachment(ErrorContainer ec, string attachmentId, string url, string fileName, out string localPath);
        /// <summary>
        /// filename is written by the implementation, while preservedFilepath, which follows it, is
        /// an input.
        /// </summary>
        SyncResult_t downloadBase64Document(ErrorContainer ec, string objectType, string base64Field, string docId, out string filename, string preservedFilepath);
        /// <summary>
        /// The four evalFormula overloads vary on two axes: the record is given either as
        /// objectType plus SObjectData or as objectId alone, and the result comes back either as an
        /// out string or in a caller-built SFDCFormulaResult.
        /// </summary>
        bool evalFormula(ErrorContainer ec, string objectType, SObjectData objectData, string formulaStr, uint flags, out string result);
        /// <summary>
        /// result is not out, so the caller must construct the SFDCFormulaResult and pass it in to
        /// be filled; formulaResultString can then turn it into text.
        /// </summary>
        bool evalFormula(ErrorContainer ec, string objectType, SObjectData objectData, string formulaStr, uint flags, SFDCFormulaResult result);
        bool evalFormula(ErrorContainer ec, string objectId, string formulaStr, uint flags, out string result);
        bool evalFormula(ErrorContainer ec, string objectId, string formulaStr, uint flags, SFDCFormulaResult result);
        string fieldLevelSyncConflictPolicyKey(string sobjectType, string fieldname);
        int findSObjectforId(ErrorContainer ec, string Id, out string sobjectType);
        string formulaResultString(SFDCFormulaResult res, bool truncateDateTimeSecs);
        AppState_t getAppState();
        /// <summary>
        /// The field names are added to the caller's fieldNameList rather than returned, so the
        /// caller owns and creates the list.
        /// </summary>
        int getCompactLayoutFieldList(ErrorContainer ec, string objectType, string recordTypeId, StringList fieldNameList);
        /// <summary>
        /// Returns four values through out strings; getContentDocumentPath is the narrower form
        /// that returns only filePath.
        /// </summary>
        int getContentDocumentInfo(ErrorContainer ec, string contentDocumentId, out string filePath, out string thumbPath, out string base64, out string title);
        int getContentDocumentPath(ErrorContainer ec, string contentDocumentId, out string filePath);
        string getCustomListLayoutNameField(string sobjectType);
        /// <summary>
        /// Describe and layout metadata come back as JSON text in out strings, so parsing is left
        /// to the caller.
        /// </summary>
        int getDescribe(ErrorContainer ec, string tableName, out string schemaJson);
        int getDescribeLayout(ErrorContainer ec, string tableName, string recordTypeId, out string layoutJson);
        int getDescribeLayoutRecordTypeInfo(ErrorContainer ec, string tableName, out string layoutJson);
        bool getFeedSObjectType(string parentSObjectType, out string feedSObjectType);
        int getFieldServiceDefaultTemplateId(ErrorContainer ec, out string defaultId);
        bool getFieldServiceEnabled();
        int getFieldServiceFlow(ErrorContainer ec, string flowId, out string flowJson);
        StringStringDict getFieldServiceFlowMap();
        StringStringDict getFieldServiceReportMap();
        int getFieldServiceTemplate(ErrorContainer ec, string templateId, out string templateJson);
        FilterFieldList getFilterFieldList(string sobjectType);
        /// <summary>
        /// messageList is filled in place, and sinceDate and orderBy are passed as raw strings.
        /// </summary>
        int getLatestConversationMessages(ErrorContainer ec, string sinceDate, StringList userIdList, SObjectDataList messageList, string orderBy);
        int getLatestConversations(ErrorContainer ec, string sinceDate, SObjectDataList messageList, string orderBy);
        StringList getLayoutableSObjectTypes();
        DictList getListLayoutDetails(string sobjectType);
        StringList getListLayoutFields(string sobjectType);
        StringList getListViewFieldLabelList(string sobjectType, string listviewId);
        StringList getListViewFieldList(string sobjectType, string listviewId);
        StringStringDict getListViewIdMap(string sobjectType);
        bool getListViewsEnabled();
        string getListViewWhereClause(string listviewId);
        string getListViewOrderBy(string listviewId);
        int getQuickActionLayout(ErrorContainer ec, string quickActionName, out string layoutJson);
        StringStringDict getQuickActionMap(string quickActionName);
        bool getQuickActionsEnabled();
        /// <summary>
        /// resolveOp is ref and must be initialized by the caller. The out sobjectType, Id and
        /// fieldName match the parameters resolve takes, and localValue and serverValue are
        /// caller-supplied objects to be filled.
        /// </summary>
        int getResolveInfo(ErrorContainer ec, ref ResolveOp_t resolveOp, out string sobjectType, out string Id, out string fieldName, SObjectFieldData localValue, SObjectFieldData serverValue);
        void getSessionRefreshDate(out string dateVal);
        StringList getSObjectTypes();
        /// <summary>
        /// Two dates come back as out strings, while the four ref values need initializing before
        /// the call and keep the caller's values wherever the implementation does not write them.
        /// </summary>
        int getSyncInfo(ErrorContainer ec, SyncArgs sa, out string syncWindowBeginDate, out string syncWindowEndDate, ref int syncGeneration, ref int syncSuccessRuns, ref bool runAnalyzeThisSuccessRun, ref SyncState_t syncState);
        bool getSyncThreadRunning();
        /// <summary>
        /// permission is ref, so the caller's initial value stays if the implementation does not
        /// write it; the second overload adds useLocalProperty.
        /// </summary>
        int getUserPermission(ErrorContainer ec, string permissionName, ref bool permission);
        int getUserPermission(ErrorContainer ec, string permissionName, ref bool permission, bool useLocalProperty);
        bool getUserPermissionManageUnlistedGroups();
        bool getUserPermissionModifyAllData();
        bool getUserPermissionViewAllData();
        StringList getWantedSObjectTypes();
        bool haveSObject(string sobjectType);
        /// <summary>
        /// Receives the database file name and the initial list of wanted object types together.
        /// </summary>
        int init(ErrorContainer ec, string dbFileName, StringList wantedSObjectTypes);
        void initCallbacks(SalesforceSubsystemCallbacks cb);
        int initializeFieldService(ErrorContainer ec);
        int initializeQuickActions(ErrorContainer ec);
        int initializeSearchEngine(ErrorContainer ec);
        bool isSafeToEditObjectData();
        int purgeTranslatedIdTable(ErrorContainer ec);
        int readServerUserData(ErrorContainer ec, SObjectData value);
        /// <summary>
        /// Three readSObjectData overloads return a new SObjectData and report through ref
        /// dbresult, adding writeIntent and then skipBase64Fields.
        /// </summary>
        SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult);
        SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult, bool writeIntent);
        SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult, bool writeIntent, bool skipBase64Fields);
        /// <summary>
        /// The four remaining overloads fill a caller-supplied value and return int, adding
        /// readFromServer, then skipBase64Fields, then an extraArgs dictionary.
        /// </summary>
        int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value);
        int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer);
        int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer, bool skipBase64Fields);
        int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer, bool skipBase64Fields, StringStringDict extraArgs);
        /// <summary>
        /// Returns a single field's value as a string and reports through ref dbresult, matching
        /// the returning form of readSObjectData.
        /// </summary>
        string readSObjectValueForField(ErrorContainer ec, string sobjectType, string Id, string field, ref int dbresult);
        /// <summary>
        /// readSqlList has the same two shapes as readSObjectData: return a new list with ref
        /// result, or fill the caller's list and return int.
        /// </summary>
        SObjectDataList readSqlList(ErrorContainer ec, string sqlQuery, ref int result);
        int readSqlList(ErrorContainer ec, string sqlQuery, SObjectDataList list);
        int readSqlString(ErrorContainer ec, string sqlQuery, out string response);
        int refreshContentFile(ErrorContainer ec, string contentDocumentId);
        int refreshContentFile(ErrorContainer ec, string contentDocumentId, bool downloadBase64);
        string relationshipSyncObjectsString(string rss, string standardSyncObjects);
        /// <summary>
        /// Returns SyncResult_t, the same type sync returns.
        /// </summary>
        SyncResult_t requestSyncInterrupt(ErrorContainer ec);
        /// <summary>
        /// The second overload adds out failureMessage; the other parameters match what
        /// getResolveInfo hands back.
        /// </summary>
        SyncResult_t resolve(ErrorContainer ec, ResolveAction_t resolveAction, string sobjectType, string Id, string fieldName, SObjectFieldData newValue);
        SyncResult_t resolve(ErrorContainer ec, ResolveAction_t resolveAction, string sobjectType, string Id, string fieldName, SObjectFieldData newValue, out string failureMessage);
        /// <summary>
        /// offlineId goes in and createdId comes out; the longer overload also takes a
        /// caller-supplied serverDataPtr.
        /// </summary>
        int resolveCreate(ErrorContainer ec, string offlineId, out string createdId);
        int resolveCreate(ErrorContainer ec, string offlineId, out string createdId, SObjectData serverDataPtr);
        /// <summary>
        /// The safe create, delete and update overloads mirror createSObjectData, deleteSObjectData
        /// and updateSObjectData parameter for parameter.
        /// </summary>
        int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id);
        int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, bool localOnly);
        int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType);
        int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType, bool localOnly);
        int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id);
        int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage);
        int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage, bool localOnly);
        /// <summary>
        /// Two forms: one returns an SObject, the other fills a caller-supplied blank.
        /// </summary>
        SObject safeGetSObject(string sobjectType);
        void safeGetSObject(string sobjectType, SObject blank);
        int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value);
        int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly);
        /// <summary>
        /// serverDataPtr is a plain reference parameter, not out or ref, so the caller decides
        /// whether to pass an object.
        /// </summary>
        int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly, SObjectData serverDataPtr);
        /// <summary>
        /// sendConfirmed is ref, so it must be initialized before the call and keeps the caller's
        /// value if the implementation does not write it.
        /// </summary>
        int sendChatterPrivateMessage(ErrorContainer ec, string inReplyTo, StringList recipientList, string messageText, ref bool sendConfirmed);
        /// <summary>
        /// Like setShouldIgnoreUserIdFilterObjectMap and setSyncObjectWaveMaxMap, it takes the
        /// whole map as one string rather than as a typed dictionary.
        /// </summary>
        void setBase64DownloadObjectMap(string valueStr);
        void setCDDirectSyncEnabled(bool cdDirectSyncEnabled);
        void setCDLAllowedEntityMap(StringStringDict value);
        void setCustomListLayoutFieldLabels(StringStringListDict values);
        void setCustomListLayoutFields(StringStringListDict values);
        void setCustomListLayoutNameField(StringStringDict value);
        void setFieldLevelSyncPolicyMap(SyncConflictResolvePolicyDict fieldPolicyMap);
        void setFieldServiceEnabled(bool value);
        void setFilterFields(StringFilterFieldListDict values);
        void setForcedSyncFlag(bool value);
        void setInactiveLayoutsEnabled(bool value);
        /// <summary>
        /// One overload takes the overrides as a single string, the other as a StringStringDict.
        /// </summary>
        void setLastModifiedDateFieldOverrideMap(string fieldOverrideString);
        void setLastModifiedDateFieldOverrideMap(StringStringDict fieldOverrideMap);
        void setListViewsEnabled(bool value);
        void setMaxWaves(int value);
        void setMetadataSyncEnabled(bool metadataSyncEnabled);
        void setObjectRichTextFieldMap(StringStringListDict objectFieldMap);
        /// <summary>
        /// Unlike most setters here it returns int, and it takes no ErrorContainer.
        /// </summary>
        int setObjectViewed(string sobjectType, string objectId);
        void setQuickActionsEnabled(bool value);
        void setReachabilityObjectVector(StringList vec);
        void setReachabilityOnNextSyncSettingDate(string reachabilityOnNextSyncSettingDate);
        /// <summary>
        /// isNewerSetting is ref and must be initialized first; the CDL and Main variants share
        /// this signature.
        /// </summary>
        int setRelSyncCDLSettingDate(string dateVal, ref bool isNewerSetting);
        int setRelSyncMainSettingDate(string dateVal, ref bool isNewerSetting);
        void setRunReachabilityThisSync(bool runReachabilityThisSync);
        void setServerDeletesLocalCascade(bool serverDeletesLocalCascade);
        void setSessionRefreshDate(string dateVal);
        void setSharedActivitiesSettingEnabled(bool sharedActivitiesSettingEnabled);
        void setShouldIgnoreUserIdFilterObjectMap(string valueStr);
        void setSObjectSyncFilterMap(string sobjectType, string syncFilter);
        void setSoqlFilterByOwnerId(bool value);
        void setSyncActivityWaveMax(int value);
        void setSyncAnalyzeEnabled(bool value);
        void setSyncAnalyzeFrequency(int value);
        void setSyncConflictResolvePolicy(SyncConflictResolvePolicy_t policy);
        void setSyncExistingFilesEnabled(bool syncExistingFilesEnabled);
        /// <summary>
        /// Set per object type; clearSObjectSyncFieldsMap is its clearing counterpart by name.
        /// </summary>
        void setSyncFieldsForSObject(string sobjectType, StringList value);
        void setSyncListViewDisabledObjectTypeVector(StringList vec);
        void setSyncObjectWaveMaxMap(string valueStr);
        void setSyncRecordReachabilityFrequency(int value);
        /// <summary>
        /// Takes a double, so fractional day counts can be passed.
        /// </summary>
        void setSyncRecordReachabilityIntervalDays(double value);
        void setSyncRecordReachabilityMaxRecordsInMemory(int value);
        void shutdownNow();
        bool sObjectHasField(string sobjectType, string fieldName);
        /// <summary>
        /// Takes the same SyncArgs type as getSyncInfo.
        /// </summary>
        SyncResult_t sync(ErrorContainer ec, SyncArgs sa);
        SyncResult_t syncBase64Documents(ErrorContainer ec);
        SyncResult_t syncChatterConversations(ErrorContainer ec);
        /// <summary>
        /// Translation runs both ways between local Garnovia ids and Salesforce ids, reading only the
        /// in-memory cache; purgeTranslatedIdTable clears that mapping.
        /// </summary>
        string translateIdFromCache(string possibleGarnoviaId);
        string translateReverseIdFromCache(string possibleSalesforceId);
        /// <summary>
        /// The ladder adds isBase64Data and then isCalledFromSync.
        /// </summary>
        int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody);
        int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody, bool isBase64Data);
        int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody, bool isBase64Data, bool isCalledFromSync);
        int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value);
        int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly);
        int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly, SObjectData serverDataPtr);
        void updateSoqlFilterLimitMap(string objectType, int value);
        /// <summary>
        /// numRecordsUpdated is ref and must be initialized first; the longer overload adds
        /// shouldPushLocalChanges.
        /// </summary>
        int updateSqlQuery(ErrorContainer ec, string sobjectType, string updateWhereClause, string updateQueryString, ref int numRecordsUpdated);
        int updateSqlQuery(ErrorContainer ec, string sobjectType, string updateWhereClause, string updateQueryString, ref int numRecordsUpdated, bool shouldPushLocalChanges);
        /// <summary>
        /// Returns bool, and the object schema, record data, field schema and field data are all
        /// passed in by the caller.
        /// </summary>
        bool valueForRelationshipChain(string relationshipChain, SObject objSchema, SObjectData objData, SObjectFieldSchemaListEntry fieldSchema, SObjectFieldData fieldData);
    }
}
