/*
 * Exposes a native library to C# as one class of static members and many constants. Each method
 * and property forwards its arguments to the matching entry in sftoolPINVOKE. Enum arguments
 * travel as their int values and wrapper objects as native handles. Afterwards it checks
 * sftoolPINVOKE.SWIGPendingException, and an exception the native side left pending is thrown here
 * in place of any result. The constants name sObject and field types, keys and key prefixes, table
 * columns, priorities and bit values. No instance state is kept, so state shared between calls
 * lives on the native side and in the pending-exception slot.
 */
namespace Garnovia {
using System;

/// <summary>
/// Every member is static and the class declares no mutable fields and no constructor, so an
/// instance holds nothing. In each wrapper the native entry runs first and Pending is read only
/// afterwards. A value fetched from a call that also left an exception pending therefore never
/// reaches the caller, and the exception surfaces at the call that caused it.
/// </summary>
public class sftool {
  public const int LOG_H = 1;
  /// <summary>
  /// A C# const is copied into every assembly that reads it at compile time. Changing this or any
  /// other const in this class takes effect in another assembly only after that assembly is
  /// rebuilt. 16384 is 2 to the 14th.
  /// </summary>
  public const int MAX_LOG_BUFFER_SIZE = 16384;
  /// <summary>
  /// Log levels for setLogLevel and the level argument of LogDelegate, on the syslog scale that
  /// xpulsar.log also uses.
  /// </summary>
  public const int LOG_LEVEL_ERROR = 3;
  public const int LOG_LEVEL_WARN = 4;
  /// <summary>
  /// No constant sits between WARN at 4 and INFO at 6, so a level of 5 lies between the two named
  /// levels.
  /// </summary>
  public const int LOG_LEVEL_INFO = 6;
  public const int LOG_LEVEL_DEBUG = 7;

  /// <summary>
  /// The dump directory is forwarded as plain text, with no existence test or path normalisation in
  /// the wrapper, so the native side sees exactly the string given.
  /// </summary>
  public static void initDroidBreakpad(string dumpDir) {
    sftoolPINVOKE.initDroidBreakpad(dumpDir);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The seconds value is a plain int with no range test here, so zero or a negative number reaches
  /// the native call as is.
  /// </summary>
  public static void initDroidANRWatchdog(int secs) {
    sftoolPINVOKE.initDroidANRWatchdog(secs);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes and returns nothing, so a failure is visible only as the pending exception thrown right
  /// after the call.
  /// </summary>
  public static void pingANRWatchdogThread() {
    sftoolPINVOKE.pingANRWatchdogThread();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The IntPtr is handed through unchanged. Nothing here tests it against IntPtr.Zero or tracks
  /// its lifetime, so the caller must supply a pointer that is valid for the native side.
  /// </summary>
  public static void initSftool(IntPtr jenv) {
    sftoolPINVOKE.initSftool(jenv);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void log4cplusInit() {
    sftoolPINVOKE.log4cplusInit();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Variant of log4cplusInit that also passes a line of text to the native initializer. Neither
  /// wrapper calls the other, so which one runs is the caller's choice.
  /// </summary>
  public static void log4cplusInit2(string reasonText) {
    sftoolPINVOKE.log4cplusInit2(reasonText);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// No managed flag records whether logging was initialised, so the effect of calling shutdown or
  /// reset before or after init is decided entirely on the native side.
  /// </summary>
  public static void log4cplusShutDown() {
    sftoolPINVOKE.log4cplusShutDown();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void resetLogger() {
    sftoolPINVOKE.resetLogger();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Nothing is cached in this class, so each call asks the native side again and may return a
  /// different name after resetLogger or re-initialisation.
  /// </summary>
  public static string getLogFileName() {
    string ret = sftoolPINVOKE.getLogFileName();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same pattern as getLogFileName: the native side is asked afresh on every call.
  /// </summary>
  public static string getSettingsFileName() {
    string ret = sftoolPINVOKE.getSettingsFileName();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Any int is forwarded as is, so pair it with the LOG_LEVEL_ constants:
  /// setLogLevel(LOG_LEVEL_WARN) sends 4. getLogLevel then reads the native value back, since no
  /// managed copy is kept.
  /// </summary>
  public static void setLogLevel(int value) {
    sftoolPINVOKE.setLogLevel(value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static int getLogLevel() {
    int ret = sftoolPINVOKE.getLogLevel();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only one text argument crosses to native code, so any values must already be formatted into
  /// the string in C# before the call. The same holds for the other log wrappers and myprintf
  /// below.
  /// </summary>
  public static void logDebug(string format) {
    sftoolPINVOKE.logDebug(format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void logInfo(string format) {
    sftoolPINVOKE.logInfo(format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void logWarn(string format) {
    sftoolPINVOKE.logWarn(format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void logError(string format) {
    sftoolPINVOKE.logError(format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void logCrash(string format) {
    sftoolPINVOKE.logCrash(format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void logPerror(string format) {
    sftoolPINVOKE.logPerror(format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void myprintf(string format) {
    sftoolPINVOKE.myprintf(format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public const int RESPONSE_HPP = 1;

  /// <summary>
  /// Only the enum's integer value crosses the boundary, so SfResult_t numbering must stay
  /// identical to the native enumeration. Renumbering or reordering members in C# silently changes
  /// which native result is tested.
  /// </summary>
  public static bool determineIfMustDeleteOAuthInfo(SfResult_t sfResult) {
    bool ret = sftoolPINVOKE.determineIfMustDeleteOAuthInfo((int)sfResult);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native decision as a bool. The wrapper performs no retry itself, so acting on the
  /// answer is left to the caller.
  /// </summary>
  public static bool shouldRetrySalesforceRequestOnce(SfResult_t sfResult) {
    bool ret = sftoolPINVOKE.shouldRetrySalesforceRequestOnce((int)sfResult);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes SyncResult_t, a different enum from the SfResult_t used by the two methods above, so the
  /// two kinds cannot be passed interchangeably without a cast.
  /// </summary>
  public static bool isResultTooManyCustomFields(SyncResult_t syncResult) {
    bool ret = sftoolPINVOKE.isResultTooManyCustomFields((int)syncResult);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public const int SOBJECT_HPP = 1;
  /// <summary>
  /// Most values up to SOBJECT_WEBLINK are Salesforce sObject API names, which are matched as exact
  /// text. The constant names drop case and punctuation, so pass the constant rather than retyping
  /// the name.
  /// </summary>
  public const string SOBJECT_ACCOUNT = "Account";
  public const string SOBJECT_ACCOUNTCONTACTROLE = "AccountContactRole";
  public const string SOBJECT_ACCOUNTPARTNER = "AccountPartner";
  public const string SOBJECT_ACCOUNTTEAMMEMBER = "AccountTeamMember";
  public const string SOBJECT_ATTACHMENT = "Attachment";
  public const string SOBJECT_CASE = "Case";
  public const string SOBJECT_CASECOMMENT = "CaseComment";
  /// <summary>
  /// These three values end in a __lu suffix that the constant names leave out. For example,
  /// SOBJECT_CHATTERMESSAGE holds ChatterMessage__lu, not ChatterMessage.
  /// </summary>
  public const string SOBJECT_CHATTERCONVERSATION = "ChatterConversation__lu";
  public const string SOBJECT_CHATTERCONVERSATIONMEMBER = "ChatterConversationMember__lu";
  public const string SOBJECT_CHATTERMESSAGE = "ChatterMessage__lu";
  public const string SOBJECT_COLLABORATIONGROUP = "CollaborationGroup";
  public const string SOBJECT_COLLABORATIONGROUPMEMBER = "CollaborationGroupMember";
  public const string SOBJECT_CONTACT = "Contact";
  public const string SOBJECT_CONTENTDOCUMENT = "ContentDocument";
  public const string SOBJECT_CONTENTDOCUMENTLINK = "ContentDocumentLink";
  public const string SOBJECT_CONTENTVERSION = "ContentVersion";
  public const string SOBJECT_CONTENTWORKSPACE = "ContentWorkspace";
  public const string SOBJECT_CURRENCYTYPE = "CurrencyType";
  public const string SOBJECT_EVENT = "Event";
  public const string SOBJECT_EVENTRELATION = "EventRelation";
  public const string SOBJECT_FEEDATTACHMENT = "FeedAttachment";
  public const string SOBJECT_FEEDITEM = "FeedItem";
  public const string SOBJECT_FEEDCOMMENT = "FeedComment";
  public const string SOBJECT_FEEDLIKE = "FeedLike";
  public const string SOBJECT_FEEDTRACKEDCHANGE = "FeedTrackedChange";
  public const string SOBJECT_FIELDSERVICEMOBILESETTINGS = "FieldServiceMobileSettings";
  public const string SOBJECT_LEAD = "Lead";
  public const string SOBJECT_MOBILESETTINGSASSIGNMENT = "MobileSettingsAssignment";
  public const string SOBJECT_NOTE = "Note";
  public const string SOBJECT_OPPORTUNITY = "Opportunity";
  public const string SOBJECT_OPPORTUNITYCONTACTROLE = "OpportunityContactRole";
  public const string SOBJECT_OPPORTUNITYCOMPETITOR = "OpportunityCompetitor";
  public const string SOBJECT_OPPORTUNITYFIELDHISTORY = "OpportunityFieldHistory";
  public const string SOBJECT_OPPORTUNITYHISTORY = "OpportunityHistory";
  public const string SOBJECT_OPPORTUNITYLINEITEM = "OpportunityLineItem";
  public const string SOBJECT_OPPORTUNITYPARTNER = "OpportunityPartner";
  public const string SOBJECT_OPPORTUNITYSTAGE = "OpportunityStage";
  public const string SOBJECT_ORDER = "Order";
  public const string SOBJECT_ORDERITEM = "OrderItem";
  public const string SOBJECT_PARTNER = "Partner";
  public const string SOBJECT_PARTNERROLE = "PartnerRole";
  /// <summary>
  /// Pricebook2 and Product2 keep a trailing 2 in the value itself; it is part of the Salesforce
  /// API name and must not be dropped.
  /// </summary>
  public const string SOBJECT_PRICEBOOK2 = "Pricebook2";
  public const string SOBJECT_PRICEBOOKENTRY = "PricebookEntry";
  public const string SOBJECT_PRODUCT2 = "Product2";
  public const string SOBJECT_QUOTE = "Quote";
  public const string SOBJECT_QUOTELINEITEM = "QuoteLineItem";
  public const string SOBJECT_RECORDTYPE = "RecordType";
  public const string SOBJECT_REPORT = "Report";
  public const string SOBJECT_SERVICEREPORT = "ServiceReport";
  public const string SOBJECT_STATICRESOURCE = "StaticResource";
  public const string SOBJECT_TASK = "Task";
  public const string SOBJECT_TASKSTATUS = "TaskStatus";
  public const string SOBJECT_USER = "User";
  public const string SOBJECT_WEBLINK = "WebLink";
  public const string SOBJECT_GLOBAL = "Global";
  /// <summary>
  /// Spelled as the AccountTeamMember value plus _Before_Sync, but written as a separate literal,
  /// so renaming SOBJECT_ACCOUNTTEAMMEMBER does not change this one.
  /// </summary>
  public const string SOBJECT_ACCOUNTTEAMMEMBER_BEFORE_SYNC = "AccountTeamMember_Before_Sync";
  public const string SOBJECT_GARNOVIA_CHATTERMENTION = "GarnoviaChatterMention";
  public const string SOBJECT_LISTVIEW = "ListView";
  public const string SOBJECT_FLOWMETADATA_SCREEN = "FLOW_METADATA_SCREEN";
  /// <summary>
  /// In most GARNOVIA_ values the constant name is written in camel case with no separators, e.g.
  /// GARNOVIA_EMAILSENT holds GarnoviaEmailSent. GARNOVIA_SYNC_GEN breaks the pattern by holding
  /// GarnoviaSyncGeneration.
  /// </summary>
  public const string GARNOVIA_CREATED = "GarnoviaCreated";
  public const string GARNOVIA_UPDATED = "GarnoviaUpdated";
  public const string GARNOVIA_CONVERTED = "GarnoviaConverted";
  public const string GARNOVIA_AUTOASSIGNED = "GarnoviaAutoAssigned";
  public const string GARNOVIA_EMAILSENT = "GarnoviaEmailSent";
  public const string GARNOVIA_DOWNLOADNEEDED = "GarnoviaDownloadNeeded";
  public const string GARNOVIA_VIEWED = "GarnoviaViewed";
  public const string GARNOVIA_SYNC_GEN = "GarnoviaSyncGeneration";
  public const string GARNOVIA_RELSYNC_DEPTH_HISTORY = "GarnoviaRelSyncDepthHistory";
  /// <summary>
  /// DeleteType is a key whose two values follow, both all lower case. Under ordinal comparison,
  /// Unreachable would not equal DELETETYPE_UNREACHABLE.
  /// </summary>
  public const string TODELETE_DELETETYPE = "DeleteType";
  public const string DELETETYPE_UNREACHABLE = "unreachable";
  public const string DELETETYPE_SERVERDELETED = "serverdeleted";
  /// <summary>
  /// The two keys differ only by a trailing 2, so a prefix match on IsRecurrence also matches
  /// IsRecurrence2. Use full-string equality to tell them apart.
  /// </summary>
  public const string EVENT_ISRECURRENCE = "IsRecurrence";
  public const string EVENT_ISRECURRENCE2 = "IsRecurrence2";
  public const int EVENT_EVENTWHOIDS_FIELD_SIZE = 1600;
  /// <summary>
  /// The 18-character form is the 15-character one below with AAA appended. Under the Salesforce ID
  /// scheme, each suffix character records which of five characters in one block are upper-case
  /// letters. This ID has no letters, so every block encodes to zero, which maps to A.
  /// </summary>
  public const string MASTER_RECORD_TYPE_18CHAR_ID = "012000000000000AAA";
  public const string MASTER_RECORD_TYPE_15CHAR_ID = "012000000000000";
  public const string MASTER_RECORD_TYPE_NAME = "Master";
  /// <summary>
  /// These lower-case values match the field type names Salesforce reports in describe results, so
  /// a type read from a describe can be compared with them directly.
  /// </summary>
  public const string FIELD_TYPE_ADDRESS = "address";
  public const string FIELD_TYPE_BASE64 = "base64";
  public const string FIELD_TYPE_BOOLEAN = "boolean";
  public const string FIELD_TYPE_CURRENCY = "currency";
  public const string FIELD_TYPE_DATE = "date";
  public const string FIELD_TYPE_DATETIME = "datetime";
  public const string FIELD_TYPE_DOUBLE = "double";
  public const string FIELD_TYPE_EMAIL = "email";
  public const string FIELD_TYPE_ID = "id";
  public const string FIELD_TYPE_INT = "int";
  public const string FIELD_TYPE_JUNCTIONIDLIST = "junctionidlist";
  public const string FIELD_TYPE_LOCATION = "location";
  public const string FIELD_TYPE_MULTIPICKLIST = "multipicklist";
  public const string FIELD_TYPE_PERCENT = "percent";
  public const string FIELD_TYPE_PHONE = "phone";
  public const string FIELD_TYPE_PICKLIST = "picklist";
  public const string FIELD_TYPE_REFERENCE = "reference";
  public const string FIELD_TYPE_STRING = "string";
  public const string FIELD_TYPE_TEXTAREA = "textarea";
  public const string FIELD_TYPE_TIME = "time";
  public const string FIELD_TYPE_URL = "url";
  /// <summary>
  /// Unlike the types above, these two values are upper case with underscores, so neither can equal
  /// any of the lower-case describe types in this list.
  /// </summary>
  public const string FIELD_TYPE_CONTENT = "PULSAR_CONTENT_SELECTOR";
  public const string FIELD_TYPE_SIGNATURE = "PULSAR_SIGNATURE_BLOCK";
  public const string SOQL_OWNERID_IGNORE = "\x00";
  /// <summary>
  /// SOQL accepts only zero or more for OFFSET and LIMIT. A value of -1 therefore marks absence
  /// without colliding with a real offset or limit such as 0.
  /// </summary>
  public const int SOQL_OFFSET_NONE = -1;
  public const int SOQL_LIMIT_NONE = -1;

  /// <summary>
  /// Returns nothing, so the only output path is the StringList passed by its native handle. The
  /// caller must create the list first and read it after the call.
  /// </summary>
  public static void pushStandardSObjectTypeNames(StringList w) {
    sftoolPINVOKE.pushStandardSObjectTypeNames(StringList.getCPtr(w));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The four sobjectHas predicates and sobjectIsMetadataType each take an object type name such as
  /// SOBJECT_ACCOUNT and return the native answer. Nothing is cached, so each call crosses to
  /// native code again.
  /// </summary>
  public static bool sobjectHasPageLayout(string objectType) {
    bool ret = sftoolPINVOKE.sobjectHasPageLayout(objectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool sobjectHasCompactLayout(string objectType) {
    bool ret = sftoolPINVOKE.sobjectHasCompactLayout(objectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool sobjectHasSearchLayout(string objectType) {
    bool ret = sftoolPINVOKE.sobjectHasSearchLayout(objectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool sobjectHasListViews(string objectType) {
    bool ret = sftoolPINVOKE.sobjectHasListViews(objectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool sobjectIsMetadataType(string objectType) {
    bool ret = sftoolPINVOKE.sobjectIsMetadataType(objectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// getCreateIndexSql and createIndexSql below share one signature and call separate native entry
  /// points. Neither wrapper runs the returned text, and the table and field names are forwarded as
  /// given.
  /// </summary>
  public static string getCreateIndexSql(string tableName, string fieldName) {
    string ret = sftoolPINVOKE.getCreateIndexSql(tableName, fieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a field type string such as FIELD_TYPE_CURRENCY. The answer comes entirely from native
  /// code, and the wrapper does not check that the string is one of the FIELD_TYPE_ values.
  /// </summary>
  public static bool isNumericFieldType(string fieldType) {
    bool ret = sftoolPINVOKE.isNumericFieldType(fieldType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string createIndexSql(string tableName, string fieldName) {
    string ret = sftoolPINVOKE.createIndexSql(tableName, fieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both records are passed in order by the handles from SObjectData.getCPtr.
  /// sobjectDataIsEarlier(b, a) asks the reverse question of sobjectDataIsEarlier(a, b), so
  /// argument order matters.
  /// </summary>
  public static bool sobjectDataIsEarlier(SObjectData firstData, SObjectData secondData) {
    bool ret = sftoolPINVOKE.sobjectDataIsEarlier(SObjectData.getCPtr(firstData), SObjectData.getCPtr(secondData));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public const int ERROR_CONTAINER_HPP = 1;
  /// <summary>
  /// FORMULA and VALIDATION use the low values 1 and 2, while the other three use the separate bits
  /// 128, 256 and 512. A modifier can be OR'ed onto either low value without overlap: FORMULA |
  /// NULL_AS_ZERO | AVOID_SUBFORMULA is 1 + 128 + 512 = 641, and 641 &amp; 128 is nonzero. Values 4
  /// through 64 are unassigned.
  /// </summary>
  public const int PARSE_TYPE_FORMULA = 1;
  public const int PARSE_TYPE_VALIDATION = 2;
  public const int PARSE_TYPE_NULL_AS_ZERO = 128;
  public const int PARSE_TYPE_AUGMENTED_ID = 256;
  public const int PARSE_TYPE_AVOID_SUBFORMULA = 512;
  /// <summary>
  /// Every ERR_ value except ERR_NONE is a distinct power of two, so several can be held in one int
  /// and tested separately. ERR_DIV_BY_ZERO | ERR_DOUBLE_INF is 32 + 128 = 160, and 160 &amp;
  /// ERR_DOUBLE_INF is 128. ERR_NONE at 0 has no bit set, so test it with equality, not with a
  /// mask.
  /// </summary>
  public const int ERR_NONE = 0;
  public const int ERR_PARSE = 1;
  public const int ERR_DIV_BY_ZERO = 32;
  public const int ERR_DOUBLE_NAN = 64;
  public const int ERR_DOUBLE_INF = 128;
  public const int ERR_DOUBLE_SUBNORMAL = 256;
  public const int ERR_INTEGER_RANGE = 512;
  public const int ERR_DOUBLE_RANGE = 1024;
  public const int ERR_INVALID_NUM_ARGS = 2048;
  public const int ERR_INVALID_ARG_TYPE = 4096;
  public const int ERR_SOBJECT_NOT_FOUND = 8192;
  public const int ERR_FIELD_NOT_FOUND = 16384;
  public const int ERR_GLOBALVAR_UNSUPPORTED = 32768;
  public const int ERR_GLOBALVAR_UNKNOWN = 65536;
  public const int ERR_GLOBALVAR_FIELD_UNKNOWN = 131072;
  /// <summary>
  /// The values double without gaps from 32 up to 2097152, which is 2 to the 21st and fits easily
  /// in an int. Between ERR_PARSE at 1 and ERR_DIV_BY_ZERO at 32, the values 2, 4, 8 and 16 are
  /// unassigned.
  /// </summary>
  public const int ERR_ARG_RANGE = 262144;
  public const int ERR_DB_FAIL = 524288;
  public const int ERR_UNSUPPORTED = 1048576;
  public const int ERR_UNIMPLEMENTED = 2097152;
  public const int SALESFORCEIDUTIL_HPP = 1;
  /// <summary>
  /// Salesforce record IDs contain only letters and digits. A value starting with this prefix
  /// includes an underscore, so it can never be a real Salesforce ID.
  /// </summary>
  public const string TMP_ID_PREFIX = "GARNOVIA_";

  /// <summary>
  /// The result comes back through the out parameter, and only the format text crosses, with no
  /// arguments. If the pending check throws, C# treats the caller's variable as unassigned, so the
  /// text cannot be read in a catch handler.
  /// </summary>
  public static void formatString(out string s, string format) {
    sftoolPINVOKE.formatString(out s, format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static bool isGarnoviaId(string id) {
    bool ret = sftoolPINVOKE.isGarnoviaId(id);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both conversions forward the id string with no length check in the wrapper, so a string of any
  /// other length reaches the native converter unchanged. The MASTER_RECORD_TYPE pair above gives a
  /// ready 15- and 18-character test case.
  /// </summary>
  public static string convert15CharTo18CharId(string sfId) {
    string ret = sftoolPINVOKE.convert15CharTo18CharId(sfId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string convert18CharTo15CharId(string sfId) {
    string ret = sftoolPINVOKE.convert18CharTo15CharId(sfId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static int compareSfdcIds(string sfId1, string sfId2) {
    int ret = sftoolPINVOKE.compareSfdcIds(sfId1, sfId2);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public const int SALESFORCE_SESSION_HPP = 1;
  /// <summary>
  /// Kept as text rather than a number, matching the vNN.N segment of Salesforce REST paths without
  /// any numeric formatting, which would depend on culture.
  /// </summary>
  public const string SALESFORCE_API_VERSION_STRING = "51.0";
  public const string CL_CONVERTED_STATUS_DEFAULT = "\x00";
  /// <summary>
  /// All the bool conversion defaults here are false, which is also C#'s default for an unset bool.
  /// A field left unset therefore behaves the same as one set to these values.
  /// </summary>
  public const bool CL_DO_NOT_CREATE_OPPORTUNITY_DEFAULT = false;
  public const bool CL_OVERWRITE_LEAD_SOURCE_DEFAULT = false;
  public const string CL_OPPORTUNITY_NAME_WHEN_NOT_CREATING_OPPORTUNITY = "\x00";
  public const string CL_OWNER_ID_DEFAULT = "\x00";
  public const bool CL_SEND_NOTIFICATION_EMAIL_DEFAULT = false;
  /// <summary>
  /// A relative path with no leading slash, so it has to be joined to a base URL; a base ending in
  /// a slash gives .../feeds/news/me.
  /// </summary>
  public const string SF_CHATTER_FEED_ME = "feeds/news/me";
  /// <summary>
  /// Read from native code on every access through the getter, with nothing cached. A loop that
  /// reads it repeatedly crosses the boundary each time, so copy it to a local first.
  /// </summary>
  public static int USE_OAUTH_LOGIN { get {
    int ret = sftoolPINVOKE.USE_OAUTH_LOGIN_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public const int CONFIGURATION_SUBSYSTEM_HPP = 1;
  /// <summary>
  /// The configuration schema version is stored as the text 5 under csLocalSchemaVersion. It is
  /// separate from dsLocalSchemaVersion at 4 and localSchemaVersion at 50 further down, so each
  /// version can move on its own.
  /// </summary>
  public const string CS_PROPERTY_LOCAL_SCHEMA_VERSION = "csLocalSchemaVersion";
  public const string CS_LOCAL_SCHEMA_VERSION_STRING = "5";
  public const int CS_SETTING_PRIORITY_DEFAULT = 0;
  public const string CS_PROPERTY_DESCRIBE_TABS = "describeTabs";
  public const string CS_PROPERTY_CONFSUB_SYNCED = "setting.confsub.synced";
  public const string CS_PROPERTY_LOCAL_NOTIFICATIONS = "pulsar.local.notifications";

  /// <summary>
  /// Builds a key on the native side from a label name and a language locale. Both strings are
  /// forwarded unchanged, so one label in two locales takes two separate calls.
  /// </summary>
  public static string CS_PROPERTY_CUSTOM_LABEL(string labelName, string lang_locale) {
    string ret = sftoolPINVOKE.CS_PROPERTY_CUSTOM_LABEL(labelName, lang_locale);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The values differ from the constant suffixes: CS_APP_ID holds DurableId and CS_APP_APINAME
  /// holds DeveloperName. SQL must use the value, not the constant's name.
  /// </summary>
  public const string CS_TABLE_APP = "App";
  public const string CS_APP_APINAME = "DeveloperName";
  public const string CS_APP_DESCRIPTION = "Description";
  public const string CS_APP_HEADERCOLOR = "HeaderColor";
  public const string CS_APP_LABEL = "Label";
  public const string CS_APP_ID = "DurableId";
  public const string CS_APP_APPTABS = "AppTabs";
  public const string CS_TABLE_TAB = "Tab";
  /// <summary>
  /// Unlike the App table, the Tab table's API name column is Name, not DeveloperName.
  /// </summary>
  public const string CS_TAB_APINAME = "Name";
  public const string CS_TAB_LABEL = "Label";
  public const string CS_TAB_SOBJECTNAME = "SobjectName";
  public const string CS_TAB_URL = "Url";
  public const string CS_TAB_ICONURL = "IconUrl";
  public const string CS_TAB_COLOR = "Color";
  /// <summary>
  /// A negative sentinel, distinct from any nonnegative index; DS_IDX_CHOSEN_NONE below uses the
  /// same -1.
  /// </summary>
  public const int CS_IDX_CHOSEN_NONE = -1;
  public const string CS_TABLE_SETTING = "Setting";
  /// <summary>
  /// Setting columns mix case: idx and source are lower case while the rest start with a capital.
  /// The Document table below uses the same idx and source spellings.
  /// </summary>
  public const string CS_SETTING_IDX = "idx";
  public const string CS_SETTING_SOURCE = "source";
  /// <summary>
  /// This table's id column is Id, while the Document table's matching constant DS_DOCUMENT_CRM_ID
  /// holds crmId, so the two tables do not share this column name.
  /// </summary>
  public const string CS_SETTING_CRM_ID = "Id";
  public const string CS_SETTING_NAME = "Name";
  public const string CS_SETTING_KEY = "Key";
  public const string CS_SETTING_VALUE = "Value";
  public const string CS_SETTING_PRIORITY = "Priority";
  public const string CS_SETTING_LAST_MODIFIED_DATE = "LastModifiedDate";
  public const string CS_SETTING_ATTACHMENT_ID = "AttachmentId";
  public const string CS_SETTING_ATTACHMENT_NAME = "AttachmentName";
  public const string CS_SETTING_ATTACHMENT_BODY_LENGTH = "AttachmentBodyLength";
  public const string CS_SETTING_ATTACHMENT_LAST_MODIFIED_DATE = "AttachmentLastModifiedDate";
  public const string CS_SETTING_LOCAL_ATTACHMENT_CLIENT_FILE_NAME = "LocalAttachmentClientFileName";
  public const string CS_LICENSED = "pulsar.user.isLicensed";
  public const string CS_LICENSED_ID = "PULSARLICENSE";

  public const int DOCUMENT_SUBSYSTEM_HPP = 1;
  public const string DS_PROPERTY_LOCAL_SCHEMA_VERSION = "dsLocalSchemaVersion";
  public const string DS_LOCAL_SCHEMA_VERSION_STRING = "4";
  public const string DS_PROPERTY_SYNC_STATE = "dsSyncState";
  public const string DS_BADGE_UNKNOWN = "\x00";
  public const int DS_UPDATE_PRIORITY_DEFAULT = 0;
  /// <summary>
  /// Numerically, the three button priorities tie at 100000, above the default 0, which is above
  /// the failed value -1000. Whichever direction a sort uses, buttons and failed updates land at
  /// opposite ends with defaults between them.
  /// </summary>
  public const int DS_UPDATE_PRIORITY_SUBSCRIBE_BUTTON = 100000;
  public const int DS_UPDATE_PRIORITY_INSTALL_BUTTON = 100000;
  public const int DS_UPDATE_PRIORITY_UPDATE_BUTTON = 100000;
  public const int DS_UPDATE_PRIORITY_FAILED = -1000;
  public const int DS_UPDATE_ENQUEUED_TIMESTAMP_MILLIS_DEFAULT = 0;
  public const int DS_IDX_CHOSEN_NONE = -1;
  /// <summary>
  /// The Document table keeps server and local versions of the same fields side by side. Each
  /// server column has a local twin except serverLatestVersionUrl, which has no local counterpart.
  /// </summary>
  public const string DS_TABLE_DOCUMENT = "Document";
  public const string DS_DOCUMENT_IDX = "idx";
  public const string DS_DOCUMENT_SOURCE = "source";
  public const string DS_DOCUMENT_STATE = "state";
  public const string DS_DOCUMENT_CONTENT_FILE_TYPE = "fileType";
  public const string DS_DOCUMENT_CRM_ID = "crmId";
  public const string DS_DOCUMENT_SERVER_WORKSPACE_NAME = "serverWorkspaceName";
  public const string DS_DOCUMENT_SERVER_WORKSPACE_DESCRIPTION = "serverWorkspaceDescription";
  public const string DS_DOCUMENT_SERVER_WORKSPACE_LAST_ACTIVITY_DATE = "serverWorkspaceLastActivityDate";
  public const string DS_DOCUMENT_SERVER_TITLE = "serverTitle";
  public const string DS_DOCUMENT_SERVER_DESCRIPTION = "serverDescription";
  public const string DS_DOCUMENT_SERVER_LATEST_VERSION = "serverLatestVersion";
  public const string DS_DOCUMENT_SERVER_CREATED_DATE = "serverCreatedDate";
  public const string DS_DOCUMENT_SERVER_LAST_VIEWED_DATE = "serverLastViewedDate";
  public const string DS_DOCUMENT_SERVER_LATEST_CONTENT_VERSION_DATE = "serverLatestContentVersionDate";
  public const string DS_DOCUMENT_SERVER_LATEST_METADATA_VERSION_DATE = "serverLatestMetadataVersionDate";
  public const string DS_DOCUMENT_SERVER_LATEST_VERSION_SIZE = "serverLatestVersionSize";
  public const string DS_DOCUMENT_SERVER_LATEST_VERSION_URL = "serverLatestVersionUrl";
  public const string DS_DOCUMENT_SERVER_KEYWORDS = "serverKeywords";
  public const string DS_DOCUMENT_SERVER_CLIENT_FILE_NAME = "serverClientFileName";
  public const string DS_DOCUMENT_SERVER_CONTENT_URL = "serverContentUrl";
  public const string DS_DOCUMENT_LOCAL_WORKSPACE_NAME = "localWorkspaceName";
  public const string DS_DOCUMENT_LOCAL_WORKSPACE_DESCRIPTION = "localWorkspaceDescription";
  public const string DS_DOCUMENT_LOCAL_WORKSPACE_LAST_ACTIVITY_DATE = "localWorkspaceLastActivityDate";
  public const string DS_DOCUMENT_LOCAL_TITLE = "localTitle";
  public const string DS_DOCUMENT_LOCAL_DESCRIPTION = "localDescription";
  public const string DS_DOCUMENT_LOCAL_LATEST_VERSION = "localLatestVersion";
  public const string DS_DOCUMENT_LOCAL_CREATED_DATE = "localCreatedDate";
  public const string DS_DOCUMENT_LOCAL_LAST_VIEWED_DATE = "localLastViewedDate";
  public const string DS_DOCUMENT_LOCAL_LATEST_CONTENT_VERSION_DATE = "localLatestContentVersionDate";
  public const string DS_DOCUMENT_LOCAL_LATEST_METADATA_VERSION_DATE = "localLatestMetadataVersionDate";
  public const string DS_DOCUMENT_LOCAL_LATEST_VERSION_SIZE = "localLatestVersionSize";
  public const string DS_DOCUMENT_LOCAL_KEYWORDS = "localKeywords";
  public const string DS_DOCUMENT_LOCAL_CLIENT_FILE_NAME = "localClientFileName";
  public const string DS_DOCUMENT_LOCAL_CONTENT_URL = "localContentUrl";
  public const string DS_DOCUMENT_LAST_VIEWED_TIMESTAMP_MILLIS = "lastViewedTimestampMillis";
  public const string DS_DOCUMENT_UPDATE_PRIORITY = "updatePriority";
  public const string DS_DOCUMENT_UPDATE_ENQUEUED_TIMESTAMP_MILLIS = "updateEnqueuedTimestampMillis";
  public const string DS_DOCUMENT_NEEDS_DELETING_TIMESTAMP_MILLIS = "needsDeletingTimestampMillis";
  public const string IMAGE_SUBDIR_CACHE = "ImageCache";
  public const string IMAGE_SUBDIR_RICHTEXT = "RichTextField";
  public const string IMAGE_SUBDIR_EXTERNAL = "External";
  public const string IMAGE_TYPE_EXTERNAL_RESOURCE = "ImageResource";
  public const string IMAGE_TYPE_SFDC_RICHTEXT = "SFDCRichText";
  /// <summary>
  /// A three-character string, the length of the key prefix that begins every Salesforce ID, so it
  /// can be tested against an ID with StartsWith.
  /// </summary>
  public const string IMAGE_RICHTEXT_ID_PREFIX = "0EM";

  public const int SALESFORCE_SUBSYSTEM_HPP = 1;
  public const string PROPERTY_LOCAL_SCHEMA_VERSION = "localSchemaVersion";
  public const string LOCAL_SCHEMA_VERSION_STRING = "50";
  public const string NEVER_SYNCED = "NEVER_SYNCED";
  public const string DELETE_OLDER_ONLY = "DELETE_OLDER_ONLY";
  /// <summary>
  /// Both values begin with GarnoviaLocal, so a StartsWith test on GarnoviaLocal matches both, and
  /// only a full comparison separates them.
  /// </summary>
  public const string GARNOVIA_LISTVIEW = "GarnoviaLocalListView";
  public const string GARNOVIA_RECENT_LISTVIEW = "GarnoviaLocalRecentListView";
  public const string PROPERTY_DB_STATE = "dbState";
  /// <summary>
  /// These three permission keys join userPermission and the name with no slash. They do not start
  /// with PROPERTY_USER_PERMISSION_PREFIX, so a prefix scan on that constant will not find them.
  /// </summary>
  public const string PROPERTY_USER_PERMISSION_VIEW_ALL_DATA = "userPermissionViewAllData";
  public const string PROPERTY_USER_PERMISSION_MODIFY_ALL_DATA = "userPermissionModifyAllData";
  public const string PROPERTY_USER_PERMISSION_MANAGE_UNLISTED_GROUPS = "userPermissionManageUnlistedGroups";
  /// <summary>
  /// Keys under a sync mode are this prefix plus a base key, written out as literals. For example,
  /// PROPERTY_MINI_SYNC_STATE is miniSync/ + syncState, and the same holds for the out-of-band,
  /// reachability and content-table keys. Changing a prefix here does not update those literals, so
  /// edit them together.
  /// </summary>
  public const string PROPERTY_MINI_SYNC_PREFIX = "miniSync/";
  public const string PROPERTY_SINGLE_OBJECT_SYNC_PREFIX = "singleObjectSync/";
  public const string PROPERTY_RELSYNC_PREFIX = "relSync/";
  public const string PROPERTY_SYNC_STATE = "syncState";
  public const string PROPERTY_MINI_SYNC_STATE = "miniSync/syncState";
  /// <summary>
  /// singleObjectSync/ + syncState, the same pattern as the mini-sync key above.
  /// </summary>
  public const string PROPERTY_SINGLE_OBJECT_SYNC_STATE = "singleObjectSync/syncState";
  public const string PROPERTY_MINI_SYNC_OBJECT_LIST = "miniSync/objectList";
  public const string PROPERTY_MINI_SYNC_UPDATE_END_DATES_ONLY = "miniSync/updateEndDatesOnly";
  /// <summary>
  /// Both caps are 200. If a caller splits ids by them, 450 ids need three queries of 200, 200 and
  /// 50.
  /// </summary>
  public const int MAX_DOC_IDS_PER_QUERY = 200;
  public const int MAX_RELSYNC_IDS_PER_QUERY = 200;
  /// <summary>
  /// The begin and end keys for the sync window. The delete window has its own pair below, so the
  /// two windows are stored independently.
  /// </summary>
  public const string PROPERTY_SYNC_WINDOW_BEGIN_DATE = "syncWindowBeginDate";
  public const string PROPERTY_SYNC_WINDOW_END_DATE = "syncWindowEndDate";
  public const string PROPERTY_SYNC_DELETE_THIS_GENERATION = "syncWindowDeleteThisGeneration";
  public const string PROPERTY_SYNC_OUT_OF_BAND_GET_DELETED_STARTED = "syncOOBGetDeleteStarted";
  public const string PROPERTY_MINI_SYNC_OUT_OF_BAND_GET_DELETED_STARTED = "miniSync/syncOOBGetDeleteStarted";
  public const string PROPERTY_SYNC_DELETE_WINDOW_BEGIN_DATE = "syncWindowDeleteBeginDate";
  public const string PROPERTY_SYNC_DELETE_WINDOW_END_DATE = "syncWindowDeleteEndDate";
  public const string PROPERTY_SYNC_TOTAL_OBJECTS_TO_FETCH = "syncTotalObjectsToFetch";
  public const string PROPERTY_SYNC_SERVER_TOUCHED = "syncServerTouched";
  public const string PROPERTY_SYNC_GENERATION = "syncGeneration";
  public const string PROPERTY_SYNC_SUCCESS_RUNS = "syncSuccessRuns";
  public const string PROPERTY_SYNC_RUN_ANALYZE_THIS_SUCCESS_RUN = "syncRunAnalyzeThisSuccessRun";
  public const string PROPERTY_SYNC_RUN_RECORD_REACHABILITY_IN_PROGRESS = "syncRunRecordReachabilityInProgress";
  public const string PROPERTY_MINI_SYNC_RUN_RECORD_REACHABILITY_IN_PROGRESS = "miniSync/syncRunRecordReachabilityInProgress";
  public const string PROPERTY_SYNC_RUN_RECORD_REACHABILITY_LAST_RUN_TIME_SECONDS = "syncRunRecordReachabilityLastRunTimeSeconds";
  public const string PROPERTY_FSL_TEMPLATE_DEFAULT_ID = "fslTemplateDefaultId";
  public const string PROPERTY_FSL_SUBMITTED_TIMESHEETS = "fslSubmittedTimeSheets";
  public const string PROPERTY_SCHEMA_CHANGE_PREFIX = "schemaChange/";
  public const string PROPERTY_USER_PERMISSION_PREFIX = "userPermission/";
  public const string PROPERTY_SYNC_SESSION_REFRESH_DATE = "syncSessionRefreshDate";
  public const string PROPERTY_REACHABILITY_ON_NEXT_SYNC_SETTING_DATE = "reachabilityOnNextSyncSettingDate";
  public const string PROPERTY_SYNC_WAVE_DID_FETCH_OBJECTS = "syncWaveDidFetchObjects";
  /// <summary>
  /// These keys share spelling with the SYNC_WAVE_OFFSET_SIZE and SYNC_WAVE_MAX_WAVES getters
  /// further down. Those getters call their own native entry points and do not read these keys in
  /// this class.
  /// </summary>
  public const string PROPERTY_SYNC_WAVE_OFFSET_SIZE = "syncWaveOffsetSize";
  public const string PROPERTY_SYNC_WAVE_MAX_WAVES = "syncWaveMaxWaves";
  public const string PROPERTY_SYNC_CONTENT_TABLE_SYNC_STATE = "syncContentTableSyncState";
  public const string PROPERTY_MINI_SYNC_CONTENT_TABLE_SYNC_STATE = "miniSync/syncContentTableSyncState";
  public const string PROPERTY_SYNC_ADDITIONAL_IMAGES = "syncAdditionalImages";
  public const string PROPERTY_SYNC_FULL_RECORD_WORKING_STATE = "syncFullRecordWorkingState";
  public const string PROPERTY_RELSYNC_DEPTH = "relSync/depth";
  public const string PROPERTY_RELSYNC_DEPTH_OBJECT_LIST = "relSync/depthObjectList";
  public const string PROPERTY_RELSYNC_WORKING_STATE = "relSync/workingState";
  public const string PROPERTY_RELSYNC_NO_SYNC_WINDOW = "relSync/noSyncWindow";
  /// <summary>
  /// This key is the one above with /CDL appended, so a prefix scan on relSync/noSyncWindow returns
  /// both.
  /// </summary>
  public const string PROPERTY_RELSYNC_CDL_NO_SYNC_WINDOW = "relSync/noSyncWindow/CDL";
  /// <summary>
  /// These two setting-date keys carry no relSync/ prefix, unlike the keys just above, so a scan of
  /// that prefix misses them.
  /// </summary>
  public const string PROPERTY_RELSYNC_MAIN_SETTING_DATE = "relSyncSettingDate";
  public const string PROPERTY_RELSYNC_CDL_SETTING_DATE = "cdlObjectsSettingDate";
  public const string PROPERTY_METADATA_SYNC_ENABLED = "metadataSyncEnabled";
  public const string PROPERTY_METADATA_TYPE_SYNC_ENABLED = "metadataTypeSyncEnabled";
  /// <summary>
  /// Named aliases for true and false. ACCESS_IS_READ, SCHEMA_CHANGE_START and MIGRATION_START are
  /// all true, so a bool parameter cannot tell which alias a caller passed. Swapping START and END
  /// at a call site flips the meaning without any compile error.
  /// </summary>
  public const bool ACCESS_IS_READ = true;
  public const bool ACCESS_IS_NOT_READ = false;
  public const bool SCHEMA_CHANGE_START = true;
  public const bool SCHEMA_CHANGE_END = false;
  public const bool MIGRATION_START = true;
  public const bool MIGRATION_END = false;

  /// <summary>
  /// Each TABLE_ function maps a table name to a companion name computed natively and returns it as
  /// is. Callers that put it into SQL use the native spelling unchanged.
  /// </summary>
  public static string TABLE_ORIG(string tablename) {
    string ret = sftoolPINVOKE.TABLE_ORIG(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string TABLE_SYNCED(string tablename) {
    string ret = sftoolPINVOKE.TABLE_SYNCED(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a sync item rather than a table name, unlike its TABLE_ neighbours.
  /// </summary>
  public static string TABLE_SYNCED_PARTIAL(string syncItem) {
    string ret = sftoolPINVOKE.TABLE_SYNCED_PARTIAL(syncItem);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string TABLE_TODELETE(string tablename) {
    string ret = sftoolPINVOKE.TABLE_TODELETE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string TABLE_REACHABILITY(string tablename) {
    string ret = sftoolPINVOKE.TABLE_REACHABILITY(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string TABLE_BACKFILL(string tablename) {
    string ret = sftoolPINVOKE.TABLE_BACKFILL(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string TABLE_TOSYNC(string tablename) {
    string ret = sftoolPINVOKE.TABLE_TOSYNC(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Converts by enum value to text; syncConflictResolvePolicy below goes the other way, so a round
  /// trip passes through the native string spelling.
  /// </summary>
  public static string syncConflictResolvePolicyString(SyncConflictResolvePolicy_t policy) {
    string ret = sftoolPINVOKE.syncConflictResolvePolicyString((int)policy);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native int is cast straight to the enum, and a C# cast does not check membership. A value
  /// of 99 with no matching member yields (SyncConflictResolvePolicy_t)99, for which Enum.IsDefined
  /// returns false, so check that before switching on it.
  /// </summary>
  public static SyncConflictResolvePolicy_t syncConflictResolvePolicy(string policyString) {
    SyncConflictResolvePolicy_t ret = (SyncConflictResolvePolicy_t)sftoolPINVOKE.syncConflictResolvePolicy(policyString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// From here on, the PROPERTY_ functions build a key string natively from their arguments, and
  /// the wrapper only forwards the text. Building the same key twice costs two native calls, so
  /// callers that need a key often can keep the result.
  /// </summary>
  public static string PROPERTY_SYNC_SOBJECT_WINDOW_BEGIN_DATE_OVERRIDE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_SOBJECT_WINDOW_BEGIN_DATE_OVERRIDE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_SOBJECT_WINDOW_BEGIN_DATE_OVERRIDE_DELETE_OLDER(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_SOBJECT_WINDOW_BEGIN_DATE_OVERRIDE_DELETE_OLDER(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_MINI_SYNC_SOBJECT_WINDOW_BEGIN_DATE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_MINI_SYNC_SOBJECT_WINDOW_BEGIN_DATE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_MINI_SYNC_SOBJECT_WINDOW_END_DATE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_MINI_SYNC_SOBJECT_WINDOW_END_DATE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_BEGIN_DATE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_BEGIN_DATE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_END_DATE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_END_DATE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_THIS_GENERATION(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_THIS_GENERATION(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_RECORD_REACHABILITY_NEEDED(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_RECORD_REACHABILITY_NEEDED(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_MINI_SYNC_RECORD_REACHABILITY_NEEDED(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_MINI_SYNC_RECORD_REACHABILITY_NEEDED(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SCHEMA_CHANGE_ADDED_FIELDS(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SCHEMA_CHANGE_ADDED_FIELDS(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_USER_PERMISSION(string permissionName) {
    string ret = sftoolPINVOKE.PROPERTY_USER_PERMISSION(permissionName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_DESCRIBE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_DESCRIBE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_DESCRIBE_OLD(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_DESCRIBE_OLD(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_QUERYMODIFIEDDONE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_QUERYMODIFIEDDONE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_QUERYMODIFIEDDONE_CDL_ONLY(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_QUERYMODIFIEDDONE_CDL_ONLY(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_SOBJECT_IGNORE_CUSTOM_FIELDS(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_SOBJECT_IGNORE_CUSTOM_FIELDS(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_SOBJECT_USE_LAYOUT_CUSTOM_FIELDS(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_SOBJECT_USE_LAYOUT_CUSTOM_FIELDS(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_SOBJECT_FORCE_SCHEMA_CHANGE_OVERRIDE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_SOBJECT_FORCE_SCHEMA_CHANGE_OVERRIDE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_SOBJECT_FORCE_LAYOUT_CHANGE_OVERRIDE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_SOBJECT_FORCE_LAYOUT_CHANGE_OVERRIDE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Layout keys take a record type id as well as the table. Passing the 15- and 18-character forms
  /// of one id hands the native side two different strings.
  /// </summary>
  public static string PROPERTY_DESCRIBE_LAYOUT(string tablename, string recordTypeId) {
    string ret = sftoolPINVOKE.PROPERTY_DESCRIBE_LAYOUT(tablename, recordTypeId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_DESCRIBE_COMPACT_LAYOUT(string tablename, string recordTypeId) {
    string ret = sftoolPINVOKE.PROPERTY_DESCRIBE_COMPACT_LAYOUT(tablename, recordTypeId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_DESCRIBE_LAYOUT_RT_INFO(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_DESCRIBE_LAYOUT_RT_INFO(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_DESCRIBE_SEARCH_LAYOUT(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_DESCRIBE_SEARCH_LAYOUT(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The list view keys come in two shapes: a _PREFIX form taking only the table, and a full form
  /// taking the table and a list view id. The wrapper does not join them, so any relation between
  /// the two shapes is defined natively.
  /// </summary>
  public static string PROPERTY_LISTVIEW_DESCRIBE_PREFIX(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_DESCRIBE_PREFIX(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_DESCRIBE(string tablename, string listViewId) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_DESCRIBE(tablename, listViewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LIST_FIELDS(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_LIST_FIELDS(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_FIELDS_PREFIX(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_FIELDS_PREFIX(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_FIELD_LABELS_PREFIX(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_FIELD_LABELS_PREFIX(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_WHERE_CLAUSE_PREFIX(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_WHERE_CLAUSE_PREFIX(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_ORDER_BY_PREFIX(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_ORDER_BY_PREFIX(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_FIELDS(string tablename, string listViewId) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_FIELDS(tablename, listViewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_FIELD_LABELS(string tablename, string listViewId) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_FIELD_LABELS(tablename, listViewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_WHERE_CLAUSE(string tablename, string listViewId) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_WHERE_CLAUSE(tablename, listViewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_ORDER_BY(string tablename, string listViewId) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_ORDER_BY(tablename, listViewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_LABEL_PREFIX(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_LABEL_PREFIX(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_LABEL(string tablename, string listViewId) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_LABEL(tablename, listViewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_LMD_PREFIX(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_LMD_PREFIX(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_LISTVIEW_LMD(string tablename, string listViewId) {
    string ret = sftoolPINVOKE.PROPERTY_LISTVIEW_LMD(tablename, listViewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_FTS_SYNC_NEEDED(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_FTS_SYNC_NEEDED(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The FSL template and flow keys take an id, not a table name, and each id has separate keys for
  /// the item and for its label.
  /// </summary>
  public static string PROPERTY_FSL_TEMPLATE(string fslTemplateId) {
    string ret = sftoolPINVOKE.PROPERTY_FSL_TEMPLATE(fslTemplateId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_FSL_TEMPLATE_LABEL(string fslTemplateId) {
    string ret = sftoolPINVOKE.PROPERTY_FSL_TEMPLATE_LABEL(fslTemplateId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_FIELDS(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_FIELDS(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_FSL_FLOW(string fslFlowId) {
    string ret = sftoolPINVOKE.PROPERTY_FSL_FLOW(fslFlowId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_FSL_FLOW_FULLNAME(string fslFlowId) {
    string ret = sftoolPINVOKE.PROPERTY_FSL_FLOW_FULLNAME(fslFlowId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_FSL_FLOW_LABEL(string fslFlowId) {
    string ret = sftoolPINVOKE.PROPERTY_FSL_FLOW_LABEL(fslFlowId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_DESCRIBE_QUICKACTION(string quickActionName) {
    string ret = sftoolPINVOKE.PROPERTY_DESCRIBE_QUICKACTION(quickActionName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_DESCRIBE_QUICKACTION_LAYOUT(string quickActionName) {
    string ret = sftoolPINVOKE.PROPERTY_DESCRIBE_QUICKACTION_LAYOUT(quickActionName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each SYNC_ getter below calls native code on every access, with no caching, and returns uint
  /// except for the one double.
  /// </summary>
  public static uint SYNC_WAVE_FIRST_SYNC_LIMIT { get {
    uint ret = sftoolPINVOKE.SYNC_WAVE_FIRST_SYNC_LIMIT_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public static uint SYNC_WAVE_OFFSET_SIZE { get {
    uint ret = sftoolPINVOKE.SYNC_WAVE_OFFSET_SIZE_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  /// <summary>
  /// Arithmetic on a uint can wrap. If this read 0, SYNC_WAVE_MAX_WAVES - 1 in an unchecked context
  /// is 4294967295 rather than -1, while mixing a uint with an int promotes the result to long.
  /// </summary>
  public static uint SYNC_WAVE_MAX_WAVES { get {
    uint ret = sftoolPINVOKE.SYNC_WAVE_MAX_WAVES_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public static uint SYNC_WAVE_MAX_WAVE_RETRIES { get {
    uint ret = sftoolPINVOKE.SYNC_WAVE_MAX_WAVE_RETRIES_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public static uint SYNC_ACTIVITY_MAX_WAVES { get {
    uint ret = sftoolPINVOKE.SYNC_ACTIVITY_MAX_WAVES_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public static uint SYNC_ANALYZE_FREQUENCY { get {
    uint ret = sftoolPINVOKE.SYNC_ANALYZE_FREQUENCY_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public static uint SYNC_RECORD_REACHABILITY_FREQUENCY { get {
    uint ret = sftoolPINVOKE.SYNC_RECORD_REACHABILITY_FREQUENCY_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  /// <summary>
  /// The only double among these getters, so it can hold fractions of a day, such as 0.5 for twelve
  /// hours.
  /// </summary>
  public static double SYNC_RECORD_REACHABILITY_INTERVAL_DAYS { get {
    double ret = sftoolPINVOKE.SYNC_RECORD_REACHABILITY_INTERVAL_DAYS_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public static uint SYNC_RECORD_REACHABILITY_MAX_RECORDS_IN_MEMORY { get {
    uint ret = sftoolPINVOKE.SYNC_RECORD_REACHABILITY_MAX_RECORDS_IN_MEMORY_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public static uint SYNC_MAX_SERVER_CURSORS { get {
    uint ret = sftoolPINVOKE.SYNC_MAX_SERVER_CURSORS_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public static string PROPERTY_SYNC_RESYNC_SOBJECT(string sobjectId) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_RESYNC_SOBJECT(sobjectId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_RELSYNC_SYNC_ITEM_JSON(string rsiId) {
    string ret = sftoolPINVOKE.PROPERTY_RELSYNC_SYNC_ITEM_JSON(rsiId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The only key builder taking an int. depth is forwarded with the type name and no range check
  /// here.
  /// </summary>
  public static string PROPERTY_RELSYNC_NO_SYNC_WINDOW_REACHABILITY(string objectType, int depth) {
    string ret = sftoolPINVOKE.PROPERTY_RELSYNC_NO_SYNC_WINDOW_REACHABILITY(objectType, depth);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The wave keys are per table: number, window begin and end, offset, done and max waves each
  /// have their own key builder below.
  /// </summary>
  public static string PROPERTY_SYNC_WAVE_NUMBER(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_WAVE_NUMBER(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_WAVE_WINDOW_BEGIN(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_WAVE_WINDOW_BEGIN(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_WAVE_WINDOW_END(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_WAVE_WINDOW_END(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_WAVE_WINDOW_OFFSET(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_WAVE_WINDOW_OFFSET(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_WAVE_DONE(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_WAVE_DONE(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string PROPERTY_SYNC_MAX_WAVES(string tablename) {
    string ret = sftoolPINVOKE.PROPERTY_SYNC_MAX_WAVES(tablename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The string functions from here to dbStateString cast their enum to int and return the native
  /// text for it. Since only the number crosses, a value outside the native enum reaches native
  /// code as an ordinary int.
  /// </summary>
  public static string syncStateString(SyncState_t syncState) {
    string ret = sftoolPINVOKE.syncStateString((int)syncState);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string resolveOpString(ResolveOp_t resolveOp) {
    string ret = sftoolPINVOKE.resolveOpString((int)resolveOp);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string resolveActionString(ResolveAction_t resolveAction) {
    string ret = sftoolPINVOKE.resolveActionString((int)resolveAction);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string syncProgressStageString(SyncProgressStage_t progressStage) {
    string ret = sftoolPINVOKE.syncProgressStageString((int)progressStage);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a plain int rather than an enum, so several flag bits can be passed in one value.
  /// </summary>
  public static string SfDatastoreFlagsToString(int val) {
    string ret = sftoolPINVOKE.SfDatastoreFlagsToString(val);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The directory is requested on each call; this class stores nothing.
  /// </summary>
  public static string contentStagingDirectory() {
    string ret = sftoolPINVOKE.contentStagingDirectory();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string docsyncstateToString(docsyncstate_t v) {
    string ret = sftoolPINVOKE.docsyncstateToString((int)v);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string docsourceToString(docsource_t v) {
    string ret = sftoolPINVOKE.docsourceToString((int)v);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string docstateToString(docstate_t v) {
    string ret = sftoolPINVOKE.docstateToString((int)v);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string docbuttonToString(docbutton_t v) {
    string ret = sftoolPINVOKE.docbuttonToString((int)v);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string settingsourceToString(settingsource_t v) {
    string ret = sftoolPINVOKE.settingsourceToString((int)v);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string appStateString(AppState_t appState) {
    string ret = sftoolPINVOKE.appStateString((int)appState);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string dbStateString(DbState_t dbState) {
    string ret = sftoolPINVOKE.dbStateString((int)dbState);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Encoding and decoding return their results through out parameters, so after a thrown pending
  /// exception the caller has no readable result. IsBase64String returns a bool instead, which
  /// suits a check before decoding.
  /// </summary>
  public static void EncodeToBase64(string plainString, out string codedString) {
    sftoolPINVOKE.EncodeToBase64(plainString, out codedString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void DecodeFromBase64(string codedString, out string plainString) {
    sftoolPINVOKE.DecodeFromBase64(codedString, out plainString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static bool IsBase64String(string unknownString) {
    bool ret = sftoolPINVOKE.IsBase64String(unknownString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read-only and fetched from native code on each access, like the other property getters.
  /// </summary>
  public static string PulsarSObjectModuleName { get {
    string ret = sftoolPINVOKE.PulsarSObjectModuleName_get();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  /// <summary>
  /// Passes the text and the record's native handle from SObjectData.getCPtr. The replaced text
  /// comes back as a returned string; varString, being an immutable C# string, is not changed.
  /// </summary>
  public static string replaceAppExtensionVariablesInString(string varString, SObjectData objectData) {
    string ret = sftoolPINVOKE.replaceAppExtensionVariablesInString(varString, SObjectData.getCPtr(objectData));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
