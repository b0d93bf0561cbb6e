// Stand-in: the native sftool engine, the objects behind the sync arguments and per-object sync state.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

/// <summary>What a sync is asked to do: a normal sync, a mini sync or a single object sync.</summary>
internal class SyncArgs : NativeStruct {
  internal const int Normal = 1;
  internal const int Mini = 2;
  internal const int SingleObject = 3;

  public int kind;
  public bool miniSyncEnabled;
  public bool relationshipSync;
  public uint syncedRows;
  public List<string> miniSyncObjectTypeList = new List<string>();
  public string reachabilityStartDate = "";
  public string reachabilityEndDate = "";
  public Map<List<string>> reachabilityDateFieldMap = new Map<List<string>>();
  public bool updateEndDateOnly;
  public string rootObjectId = "";
  public List<string> parentIdFieldList = new List<string>();
  public List<string> childRelationshipList = new List<string>();
  public string rootObjectType = "";
  public Map<List<string>> parentTypeToFieldListMap = new Map<List<string>>();
  public Map<List<string>> childTypeToFieldListMap = new Map<List<string>>();
  public List<string> sobSyncObjectTypeList = new List<string>();
  public bool showNativeSyncBanner;
  public bool relSyncInitial;
  public bool relSyncCatchup;

  internal void Clear() {
    SyncArgs blank = new SyncArgs();
    foreach (System.Reflection.FieldInfo f in typeof(SyncArgs).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
      f.SetValue(this, f.GetValue(blank));
  }

  internal void Initialize(int kind) {
    Clear();
    this.kind = kind;
  }

  internal string Description() {
    string what = kind == Mini ? "mini sync" : kind == SingleObject ? "single object sync" : kind == Normal ? "normal sync" : "sync";
    if (kind == SingleObject && rootObjectId.Length > 0)
      what += " of " + rootObjectType + " " + rootObjectId;
    return what;
  }
}

internal class SyncData : NativeStruct {
  public int recordsToSync;
  public int recordsSynced;
  public string syncStartDate = "";
  public string syncEndDate = "";
  public SyncArgs syncArgs = new SyncArgs();
}

internal class SyncQueryInfo : NativeStruct {
  public string query = "";
  public int queryType;
  public string objectType = "";
  public bool firstSync;
  public string windowBeginDate = "";
  public string windowEndDate = "";
  public string overrideBeginDate = "";
  public int generation;
  public int successfulRuns;
  public bool runAnalyzeThisSuccessRun;
  public int state;
  public int waveNumber;
  public int waveWindowOffset;
  public int waveOffsetSize;
  public int waveMaxWaves;
  public string waveWindowBeginDate = "";
  public string waveWindowEndDate = "";
  public bool lastWave;
  public bool cdlSync;
  public bool fullRecordSync;
  public bool contentTablesSync;
  public string idSourceTable = "";
  public int groupNumber;
  public bool relSync;
  public int relSyncDepth;
  public bool relSyncInitial;
  public bool relSyncCatchup;
  public object rsi;
  public string relSyncQueryType = "";
  public string relSyncSoqlFilter = "";
  public int syncGeneration;
  public List<string> relSyncBackfillFieldList = new List<string>();
}

internal class SoqlWaveQueryArgs : NativeStruct {
  public bool firstSync;
  public bool lastWave;
  public int queryType;
  public bool useSyncWindow;
  public string beginDate = "";
  public string endDate = "";
  public bool filterByUserId;
  public List<string> ownerIdList = new List<string>();
  public int offset;
  public int limit;
  public string currentUserId = "";
  public object shouldIgnoreUserIdFilterObjectMap;
  public string syncFilterIn = "";
  public string cdlSyncFilterIn = "";
  public object feedObjectList;
  public bool removeParentheses;
  public bool cdlSync;
  public bool fullRecordSync;
  public SObject cdlSchema = new SObject();
  public bool contentTablesSync;
  public string idSourceTable = "";
  public List<string> idList = new List<string>();
  public bool relSync;
  public int relSyncDepth;
  public bool relSyncInitial;
  public bool relSyncCatchup;
  public string relSyncCatchupFieldList = "";
  public object rsi;
  public string relSyncQueryType = "";
  public int syncGeneration;
  public List<string> relSyncBackfillFieldList = new List<string>();
}

internal class EnqueueArguments : NativeStruct {
  public object workingList;
  public object cursorBatchList;
  public bool cdlSync;
  public bool fullRecordSync;
  public bool contentTablesSync;
  public object cdlWorkingList;
  public object totalHandledSoFarMap;
  public object maxWavesMap;
  public object completedWavesMap;
  public int waveOffsetSize;
  public int waveMaxWaves;
  public uint expected;
  public int queryType;
  public string countQueryWindowEndDate = "";
  public SyncArgs syncArgs = new SyncArgs();
  public int syncGeneration;
  public bool relSync;
  public int relSyncDepth;
  public Map<List<string>> relSyncBackfill = new Map<List<string>>();
}

}
