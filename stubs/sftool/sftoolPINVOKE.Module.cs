// Stand-in: the native sftool engine, entry points: the module functions and globals of sftool, and the crash test hooks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of NativeCrashTests, sftool. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // NativeCrashTests
  public static void delete_NativeCrashTests(HandleRef self) => H.Delete(self);
  public static IntPtr new_NativeCrashTests() => H.Own(new NativeCrashTests());
  public static void NativeCrashTests_sigfpe(HandleRef self) => NativeCrashTests.Raise("SIGFPE");
  public static void NativeCrashTests_sigsegv(HandleRef self) => NativeCrashTests.Raise("SIGSEGV");
  public static void NativeCrashTests_sigbus(HandleRef self) => NativeCrashTests.Raise("SIGBUS");
  public static void NativeCrashTests_sigill(HandleRef self) => NativeCrashTests.Raise("SIGILL");
  public static IntPtr NativeCrashTests_getPointer(HandleRef self) => IntPtr.Zero;
  public static void NativeCrashTests_setPointer(HandleRef self, IntPtr p) { }
  public static int NativeCrashTests_getInt(HandleRef self) => 0;
  public static void NativeCrashTests_setInt(HandleRef self, int i) { }

  // sftool
  public static void initDroidBreakpad(string dumpDir) { }
  public static void initDroidANRWatchdog(int secs) { }
  public static void pingANRWatchdogThread() { }
  public static void initSftool(IntPtr jenv) { }
  public static void log4cplusInit() { }
  public static void log4cplusInit2(string reasonText) { }
  public static void log4cplusShutDown() { }
  public static void resetLogger() => Logger.Reset();
  public static string getLogFileName() => Logger.FileName;
  public static string getSettingsFileName() => Logger.SettingsFileName;
  public static void setLogLevel(int value) => Logger.Level = value;
  public static int getLogLevel() => Logger.Level;
  public static void logDebug(string format) => Logger.Write(Logger.LOG_DEBUG, format);
  public static void logInfo(string format) => Logger.Write(Logger.LOG_INFO, format);
  public static void logWarn(string format) => Logger.Write(Logger.LOG_WARNING, format);
  public static void logError(string format) => Logger.Write(Logger.LOG_ERR, format);
  public static void logCrash(string format) => Logger.Write(Logger.LOG_CRIT, format);
  public static void logPerror(string format) => Logger.Write(Logger.LOG_ERR, format);
  public static void myprintf(string format) { }
  public static bool determineIfMustDeleteOAuthInfo(int sfResult) => false;
  public static bool shouldRetrySalesforceRequestOnce(int sfResult) => false;
  public static bool isResultTooManyCustomFields(int syncResult) => false;
  public static void pushStandardSObjectTypeNames(HandleRef w) => H.Self<List<string>>(w).AddRange(Engine.Describe.ObjectNames);
  public static bool sobjectHasPageLayout(string objectType) => Engine.Describe.Layout(objectType) != null;
  public static bool sobjectHasCompactLayout(string objectType) => Engine.Describe.Strings(objectType, "compactLayout").Count > 0;
  public static bool sobjectHasSearchLayout(string objectType) => Engine.Describe.Strings(objectType, "searchLayout").Count > 0;
  public static bool sobjectHasListViews(string objectType) => Engine.Describe.ListViews(objectType).Count > 0;
  public static bool sobjectIsMetadataType(string objectType) => false;
  public static string getCreateIndexSql(string tableName, string fieldName) => "";
  public static bool isNumericFieldType(string fieldType) => fieldType == "int" || fieldType == "double" || fieldType == "currency" || fieldType == "percent";
  public static string createIndexSql(string tableName, string fieldName) => "";
  public static bool sobjectDataIsEarlier(HandleRef firstData, HandleRef secondData) => false;
  public static void formatString(out string arg0, string format) { arg0 = ""; }
  public static bool isGarnoviaId(string id) => NativeSalesforceSubsystem.Instance != null && NativeSalesforceSubsystem.Instance.IsLocalId(id);
  public static string convert15CharTo18CharId(string sfId) => sfId != null && sfId.Length == 15 ? Engine.To18(sfId) : sfId ?? "";
  public static string convert18CharTo15CharId(string sfId) => sfId != null && sfId.Length == 18 ? sfId.Substring(0, 15) : sfId ?? "";
  public static int compareSfdcIds(string sfId1, string sfId2) => string.CompareOrdinal(sfId1 != null && sfId1.Length > 15 ? sfId1.Substring(0, 15) : sfId1, sfId2 != null && sfId2.Length > 15 ? sfId2.Substring(0, 15) : sfId2);
  public static int USE_OAUTH_LOGIN_get() => sftoolGlobals.USE_OAUTH_LOGIN;
  public static string CS_PROPERTY_CUSTOM_LABEL(string labelName, string lang_locale) => "pulsar.customlabel." + lang_locale + "." + labelName;
  public static string TABLE_ORIG(string tablename) => "";
  public static string TABLE_SYNCED(string tablename) => "";
  public static string TABLE_SYNCED_PARTIAL(string syncItem) => "";
  public static string TABLE_TODELETE(string tablename) => "";
  public static string TABLE_REACHABILITY(string tablename) => "";
  public static string TABLE_BACKFILL(string tablename) => "";
  public static string TABLE_TOSYNC(string tablename) => "";
  public static string syncConflictResolvePolicyString(int policy) => policy == 1 ? "SERVER_WINS" : policy == 2 ? "CLIENT_WINS" : "USER_DECIDES";
  public static int syncConflictResolvePolicy(string policyString) => string.Equals(policyString, "SERVER_WINS", StringComparison.OrdinalIgnoreCase) ? 1 : string.Equals(policyString, "CLIENT_WINS", StringComparison.OrdinalIgnoreCase) ? 2 : 0;
  public static string PROPERTY_SYNC_SOBJECT_WINDOW_BEGIN_DATE_OVERRIDE(string tablename) => "";
  public static string PROPERTY_SYNC_SOBJECT_WINDOW_BEGIN_DATE_OVERRIDE_DELETE_OLDER(string tablename) => "";
  public static string PROPERTY_MINI_SYNC_SOBJECT_WINDOW_BEGIN_DATE(string tablename) => "";
  public static string PROPERTY_MINI_SYNC_SOBJECT_WINDOW_END_DATE(string tablename) => "";
  public static string PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_BEGIN_DATE(string tablename) => "";
  public static string PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_END_DATE(string tablename) => "";
  public static string PROPERTY_MINI_SYNC_SOBJECT_DELETE_WINDOW_THIS_GENERATION(string tablename) => "";
  public static string PROPERTY_RECORD_REACHABILITY_NEEDED(string tablename) => "";
  public static string PROPERTY_MINI_SYNC_RECORD_REACHABILITY_NEEDED(string tablename) => "";
  public static string PROPERTY_SCHEMA_CHANGE_ADDED_FIELDS(string tablename) => "";
  public static string PROPERTY_USER_PERMISSION(string permissionName) => "";
  public static string PROPERTY_DESCRIBE(string tablename) => "";
  public static string PROPERTY_DESCRIBE_OLD(string tablename) => "";
  public static string PROPERTY_SYNC_QUERYMODIFIEDDONE(string tablename) => "";
  public static string PROPERTY_SYNC_QUERYMODIFIEDDONE_CDL_ONLY(string tablename) => "";
  public static string PROPERTY_SYNC_SOBJECT_IGNORE_CUSTOM_FIELDS(string tablename) => "";
  public static string PROPERTY_SYNC_SOBJECT_USE_LAYOUT_CUSTOM_FIELDS(string tablename) => "";
  public static string PROPERTY_SYNC_SOBJECT_FORCE_SCHEMA_CHANGE_OVERRIDE(string tablename) => "";
  public static string PROPERTY_SYNC_SOBJECT_FORCE_LAYOUT_CHANGE_OVERRIDE(string tablename) => "";
  public static string PROPERTY_DESCRIBE_LAYOUT(string tablename, string recordTypeId) => "";
  public static string PROPERTY_DESCRIBE_COMPACT_LAYOUT(string tablename, string recordTypeId) => "";
  public static string PROPERTY_DESCRIBE_LAYOUT_RT_INFO(string tablename) => "";
  public static string PROPERTY_DESCRIBE_SEARCH_LAYOUT(string tablename) => "";
  public static string PROPERTY_LISTVIEW_DESCRIBE_PREFIX(string tablename) => "";
  public static string PROPERTY_LISTVIEW_DESCRIBE(string tablename, string listViewId) => "";
  public static string PROPERTY_LIST_FIELDS(string tablename) => "";
  public static string PROPERTY_LISTVIEW_FIELDS_PREFIX(string tablename) => "";
  public static string PROPERTY_LISTVIEW_FIELD_LABELS_PREFIX(string tablename) => "";
  public static string PROPERTY_LISTVIEW_WHERE_CLAUSE_PREFIX(string tablename) => "";
  public static string PROPERTY_LISTVIEW_ORDER_BY_PREFIX(string tablename) => "";
  public static string PROPERTY_LISTVIEW_FIELDS(string tablename, string listViewId) => "";
  public static string PROPERTY_LISTVIEW_FIELD_LABELS(string tablename, string listViewId) => "";
  public static string PROPERTY_LISTVIEW_WHERE_CLAUSE(string tablename, string listViewId) => "";
  public static string PROPERTY_LISTVIEW_ORDER_BY(string tablename, string listViewId) => "";
  public static string PROPERTY_LISTVIEW_LABEL_PREFIX(string tablename) => "";
  public static string PROPERTY_LISTVIEW_LABEL(string tablename, string listViewId) => "";
  public static string PROPERTY_LISTVIEW_LMD_PREFIX(string tablename) => "";
  public static string PROPERTY_LISTVIEW_LMD(string tablename, string listViewId) => "";
  public static string PROPERTY_FTS_SYNC_NEEDED(string tablename) => "";
  public static string PROPERTY_FSL_TEMPLATE(string fslTemplateId) => "";
  public static string PROPERTY_FSL_TEMPLATE_LABEL(string fslTemplateId) => "";
  public static string PROPERTY_SYNC_FIELDS(string tablename) => "";
  public static string PROPERTY_FSL_FLOW(string fslFlowId) => "";
  public static string PROPERTY_FSL_FLOW_FULLNAME(string fslFlowId) => "";
  public static string PROPERTY_FSL_FLOW_LABEL(string fslFlowId) => "";
  public static string PROPERTY_DESCRIBE_QUICKACTION(string quickActionName) => "";
  public static string PROPERTY_DESCRIBE_QUICKACTION_LAYOUT(string quickActionName) => "";
  public static uint SYNC_WAVE_FIRST_SYNC_LIMIT_get() => sftoolGlobals.SYNC_WAVE_FIRST_SYNC_LIMIT;
  public static uint SYNC_WAVE_OFFSET_SIZE_get() => sftoolGlobals.SYNC_WAVE_OFFSET_SIZE;
  public static uint SYNC_WAVE_MAX_WAVES_get() => sftoolGlobals.SYNC_WAVE_MAX_WAVES;
  public static uint SYNC_WAVE_MAX_WAVE_RETRIES_get() => sftoolGlobals.SYNC_WAVE_MAX_WAVE_RETRIES;
  public static uint SYNC_ACTIVITY_MAX_WAVES_get() => sftoolGlobals.SYNC_ACTIVITY_MAX_WAVES;
  public static uint SYNC_ANALYZE_FREQUENCY_get() => sftoolGlobals.SYNC_ANALYZE_FREQUENCY;
  public static uint SYNC_RECORD_REACHABILITY_FREQUENCY_get() => sftoolGlobals.SYNC_RECORD_REACHABILITY_FREQUENCY;
  public static double SYNC_RECORD_REACHABILITY_INTERVAL_DAYS_get() => sftoolGlobals.SYNC_RECORD_REACHABILITY_INTERVAL_DAYS;
  public static uint SYNC_RECORD_REACHABILITY_MAX_RECORDS_IN_MEMORY_get() => sftoolGlobals.SYNC_RECORD_REACHABILITY_MAX_RECORDS_IN_MEMORY;
  public static uint SYNC_MAX_SERVER_CURSORS_get() => sftoolGlobals.SYNC_MAX_SERVER_CURSORS;
  public static string PROPERTY_SYNC_RESYNC_SOBJECT(string sobjectId) => "";
  public static string PROPERTY_RELSYNC_SYNC_ITEM_JSON(string rsiId) => "";
  public static string PROPERTY_RELSYNC_NO_SYNC_WINDOW_REACHABILITY(string objectType, int depth) => "";
  public static string PROPERTY_SYNC_WAVE_NUMBER(string tablename) => "";
  public static string PROPERTY_SYNC_WAVE_WINDOW_BEGIN(string tablename) => "";
  public static string PROPERTY_SYNC_WAVE_WINDOW_END(string tablename) => "";
  public static string PROPERTY_SYNC_WAVE_WINDOW_OFFSET(string tablename) => "";
  public static string PROPERTY_SYNC_WAVE_DONE(string tablename) => "";
  public static string PROPERTY_SYNC_MAX_WAVES(string tablename) => "";
  public static string syncStateString(int syncState) => "";
  public static string resolveOpString(int resolveOp) => "";
  public static string resolveActionString(int resolveAction) => "";
  public static string syncProgressStageString(int progressStage) => "";
  public static string SfDatastoreFlagsToString(int val) => "";
  public static string contentStagingDirectory() => "";
  public static string docsyncstateToString(int v) => "";
  public static string docsourceToString(int v) => "";
  public static string docstateToString(int v) => "";
  public static string docbuttonToString(int v) => "";
  public static string settingsourceToString(int v) => "";
  public static string appStateString(int appState) => "";
  public static string dbStateString(int dbState) => "";
  public static void EncodeToBase64(string plainString, out string codedString) { codedString = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(plainString ?? "")); }
  public static void DecodeFromBase64(string codedString, out string plainString) { try { plainString = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(codedString ?? "")); } catch (FormatException) { plainString = ""; } }
  public static bool IsBase64String(string unknownString) { Span<byte> buffer = new byte[((unknownString ?? "").Length * 3 + 3) / 4]; return !string.IsNullOrEmpty(unknownString) && Convert.TryFromBase64String(unknownString, buffer, out int written); }
  public static string PulsarSObjectModuleName_get() => sftoolGlobals.PulsarSObjectModuleName;
  public static string replaceAppExtensionVariablesInString(string varString, HandleRef objectData) => AppExtensionVariables.Replace(varString, H.Get<SObjectData>(objectData));
}

}
