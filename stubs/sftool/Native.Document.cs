// Stand-in: the native sftool engine, the objects behind the document library (NativeDocumentSubsystem) and its callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class NativeDocumentSubsystem {
  internal static NativeDocumentSubsystem Instance;

  public DocumentSubsystemCallbacks callbacks;
}

internal class DocumentSubsystemCallbacks : NativeStruct {
  public Delegate UseNetworkFunc;
  public Delegate FreeNetworkFunc;
  public Delegate UseIdlePreventionFunc;
  public Delegate FreeIdlePreventionFunc;
  public Delegate SyncPercentDoneFunc;
  public Delegate OperationFinishedFunc;
  public Delegate SyncDownloadErrorFunc;
  public Delegate SyncFinishedFunc;
  public Delegate UpdateBadgeFunc;
  public Delegate RepaintFunc;
  public Delegate HaveNetworkConnectivityFunc;
}

}
