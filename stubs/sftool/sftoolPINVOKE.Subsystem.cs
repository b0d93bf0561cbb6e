// Stand-in: the native sftool engine, entry points: the record store and sync engine (NativeSalesforceSubsystem) and its callbacks, formula results, ids, list views and filter fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of FilterField, ListView_t, NativeSalesforceSubsystem, SFDCFormulaResult, SalesforceSubsystemCallbacks, TranslatedId. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // FilterField
  public static void delete_FilterField(HandleRef self) => H.Delete(self);
  public static void FilterField_sourceObject_set(HandleRef self, string value) => H.Self<FilterField>(self).sourceObject = value;
  public static string FilterField_sourceObject_get(HandleRef self) => H.Self<FilterField>(self).sourceObject;
  public static void FilterField_sourceField_set(HandleRef self, string value) => H.Self<FilterField>(self).sourceField = value;
  public static string FilterField_sourceField_get(HandleRef self) => H.Self<FilterField>(self).sourceField;
  public static void FilterField_sourceLabel_set(HandleRef self, string value) => H.Self<FilterField>(self).sourceLabel = value;
  public static string FilterField_sourceLabel_get(HandleRef self) => H.Self<FilterField>(self).sourceLabel;
  public static void FilterField_relationshipIdField_set(HandleRef self, string value) => H.Self<FilterField>(self).relationshipIdField = value;
  public static string FilterField_relationshipIdField_get(HandleRef self) => H.Self<FilterField>(self).relationshipIdField;
  public static void FilterField_filterFieldValue_set(HandleRef self, string value) => H.Self<FilterField>(self).filterFieldValue = value;
  public static string FilterField_filterFieldValue_get(HandleRef self) => H.Self<FilterField>(self).filterFieldValue;
  public static void FilterField_referenceWhereClause_set(HandleRef self, string value) => H.Self<FilterField>(self).referenceWhereClause = value;
  public static string FilterField_referenceWhereClause_get(HandleRef self) => H.Self<FilterField>(self).referenceWhereClause;
  public static IntPtr new_FilterField() => H.Own(new FilterField());

  // ListView_t
  public static void delete_ListView_t(HandleRef self) => H.Delete(self);
  public static void ListView_t_listViewId_set(HandleRef self, string value) => H.Self<ListView_t>(self).listViewId = value;
  public static string ListView_t_listViewId_get(HandleRef self) => H.Self<ListView_t>(self).listViewId;
  public static void ListView_t_label_set(HandleRef self, string value) => H.Self<ListView_t>(self).label = value;
  public static string ListView_t_label_get(HandleRef self) => H.Self<ListView_t>(self).label;
  public static void ListView_t_lastModifiedDate_set(HandleRef self, string value) => H.Self<ListView_t>(self).lastModifiedDate = value;
  public static string ListView_t_lastModifiedDate_get(HandleRef self) => H.Self<ListView_t>(self).lastModifiedDate;
  public static IntPtr new_ListView_t() => H.Own(new ListView_t());

  // NativeSalesforceSubsystem
  public static void delete_NativeSalesforceSubsystem(HandleRef self) => H.Delete(self);
  public static IntPtr NativeSalesforceSubsystem_create_instance(HandleRef sess) => H.Ref(NativeSalesforceSubsystem.Create(H.Get<NativeSalesforceSession>(sess)));
  public static IntPtr NativeSalesforceSubsystem_get_instance() => H.Ref(NativeSalesforceSubsystem.Instance);
  public static void NativeSalesforceSubsystem_shutdownNow(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).ShutdownNow();
  public static void NativeSalesforceSubsystem_disableEncryption(HandleRef self) { }
  public static void NativeSalesforceSubsystem_enableEncryption(HandleRef self) { }
  public static int NativeSalesforceSubsystem_Test(HandleRef self) => 0;
  public static void NativeSalesforceSubsystem_bridge_ping(HandleRef self) { }
  public static int NativeSalesforceSubsystem_init__SWIG_0(HandleRef self, HandleRef ec, string dbFileName, string wantedSObjectTypString) => H.Self<NativeSalesforceSubsystem>(self).Init(H.Get<ErrorContainer>(ec), dbFileName, new List<string>((wantedSObjectTypString ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)));
  public static int NativeSalesforceSubsystem_init__SWIG_1(HandleRef self, HandleRef ec, string dbFileName, HandleRef wantedSObjectTypes) => H.Self<NativeSalesforceSubsystem>(self).Init(H.Get<ErrorContainer>(ec), dbFileName, H.Get<List<string>>(wantedSObjectTypes));
  public static void NativeSalesforceSubsystem_initCallbacks(HandleRef self, HandleRef cb) => H.Self<NativeSalesforceSubsystem>(self).callbacks = H.Copy(H.Get<SalesforceSubsystemCallbacks>(cb));
  public static IntPtr NativeSalesforceSubsystem_getCallbacks(HandleRef self) => H.Ref(H.Self<NativeSalesforceSubsystem>(self).callbacks);
  public static int NativeSalesforceSubsystem_protect(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSubsystem_fetchUpdateCount(HandleRef self, HandleRef ec, HandleRef data) => 0;
  public static int NativeSalesforceSubsystem_sync(HandleRef self, HandleRef ec, HandleRef sa) => H.Self<NativeSalesforceSubsystem>(self).Sync(H.Get<ErrorContainer>(ec), H.Get<SyncArgs>(sa));
  public static int NativeSalesforceSubsystem_syncChatterConversations(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSubsystem_getLatestConversations(HandleRef self, HandleRef ec, string sinceDate, HandleRef messageList, string orderBy) => H.Self<NativeSalesforceSubsystem>(self).LatestConversations(H.Get<ErrorContainer>(ec), sinceDate, H.Self<List<SObjectData>>(messageList), orderBy);
  public static int NativeSalesforceSubsystem_getLatestConversationMessages(HandleRef self, HandleRef ec, string sinceDate, HandleRef userIdList, HandleRef messageList, string orderBy) => H.Self<NativeSalesforceSubsystem>(self).LatestConversationMessages(H.Get<ErrorContainer>(ec), sinceDate, H.Get<List<string>>(userIdList), H.Self<List<SObjectData>>(messageList), orderBy);
  public static int NativeSalesforceSubsystem_getOlderConversationMessages(HandleRef self, HandleRef ec, HandleRef userIdList, HandleRef messageList, string lastMessageId) => 0;
  public static int NativeSalesforceSubsystem_sendChatterPrivateMessage(HandleRef self, HandleRef ec, string inReplyTo, HandleRef recipientList, string messageText, ref bool sendConfirmed) => H.Self<NativeSalesforceSubsystem>(self).SendChatterPrivateMessage(H.Get<ErrorContainer>(ec), inReplyTo, H.Get<List<string>>(recipientList), messageText, ref sendConfirmed);
  public static int NativeSalesforceSubsystem_getUserPermission__SWIG_0(HandleRef self, HandleRef ec, string permissionName, ref bool permission, bool useLocalProperty) => 0;
  public static int NativeSalesforceSubsystem_getUserPermission__SWIG_1(HandleRef self, HandleRef ec, string permissionName, ref bool permission) => 0;
  public static int NativeSalesforceSubsystem_syncBase64Documents(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSubsystem_downloadBase64Version(HandleRef self, HandleRef ec, string objectType, string docId, out string filename, string preservedFilepath) { filename = preservedFilepath ?? ""; return H.Self<NativeSalesforceSubsystem>(self).DownloadBase64(H.Get<ErrorContainer>(ec), objectType, "VersionData", docId, preservedFilepath); }
  public static int NativeSalesforceSubsystem_downloadBase64Document(HandleRef self, HandleRef ec, string objectType, string base64Field, string docId, out string filename, string preservedFilepath) { filename = preservedFilepath ?? ""; return H.Self<NativeSalesforceSubsystem>(self).DownloadBase64(H.Get<ErrorContainer>(ec), objectType, base64Field, docId, preservedFilepath); }
  public static int NativeSalesforceSubsystem_downloadAttachment(HandleRef self, HandleRef ec, string attachmentId, string url, string fileName, out string localPath) { localPath = ""; return 0; }
  public static int NativeSalesforceSubsystem_readSqlList__SWIG_0(HandleRef self, HandleRef ec, string sqlQuery, HandleRef list) => H.Self<NativeSalesforceSubsystem>(self).ReadSqlList(H.Get<ErrorContainer>(ec), sqlQuery, H.Self<List<SObjectData>>(list));
  public static IntPtr NativeSalesforceSubsystem_readSqlList__SWIG_1(HandleRef self, HandleRef ec, string sqlQuery, ref int result) { List<SObjectData> list = new List<SObjectData>(); result = H.Self<NativeSalesforceSubsystem>(self).ReadSqlList(H.Get<ErrorContainer>(ec), sqlQuery, list); return H.Own(list); }
  public static int NativeSalesforceSubsystem_readSqlString(HandleRef self, HandleRef ec, string sqlQuery, out string response) { List<SObjectData> list = new List<SObjectData>(); int r = H.Self<NativeSalesforceSubsystem>(self).ReadSqlList(H.Get<ErrorContainer>(ec), sqlQuery, list); response = list.Count > 0 && list[0].fields.Count > 0 ? list[0].fields.Values.First().value : ""; return r; }
  public static int NativeSalesforceSubsystem_localSchemaVersion(HandleRef self, HandleRef ec, out string version) { version = ""; return 0; }
  public static int NativeSalesforceSubsystem_forceLayoutChangePending(HandleRef self, HandleRef ec, string sobjectType, ref bool forceLayoutChangePending) => 0;
  public static bool NativeSalesforceSubsystem_haveRecentRecords(HandleRef self, string sobjectType) { List<SObjectData> list = new List<SObjectData>(); return H.Self<NativeSalesforceSubsystem>(self).Have(sobjectType) && H.Self<NativeSalesforceSubsystem>(self).ReadSqlList(null, "SELECT Id FROM [" + sobjectType + "] WHERE GarnoviaViewed > 0 LIMIT 1", list) == 0 && list.Count > 0; }
  public static int NativeSalesforceSubsystem_setObjectViewed(HandleRef self, string sobjectType, string objectId) { H.Self<NativeSalesforceSubsystem>(self).SetViewed(sobjectType, objectId); return 0; }
  public static int NativeSalesforceSubsystem_resolveCreate__SWIG_0(HandleRef self, HandleRef ec, string offlineId, out string createdId, HandleRef serverDataPtr) { createdId = ""; return 0; }
  public static int NativeSalesforceSubsystem_resolveCreate__SWIG_1(HandleRef self, HandleRef ec, string offlineId, out string createdId) { createdId = ""; return 0; }
  public static int NativeSalesforceSubsystem_createSObjectData__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, out string Id, bool localOnly) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_createSObjectData__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, out string Id) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_safeCreateSObjectData__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, out string Id, bool localOnly) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_safeCreateSObjectData__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, out string Id) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_createSObjectData__SWIG_2(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, out string Id, string feedItemObjectType, bool localOnly) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_createSObjectData__SWIG_3(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, out string Id, string feedItemObjectType) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_safeCreateSObjectData__SWIG_2(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, out string Id, string feedItemObjectType, bool localOnly) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_safeCreateSObjectData__SWIG_3(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, out string Id, string feedItemObjectType) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_createSObjectDataLocal(HandleRef self, HandleRef ec, string sobjectType, HandleRef value, string feedItemObjectType, out string Id) => H.Self<NativeSalesforceSubsystem>(self).Create(H.Get<ErrorContainer>(ec), sobjectType, H.Self<SObjectData>(value), out Id);
  public static int NativeSalesforceSubsystem_createChatterPostOrComment(HandleRef self, HandleRef ec, out string createId, bool isComment, HandleRef postData, string mentionsString) => H.Self<NativeSalesforceSubsystem>(self).CreateChatterPostOrComment(H.Get<ErrorContainer>(ec), isComment, H.Self<SObjectData>(postData), mentionsString, out createId);
  public static bool NativeSalesforceSubsystem_getFeedSObjectType(HandleRef self, string parentSObjectType, out string feedSObjectType) => H.Self<NativeSalesforceSubsystem>(self).FeedSObjectType(parentSObjectType, out feedSObjectType);
  public static int NativeSalesforceSubsystem_readSObjectData__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value, bool readFromServer, bool skipBase64Fields, HandleRef extraArgs) => H.Self<NativeSalesforceSubsystem>(self).Read(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_readSObjectData__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value, bool readFromServer, bool skipBase64Fields) => H.Self<NativeSalesforceSubsystem>(self).Read(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_readSObjectData__SWIG_2(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value, bool readFromServer) => H.Self<NativeSalesforceSubsystem>(self).Read(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_readSObjectData__SWIG_3(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value) => H.Self<NativeSalesforceSubsystem>(self).Read(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static IntPtr NativeSalesforceSubsystem_readSObjectData__SWIG_4(HandleRef self, HandleRef ec, string sobjectType, string Id, ref int dbresult, bool writeIntent, bool skipBase64Fields) { SObjectData data = new SObjectData(); dbresult = H.Self<NativeSalesforceSubsystem>(self).Read(H.Get<ErrorContainer>(ec), sobjectType, Id, data); return H.Own(data); }
  public static IntPtr NativeSalesforceSubsystem_readSObjectData__SWIG_5(HandleRef self, HandleRef ec, string sobjectType, string Id, ref int dbresult, bool writeIntent) { SObjectData data = new SObjectData(); dbresult = H.Self<NativeSalesforceSubsystem>(self).Read(H.Get<ErrorContainer>(ec), sobjectType, Id, data); return H.Own(data); }
  public static IntPtr NativeSalesforceSubsystem_readSObjectData__SWIG_6(HandleRef self, HandleRef ec, string sobjectType, string Id, ref int dbresult) { SObjectData data = new SObjectData(); dbresult = H.Self<NativeSalesforceSubsystem>(self).Read(H.Get<ErrorContainer>(ec), sobjectType, Id, data); return H.Own(data); }
  public static int NativeSalesforceSubsystem_readServerUserData(HandleRef self, HandleRef ec, HandleRef value) { NativeSalesforceSubsystem s = H.Self<NativeSalesforceSubsystem>(self); return s.Read(H.Get<ErrorContainer>(ec), "User", s.session?.user.userId ?? "", H.Self<SObjectData>(value)); }
  public static string NativeSalesforceSubsystem_readSObjectValueForField(HandleRef self, HandleRef ec, string sobjectType, string Id, string field, ref int dbresult) => H.Self<NativeSalesforceSubsystem>(self).ReadValue(H.Get<ErrorContainer>(ec), sobjectType, Id, field, ref dbresult);
  public static string NativeSalesforceSubsystem_formulaResultString__SWIG_0(HandleRef self, HandleRef res, bool truncateDateTimeSecs) => "";
  public static string NativeSalesforceSubsystem_formulaResultString__SWIG_1(HandleRef self, HandleRef res) => "";
  public static bool NativeSalesforceSubsystem_evalFormula__SWIG_0(HandleRef self, HandleRef ec, string objectId, string formulaStr, uint flags, HandleRef result) => false;
  public static bool NativeSalesforceSubsystem_evalFormula__SWIG_1(HandleRef self, HandleRef ec, string objectType, HandleRef objectData, string formulaStr, uint flags, HandleRef result) => false;
  public static bool NativeSalesforceSubsystem_evalFormula__SWIG_2(HandleRef self, HandleRef ec, string objectId, string formulaStr, uint flags, out string result) { result = ""; return false; }
  public static bool NativeSalesforceSubsystem_evalFormula__SWIG_3(HandleRef self, HandleRef ec, string objectType, HandleRef objectData, string formulaStr, uint flags, out string result) { result = ""; return false; }
  public static void NativeSalesforceSubsystem_calculateAndPersistFormulas(HandleRef self, HandleRef ec, string objectType, HandleRef objectIds, HandleRef fieldNames) { }
  public static bool NativeSalesforceSubsystem_valueForRelationshipChain(HandleRef self, string relationshipChain, HandleRef objSchema, HandleRef objData, HandleRef fieldSchema, HandleRef fieldData) => false;
  public static int NativeSalesforceSubsystem_updateSObjectData__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value, bool localOnly, HandleRef serverDataPtr) => H.Self<NativeSalesforceSubsystem>(self).Update(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_updateSObjectData__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value, bool localOnly) => H.Self<NativeSalesforceSubsystem>(self).Update(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_updateSObjectData__SWIG_2(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value) => H.Self<NativeSalesforceSubsystem>(self).Update(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_safeUpdateSObjectData__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value, bool localOnly, HandleRef serverDataPtr) => H.Self<NativeSalesforceSubsystem>(self).Update(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_safeUpdateSObjectData__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value, bool localOnly) => H.Self<NativeSalesforceSubsystem>(self).Update(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_safeUpdateSObjectData__SWIG_2(HandleRef self, HandleRef ec, string sobjectType, string Id, HandleRef value) => H.Self<NativeSalesforceSubsystem>(self).Update(H.Get<ErrorContainer>(ec), sobjectType, Id, H.Self<SObjectData>(value));
  public static int NativeSalesforceSubsystem_updateSqlQuery__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, string updateWhereClause, string updateQueryString, ref int numRecordsUpdated, bool shouldPushLocalChanges) => H.Self<NativeSalesforceSubsystem>(self).UpdateSql(H.Get<ErrorContainer>(ec), sobjectType, updateWhereClause, updateQueryString, ref numRecordsUpdated);
  public static int NativeSalesforceSubsystem_updateSqlQuery__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, string updateWhereClause, string updateQueryString, ref int numRecordsUpdated) => H.Self<NativeSalesforceSubsystem>(self).UpdateSql(H.Get<ErrorContainer>(ec), sobjectType, updateWhereClause, updateQueryString, ref numRecordsUpdated);
  public static int NativeSalesforceSubsystem_deleteSObjectData__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, string Id) { string failureMessage; return H.Self<NativeSalesforceSubsystem>(self).Delete(H.Get<ErrorContainer>(ec), sobjectType, Id, out failureMessage); }
  public static int NativeSalesforceSubsystem_deleteSObjectData__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, string Id, out string failureMessage, bool localOnly) => H.Self<NativeSalesforceSubsystem>(self).Delete(H.Get<ErrorContainer>(ec), sobjectType, Id, out failureMessage);
  public static int NativeSalesforceSubsystem_deleteSObjectData__SWIG_2(HandleRef self, HandleRef ec, string sobjectType, string Id, out string failureMessage) => H.Self<NativeSalesforceSubsystem>(self).Delete(H.Get<ErrorContainer>(ec), sobjectType, Id, out failureMessage);
  public static int NativeSalesforceSubsystem_safeDeleteSObjectData__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, string Id) { string failureMessage; return H.Self<NativeSalesforceSubsystem>(self).Delete(H.Get<ErrorContainer>(ec), sobjectType, Id, out failureMessage); }
  public static int NativeSalesforceSubsystem_safeDeleteSObjectData__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, string Id, out string failureMessage, bool localOnly) => H.Self<NativeSalesforceSubsystem>(self).Delete(H.Get<ErrorContainer>(ec), sobjectType, Id, out failureMessage);
  public static int NativeSalesforceSubsystem_safeDeleteSObjectData__SWIG_2(HandleRef self, HandleRef ec, string sobjectType, string Id, out string failureMessage) => H.Self<NativeSalesforceSubsystem>(self).Delete(H.Get<ErrorContainer>(ec), sobjectType, Id, out failureMessage);
  public static int NativeSalesforceSubsystem_convertLead(HandleRef self, HandleRef ec, string accountId, string contactId, string convertedStatus, bool doNotCreateOpportunity, string leadId, string opportunityName, bool overwriteLeadSource, string ownerId, bool sendNotificationEmail, out string opportunityId, HandleRef accountFieldMapping, HandleRef contactFieldMapping, HandleRef opportunityFieldMapping) { opportunityId = ""; return 0; }
  public static int NativeSalesforceSubsystem_createQuote__SWIG_0(HandleRef self, HandleRef ec, HandleRef quoteData, out string createId, bool localOnly) { createId = ""; return 0; }
  public static int NativeSalesforceSubsystem_createQuote__SWIG_1(HandleRef self, HandleRef ec, HandleRef quoteData, out string createId) { createId = ""; return 0; }
  public static int NativeSalesforceSubsystem_deleteLocalQuote(HandleRef self, HandleRef ec, string Id) => 0;
  public static int NativeSalesforceSubsystem_quoteStartSync(HandleRef self, HandleRef ec, HandleRef quoteData) => 0;
  public static int NativeSalesforceSubsystem_pushLocalChanges(HandleRef self, HandleRef ec) => 0;
  public static bool NativeSalesforceSubsystem_getForcedSyncFlag(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).forcedSyncFlag;
  public static void NativeSalesforceSubsystem_setForcedSyncFlag(HandleRef self, bool value) => H.Self<NativeSalesforceSubsystem>(self).forcedSyncFlag = value;
  public static void NativeSalesforceSubsystem_getSessionRefreshDate(HandleRef self, out string dateVal) { dateVal = H.Self<NativeSalesforceSubsystem>(self).sessionRefreshDate; }
  public static void NativeSalesforceSubsystem_setSessionRefreshDate(HandleRef self, string dateVal) => H.Self<NativeSalesforceSubsystem>(self).sessionRefreshDate = dateVal ?? "";
  public static int NativeSalesforceSubsystem_dbGetReachabilityOnNextSyncSettingDate(HandleRef self, out string dateVal) { dateVal = ""; return 0; }
  public static int NativeSalesforceSubsystem_setRelSyncMainSettingDate(HandleRef self, string dateVal, ref bool isNewerSetting) => 0;
  public static int NativeSalesforceSubsystem_setRelSyncCDLSettingDate(HandleRef self, string dateVal, ref bool isNewerSetting) => 0;
  public static int NativeSalesforceSubsystem_patchMissingRecordsDbState(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSubsystem_getFieldServiceDefaultTemplateId(HandleRef self, HandleRef ec, out string defaultId) { defaultId = (string)Engine.Describe.ReportTemplates.FirstOrDefault()?["id"] ?? ""; return 0; }
  public static int NativeSalesforceSubsystem_getPicklistEntries(HandleRef self, HandleRef ec, string tableName, string fieldName, HandleRef entries) { SObjectFieldSchemaListEntry f = H.Self<NativeSalesforceSubsystem>(self).Schema(tableName)?.Field(fieldName); if (f == null) return Codes.DB_NO_SCHEMA; H.Self<List<SObjectPickListEntry>>(entries).AddRange(H.Copy(f.picklistEntries)); return 0; }
  public static int NativeSalesforceSubsystem_getDescribeLayout(HandleRef self, HandleRef ec, string tableName, string recordTypeId, out string layoutJson) => H.Self<NativeSalesforceSubsystem>(self).DescribeLayout(H.Get<ErrorContainer>(ec), tableName, out layoutJson);
  public static int NativeSalesforceSubsystem_getDescribeLayoutRecordTypeInfo(HandleRef self, HandleRef ec, string tableName, out string layoutJson) => H.Self<NativeSalesforceSubsystem>(self).RecordTypeInfo(H.Get<ErrorContainer>(ec), tableName, out layoutJson);
  public static int NativeSalesforceSubsystem_getDescribeSearchLayout(HandleRef self, HandleRef ec, string tableName, out string layoutXml) { layoutXml = ""; return 0; }
  public static int NativeSalesforceSubsystem_getDescribe(HandleRef self, HandleRef ec, string tableName, out string schemaJson) => H.Self<NativeSalesforceSubsystem>(self).Describe(H.Get<ErrorContainer>(ec), tableName, out schemaJson);
  public static int NativeSalesforceSubsystem_getQuickActionLayout(HandleRef self, HandleRef ec, string quickActionName, out string layoutJson) => H.Self<NativeSalesforceSubsystem>(self).QuickActionLayout(H.Get<ErrorContainer>(ec), quickActionName, out layoutJson);
  public static int NativeSalesforceSubsystem_getFieldServiceTemplate(HandleRef self, HandleRef ec, string templateId, out string templateJson) { templateJson = DescribeFile.ById(Engine.Describe.ReportTemplates, templateId); return templateJson.Length > 0 ? 0 : Codes.DB_RECORD_NOT_FOUND; }
  public static int NativeSalesforceSubsystem_getFieldServiceFlow(HandleRef self, HandleRef ec, string flowId, out string flowJson) { flowJson = DescribeFile.ById(Engine.Describe.Flows, flowId); return flowJson.Length > 0 ? 0 : Codes.DB_RECORD_NOT_FOUND; }
  public static int NativeSalesforceSubsystem_discardDirtyObjects(HandleRef self, HandleRef ec) => H.Self<NativeSalesforceSubsystem>(self).DiscardDirty(H.Get<ErrorContainer>(ec));
  public static int NativeSalesforceSubsystem_getLWCObjectInfoTemplate(HandleRef self, HandleRef ec, string objectType, out string templateJson) { templateJson = ""; return 0; }
  public static int NativeSalesforceSubsystem_fixDirtyObjects(HandleRef self, HandleRef ec) => H.Self<NativeSalesforceSubsystem>(self).FixDirty(H.Get<ErrorContainer>(ec));
  public static int NativeSalesforceSubsystem_isSafeToDeleteSalesforceDb(HandleRef self, HandleRef ec, ref bool isSafe, ref int notSafeReason, out string notSafeMessage) { notSafeMessage = ""; return 0; }
  public static int NativeSalesforceSubsystem_deleteSalesforceDb(HandleRef self, HandleRef ec) => H.Self<NativeSalesforceSubsystem>(self).DeleteDb(H.Get<ErrorContainer>(ec));
  public static int NativeSalesforceSubsystem_deleteAllUserDbs(HandleRef self, HandleRef ec) => 0;
  public static bool NativeSalesforceSubsystem_dbRekey(HandleRef self, string oldKey) => false;
  public static int NativeSalesforceSubsystem_rebuildIndexesForSObject(HandleRef self, HandleRef ec, string sobjectType) => 0;
  public static int NativeSalesforceSubsystem_createIndexesForSObject__SWIG_0(HandleRef self, HandleRef db, HandleRef ec, string sobjectType, bool garnoviaOnly) => 0;
  public static int NativeSalesforceSubsystem_createIndexesForSObject__SWIG_1(HandleRef self, HandleRef db, HandleRef ec, string sobjectType) => 0;
  public static int NativeSalesforceSubsystem_createIndexesForSObject__SWIG_2(HandleRef self, HandleRef db, HandleRef ec, HandleRef objectSchema, bool garnoviaOnly) => 0;
  public static int NativeSalesforceSubsystem_createIndexesForSObject__SWIG_3(HandleRef self, HandleRef db, HandleRef ec, HandleRef objectSchema) => 0;
  public static IntPtr NativeSalesforceSubsystem_getWantedSObjectTypes(HandleRef self) => H.Own(H.Self<NativeSalesforceSubsystem>(self).WantedTypes);
  public static IntPtr NativeSalesforceSubsystem_getAdditionalIndexedFieldsForSObject(HandleRef self, string sobjectType) => H.Own(new List<string>());
  public static void NativeSalesforceSubsystem_setAdditionalIndexedFieldsForSObject(HandleRef self, string sobjectType, HandleRef value) { }
  public static IntPtr NativeSalesforceSubsystem_getSyncFieldsForSObject(HandleRef self, string sobjectType) => H.Own(new List<string>(Containers.Find(H.Self<NativeSalesforceSubsystem>(self).syncFieldsMap, sobjectType) ?? new List<string>()));
  public static void NativeSalesforceSubsystem_setSyncFieldsForSObject(HandleRef self, string sobjectType, HandleRef value) => H.Self<NativeSalesforceSubsystem>(self).syncFieldsMap[sobjectType] = H.Copy(H.Self<List<string>>(value));
  public static IntPtr NativeSalesforceSubsystem_getFilterFieldNameList(HandleRef self, string sobjectType) => H.Own(H.Self<NativeSalesforceSubsystem>(self).FilterFields(sobjectType).Select(f => f.sourceField).ToList());
  public static IntPtr NativeSalesforceSubsystem_getAllListFields(HandleRef self, string sobjectType) => H.Own(H.Self<NativeSalesforceSubsystem>(self).ListFields(sobjectType));
  public static IntPtr NativeSalesforceSubsystem_getListViewIdMap(HandleRef self, string sobjectType) => H.Own(H.Self<NativeSalesforceSubsystem>(self).ListViewIdMap(sobjectType));
  public static IntPtr NativeSalesforceSubsystem_getListViewFieldMap(HandleRef self, string sobjectType) => H.Own(new Map<List<string>>());
  public static IntPtr NativeSalesforceSubsystem_getListViewFieldList(HandleRef self, string sobjectType, string listviewId) => H.Own(H.Self<NativeSalesforceSubsystem>(self).ListViewFields(sobjectType, listviewId));
  public static IntPtr NativeSalesforceSubsystem_getListViewFieldLabelMap(HandleRef self, string sobjectType) => H.Own(new Map<List<string>>());
  public static IntPtr NativeSalesforceSubsystem_getListViewFieldLabelList(HandleRef self, string sobjectType, string listviewId) => H.Own(H.Self<NativeSalesforceSubsystem>(self).ListViewFieldLabels(sobjectType, listviewId));
  public static string NativeSalesforceSubsystem_getListViewWhereClause(HandleRef self, string listviewId) => H.Self<NativeSalesforceSubsystem>(self).ListViewWhere(listviewId);
  public static string NativeSalesforceSubsystem_getListViewOrderBy(HandleRef self, string listviewId) => H.Self<NativeSalesforceSubsystem>(self).ListViewOrderBy(listviewId);
  public static IntPtr NativeSalesforceSubsystem_getFilterFieldList(HandleRef self, string sobjectType) => H.Own(H.Self<NativeSalesforceSubsystem>(self).FilterFields(sobjectType));
  public static IntPtr NativeSalesforceSubsystem_getListLayoutDetails(HandleRef self, string sobjectType) => H.Own(H.Self<NativeSalesforceSubsystem>(self).ListLayoutDetails(sobjectType));
  public static IntPtr NativeSalesforceSubsystem_getListLayoutFields(HandleRef self, string sobjectType) => H.Own(H.Self<NativeSalesforceSubsystem>(self).ListFields(sobjectType));
  public static IntPtr NativeSalesforceSubsystem_getListLayoutFieldLabels(HandleRef self, string sobjectType) => H.Own(H.Self<NativeSalesforceSubsystem>(self).ListFieldLabels(sobjectType));
  public static IntPtr NativeSalesforceSubsystem_getCustomListLayoutFields(HandleRef self, string sobjectType) => H.Own(new List<string>(Containers.Find(H.Self<NativeSalesforceSubsystem>(self).customListLayoutFields, sobjectType) ?? new List<string>()));
  public static IntPtr NativeSalesforceSubsystem_getCustomListLayoutFieldLabels(HandleRef self, string sobjectType) => H.Own(new List<string>(Containers.Find(H.Self<NativeSalesforceSubsystem>(self).customListLayoutFieldLabels, sobjectType) ?? new List<string>()));
  public static string NativeSalesforceSubsystem_getCustomListLayoutNameField(HandleRef self, string sobjectType) => Containers.Find(H.Self<NativeSalesforceSubsystem>(self).customListLayoutNameField, sobjectType) ?? "";
  public static IntPtr NativeSalesforceSubsystem_getQuickActionMap(HandleRef self, string quickActionName) => H.Own(H.Self<NativeSalesforceSubsystem>(self).QuickActionMap(quickActionName));
  public static IntPtr NativeSalesforceSubsystem_getFieldServiceReportMap(HandleRef self) => H.Own(DescribeFile.IdsByName(Engine.Describe.ReportTemplates));
  public static IntPtr NativeSalesforceSubsystem_getFieldServiceFlowMap(HandleRef self) => H.Own(DescribeFile.IdsByName(Engine.Describe.Flows));
  public static IntPtr NativeSalesforceSubsystem_getAdditionalSyncedImagesMap(HandleRef self) => H.Own(new Map<string>());
  public static void NativeSalesforceSubsystem_setFilterFields(HandleRef self, HandleRef values) => H.Self<NativeSalesforceSubsystem>(self).filterFields = H.Copy(H.Self<Map<List<FilterField>>>(values));
  public static void NativeSalesforceSubsystem_setCustomListLayoutFields(HandleRef self, HandleRef values) => H.Self<NativeSalesforceSubsystem>(self).customListLayoutFields = H.Copy(H.Self<Map<List<string>>>(values));
  public static void NativeSalesforceSubsystem_setCustomListLayoutFieldLabels(HandleRef self, HandleRef values) => H.Self<NativeSalesforceSubsystem>(self).customListLayoutFieldLabels = H.Copy(H.Self<Map<List<string>>>(values));
  public static void NativeSalesforceSubsystem_setCustomListLayoutNameField(HandleRef self, HandleRef value) => H.Self<NativeSalesforceSubsystem>(self).customListLayoutNameField = H.Copy(H.Self<Map<string>>(value));
  public static int NativeSalesforceSubsystem_initializeSearchEngine(HandleRef self, HandleRef ec) => H.Self<NativeSalesforceSubsystem>(self).InitializeSearchEngine(H.Get<ErrorContainer>(ec));
  public static bool NativeSalesforceSubsystem_haveSObject(HandleRef self, string sobjectType) => H.Self<NativeSalesforceSubsystem>(self).Have(sobjectType);
  public static IntPtr NativeSalesforceSubsystem_safeGetSObject__SWIG_0(HandleRef self, string sobjectType) => H.Own(H.Copy(H.Self<NativeSalesforceSubsystem>(self).Schema(sobjectType) ?? new SObject(sobjectType)));
  public static void NativeSalesforceSubsystem_safeGetSObject__SWIG_1(HandleRef self, string sobjectType, HandleRef blank) { SObject schema = H.Self<NativeSalesforceSubsystem>(self).Schema(sobjectType); SObject blank2 = H.Self<SObject>(blank); if (schema != null) blank2.Parse(schema.describeJson); else blank2.objectType = sobjectType; }
  public static bool NativeSalesforceSubsystem_sObjectHasField(HandleRef self, string sobjectType, string fieldName) => (H.Self<NativeSalesforceSubsystem>(self).Schema(sobjectType)?.HasField(fieldName)).GetValueOrDefault();
  public static bool NativeSalesforceSubsystem_sObjectHasRelationship(HandleRef self, string sobjectType, string relationshipName) => (H.Self<NativeSalesforceSubsystem>(self).Schema(sobjectType) != null && (H.Self<NativeSalesforceSubsystem>(self).Schema(sobjectType).FieldForRelationship(relationshipName) != null || H.Self<NativeSalesforceSubsystem>(self).Schema(sobjectType).childRelationshipMap.ContainsKey(relationshipName ?? "")));
  public static bool NativeSalesforceSubsystem_sharedActivitiesEnabled(HandleRef self) => false;
  public static uint NativeSalesforceSubsystem_getNumSObjects(HandleRef self) => (uint)H.Self<NativeSalesforceSubsystem>(self).Types.Count;
  public static IntPtr NativeSalesforceSubsystem_getSObjectTypes(HandleRef self) => H.Own(H.Self<NativeSalesforceSubsystem>(self).Types);
  public static IntPtr NativeSalesforceSubsystem_getLayoutableSObjectTypes(HandleRef self) => H.Own(H.Self<NativeSalesforceSubsystem>(self).LayoutableTypes);
  public static void NativeSalesforceSubsystem_setupWantedSObjects(HandleRef self, string syncObjectList, HandleRef wantedSObjectTypeNames) { }
  public static int NativeSalesforceSubsystem_initializeFieldService(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSubsystem_initializeQuickActions(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSubsystem_getSyncInfo<T1>(HandleRef self, HandleRef ec, HandleRef sa, out string syncWindowBeginDate, out string syncWindowEndDate, ref int syncGeneration, ref int syncSuccessRuns, ref bool runAnalyzeThisSuccessRun, ref T1 syncState) where T1 : struct { int state = 0; int r = H.Self<NativeSalesforceSubsystem>(self).GetSyncInfo(out syncWindowBeginDate, out syncWindowEndDate, ref syncGeneration, ref syncSuccessRuns, ref runAnalyzeThisSuccessRun, ref state); if (r == 0) syncState = (T1)Enum.ToObject(typeof(T1), state); return r; }
  public static int NativeSalesforceSubsystem_getResolveInfo<T1>(HandleRef self, HandleRef ec, ref T1 resolveOp, out string sobjectType, out string Id, out string fieldName, HandleRef localValue, HandleRef serverValue) where T1 : struct { int op = 0; int r = H.Self<NativeSalesforceSubsystem>(self).GetResolveInfo(ref op, out sobjectType, out Id, out fieldName, H.Get<SObjectFieldData>(localValue)); resolveOp = (T1)Enum.ToObject(typeof(T1), op); return r; }
  public static int NativeSalesforceSubsystem_resolve__SWIG_0(HandleRef self, HandleRef ec, int resolveAction, string sobjectType, string Id, string fieldName, HandleRef newValue) => H.Self<NativeSalesforceSubsystem>(self).Resolve(H.Get<ErrorContainer>(ec), resolveAction, sobjectType, Id);
  public static int NativeSalesforceSubsystem_resolve__SWIG_1(HandleRef self, HandleRef ec, int resolveAction, string sobjectType, string Id, string fieldName, HandleRef newValue, out string failureMessage) { ErrorContainer errors = H.Get<ErrorContainer>(ec) ?? new ErrorContainer(); int r = H.Self<NativeSalesforceSubsystem>(self).Resolve(errors, resolveAction, sobjectType, Id); failureMessage = r != 0 ? errors.Formatted() : ""; return r; }
  public static int NativeSalesforceSubsystem_calcNumUnpushedChanges(HandleRef self, HandleRef ec, ref uint numUnpushedChanges) => H.Self<NativeSalesforceSubsystem>(self).CalcNumUnpushedChanges(H.Get<ErrorContainer>(ec), ref numUnpushedChanges);
  public static void NativeSalesforceSubsystem_setSyncActivityWaveMax(HandleRef self, int value) { }
  public static void NativeSalesforceSubsystem_setSyncAnalyzeEnabled(HandleRef self, bool value) { }
  public static void NativeSalesforceSubsystem_setSyncAnalyzeFrequency(HandleRef self, int value) { }
  public static void NativeSalesforceSubsystem_setSyncObjectWaveMaxMap__SWIG_0(HandleRef self, string valueStr) { }
  public static void NativeSalesforceSubsystem_setSyncRecordReachabilityFrequency(HandleRef self, int value) { }
  public static void NativeSalesforceSubsystem_setSyncRecordReachabilityIntervalDays(HandleRef self, double value) { }
  public static void NativeSalesforceSubsystem_setSyncRecordReachabilityMaxRecordsInMemory(HandleRef self, int value) { }
  public static void NativeSalesforceSubsystem_setReachabilityObjectVector(HandleRef self, HandleRef vec) { }
  public static void NativeSalesforceSubsystem_setReachabilityObjectSet(HandleRef self, HandleRef value) { }
  public static void NativeSalesforceSubsystem_setCDLAllowedEntityMap(HandleRef self, HandleRef value) { }
  public static void NativeSalesforceSubsystem_setSyncListViewDisabledObjectTypeSet(HandleRef self, HandleRef value) { }
  public static void NativeSalesforceSubsystem_setSyncListViewDisabledObjectTypeVector(HandleRef self, HandleRef vec) { }
  public static void NativeSalesforceSubsystem_setSyncConflictResolvePolicy(HandleRef self, int policy) { }
  public static void NativeSalesforceSubsystem_setFieldLevelSyncPolicyMap(HandleRef self, HandleRef fieldPolicyMap) { }
  public static void NativeSalesforceSubsystem_clearFieldLevelSyncPolicyMap(HandleRef self) { }
  public static string NativeSalesforceSubsystem_fieldLevelSyncConflictPolicyKey(HandleRef self, string sobjectType, string fieldname) => "";
  public static int NativeSalesforceSubsystem_setSyncObjectWaveMaxMap__SWIG_1(HandleRef self, HandleRef value) => 0;
  public static void NativeSalesforceSubsystem_setBase64MaximumBytes(HandleRef self, long maximumBytes) { }
  public static int NativeSalesforceSubsystem_requestSyncInterrupt(HandleRef self, HandleRef ec) => H.Self<NativeSalesforceSubsystem>(self).RequestSyncInterrupt();
  public static int NativeSalesforceSubsystem_getGenerationNumber(HandleRef self) { int g = 0, runs = 0, state = 0; bool analyze = false; H.Self<NativeSalesforceSubsystem>(self).GetSyncInfo(out string b, out string e, ref g, ref runs, ref analyze, ref state); return g; }
  public static bool NativeSalesforceSubsystem_getSyncThreadRunning(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).SyncRunning;
  public static bool NativeSalesforceSubsystem_getAnyThreadRunning(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).SyncRunning;
  public static bool NativeSalesforceSubsystem_isSafeToEditObjectData(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).Ready && !H.Self<NativeSalesforceSubsystem>(self).SyncRunning;
  public static int NativeSalesforceSubsystem_getAppState(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).appState;
  public static string NativeSalesforceSubsystem_translateIdFromCache__SWIG_0(HandleRef self, string possibleGarnoviaId) => possibleGarnoviaId ?? "";
  public static void NativeSalesforceSubsystem_translateIdFromCache__SWIG_1(HandleRef self, out string possibleGarnoviaId) { possibleGarnoviaId = ""; }
  public static string NativeSalesforceSubsystem_translateReverseIdFromCache__SWIG_0(HandleRef self, string possibleSalesforceId) => possibleSalesforceId ?? "";
  public static void NativeSalesforceSubsystem_translateReverseIdFromCache__SWIG_1(HandleRef self, out string possibleSalesforceId) { possibleSalesforceId = ""; }
  public static int NativeSalesforceSubsystem_getTranslatedIds(HandleRef self, HandleRef ec, HandleRef ids) => 0;
  public static int NativeSalesforceSubsystem_purgeTranslatedId(HandleRef self, HandleRef ec, string garnoviaId) => 0;
  public static int NativeSalesforceSubsystem_purgeTranslatedIdTable(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSubsystem_purgeConvertedLeads(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSubsystem_findSObjectforId(HandleRef self, HandleRef ec, string Id, out string sobjectType) => H.Self<NativeSalesforceSubsystem>(self).FindSObjectForId(H.Get<ErrorContainer>(ec), Id, out sobjectType);
  public static IntPtr NativeSalesforceSubsystem_getSyncStats(HandleRef self) => IntPtr.Zero;
  public static void NativeSalesforceSubsystem_appendSfsubInfoToString(HandleRef self, out string arg1) { arg1 = ""; }
  public static void NativeSalesforceSubsystem_appendSqlCommandToString(HandleRef self, string sql, out string arg2) => arg2 = H.Self<NativeSalesforceSubsystem>(self).SqlCommandText(sql);
  public static void NativeSalesforceSubsystem_setSoqlFilterByOwnerId(HandleRef self, bool value) => H.Self<NativeSalesforceSubsystem>(self).soqlFilterByOwnerId = value;
  public static bool NativeSalesforceSubsystem_getSoqlFilterByOwnerId(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).soqlFilterByOwnerId;
  public static void NativeSalesforceSubsystem_setListViewsEnabled(HandleRef self, bool value) => H.Self<NativeSalesforceSubsystem>(self).listViewsEnabled = value;
  public static bool NativeSalesforceSubsystem_getListViewsEnabled(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).listViewsEnabled;
  public static void NativeSalesforceSubsystem_setQuickActionsEnabled(HandleRef self, bool value) => H.Self<NativeSalesforceSubsystem>(self).quickActionsEnabled = value;
  public static bool NativeSalesforceSubsystem_getQuickActionsEnabled(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).quickActionsEnabled;
  public static void NativeSalesforceSubsystem_setFieldServiceEnabled(HandleRef self, bool value) => H.Self<NativeSalesforceSubsystem>(self).fieldServiceEnabled = value;
  public static bool NativeSalesforceSubsystem_getFieldServiceEnabled(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).fieldServiceEnabled;
  public static void NativeSalesforceSubsystem_setInactiveLayoutsEnabled(HandleRef self, bool value) => H.Self<NativeSalesforceSubsystem>(self).inactiveLayoutsEnabled = value;
  public static bool NativeSalesforceSubsystem_getInactiveLayoutsEnabled(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).inactiveLayoutsEnabled;
  public static void NativeSalesforceSubsystem_setOwnerIdList(HandleRef self, HandleRef list) { }
  public static void NativeSalesforceSubsystem_getOwnerIdList(HandleRef self, HandleRef list) { }
  public static void NativeSalesforceSubsystem_updateSoqlFilterLimitMap(HandleRef self, string objectType, int value) { }
  public static int NativeSalesforceSubsystem_getSoqlFilterLimit__SWIG_0(HandleRef self) => 0;
  public static int NativeSalesforceSubsystem_getSoqlFilterLimit__SWIG_1(HandleRef self, string objectType) => 0;
  public static void NativeSalesforceSubsystem_setSoqlFilterFirstSyncBeginDate(HandleRef self, string value) { }
  public static string NativeSalesforceSubsystem_getSoqlFilterFirstSyncBeginDate(HandleRef self) => "";
  public static void NativeSalesforceSubsystem_setMaxWaves(HandleRef self, int value) => H.Self<NativeSalesforceSubsystem>(self).maxWaves = value;
  public static int NativeSalesforceSubsystem_getMaxWaves(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).maxWaves;
  public static void NativeSalesforceSubsystem_setShouldIgnoreUserIdFilterObjectMap__SWIG_0(HandleRef self, string valueStr) { }
  public static void NativeSalesforceSubsystem_setShouldIgnoreUserIdFilterObjectMap__SWIG_1(HandleRef self, HandleRef value) { }
  public static IntPtr NativeSalesforceSubsystem_getShouldIgnoreUserIdFilterObjectMap(HandleRef self) => IntPtr.Zero;
  public static void NativeSalesforceSubsystem_clearSObjectSyncFieldsMap(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).syncFieldsMap.Clear();
  public static void NativeSalesforceSubsystem_clearSObjectSyncFilterMap(HandleRef self) => H.Self<NativeSalesforceSubsystem>(self).sobjectSyncFilterMap.Clear();
  public static void NativeSalesforceSubsystem_setSObjectSyncFilterMap(HandleRef self, string sobjectType, string syncFilter) => H.Self<NativeSalesforceSubsystem>(self).sobjectSyncFilterMap[sobjectType] = syncFilter ?? "";
  public static string NativeSalesforceSubsystem_getSObjectSyncFilter(HandleRef self, string sobjectType) => Containers.Find(H.Self<NativeSalesforceSubsystem>(self).sobjectSyncFilterMap, sobjectType) ?? "";
  public static void NativeSalesforceSubsystem_clearSObjectSyncFilterRemoveParenthesesMap(HandleRef self) { }
  public static void NativeSalesforceSubsystem_setSObjectSyncFilterRemoveParenthesesMap__SWIG_0(HandleRef self, string sobjectType, bool removeParentheses) { }
  public static void NativeSalesforceSubsystem_setSObjectSyncFilterRemoveParenthesesMap__SWIG_1(HandleRef self, string sobjectType) { }
  public static bool NativeSalesforceSubsystem_getSObjectSyncFilterRemoveParentheses(HandleRef self, string sobjectType) => false;
  public static void NativeSalesforceSubsystem_setBase64DownloadObjectMap__SWIG_0(HandleRef self, HandleRef value) { }
  public static void NativeSalesforceSubsystem_setBase64DownloadObjectMap__SWIG_1(HandleRef self, string valueStr) { }
  public static IntPtr NativeSalesforceSubsystem_getBase64DownloadObjectMap(HandleRef self) => IntPtr.Zero;
  public static string NativeSalesforceSubsystem_getBase64TempDownloadDir(HandleRef self) => "";
  public static bool NativeSalesforceSubsystem_getServerDeletesLocalCascade(HandleRef self) => false;
  public static void NativeSalesforceSubsystem_setServerDeletesLocalCascade(HandleRef self, bool serverDeletesLocalCascade) { }
  public static bool NativeSalesforceSubsystem_getSharedActivitiesSettingEnabled(HandleRef self) => false;
  public static void NativeSalesforceSubsystem_setSharedActivitiesSettingEnabled(HandleRef self, bool sharedActivitiesSettingEnabled) { }
  public static void NativeSalesforceSubsystem_setRunReachabilityThisSync(HandleRef self, bool runReachabilityThisSync) { }
  public static void NativeSalesforceSubsystem_setReachabilityOnNextSyncSettingDate(HandleRef self, string reachabilityOnNextSyncSettingDate) { }
  public static void NativeSalesforceSubsystem_setMetadataSyncEnabled(HandleRef self, bool metadataSyncEnabled) { }
  public static void NativeSalesforceSubsystem_setSyncExistingFilesEnabled(HandleRef self, bool syncExistingFilesEnabled) { }
  public static void NativeSalesforceSubsystem_setCDDirectSyncEnabled(HandleRef self, bool cdDirectSyncEnabled) { }
  public static void NativeSalesforceSubsystem_calcFilterByOwnerId(HandleRef self, string sobjectType, bool filterByOwnerIdIn, ref bool filterByOwnerIdOut, HandleRef ownerIdList) { }
  public static void NativeSalesforceSubsystem_slideToCrashPressed(HandleRef self) { }
  public static bool NativeSalesforceSubsystem_getAccountIdFieldForSObjectType(HandleRef self, string sobjectType, out string accountIdFieldName) { accountIdFieldName = ""; return false; }
  public static int NativeSalesforceSubsystem_updateAttachmentBody__SWIG_0(HandleRef self, HandleRef ec, string attachmentId, string attachmentBody, bool isBase64Data, bool isCalledFromSync) => H.Self<NativeSalesforceSubsystem>(self).UpdateAttachmentBody(H.Get<ErrorContainer>(ec), attachmentId, attachmentBody);
  public static int NativeSalesforceSubsystem_updateAttachmentBody__SWIG_1(HandleRef self, HandleRef ec, string attachmentId, string attachmentBody, bool isBase64Data) => H.Self<NativeSalesforceSubsystem>(self).UpdateAttachmentBody(H.Get<ErrorContainer>(ec), attachmentId, attachmentBody);
  public static int NativeSalesforceSubsystem_updateAttachmentBody__SWIG_2(HandleRef self, HandleRef ec, string attachmentId, string attachmentBody) => H.Self<NativeSalesforceSubsystem>(self).UpdateAttachmentBody(H.Get<ErrorContainer>(ec), attachmentId, attachmentBody);
  public static void NativeSalesforceSubsystem_translateIdsFromSObjectDataIfNecessary__SWIG_0(HandleRef self, HandleRef value, HandleRef schema, bool onlyIdFields, bool clearInvalidFields) { }
  public static void NativeSalesforceSubsystem_translateIdsFromSObjectDataIfNecessary__SWIG_1(HandleRef self, HandleRef value, HandleRef schema, bool onlyIdFields) { }
  public static void NativeSalesforceSubsystem_translateIdsFromSObjectDataIfNecessary__SWIG_2(HandleRef self, HandleRef value, HandleRef schema) { }
  public static void NativeSalesforceSubsystem_setObjectRichTextFieldMap(HandleRef self, HandleRef objectFieldMap) => H.Self<NativeSalesforceSubsystem>(self).objectRichTextFieldMap = H.Copy(H.Self<Map<List<string>>>(objectFieldMap));
  public static IntPtr NativeSalesforceSubsystem_getObjectRichTextFieldMap(HandleRef self) => H.Own(H.Copy(H.Self<NativeSalesforceSubsystem>(self).objectRichTextFieldMap));
  public static void NativeSalesforceSubsystem_setLastModifiedDateFieldOverrideMap__SWIG_0(HandleRef self, string fieldOverrideString) { }
  public static void NativeSalesforceSubsystem_setLastModifiedDateFieldOverrideMap__SWIG_1(HandleRef self, HandleRef fieldOverrideMap) { }
  public static int NativeSalesforceSubsystem_createlistConvertDependsOnId(HandleRef self, HandleRef ec, string Id, ref bool dependsOn) => 0;
  public static bool NativeSalesforceSubsystem_getUserPermissionViewAllData(HandleRef self) => false;
  public static bool NativeSalesforceSubsystem_getUserPermissionModifyAllData(HandleRef self) => false;
  public static bool NativeSalesforceSubsystem_getUserPermissionManageUnlistedGroups(HandleRef self) => false;
  public static int NativeSalesforceSubsystem_processEventOnSave(HandleRef self, HandleRef ec, string eventId, HandleRef eventData, HandleRef whoIdList, bool isEventCreate) => 0;
  public static int NativeSalesforceSubsystem_findFirstDependentRecord(HandleRef self, HandleRef ec, string Id, ref bool found, out string tableName, out string tableId, out string name) { tableName = ""; tableId = ""; name = ""; return 0; }
  public static int NativeSalesforceSubsystem_getCompactLayoutFieldList(HandleRef self, HandleRef ec, string objectType, string recordTypeId, HandleRef fieldNameList) => H.Self<NativeSalesforceSubsystem>(self).CompactLayoutFields(objectType, H.Self<List<string>>(fieldNameList));
  public static int NativeSalesforceSubsystem_syncCheckInterrupted(HandleRef self) => 0;
  public static int NativeSalesforceSubsystem_createLinkedContentDocument(HandleRef self, HandleRef ec, HandleRef cm) => H.Self<NativeSalesforceSubsystem>(self).CreateLinkedContentDocument(H.Get<ErrorContainer>(ec), H.Self<SObjectContentModel>(cm));
  public static int NativeSalesforceSubsystem_deleteLinkedContentDocument(HandleRef self, HandleRef ec, HandleRef documentIdList) => H.Self<NativeSalesforceSubsystem>(self).DeleteContentDocuments(H.Get<ErrorContainer>(ec), H.Self<List<string>>(documentIdList));
  public static int NativeSalesforceSubsystem_getContentDocumentInfo(HandleRef self, HandleRef ec, string contentDocumentId, out string filePath, out string thumbPath, out string base64, out string title) => H.Self<NativeSalesforceSubsystem>(self).ContentDocumentInfo(H.Get<ErrorContainer>(ec), contentDocumentId, out filePath, out thumbPath, out base64, out title);
  public static int NativeSalesforceSubsystem_getContentDocumentPath(HandleRef self, HandleRef ec, string contentDocumentId, out string filePath) => H.Self<NativeSalesforceSubsystem>(self).ContentDocumentInfo(H.Get<ErrorContainer>(ec), contentDocumentId, out filePath, out _, out _, out _);
  public static int NativeSalesforceSubsystem_addSyncedImagesFromMap(HandleRef self, HandleRef imagesToAdd) => 0;
  public static int NativeSalesforceSubsystem_refreshContentFile__SWIG_0(HandleRef self, HandleRef ec, string contentDocumentId, bool downloadBase64) => 0;
  public static int NativeSalesforceSubsystem_refreshContentFile__SWIG_1(HandleRef self, HandleRef ec, string contentDocumentId) => 0;
  public static string NativeSalesforceSubsystem_relationshipSyncObjectsString(HandleRef self, string rss, string standardSyncObjects) => standardSyncObjects ?? "";

  // SFDCFormulaResult
  public static void delete_SFDCFormulaResult(HandleRef self) => H.Delete(self);
  public static void SFDCFormulaResult_d_set(HandleRef self, double value) => H.Self<SFDCFormulaResult>(self).d = value;
  public static double SFDCFormulaResult_d_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).d;
  public static void SFDCFormulaResult_i_set(HandleRef self, long value) => H.Self<SFDCFormulaResult>(self).i = value;
  public static long SFDCFormulaResult_i_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).i;
  public static void SFDCFormulaResult_str_set(HandleRef self, string value) => H.Self<SFDCFormulaResult>(self).str = value;
  public static string SFDCFormulaResult_str_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).str;
  public static void SFDCFormulaResult_type_set(HandleRef self, int value) => H.Self<SFDCFormulaResult>(self).type = value;
  public static int SFDCFormulaResult_type_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).type;
  public static void SFDCFormulaResult_errflags_set(HandleRef self, uint value) => H.Self<SFDCFormulaResult>(self).errflags = value;
  public static uint SFDCFormulaResult_errflags_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).errflags;
  public static void SFDCFormulaResult_b_set(HandleRef self, bool value) => H.Self<SFDCFormulaResult>(self).b = value;
  public static bool SFDCFormulaResult_b_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).b;
  public static void SFDCFormulaResult_is_percent_set(HandleRef self, bool value) => H.Self<SFDCFormulaResult>(self).is_percent = value;
  public static bool SFDCFormulaResult_is_percent_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).is_percent;
  public static void SFDCFormulaResult_is_id_set(HandleRef self, bool value) => H.Self<SFDCFormulaResult>(self).is_id = value;
  public static bool SFDCFormulaResult_is_id_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).is_id;
  public static void SFDCFormulaResult_is_null_set(HandleRef self, bool value) => H.Self<SFDCFormulaResult>(self).is_null = value;
  public static bool SFDCFormulaResult_is_null_get(HandleRef self) => H.Self<SFDCFormulaResult>(self).is_null;
  public static IntPtr new_SFDCFormulaResult() => H.Own(new SFDCFormulaResult());

  // SalesforceSubsystemCallbacks
  public static void delete_SalesforceSubsystemCallbacks(HandleRef self) => H.Delete(self);
  public static IntPtr new_SalesforceSubsystemCallbacks() => H.Own(new SalesforceSubsystemCallbacks());
  public static void SalesforceSubsystemCallbacks_crashLogFunc_set(HandleRef self, HandleRef value) => H.Self<SalesforceSubsystemCallbacks>(self).crashLogFunc = H.Get<object>(value);
  public static IntPtr SalesforceSubsystemCallbacks_crashLogFunc_get(HandleRef self) => H.Ref(H.Self<SalesforceSubsystemCallbacks>(self).crashLogFunc);
  public static void SalesforceSubsystemCallbacks_syncBannerEnableFunc_set(HandleRef self, HandleRef value) => H.Self<SalesforceSubsystemCallbacks>(self).syncBannerEnableFunc = H.Get<object>(value);
  public static IntPtr SalesforceSubsystemCallbacks_syncBannerEnableFunc_get(HandleRef self) => H.Ref(H.Self<SalesforceSubsystemCallbacks>(self).syncBannerEnableFunc);
  public static void SalesforceSubsystemCallbacks_setGetEnabledDatastoresFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).GetEnabledDatastoresFunc = func;
  public static void SalesforceSubsystemCallbacks_setNotifyDatastoresResultFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).NotifyDatastoresResultFunc = func;
  public static void SalesforceSubsystemCallbacks_setNotifySyncResultFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).NotifySyncResultFunc = func;
  public static void SalesforceSubsystemCallbacks_setUseIdlePreventionFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).UseIdlePreventionFunc = func;
  public static void SalesforceSubsystemCallbacks_setFreeIdlePreventionFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).FreeIdlePreventionFunc = func;
  public static void SalesforceSubsystemCallbacks_setUseNetworkFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).UseNetworkFunc = func;
  public static void SalesforceSubsystemCallbacks_setFreeNetworkFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).FreeNetworkFunc = func;
  public static void SalesforceSubsystemCallbacks_setSyncLogFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).SyncLogFunc = func;
  public static void SalesforceSubsystemCallbacks_setSyncPercentDoneFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).SyncPercentDoneFunc = func;
  public static void SalesforceSubsystemCallbacks_setNotifySchemaChangeFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).NotifySchemaChangeFunc = func;
  public static void SalesforceSubsystemCallbacks_setSchemaChangeLogFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).SchemaChangeLogFunc = func;
  public static void SalesforceSubsystemCallbacks_setNotifyDbMigrationFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).NotifyDbMigrationFunc = func;
  public static void SalesforceSubsystemCallbacks_setDbMigrationLogFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).DbMigrationLogFunc = func;
  public static void SalesforceSubsystemCallbacks_setInvalidatePageLayout(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).InvalidatePageLayout = func;
  public static void SalesforceSubsystemCallbacks_setInvalidateAllPageLayouts(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).InvalidateAllPageLayouts = func;
  public static void SalesforceSubsystemCallbacks_setNotifySObjectsInitializedFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).NotifySObjectsInitializedFunc = func;
  public static void SalesforceSubsystemCallbacks_setGetFormattedFieldValueFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).GetFormattedFieldValueFunc = func;
  public static void SalesforceSubsystemCallbacks_setGetFormattedDateValueFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).GetFormattedDateValueFunc = func;
  public static void SalesforceSubsystemCallbacks_setGetFormattedNumberValueFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).GetFormattedNumberValueFunc = func;
  public static void SalesforceSubsystemCallbacks_setCrashLogFunc(HandleRef self, HandleRef func) { }
  public static void SalesforceSubsystemCallbacks_setSyncBannerEnableFunc(HandleRef self, HandleRef func) { }
  public static void SalesforceSubsystemCallbacks_setResolveUserVariablesFunc(HandleRef self, Delegate func) => H.Self<SalesforceSubsystemCallbacks>(self).ResolveUserVariablesFunc = func;

  // TranslatedId
  public static void delete_TranslatedId(HandleRef self) => H.Delete(self);
  public static void TranslatedId_garnoviaId_set(HandleRef self, string value) => H.Self<TranslatedId>(self).garnoviaId = value;
  public static string TranslatedId_garnoviaId_get(HandleRef self) => H.Self<TranslatedId>(self).garnoviaId;
  public static void TranslatedId_salesforceId_set(HandleRef self, string value) => H.Self<TranslatedId>(self).salesforceId = value;
  public static string TranslatedId_salesforceId_get(HandleRef self) => H.Self<TranslatedId>(self).salesforceId;
  public static IntPtr new_TranslatedId() => H.Own(new TranslatedId());
}

}
