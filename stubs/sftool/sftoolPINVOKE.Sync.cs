// Stand-in: the native sftool engine, entry points: the sync arguments and per-object sync state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of EnqueueArguments, SoqlWaveQueryArgs, SyncArgs, SyncData, SyncQueryInfo. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // EnqueueArguments
  public static void delete_EnqueueArguments(HandleRef self) => H.Delete(self);
  public static void EnqueueArguments_workingList_set(HandleRef self, HandleRef value) => H.Self<EnqueueArguments>(self).workingList = H.Get<object>(value);
  public static IntPtr EnqueueArguments_workingList_get(HandleRef self) => H.Ref(H.Self<EnqueueArguments>(self).workingList);
  public static void EnqueueArguments_cursorBatchList_set(HandleRef self, HandleRef value) => H.Self<EnqueueArguments>(self).cursorBatchList = H.Get<object>(value);
  public static IntPtr EnqueueArguments_cursorBatchList_get(HandleRef self) => H.Ref(H.Self<EnqueueArguments>(self).cursorBatchList);
  public static void EnqueueArguments_cdlSync_set(HandleRef self, bool value) => H.Self<EnqueueArguments>(self).cdlSync = value;
  public static bool EnqueueArguments_cdlSync_get(HandleRef self) => H.Self<EnqueueArguments>(self).cdlSync;
  public static void EnqueueArguments_fullRecordSync_set(HandleRef self, bool value) => H.Self<EnqueueArguments>(self).fullRecordSync = value;
  public static bool EnqueueArguments_fullRecordSync_get(HandleRef self) => H.Self<EnqueueArguments>(self).fullRecordSync;
  public static void EnqueueArguments_contentTablesSync_set(HandleRef self, bool value) => H.Self<EnqueueArguments>(self).contentTablesSync = value;
  public static bool EnqueueArguments_contentTablesSync_get(HandleRef self) => H.Self<EnqueueArguments>(self).contentTablesSync;
  public static void EnqueueArguments_cdlWorkingList_set(HandleRef self, HandleRef value) => H.Self<EnqueueArguments>(self).cdlWorkingList = H.Get<object>(value);
  public static IntPtr EnqueueArguments_cdlWorkingList_get(HandleRef self) => H.Ref(H.Self<EnqueueArguments>(self).cdlWorkingList);
  public static void EnqueueArguments_totalHandledSoFarMap_set(HandleRef self, HandleRef value) => H.Self<EnqueueArguments>(self).totalHandledSoFarMap = H.Get<object>(value);
  public static IntPtr EnqueueArguments_totalHandledSoFarMap_get(HandleRef self) => H.Ref(H.Self<EnqueueArguments>(self).totalHandledSoFarMap);
  public static void EnqueueArguments_maxWavesMap_set(HandleRef self, HandleRef value) => H.Self<EnqueueArguments>(self).maxWavesMap = H.Get<object>(value);
  public static IntPtr EnqueueArguments_maxWavesMap_get(HandleRef self) => H.Ref(H.Self<EnqueueArguments>(self).maxWavesMap);
  public static void EnqueueArguments_completedWavesMap_set(HandleRef self, HandleRef value) => H.Self<EnqueueArguments>(self).completedWavesMap = H.Get<object>(value);
  public static IntPtr EnqueueArguments_completedWavesMap_get(HandleRef self) => H.Ref(H.Self<EnqueueArguments>(self).completedWavesMap);
  public static void EnqueueArguments_waveOffsetSize_set(HandleRef self, int value) => H.Self<EnqueueArguments>(self).waveOffsetSize = value;
  public static int EnqueueArguments_waveOffsetSize_get(HandleRef self) => H.Self<EnqueueArguments>(self).waveOffsetSize;
  public static void EnqueueArguments_waveMaxWaves_set(HandleRef self, int value) => H.Self<EnqueueArguments>(self).waveMaxWaves = value;
  public static int EnqueueArguments_waveMaxWaves_get(HandleRef self) => H.Self<EnqueueArguments>(self).waveMaxWaves;
  public static void EnqueueArguments_expected_set(HandleRef self, uint value) => H.Self<EnqueueArguments>(self).expected = value;
  public static uint EnqueueArguments_expected_get(HandleRef self) => H.Self<EnqueueArguments>(self).expected;
  public static void EnqueueArguments_queryType_set(HandleRef self, int value) => H.Self<EnqueueArguments>(self).queryType = value;
  public static int EnqueueArguments_queryType_get(HandleRef self) => H.Self<EnqueueArguments>(self).queryType;
  public static void EnqueueArguments_countQueryWindowEndDate_set(HandleRef self, string value) => H.Self<EnqueueArguments>(self).countQueryWindowEndDate = value;
  public static string EnqueueArguments_countQueryWindowEndDate_get(HandleRef self) => H.Self<EnqueueArguments>(self).countQueryWindowEndDate;
  public static void EnqueueArguments_syncArgs_set(HandleRef self, HandleRef value) => H.Self<EnqueueArguments>(self).syncArgs = H.Copy(H.Get<SyncArgs>(value));
  public static IntPtr EnqueueArguments_syncArgs_get(HandleRef self) => H.Ref(H.Self<EnqueueArguments>(self).syncArgs);
  public static void EnqueueArguments_syncGeneration_set(HandleRef self, int value) => H.Self<EnqueueArguments>(self).syncGeneration = value;
  public static int EnqueueArguments_syncGeneration_get(HandleRef self) => H.Self<EnqueueArguments>(self).syncGeneration;
  public static void EnqueueArguments_relSync_set(HandleRef self, bool value) => H.Self<EnqueueArguments>(self).relSync = value;
  public static bool EnqueueArguments_relSync_get(HandleRef self) => H.Self<EnqueueArguments>(self).relSync;
  public static void EnqueueArguments_relSyncDepth_set(HandleRef self, int value) => H.Self<EnqueueArguments>(self).relSyncDepth = value;
  public static int EnqueueArguments_relSyncDepth_get(HandleRef self) => H.Self<EnqueueArguments>(self).relSyncDepth;
  public static void EnqueueArguments_relSyncBackfill_set(HandleRef self, HandleRef value) => H.Self<EnqueueArguments>(self).relSyncBackfill = H.Copy(H.Get<Map<List<string>>>(value));
  public static IntPtr EnqueueArguments_relSyncBackfill_get(HandleRef self) => H.Ref(H.Self<EnqueueArguments>(self).relSyncBackfill);
  public static IntPtr new_EnqueueArguments() => H.Own(new EnqueueArguments());

  // SoqlWaveQueryArgs
  public static void delete_SoqlWaveQueryArgs(HandleRef self) => H.Delete(self);
  public static IntPtr new_SoqlWaveQueryArgs() => H.Own(new SoqlWaveQueryArgs());
  public static void SoqlWaveQueryArgs_firstSync_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).firstSync = value;
  public static bool SoqlWaveQueryArgs_firstSync_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).firstSync;
  public static void SoqlWaveQueryArgs_lastWave_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).lastWave = value;
  public static bool SoqlWaveQueryArgs_lastWave_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).lastWave;
  public static void SoqlWaveQueryArgs_queryType_set(HandleRef self, int value) => H.Self<SoqlWaveQueryArgs>(self).queryType = value;
  public static int SoqlWaveQueryArgs_queryType_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).queryType;
  public static void SoqlWaveQueryArgs_useSyncWindow_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).useSyncWindow = value;
  public static bool SoqlWaveQueryArgs_useSyncWindow_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).useSyncWindow;
  public static void SoqlWaveQueryArgs_beginDate_set(HandleRef self, string value) => H.Self<SoqlWaveQueryArgs>(self).beginDate = value;
  public static string SoqlWaveQueryArgs_beginDate_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).beginDate;
  public static void SoqlWaveQueryArgs_endDate_set(HandleRef self, string value) => H.Self<SoqlWaveQueryArgs>(self).endDate = value;
  public static string SoqlWaveQueryArgs_endDate_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).endDate;
  public static void SoqlWaveQueryArgs_filterByUserId_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).filterByUserId = value;
  public static bool SoqlWaveQueryArgs_filterByUserId_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).filterByUserId;
  public static void SoqlWaveQueryArgs_ownerIdList_set(HandleRef self, HandleRef value) => H.Self<SoqlWaveQueryArgs>(self).ownerIdList = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SoqlWaveQueryArgs_ownerIdList_get(HandleRef self) => H.Ref(H.Self<SoqlWaveQueryArgs>(self).ownerIdList);
  public static void SoqlWaveQueryArgs_offset_set(HandleRef self, int value) => H.Self<SoqlWaveQueryArgs>(self).offset = value;
  public static int SoqlWaveQueryArgs_offset_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).offset;
  public static void SoqlWaveQueryArgs_limit_set(HandleRef self, int value) => H.Self<SoqlWaveQueryArgs>(self).limit = value;
  public static int SoqlWaveQueryArgs_limit_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).limit;
  public static void SoqlWaveQueryArgs_currentUserId_set(HandleRef self, string value) => H.Self<SoqlWaveQueryArgs>(self).currentUserId = value;
  public static string SoqlWaveQueryArgs_currentUserId_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).currentUserId;
  public static void SoqlWaveQueryArgs_shouldIgnoreUserIdFilterObjectMap_set(HandleRef self, HandleRef value) => H.Self<SoqlWaveQueryArgs>(self).shouldIgnoreUserIdFilterObjectMap = H.Get<object>(value);
  public static IntPtr SoqlWaveQueryArgs_shouldIgnoreUserIdFilterObjectMap_get(HandleRef self) => H.Ref(H.Self<SoqlWaveQueryArgs>(self).shouldIgnoreUserIdFilterObjectMap);
  public static void SoqlWaveQueryArgs_syncFilterIn_set(HandleRef self, string value) => H.Self<SoqlWaveQueryArgs>(self).syncFilterIn = value;
  public static string SoqlWaveQueryArgs_syncFilterIn_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).syncFilterIn;
  public static void SoqlWaveQueryArgs_cdlSyncFilterIn_set(HandleRef self, string value) => H.Self<SoqlWaveQueryArgs>(self).cdlSyncFilterIn = value;
  public static string SoqlWaveQueryArgs_cdlSyncFilterIn_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).cdlSyncFilterIn;
  public static void SoqlWaveQueryArgs_feedObjectList_set(HandleRef self, HandleRef value) => H.Self<SoqlWaveQueryArgs>(self).feedObjectList = H.Get<object>(value);
  public static IntPtr SoqlWaveQueryArgs_feedObjectList_get(HandleRef self) => H.Ref(H.Self<SoqlWaveQueryArgs>(self).feedObjectList);
  public static void SoqlWaveQueryArgs_removeParentheses_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).removeParentheses = value;
  public static bool SoqlWaveQueryArgs_removeParentheses_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).removeParentheses;
  public static void SoqlWaveQueryArgs_cdlSync_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).cdlSync = value;
  public static bool SoqlWaveQueryArgs_cdlSync_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).cdlSync;
  public static void SoqlWaveQueryArgs_fullRecordSync_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).fullRecordSync = value;
  public static bool SoqlWaveQueryArgs_fullRecordSync_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).fullRecordSync;
  public static void SoqlWaveQueryArgs_cdlSchema_set(HandleRef self, HandleRef value) => H.Self<SoqlWaveQueryArgs>(self).cdlSchema = H.Copy(H.Get<SObject>(value));
  public static IntPtr SoqlWaveQueryArgs_cdlSchema_get(HandleRef self) => H.Ref(H.Self<SoqlWaveQueryArgs>(self).cdlSchema);
  public static void SoqlWaveQueryArgs_contentTablesSync_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).contentTablesSync = value;
  public static bool SoqlWaveQueryArgs_contentTablesSync_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).contentTablesSync;
  public static void SoqlWaveQueryArgs_idSourceTable_set(HandleRef self, string value) => H.Self<SoqlWaveQueryArgs>(self).idSourceTable = value;
  public static string SoqlWaveQueryArgs_idSourceTable_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).idSourceTable;
  public static void SoqlWaveQueryArgs_idList_set(HandleRef self, HandleRef value) => H.Self<SoqlWaveQueryArgs>(self).idList = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SoqlWaveQueryArgs_idList_get(HandleRef self) => H.Ref(H.Self<SoqlWaveQueryArgs>(self).idList);
  public static void SoqlWaveQueryArgs_relSync_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).relSync = value;
  public static bool SoqlWaveQueryArgs_relSync_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).relSync;
  public static void SoqlWaveQueryArgs_relSyncDepth_set(HandleRef self, int value) => H.Self<SoqlWaveQueryArgs>(self).relSyncDepth = value;
  public static int SoqlWaveQueryArgs_relSyncDepth_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).relSyncDepth;
  public static void SoqlWaveQueryArgs_relSyncInitial_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).relSyncInitial = value;
  public static bool SoqlWaveQueryArgs_relSyncInitial_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).relSyncInitial;
  public static void SoqlWaveQueryArgs_relSyncCatchup_set(HandleRef self, bool value) => H.Self<SoqlWaveQueryArgs>(self).relSyncCatchup = value;
  public static bool SoqlWaveQueryArgs_relSyncCatchup_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).relSyncCatchup;
  public static void SoqlWaveQueryArgs_relSyncCatchupFieldList_set(HandleRef self, string value) => H.Self<SoqlWaveQueryArgs>(self).relSyncCatchupFieldList = value;
  public static string SoqlWaveQueryArgs_relSyncCatchupFieldList_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).relSyncCatchupFieldList;
  public static void SoqlWaveQueryArgs_rsi_set(HandleRef self, HandleRef value) => H.Self<SoqlWaveQueryArgs>(self).rsi = H.Get<object>(value);
  public static IntPtr SoqlWaveQueryArgs_rsi_get(HandleRef self) => H.Ref(H.Self<SoqlWaveQueryArgs>(self).rsi);
  public static void SoqlWaveQueryArgs_relSyncQueryType_set(HandleRef self, string value) => H.Self<SoqlWaveQueryArgs>(self).relSyncQueryType = value;
  public static string SoqlWaveQueryArgs_relSyncQueryType_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).relSyncQueryType;
  public static void SoqlWaveQueryArgs_syncGeneration_set(HandleRef self, int value) => H.Self<SoqlWaveQueryArgs>(self).syncGeneration = value;
  public static int SoqlWaveQueryArgs_syncGeneration_get(HandleRef self) => H.Self<SoqlWaveQueryArgs>(self).syncGeneration;
  public static void SoqlWaveQueryArgs_relSyncBackfillFieldList_set(HandleRef self, HandleRef value) => H.Self<SoqlWaveQueryArgs>(self).relSyncBackfillFieldList = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SoqlWaveQueryArgs_relSyncBackfillFieldList_get(HandleRef self) => H.Ref(H.Self<SoqlWaveQueryArgs>(self).relSyncBackfillFieldList);

  // SyncArgs
  public static void delete_SyncArgs(HandleRef self) => H.Delete(self);
  public static void SyncArgs_initializeForNormalSync(HandleRef self) { }
  public static void SyncArgs_initializeForMiniSync(HandleRef self) { }
  public static void SyncArgs_initializeForSingleObjectSync(HandleRef self) { }
  public static void SyncArgs_clearAll(HandleRef self) { }
  public static bool SyncArgs_isNormalSync(HandleRef self) => false;
  public static bool SyncArgs_isMiniSync(HandleRef self) => false;
  public static bool SyncArgs_isSingleObjectSync(HandleRef self) => false;
  public static bool SyncArgs_isSingleObjectOnlySync(HandleRef self) => false;
  public static bool SyncArgs_isMiniAndSingleObjectSync(HandleRef self) => false;
  public static void SyncArgs_setMiniSyncEnabled(HandleRef self, bool isEnabled) { }
  public static void SyncArgs_setRelationshipSync(HandleRef self, bool isRelSync) { }
  public static string SyncArgs_getDescription(HandleRef self) => "";
  public static void SyncArgs_syncedRows_set(HandleRef self, uint value) => H.Self<SyncArgs>(self).syncedRows = value;
  public static uint SyncArgs_syncedRows_get(HandleRef self) => H.Self<SyncArgs>(self).syncedRows;
  public static void SyncArgs_miniSyncObjectTypeList_set(HandleRef self, HandleRef value) => H.Self<SyncArgs>(self).miniSyncObjectTypeList = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SyncArgs_miniSyncObjectTypeList_get(HandleRef self) => H.Ref(H.Self<SyncArgs>(self).miniSyncObjectTypeList);
  public static void SyncArgs_reachabilityStartDate_set(HandleRef self, string value) => H.Self<SyncArgs>(self).reachabilityStartDate = value;
  public static string SyncArgs_reachabilityStartDate_get(HandleRef self) => H.Self<SyncArgs>(self).reachabilityStartDate;
  public static void SyncArgs_reachabilityEndDate_set(HandleRef self, string value) => H.Self<SyncArgs>(self).reachabilityEndDate = value;
  public static string SyncArgs_reachabilityEndDate_get(HandleRef self) => H.Self<SyncArgs>(self).reachabilityEndDate;
  public static void SyncArgs_reachabilityDateFieldMap_set(HandleRef self, HandleRef value) => H.Self<SyncArgs>(self).reachabilityDateFieldMap = H.Copy(H.Get<Map<List<string>>>(value));
  public static IntPtr SyncArgs_reachabilityDateFieldMap_get(HandleRef self) => H.Ref(H.Self<SyncArgs>(self).reachabilityDateFieldMap);
  public static void SyncArgs_updateEndDateOnly_set(HandleRef self, bool value) => H.Self<SyncArgs>(self).updateEndDateOnly = value;
  public static bool SyncArgs_updateEndDateOnly_get(HandleRef self) => H.Self<SyncArgs>(self).updateEndDateOnly;
  public static void SyncArgs_rootObjectId_set(HandleRef self, string value) => H.Self<SyncArgs>(self).rootObjectId = value;
  public static string SyncArgs_rootObjectId_get(HandleRef self) => H.Self<SyncArgs>(self).rootObjectId;
  public static void SyncArgs_parentIdFieldList_set(HandleRef self, HandleRef value) => H.Self<SyncArgs>(self).parentIdFieldList = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SyncArgs_parentIdFieldList_get(HandleRef self) => H.Ref(H.Self<SyncArgs>(self).parentIdFieldList);
  public static void SyncArgs_childRelationshipList_set(HandleRef self, HandleRef value) => H.Self<SyncArgs>(self).childRelationshipList = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SyncArgs_childRelationshipList_get(HandleRef self) => H.Ref(H.Self<SyncArgs>(self).childRelationshipList);
  public static void SyncArgs_rootObjectType_set(HandleRef self, string value) => H.Self<SyncArgs>(self).rootObjectType = value;
  public static string SyncArgs_rootObjectType_get(HandleRef self) => H.Self<SyncArgs>(self).rootObjectType;
  public static void SyncArgs_parentTypeToFieldListMap_set(HandleRef self, HandleRef value) => H.Self<SyncArgs>(self).parentTypeToFieldListMap = H.Copy(H.Get<Map<List<string>>>(value));
  public static IntPtr SyncArgs_parentTypeToFieldListMap_get(HandleRef self) => H.Ref(H.Self<SyncArgs>(self).parentTypeToFieldListMap);
  public static void SyncArgs_childTypeToFieldListMap_set(HandleRef self, HandleRef value) => H.Self<SyncArgs>(self).childTypeToFieldListMap = H.Copy(H.Get<Map<List<string>>>(value));
  public static IntPtr SyncArgs_childTypeToFieldListMap_get(HandleRef self) => H.Ref(H.Self<SyncArgs>(self).childTypeToFieldListMap);
  public static void SyncArgs_sobSyncObjectTypeList_set(HandleRef self, HandleRef value) => H.Self<SyncArgs>(self).sobSyncObjectTypeList = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SyncArgs_sobSyncObjectTypeList_get(HandleRef self) => H.Ref(H.Self<SyncArgs>(self).sobSyncObjectTypeList);
  public static void SyncArgs_showNativeSyncBanner_set(HandleRef self, bool value) => H.Self<SyncArgs>(self).showNativeSyncBanner = value;
  public static bool SyncArgs_showNativeSyncBanner_get(HandleRef self) => H.Self<SyncArgs>(self).showNativeSyncBanner;
  public static void SyncArgs_relSyncInitial_set(HandleRef self, bool value) => H.Self<SyncArgs>(self).relSyncInitial = value;
  public static bool SyncArgs_relSyncInitial_get(HandleRef self) => H.Self<SyncArgs>(self).relSyncInitial;
  public static void SyncArgs_relSyncCatchup_set(HandleRef self, bool value) => H.Self<SyncArgs>(self).relSyncCatchup = value;
  public static bool SyncArgs_relSyncCatchup_get(HandleRef self) => H.Self<SyncArgs>(self).relSyncCatchup;
  public static IntPtr new_SyncArgs() => H.Own(new SyncArgs());

  // SyncData
  public static void delete_SyncData(HandleRef self) => H.Delete(self);
  public static void SyncData_recordsToSync_set(HandleRef self, int value) => H.Self<SyncData>(self).recordsToSync = value;
  public static int SyncData_recordsToSync_get(HandleRef self) => H.Self<SyncData>(self).recordsToSync;
  public static void SyncData_recordsSynced_set(HandleRef self, int value) => H.Self<SyncData>(self).recordsSynced = value;
  public static int SyncData_recordsSynced_get(HandleRef self) => H.Self<SyncData>(self).recordsSynced;
  public static void SyncData_syncStartDate_set(HandleRef self, string value) => H.Self<SyncData>(self).syncStartDate = value;
  public static string SyncData_syncStartDate_get(HandleRef self) => H.Self<SyncData>(self).syncStartDate;
  public static void SyncData_syncEndDate_set(HandleRef self, string value) => H.Self<SyncData>(self).syncEndDate = value;
  public static string SyncData_syncEndDate_get(HandleRef self) => H.Self<SyncData>(self).syncEndDate;
  public static void SyncData_syncArgs_set(HandleRef self, HandleRef value) => H.Self<SyncData>(self).syncArgs = H.Copy(H.Get<SyncArgs>(value));
  public static IntPtr SyncData_syncArgs_get(HandleRef self) => H.Ref(H.Self<SyncData>(self).syncArgs);
  public static IntPtr new_SyncData() => H.Own(new SyncData());

  // SyncQueryInfo
  public static void delete_SyncQueryInfo(HandleRef self) => H.Delete(self);
  public static void SyncQueryInfo_query_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).query = value;
  public static string SyncQueryInfo_query_get(HandleRef self) => H.Self<SyncQueryInfo>(self).query;
  public static void SyncQueryInfo_queryType_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).queryType = value;
  public static int SyncQueryInfo_queryType_get(HandleRef self) => H.Self<SyncQueryInfo>(self).queryType;
  public static void SyncQueryInfo_objectType_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).objectType = value;
  public static string SyncQueryInfo_objectType_get(HandleRef self) => H.Self<SyncQueryInfo>(self).objectType;
  public static void SyncQueryInfo_firstSync_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).firstSync = value;
  public static bool SyncQueryInfo_firstSync_get(HandleRef self) => H.Self<SyncQueryInfo>(self).firstSync;
  public static void SyncQueryInfo_windowBeginDate_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).windowBeginDate = value;
  public static string SyncQueryInfo_windowBeginDate_get(HandleRef self) => H.Self<SyncQueryInfo>(self).windowBeginDate;
  public static void SyncQueryInfo_windowEndDate_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).windowEndDate = value;
  public static string SyncQueryInfo_windowEndDate_get(HandleRef self) => H.Self<SyncQueryInfo>(self).windowEndDate;
  public static void SyncQueryInfo_overrideBeginDate_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).overrideBeginDate = value;
  public static string SyncQueryInfo_overrideBeginDate_get(HandleRef self) => H.Self<SyncQueryInfo>(self).overrideBeginDate;
  public static void SyncQueryInfo_generation_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).generation = value;
  public static int SyncQueryInfo_generation_get(HandleRef self) => H.Self<SyncQueryInfo>(self).generation;
  public static void SyncQueryInfo_successfulRuns_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).successfulRuns = value;
  public static int SyncQueryInfo_successfulRuns_get(HandleRef self) => H.Self<SyncQueryInfo>(self).successfulRuns;
  public static void SyncQueryInfo_runAnalyzeThisSuccessRun_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).runAnalyzeThisSuccessRun = value;
  public static bool SyncQueryInfo_runAnalyzeThisSuccessRun_get(HandleRef self) => H.Self<SyncQueryInfo>(self).runAnalyzeThisSuccessRun;
  public static void SyncQueryInfo_state_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).state = value;
  public static int SyncQueryInfo_state_get(HandleRef self) => H.Self<SyncQueryInfo>(self).state;
  public static void SyncQueryInfo_waveNumber_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).waveNumber = value;
  public static int SyncQueryInfo_waveNumber_get(HandleRef self) => H.Self<SyncQueryInfo>(self).waveNumber;
  public static void SyncQueryInfo_waveWindowOffset_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).waveWindowOffset = value;
  public static int SyncQueryInfo_waveWindowOffset_get(HandleRef self) => H.Self<SyncQueryInfo>(self).waveWindowOffset;
  public static void SyncQueryInfo_waveOffsetSize_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).waveOffsetSize = value;
  public static int SyncQueryInfo_waveOffsetSize_get(HandleRef self) => H.Self<SyncQueryInfo>(self).waveOffsetSize;
  public static void SyncQueryInfo_waveMaxWaves_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).waveMaxWaves = value;
  public static int SyncQueryInfo_waveMaxWaves_get(HandleRef self) => H.Self<SyncQueryInfo>(self).waveMaxWaves;
  public static void SyncQueryInfo_waveWindowBeginDate_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).waveWindowBeginDate = value;
  public static string SyncQueryInfo_waveWindowBeginDate_get(HandleRef self) => H.Self<SyncQueryInfo>(self).waveWindowBeginDate;
  public static void SyncQueryInfo_waveWindowEndDate_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).waveWindowEndDate = value;
  public static string SyncQueryInfo_waveWindowEndDate_get(HandleRef self) => H.Self<SyncQueryInfo>(self).waveWindowEndDate;
  public static void SyncQueryInfo_lastWave_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).lastWave = value;
  public static bool SyncQueryInfo_lastWave_get(HandleRef self) => H.Self<SyncQueryInfo>(self).lastWave;
  public static void SyncQueryInfo_cdlSync_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).cdlSync = value;
  public static bool SyncQueryInfo_cdlSync_get(HandleRef self) => H.Self<SyncQueryInfo>(self).cdlSync;
  public static void SyncQueryInfo_fullRecordSync_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).fullRecordSync = value;
  public static bool SyncQueryInfo_fullRecordSync_get(HandleRef self) => H.Self<SyncQueryInfo>(self).fullRecordSync;
  public static void SyncQueryInfo_contentTablesSync_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).contentTablesSync = value;
  public static bool SyncQueryInfo_contentTablesSync_get(HandleRef self) => H.Self<SyncQueryInfo>(self).contentTablesSync;
  public static void SyncQueryInfo_idSourceTable_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).idSourceTable = value;
  public static string SyncQueryInfo_idSourceTable_get(HandleRef self) => H.Self<SyncQueryInfo>(self).idSourceTable;
  public static void SyncQueryInfo_groupNumber_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).groupNumber = value;
  public static int SyncQueryInfo_groupNumber_get(HandleRef self) => H.Self<SyncQueryInfo>(self).groupNumber;
  public static void SyncQueryInfo_relSync_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).relSync = value;
  public static bool SyncQueryInfo_relSync_get(HandleRef self) => H.Self<SyncQueryInfo>(self).relSync;
  public static void SyncQueryInfo_relSyncDepth_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).relSyncDepth = value;
  public static int SyncQueryInfo_relSyncDepth_get(HandleRef self) => H.Self<SyncQueryInfo>(self).relSyncDepth;
  public static void SyncQueryInfo_relSyncInitial_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).relSyncInitial = value;
  public static bool SyncQueryInfo_relSyncInitial_get(HandleRef self) => H.Self<SyncQueryInfo>(self).relSyncInitial;
  public static void SyncQueryInfo_relSyncCatchup_set(HandleRef self, bool value) => H.Self<SyncQueryInfo>(self).relSyncCatchup = value;
  public static bool SyncQueryInfo_relSyncCatchup_get(HandleRef self) => H.Self<SyncQueryInfo>(self).relSyncCatchup;
  public static void SyncQueryInfo_rsi_set(HandleRef self, HandleRef value) => H.Self<SyncQueryInfo>(self).rsi = H.Get<object>(value);
  public static IntPtr SyncQueryInfo_rsi_get(HandleRef self) => H.Ref(H.Self<SyncQueryInfo>(self).rsi);
  public static void SyncQueryInfo_relSyncQueryType_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).relSyncQueryType = value;
  public static string SyncQueryInfo_relSyncQueryType_get(HandleRef self) => H.Self<SyncQueryInfo>(self).relSyncQueryType;
  public static void SyncQueryInfo_relSyncSoqlFilter_set(HandleRef self, string value) => H.Self<SyncQueryInfo>(self).relSyncSoqlFilter = value;
  public static string SyncQueryInfo_relSyncSoqlFilter_get(HandleRef self) => H.Self<SyncQueryInfo>(self).relSyncSoqlFilter;
  public static void SyncQueryInfo_syncGeneration_set(HandleRef self, int value) => H.Self<SyncQueryInfo>(self).syncGeneration = value;
  public static int SyncQueryInfo_syncGeneration_get(HandleRef self) => H.Self<SyncQueryInfo>(self).syncGeneration;
  public static void SyncQueryInfo_relSyncBackfillFieldList_set(HandleRef self, HandleRef value) => H.Self<SyncQueryInfo>(self).relSyncBackfillFieldList = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SyncQueryInfo_relSyncBackfillFieldList_get(HandleRef self) => H.Ref(H.Self<SyncQueryInfo>(self).relSyncBackfillFieldList);
  public static IntPtr new_SyncQueryInfo() => H.Own(new SyncQueryInfo());
}

}
