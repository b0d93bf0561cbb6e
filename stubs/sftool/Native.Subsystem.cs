// Stand-in: the native sftool engine, the objects behind the record store and sync engine (NativeSalesforceSubsystem) and its callbacks, formula results, ids, list views and filter fields.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class NativeSalesforceSubsystem {
  internal static NativeSalesforceSubsystem Instance;

  public SalesforceSubsystemCallbacks callbacks;
}

internal class SalesforceSubsystemCallbacks : NativeStruct {
  public object crashLogFunc;
  public object syncBannerEnableFunc;
  public Delegate GetEnabledDatastoresFunc;
  public Delegate NotifyDatastoresResultFunc;
  public Delegate NotifySyncResultFunc;
  public Delegate UseIdlePreventionFunc;
  public Delegate FreeIdlePreventionFunc;
  public Delegate UseNetworkFunc;
  public Delegate FreeNetworkFunc;
  public Delegate SyncLogFunc;
  public Delegate SyncPercentDoneFunc;
  public Delegate NotifySchemaChangeFunc;
  public Delegate SchemaChangeLogFunc;
  public Delegate NotifyDbMigrationFunc;
  public Delegate DbMigrationLogFunc;
  public Delegate InvalidatePageLayout;
  public Delegate InvalidateAllPageLayouts;
  public Delegate NotifySObjectsInitializedFunc;
  public Delegate GetFormattedFieldValueFunc;
  public Delegate GetFormattedDateValueFunc;
  public Delegate GetFormattedNumberValueFunc;
  public Delegate ResolveUserVariablesFunc;
}

internal class SFDCFormulaResult : NativeStruct {
  public double d;
  public long i;
  public string str = "";
  public int type;
  public uint errflags;
  public bool b;
  public bool is_percent;
  public bool is_id;
  public bool is_null;
}

internal class TranslatedId : NativeStruct {
  public string garnoviaId = "";
  public string salesforceId = "";
}

internal class ListView_t : NativeStruct {
  public string listViewId = "";
  public string label = "";
  public string lastModifiedDate = "";
}

internal class FilterField : NativeStruct {
  public string sourceObject = "";
  public string sourceField = "";
  public string sourceLabel = "";
  public string relationshipIdField = "";
  public string filterFieldValue = "";
  public string referenceWhereClause = "";
}

}
