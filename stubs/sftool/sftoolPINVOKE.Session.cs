// Stand-in: the native sftool engine, entry points: the server session (NativeSalesforceSession) and its user info, responses and SOAP arguments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of NativeSalesforceSession, Response, SalesforceProfileInfo, SalesforceUserInfo, SoapArgs. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // NativeSalesforceSession
  public static void delete_NativeSalesforceSession(HandleRef self) => H.Delete(self);
  /// <summary>
  /// In this stub the username, password and client secret are ignored and an empty refresh token
  /// is passed to Create. The SWIG-generated entry point it imitates is an import from the native
  /// library and passes every argument through to it.
  /// </summary>
  public static IntPtr NativeSalesforceSession_create_instance__SWIG_0(string username, string password, string clientId, string clientSecret, int serverType) => H.Ref(NativeSalesforceSession.Create("", clientId, serverType));
  /// <summary>
  /// In this stub all three credentials are ignored and Create gets empty strings. The
  /// SWIG-generated entry point hands the username, password and security token to the native
  /// library.
  /// </summary>
  public static IntPtr NativeSalesforceSession_create_instance__SWIG_1(string username, string password, string securityToken, int serverType) => H.Ref(NativeSalesforceSession.Create("", "", serverType));
  /// <summary>
  /// In this stub the oauth argument is dropped before Create is called, unlike the SWIG-generated
  /// entry point, which passes it to the native library with the other arguments.
  /// </summary>
  public static IntPtr NativeSalesforceSession_create_instance__SWIG_2(string refreshToken, string clientId, int oauth, int serverType) => H.Ref(NativeSalesforceSession.Create(refreshToken, clientId, serverType));
  public static IntPtr NativeSalesforceSession_get_instance() => H.Ref(NativeSalesforceSession.Instance);
  public static void NativeSalesforceSession_shutdownNow(HandleRef self) => H.Self<NativeSalesforceSession>(self).ShutdownNow();
  public static int NativeSalesforceSession_loginIfSessionOld(HandleRef self, HandleRef ec) => H.Self<NativeSalesforceSession>(self).LoginIfSessionOld(H.Get<ErrorContainer>(ec));
  public static int NativeSalesforceSession_login(HandleRef self, HandleRef ec) => H.Self<NativeSalesforceSession>(self).Login(H.Get<ErrorContainer>(ec));
  public static int NativeSalesforceSession_offlineLogin(HandleRef self, HandleRef ec, HandleRef userInfo) => H.Self<NativeSalesforceSession>(self).OfflineLogin(H.Get<ErrorContainer>(ec), H.Get<SalesforceUserInfo>(userInfo));
  public static int NativeSalesforceSession_doRestLicenseCheck(HandleRef self, HandleRef ec, HandleRef response) => H.Self<NativeSalesforceSession>(self).LicenseCheck(H.Get<ErrorContainer>(ec), H.Self<Response>(response));
  /// <summary>
  /// In this stub the out url is always empty and the returned handle is always IntPtr.Zero, with
  /// no call into the native library. The SWIG-generated entry point fills both from the native
  /// engine.
  /// </summary>
  public static IntPtr NativeSalesforceSession_buildGenericGETOperation(HandleRef self, out string url) { url = ""; return IntPtr.Zero; }
  public static string NativeSalesforceSession_getDataAPIUrl(HandleRef self) => "";
  public static string NativeSalesforceSession_getToolingAPIUrl(HandleRef self) => "";
  public static int NativeSalesforceSession_doSoqlQuery(HandleRef self, HandleRef ec, string query, HandleRef response) => H.Self<NativeSalesforceSession>(self).DoSoqlQuery(H.Get<ErrorContainer>(ec), query, H.Self<Response>(response));
  public static string NativeSalesforceSession_buildSoqlQueryUrl__SWIG_0(HandleRef self, string query, bool isToolingAPI) => "";
  public static string NativeSalesforceSession_buildSoqlQueryUrl__SWIG_1(HandleRef self, string query) => "";
  public static IntPtr NativeSalesforceSession_buildSoqlQueryOperation__SWIG_0(HandleRef self, string query, bool isToolingAPI) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildSoqlQueryOperation__SWIG_1(HandleRef self, string query) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeSoqlQueryOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSoslQuery(HandleRef self, HandleRef ec, string query, HandleRef response) => H.Self<NativeSalesforceSession>(self).DoSoqlQuery(H.Get<ErrorContainer>(ec), query, H.Self<Response>(response), true);
  public static string NativeSalesforceSession_buildSoslQueryUrl__SWIG_0(HandleRef self, string query, bool isToolingAPI) => "";
  public static string NativeSalesforceSession_buildSoslQueryUrl__SWIG_1(HandleRef self, string query) => "";
  /// <summary>
  /// From here on, most entry points in this stub ignore their arguments, make no call into the
  /// native library, and return a fixed 0, empty string or IntPtr.Zero. Unlike the SWIG-generated
  /// imports, they never change a response, an out value or a list passed to them.
  /// </summary>
  public static int NativeSalesforceSession_doDataQuery(HandleRef self, HandleRef ec, string query, HandleRef response) => 0;
  public static int NativeSalesforceSession_doDataPatchQuery(HandleRef self, HandleRef ec, string query, string requestBody, bool autoAssignHeader, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSoqlNextRecords(HandleRef self, HandleRef ec, string nextRecordsUrl, HandleRef response) => 0;
  public static string NativeSalesforceSession_buildSoqlNextRecordsUrl(HandleRef self, string query) => "";
  public static IntPtr NativeSalesforceSession_buildSoqlNextRecordsOperation(HandleRef self, string query) => IntPtr.Zero;
  public static string NativeSalesforceSession_buildSObjectCreateUrl(HandleRef self, string sobjectType) => "";
  public static int NativeSalesforceSession_doSObjectCreate(HandleRef self, HandleRef ec, string sobjectType, string requestBody, bool autoAssignHeader, HandleRef response) => 0;
  public static int NativeSalesforceSession_completeSObjectCreateOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSObjectRead__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, string sobjectId, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSObjectRead__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, string sobjectId, HandleRef response, string fields) => 0;
  public static string NativeSalesforceSession_buildSObjectReadUrl(HandleRef self, string sobjectType, string sobjectId) => "";
  public static IntPtr NativeSalesforceSession_buildSObjectReadOperation(HandleRef self, string sobjectType, string sobjectId, string fields) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeSObjectReadOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSObjectUpdate(HandleRef self, HandleRef ec, string sobjectType, string sobjectId, string requestBody, bool autoAssignHeader, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSObjectDelete(HandleRef self, HandleRef ec, string sobjectType, string sobjectId, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSObjectDescribe(HandleRef self, HandleRef ec, string sobjectType, HandleRef response) => 0;
  public static string NativeSalesforceSession_buildSObjectDescribeUrl(HandleRef self, string sobjectType) => "";
  public static IntPtr NativeSalesforceSession_buildSObjectDescribeOperation(HandleRef self, string sobjectType) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeSObjectDescribeOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSObjectDescribeLayout__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, HandleRef response, string recordTypeId) => 0;
  public static int NativeSalesforceSession_doSObjectDescribeLayout__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, HandleRef response) => 0;
  public static string NativeSalesforceSession_buildSObjectDescribeLayoutUrl(HandleRef self, string sobjectType, string recordTypeId) => "";
  public static IntPtr NativeSalesforceSession_buildSObjectDescribeLayoutOperation__SWIG_0(HandleRef self, string sobjectType, string recordTypeId) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildSObjectDescribeLayoutOperation__SWIG_1(HandleRef self, string sobjectType) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeSObjectDescribeLayoutOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSObjectDescribeSearchLayout(HandleRef self, HandleRef ec, string sobjectType, HandleRef response) => 0;
  public static string NativeSalesforceSession_buildSObjectDescribeSearchLayoutUrl(HandleRef self, string sobjectType) => "";
  public static IntPtr NativeSalesforceSession_buildSObjectDescribeSearchLayoutOperation(HandleRef self, string sobjectType) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeSObjectDescribeSearchLayoutOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doSObjectDescribeCompactLayout__SWIG_0(HandleRef self, HandleRef ec, string sobjectType, HandleRef response, string recordTypeId) => 0;
  public static int NativeSalesforceSession_doSObjectDescribeCompactLayout__SWIG_1(HandleRef self, HandleRef ec, string sobjectType, HandleRef response) => 0;
  public static string NativeSalesforceSession_buildSObjectDescribeCompactLayoutUrl(HandleRef self, string sobjectType, string recordTypeId) => "";
  public static IntPtr NativeSalesforceSession_buildSObjectDescribeCompactLayoutOperation__SWIG_0(HandleRef self, string sobjectType, string recordTypeId) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildSObjectDescribeCompactLayoutOperation__SWIG_1(HandleRef self, string sobjectType) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeSObjectDescribeCompactLayoutOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doGetDescribeQuickAction(HandleRef self, HandleRef ec, string actionName, HandleRef response) => 0;
  public static string NativeSalesforceSession_buildGetDescribeQuickActionUrl(HandleRef self, string sobjectType, string actionName) => "";
  public static IntPtr NativeSalesforceSession_buildGetDescribeQuickActionOperation(HandleRef self, string sobjectType, string actionName) => IntPtr.Zero;
  public static string NativeSalesforceSession_buildLWCObjectInfoDescribeUrl(HandleRef self, string sobjectType) => "";
  public static IntPtr NativeSalesforceSession_buildLWCObjectInfoDescribeOperation(HandleRef self, string sobjectType) => IntPtr.Zero;
  public static int NativeSalesforceSession_doGetServerTimestamp(HandleRef self, HandleRef ec, HandleRef response) => 0;
  public static int NativeSalesforceSession_doGetUserInfo(HandleRef self, HandleRef ec, HandleRef response) => 0;
  public static int NativeSalesforceSession_doGetUserProfileName(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSession_doGetUserRoleName(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSession_refreshUserInfo(HandleRef self, HandleRef ec) => 0;
  public static int NativeSalesforceSession_doGetFiscalYearStartMonth(HandleRef self, HandleRef ec, ref int month) => 0;
  public static int NativeSalesforceSession_doGetPermissionSetPermissions(HandleRef self, HandleRef ec, HandleRef permissionMap) => 0;
  public static int NativeSalesforceSession_doGetUserPermissions(HandleRef self, HandleRef ec, ref bool viewAllData, ref bool modifyAllData, ref bool manageUnlistedGroups) => 0;
  public static int NativeSalesforceSession_doSendUserInfo(HandleRef self, HandleRef ec, string buildVersion, string osVersion) => 0;
  public static int NativeSalesforceSession_doGetEdition(HandleRef self, HandleRef ec, out string edition) { edition = ""; return 0; }
  public static int NativeSalesforceSession_doGetUserPhotoUrls(HandleRef self, HandleRef ec, out string smallPhotoUrl, out string fullPhotoUrl) { smallPhotoUrl = ""; fullPhotoUrl = ""; return 0; }
  public static int NativeSalesforceSession_doGetConvertedStatusValues(HandleRef self, HandleRef ec, HandleRef values) => 0;
  public static int NativeSalesforceSession_doGetDescribeTabs(HandleRef self, HandleRef ec, HandleRef response) => 0;
  public static IntPtr NativeSalesforceSession_buildGetDescribeTabsOperation(HandleRef self, HandleRef ec) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeGetDescribeTabsOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static IntPtr NativeSalesforceSession_buildSyncSpecificTabMetadataOperation(HandleRef self, string specificTabName) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeSyncSpecificTabMetadataOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doGetDescribeLayout(HandleRef self, HandleRef ec, string sobjectType, HandleRef response) => 0;
  public static int NativeSalesforceSession_doGetDescribeSearchLayout(HandleRef self, HandleRef ec, string sobjectType, HandleRef response) => 0;
  public static IntPtr NativeSalesforceSession_buildGetDescribeSearchLayoutOperation(HandleRef self, string sobjectType) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildGetDescribeListViewOperation(HandleRef self, string sobjectType, string listViewId) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildGetListViewOperation(HandleRef self, string sobjectType, string listViewId) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeGetDescribeSearchLayoutOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_completeGetDescribeListViewOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static IntPtr NativeSalesforceSession_buildGetFieldServiceTemplateOperation__SWIG_0(HandleRef self, string templateId, bool showDefault) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildGetFieldServiceTemplateOperation__SWIG_1(HandleRef self, string templateId) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeSalesforceRestOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_completeSalesforceSoapOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static int NativeSalesforceSession_doCreate(HandleRef self, HandleRef ec, HandleRef soapArgs) => 0;
  public static IntPtr NativeSalesforceSession_buildSoapCreateOperation(HandleRef self, string soapInnerBody, bool autoAssignHeader, bool sendEmail) => IntPtr.Zero;
  public static int NativeSalesforceSession_doUpdate(HandleRef self, HandleRef ec, HandleRef sa) => 0;
  public static int NativeSalesforceSession_doConvertLead(HandleRef self, HandleRef ec, string accountId, string contactId, string convertedStatus, bool doNotCreateOpportunity, string leadId, string opportunityName, bool overwriteLeadSource, string ownerId, bool sendNotificationEmail, HandleRef response) => 0;
  public static IntPtr NativeSalesforceSession_buildGetDeletedOperation(HandleRef self, string sobjectType, string startDate, string endDate) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeGetDeletedOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static IntPtr NativeSalesforceSession_buildGetVersionDataOperation(HandleRef self, string versionDataUrlSuffix) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildGetDocumentVersionDataOperation(HandleRef self, string versionDataUrlSuffix) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildGetBodyOperation(HandleRef self, string base64UrlSuffix) => IntPtr.Zero;
  public static string NativeSalesforceSession_buildProcessApprovalUrl(HandleRef self) => "";
  public static string NativeSalesforceSession_buildContentVersionBase64Url(HandleRef self, string contentVersionId) => "";
  public static int NativeSalesforceSession_doProcessApproval__SWIG_0(HandleRef self, HandleRef ec, string actionType, string contextActorId, string contextId, string comments, HandleRef response) => 0;
  public static int NativeSalesforceSession_doProcessApproval__SWIG_1(HandleRef self, HandleRef ec, string actionType, string contextActorId, string contextId, string comments, HandleRef nextApproverIds, string processDefinitionNameOrId, bool skipEntryCriteria, HandleRef response) => 0;
  public static string NativeSalesforceSession_buildChatterUrl(HandleRef self) => "";
  public static string NativeSalesforceSession_buildChatterPrivateMessagesUrl(HandleRef self) => "";
  public static string NativeSalesforceSession_buildChatterConversationsUrl(HandleRef self) => "";
  public static int NativeSalesforceSession_doGetMentionCompletions(HandleRef self, HandleRef ec, string subjectId, string searchQuery, int pageNumber, HandleRef response) => 0;
  public static int NativeSalesforceSession_doGetChatterFeedItemsForRecord(HandleRef self, HandleRef ec, string Id, HandleRef response) => 0;
  /// <summary>
  /// In this stub the self handle is ignored and the call goes to
  /// NativeSalesforceSubsystem.Instance. It returns Codes.SF_FAILED when that instance is null or
  /// not Ready. The SWIG-generated entry point passes self and all the other arguments to the
  /// native library.
  /// </summary>
  public static int NativeSalesforceSession_doLikeChatterFeedItem(HandleRef self, HandleRef ec, string Id, HandleRef response) => NativeSalesforceSubsystem.Instance?.Ready == true ? NativeSalesforceSubsystem.Instance.LikeFeedItem(H.Get<ErrorContainer>(ec), Id, H.Self<Response>(response)) : Codes.SF_FAILED;
  public static int NativeSalesforceSession_doAddChatterFeedItemOLD(HandleRef self, HandleRef ec, string feed, HandleRef body, HandleRef response) => 0;
  public static int NativeSalesforceSession_doAddChatterFeedItem(HandleRef self, HandleRef ec, string parentId, string itemText, HandleRef mentionIdList, HandleRef attachmentIdList, HandleRef response) => 0;
  public static int NativeSalesforceSession_doAddChatterFeedItemComment(HandleRef self, HandleRef ec, string parentId, string feedItemId, string commentText, HandleRef mentionIdList, HandleRef response, string attachmentContentId) => 0;
  public static int NativeSalesforceSession_doGetChatterFeedItemValueForKey(HandleRef self, HandleRef ec, string Id, string key, out string value, HandleRef response) { value = ""; return 0; }
  public static int NativeSalesforceSession_doSendChatterPrivateMessage(HandleRef self, HandleRef ec, HandleRef recipientList, string inReplyTo, string message, HandleRef response) => 0;
  public static IntPtr NativeSalesforceSession_buildGetChatterPrivateMessagesOperation__SWIG_0(HandleRef self, string lastMessageId) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildGetChatterPrivateMessagesOperation__SWIG_1(HandleRef self) => IntPtr.Zero;
  public static int NativeSalesforceSession_completeGetChatterOperation(HandleRef self, HandleRef ec, HandleRef rop, HandleRef response) => 0;
  public static IntPtr NativeSalesforceSession_buildGetChatterConversationsOperation(HandleRef self, string lastMessageSentDate, string lastMessageId) => IntPtr.Zero;
  public static IntPtr NativeSalesforceSession_buildGetChatterConversationMessagesOperation(HandleRef self, string conversationId, string lastMessageSentDate, string lastMessageId) => IntPtr.Zero;
  /// <summary>
  /// In this stub print and bridge_ping have empty bodies, where the SWIG-generated entry points
  /// call into the native library.
  /// </summary>
  public static void NativeSalesforceSession_print(HandleRef self) { }
  public static void NativeSalesforceSession_bridge_ping(HandleRef self) { }
  public static int NativeSalesforceSession_parseSoapFailureResponse__SWIG_0(HandleRef ec, int sfResult, string responseBody) => 0;
  public static int NativeSalesforceSession_parseSoapFailureResponse__SWIG_1(HandleRef ec, int sfResult, string responseBody, out string failedField) { failedField = ""; return 0; }
  public static int NativeSalesforceSession_parseRestFailureResponse(HandleRef ec, int sfResult, string responseBody) => 0;
  public static int NativeSalesforceSession_parseFailureResponseCommon(string error, int sfResult) => 0;
  public static int NativeSalesforceSession_parseSoapCreateResponse(HandleRef ec, int sfResult, string responseBody, HandleRef objectIdList) => 0;
  public static int NativeSalesforceSession_parseRestCreateResponse(HandleRef ec, int sfResult, string responseBody, HandleRef objectIdList) => 0;
  public static int NativeSalesforceSession_parseSoapConvertResponse(HandleRef ec, int sfResult, string responseBody, bool doNotCreateOpportunity, out string opportunityId) { opportunityId = ""; return 0; }
  public static int NativeSalesforceSession_parseSoapGetDeletedResponse(HandleRef ec, int sfResult, string responseBody, HandleRef idList) => 0;
  public static int NativeSalesforceSession_parseSoqlGetConvertedStatusValuesResponse(HandleRef ec, int sfResult, string responseBody, HandleRef values) => 0;
  /// <summary>
  /// In this stub the proxy is discarded and getHTTPProxy always returns an empty string, whereas
  /// the SWIG-generated pair hands the value to the native library and reads it back from there.
  /// </summary>
  public static void NativeSalesforceSession_setHTTPProxy(string proxy) { }
  public static string NativeSalesforceSession_getHTTPProxy() => "";
  public static string NativeSalesforceSession_getUserAgentString() => NativeSalesforceSession.UserAgent;
  public static void NativeSalesforceSession_setUserAgentString(string appUserAgentString) => NativeSalesforceSession.UserAgent = appUserAgentString ?? "";
  public static string NativeSalesforceSession_getUsername(HandleRef self) => H.Self<NativeSalesforceSession>(self).Username;
  /// <summary>
  /// In this stub the loggedIn flag is returned, which setSessionInvalid clears. The SWIG-generated
  /// entry point asks the native library instead.
  /// </summary>
  public static bool NativeSalesforceSession_isUsernameFromSalesforce(HandleRef self) => H.Self<NativeSalesforceSession>(self).loggedIn;
  /// <summary>
  /// In this stub the password, security token and client secret getters always return an empty
  /// string, because the creation entry points above never store them.
  /// </summary>
  public static string NativeSalesforceSession_getPassword(HandleRef self) => "";
  public static string NativeSalesforceSession_getSecurityToken(HandleRef self) => "";
  public static string NativeSalesforceSession_getRefreshToken(HandleRef self) => H.Self<NativeSalesforceSession>(self).refreshToken;
  public static string NativeSalesforceSession_getClientId(HandleRef self) => H.Self<NativeSalesforceSession>(self).clientId;
  public static string NativeSalesforceSession_getClientSecret(HandleRef self) => "";
  public static string NativeSalesforceSession_getSessionId(HandleRef self) => H.Self<NativeSalesforceSession>(self).accessToken;
  public static string NativeSalesforceSession_getServerName(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.serverName;
  public static string NativeSalesforceSession_getServerUrl(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.serverUrl;
  public static long NativeSalesforceSession_getSessionIdAcquiredAtMillis(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.sessionIdAcquiredAtMillis;
  public static void NativeSalesforceSession_setSessionIdAcquiredAtMillis(HandleRef self, long sessionAcquiredMillis) => H.Self<NativeSalesforceSession>(self).user.sessionIdAcquiredAtMillis = sessionAcquiredMillis;
  public static void NativeSalesforceSession_setSessionValidSeconds(HandleRef self, long seconds) => H.Self<NativeSalesforceSession>(self).user.sessionValidSeconds = seconds;
  public static long NativeSalesforceSession_getSessionSecondsValid(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.sessionValidSeconds;
  public static string NativeSalesforceSession_getUserFullName(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.userFullName;
  public static bool NativeSalesforceSession_getUserFieldData(HandleRef self, string fieldName, HandleRef fieldData, HandleRef fieldSchema) => false;
  public static string NativeSalesforceSession_getUserLocale(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.userLocale;
  public static string NativeSalesforceSession_getUserLanguage(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.userLanguage;
  public static string NativeSalesforceSession_getUserType(HandleRef self) => "";
  public static int NativeSalesforceSession_getUserFiscalYearStart(HandleRef self) => 0;
  public static string NativeSalesforceSession_getUserId(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.userId;
  public static string NativeSalesforceSession_getUserProfileId(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.profileId;
  public static string NativeSalesforceSession_getUserRoleId(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.roleId;
  public static string NativeSalesforceSession_getUserProfileName(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.profileName;
  public static string NativeSalesforceSession_getUserRoleName(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.roleName;
  public static string NativeSalesforceSession_getUserOrganizationId(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.organizationId;
  public static bool NativeSalesforceSession_getIsMultiCurrencyOrg(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.isMultiCurrencyOrg;
  public static string NativeSalesforceSession_getSingleCurrencyOrgIsoCode(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.singleCurrencyOrgIsoCode;
  public static string NativeSalesforceSession_getSingleCurrencyOrgSymbol(HandleRef self) => H.Self<NativeSalesforceSession>(self).user.singleCurrencyOrgSymbol;
  public static bool NativeSalesforceSession_getSafeMode(HandleRef self) => H.Self<NativeSalesforceSession>(self).safeMode;
  public static string NativeSalesforceSession_getDbkey(HandleRef self) => H.Self<NativeSalesforceSession>(self).dbkey;
  public static string NativeSalesforceSession_getDbkeyPrevious(HandleRef self) => H.Self<NativeSalesforceSession>(self).dbkeyPrevious;
  public static void NativeSalesforceSession_setDbkey(HandleRef self, string key) => H.Self<NativeSalesforceSession>(self).dbkey = key ?? "";
  public static void NativeSalesforceSession_setDbkeyPrevious(HandleRef self, string key) => H.Self<NativeSalesforceSession>(self).dbkeyPrevious = key ?? "";
  public static void NativeSalesforceSession_setSafeMode(HandleRef self, bool value) => H.Self<NativeSalesforceSession>(self).safeMode = value;
  public static void NativeSalesforceSession_setSessionTokens(HandleRef self, string accessToken, string refreshToken) { NativeSalesforceSession s = H.Self<NativeSalesforceSession>(self); s.accessToken = accessToken ?? ""; s.refreshToken = refreshToken ?? ""; }
  public static void NativeSalesforceSession_setSessionInvalid(HandleRef self) => H.Self<NativeSalesforceSession>(self).loggedIn = false;
  public static void NativeSalesforceSession_setCustomLoginServerURL(HandleRef self, string customLoginURL) => H.Self<NativeSalesforceSession>(self).customLoginUrl = customLoginURL ?? "";
  public static string NativeSalesforceSession_getCustomLoginServerURL(HandleRef self) => H.Self<NativeSalesforceSession>(self).customLoginUrl;
  public static string NativeSalesforceSession_buildRichTextImageUrl(HandleRef self, string imageId, string sobjectType, string objId, string fieldName) => "";
  public static string NativeSalesforceSession_buildImageUrl(HandleRef self, string imageUrl) => "";
  public static IntPtr NativeSalesforceSession_buildImageDownloadOperation(HandleRef self, string imageUrl) => IntPtr.Zero;
  public static bool NativeSalesforceSession_isSalesforceUrl(string url) => false;
  public static void NativeSalesforceSession_setCookie(HandleRef self, string domain, string cookie) => H.Self<NativeSalesforceSession>(self).cookies[domain ?? ""] = cookie ?? "";
  public static string NativeSalesforceSession_rawCookies(HandleRef self, string domain) => Containers.Find(H.Self<NativeSalesforceSession>(self).cookies, domain) ?? "";
  public static void NativeSalesforceSession_setProfileJson(HandleRef self, string jsonString) => H.Self<NativeSalesforceSession>(self).profileJson = jsonString ?? "";
  /// <summary>
  /// In this stub all three setSession overloads have empty bodies, so the session id, server name,
  /// server URL, validity and refresh token passed here are lost. The SWIG-generated entry points
  /// pass them to the native library.
  /// </summary>
  public static void NativeSalesforceSession_setSession__SWIG_0(HandleRef self, string sessionId, string serverName, string serverUrl, long sessionSecondsValid, string refreshToken) { }
  public static void NativeSalesforceSession_setSession__SWIG_1(HandleRef self, string sessionId, string serverName, string serverUrl, long sessionSecondsValid) { }
  public static void NativeSalesforceSession_setSession__SWIG_2(HandleRef self, string sessionId, string serverName, string serverUrl) { }

  // Response
  public static void delete_Response(HandleRef self) => H.Delete(self);
  public static IntPtr new_Response() => H.Own(new Response());
  public static void Response_clear(HandleRef self) => H.Self<Response>(self).Clear();
  public static void Response_sfResult_set(HandleRef self, int value) => H.Self<Response>(self).sfResult = value;
  public static int Response_sfResult_get(HandleRef self) => H.Self<Response>(self).sfResult;
  public static void Response_httpCode_set(HandleRef self, int value) => H.Self<Response>(self).httpCode = value;
  public static int Response_httpCode_get(HandleRef self) => H.Self<Response>(self).httpCode;
  public static void Response_body_set(HandleRef self, string value) => H.Self<Response>(self).body = value;
  public static string Response_body_get(HandleRef self) => H.Self<Response>(self).body;

  // SalesforceProfileInfo
  public static void delete_SalesforceProfileInfo(HandleRef self) => H.Delete(self);
  public static void SalesforceProfileInfo_profileId_set(HandleRef self, string value) => H.Self<SalesforceProfileInfo>(self).profileId = value;
  public static string SalesforceProfileInfo_profileId_get(HandleRef self) => H.Self<SalesforceProfileInfo>(self).profileId;
  public static void SalesforceProfileInfo_profileName_set(HandleRef self, string value) => H.Self<SalesforceProfileInfo>(self).profileName = value;
  public static string SalesforceProfileInfo_profileName_get(HandleRef self) => H.Self<SalesforceProfileInfo>(self).profileName;
  public static void SalesforceProfileInfo_userType_set(HandleRef self, string value) => H.Self<SalesforceProfileInfo>(self).userType = value;
  public static string SalesforceProfileInfo_userType_get(HandleRef self) => H.Self<SalesforceProfileInfo>(self).userType;
  public static IntPtr new_SalesforceProfileInfo() => H.Own(new SalesforceProfileInfo());

  // SalesforceUserInfo
  public static void delete_SalesforceUserInfo(HandleRef self) => H.Delete(self);
  public static void SalesforceUserInfo_userId_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).userId = value;
  public static string SalesforceUserInfo_userId_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).userId;
  public static void SalesforceUserInfo_username_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).username = value;
  public static string SalesforceUserInfo_username_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).username;
  public static void SalesforceUserInfo_userFullName_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).userFullName = value;
  public static string SalesforceUserInfo_userFullName_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).userFullName;
  public static void SalesforceUserInfo_userLocale_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).userLocale = value;
  public static string SalesforceUserInfo_userLocale_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).userLocale;
  public static void SalesforceUserInfo_userLanguage_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).userLanguage = value;
  public static string SalesforceUserInfo_userLanguage_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).userLanguage;
  public static void SalesforceUserInfo_serverName_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).serverName = value;
  public static string SalesforceUserInfo_serverName_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).serverName;
  public static void SalesforceUserInfo_serverUrl_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).serverUrl = value;
  public static string SalesforceUserInfo_serverUrl_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).serverUrl;
  public static void SalesforceUserInfo_roleId_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).roleId = value;
  public static string SalesforceUserInfo_roleId_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).roleId;
  public static void SalesforceUserInfo_roleName_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).roleName = value;
  public static string SalesforceUserInfo_roleName_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).roleName;
  public static void SalesforceUserInfo_profileId_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).profileId = value;
  public static string SalesforceUserInfo_profileId_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).profileId;
  public static void SalesforceUserInfo_profileName_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).profileName = value;
  public static string SalesforceUserInfo_profileName_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).profileName;
  public static void SalesforceUserInfo_organizationId_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).organizationId = value;
  public static string SalesforceUserInfo_organizationId_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).organizationId;
  public static void SalesforceUserInfo_isMultiCurrencyOrg_set(HandleRef self, bool value) => H.Self<SalesforceUserInfo>(self).isMultiCurrencyOrg = value;
  public static bool SalesforceUserInfo_isMultiCurrencyOrg_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).isMultiCurrencyOrg;
  public static void SalesforceUserInfo_singleCurrencyOrgIsoCode_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).singleCurrencyOrgIsoCode = value;
  public static string SalesforceUserInfo_singleCurrencyOrgIsoCode_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).singleCurrencyOrgIsoCode;
  public static void SalesforceUserInfo_singleCurrencyOrgSymbol_set(HandleRef self, string value) => H.Self<SalesforceUserInfo>(self).singleCurrencyOrgSymbol = value;
  public static string SalesforceUserInfo_singleCurrencyOrgSymbol_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).singleCurrencyOrgSymbol;
  public static void SalesforceUserInfo_sessionIdAcquiredAtMillis_set(HandleRef self, long value) => H.Self<SalesforceUserInfo>(self).sessionIdAcquiredAtMillis = value;
  public static long SalesforceUserInfo_sessionIdAcquiredAtMillis_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).sessionIdAcquiredAtMillis;
  public static void SalesforceUserInfo_sessionValidSeconds_set(HandleRef self, long value) => H.Self<SalesforceUserInfo>(self).sessionValidSeconds = value;
  public static long SalesforceUserInfo_sessionValidSeconds_get(HandleRef self) => H.Self<SalesforceUserInfo>(self).sessionValidSeconds;
  public static IntPtr new_SalesforceUserInfo() => H.Own(new SalesforceUserInfo());

  // SoapArgs
  public static void delete_SoapArgs(HandleRef self) => H.Delete(self);
}

}
