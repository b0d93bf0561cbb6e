// Stand-in: the native sftool engine, entry points: the document library (NativeDocumentSubsystem) and its callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of DocumentSubsystemCallbacks, NativeDocumentSubsystem. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // DocumentSubsystemCallbacks
  public static void delete_DocumentSubsystemCallbacks(HandleRef self) => H.Delete(self);
  public static IntPtr new_DocumentSubsystemCallbacks() => H.Own(new DocumentSubsystemCallbacks());
  public static void DocumentSubsystemCallbacks_setUseNetworkFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).UseNetworkFunc = func;
  public static void DocumentSubsystemCallbacks_setFreeNetworkFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).FreeNetworkFunc = func;
  public static void DocumentSubsystemCallbacks_setUseIdlePreventionFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).UseIdlePreventionFunc = func;
  public static void DocumentSubsystemCallbacks_setFreeIdlePreventionFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).FreeIdlePreventionFunc = func;
  public static void DocumentSubsystemCallbacks_setSyncPercentDoneFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).SyncPercentDoneFunc = func;
  public static void DocumentSubsystemCallbacks_setOperationFinishedFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).OperationFinishedFunc = func;
  public static void DocumentSubsystemCallbacks_setSyncDownloadErrorFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).SyncDownloadErrorFunc = func;
  public static void DocumentSubsystemCallbacks_setSyncFinishedFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).SyncFinishedFunc = func;
  public static void DocumentSubsystemCallbacks_setUpdateBadgeFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).UpdateBadgeFunc = func;
  public static void DocumentSubsystemCallbacks_setRepaintFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).RepaintFunc = func;
  public static void DocumentSubsystemCallbacks_setHaveNetworkConnectivityFunc(HandleRef self, Delegate func) => H.Self<DocumentSubsystemCallbacks>(self).HaveNetworkConnectivityFunc = func;

  // NativeDocumentSubsystem
  public static void delete_NativeDocumentSubsystem(HandleRef self) => H.Delete(self);
  public static IntPtr NativeDocumentSubsystem_create_instance(HandleRef sess) => H.Ref(NativeDocumentSubsystem.Create(H.Get<NativeSalesforceSession>(sess)));
  public static IntPtr NativeDocumentSubsystem_get_instance() => H.Ref(NativeDocumentSubsystem.Instance);
  public static void NativeDocumentSubsystem_shutdownNow(HandleRef self) => H.Self<NativeDocumentSubsystem>(self).ShutdownNow();
  public static void NativeDocumentSubsystem_disableEncryption(HandleRef self) { }
  public static void NativeDocumentSubsystem_enableEncryption(HandleRef self) { }
  public static int NativeDocumentSubsystem_init(HandleRef self, HandleRef ec, string dbFileName, string docsSubDir) => H.Self<NativeDocumentSubsystem>(self).Init(H.Get<ErrorContainer>(ec), dbFileName, docsSubDir);
  public static void NativeDocumentSubsystem_setExpirationThresholdMillis(HandleRef self, long value) { }
  public static void NativeDocumentSubsystem_setNoshareKeyword(HandleRef self, string value) { }
  public static void NativeDocumentSubsystem_initCallbacks(HandleRef self, HandleRef cb) => H.Self<NativeDocumentSubsystem>(self).callbacks = H.Copy(H.Get<DocumentSubsystemCallbacks>(cb));
  public static bool NativeDocumentSubsystem_hasSynced(HandleRef self) => true;
  public static void NativeDocumentSubsystem_setSuppressDocSync(HandleRef self, bool val) => H.Self<NativeDocumentSubsystem>(self).suppressDocSync = val;
  public static void NativeDocumentSubsystem_syncLoop(HandleRef self) { }
  public static int NativeDocumentSubsystem_readUpdateList(HandleRef self, HandleRef ec, HandleRef list) => 0;
  public static int NativeDocumentSubsystem_calcBadgeValue(HandleRef self, HandleRef ec, ref bool isHidden, out string badgeValue) { badgeValue = ""; return 0; }
  public static int NativeDocumentSubsystem_readSqlList(HandleRef self, HandleRef ec, string sqlQuery, HandleRef list) => H.Self<NativeDocumentSubsystem>(self).ReadSqlList(H.Get<ErrorContainer>(ec), sqlQuery, H.Self<List<SObjectData>>(list));
  public static int NativeDocumentSubsystem_calcSalesforceCellProperties(HandleRef self, HandleRef ec, string ContentDocumentId, ref int idx, HandleRef state, HandleRef cellButtonTitle, ref bool hidden, ref bool interaction, ref bool subscribed, ref bool shareable) => 0;
  public static int NativeDocumentSubsystem_getLocalFullPathFilename(HandleRef self, HandleRef ec, int idx, out string fullPathFilename) { string id; return H.Self<NativeDocumentSubsystem>(self).LocalFile(H.Get<ErrorContainer>(ec), idx, out fullPathFilename, out id); }
  public static int NativeDocumentSubsystem_getLocalFullPathFilenameAndId(HandleRef self, HandleRef ec, int idx, out string fullPathFilename, out string crmId) => H.Self<NativeDocumentSubsystem>(self).LocalFile(H.Get<ErrorContainer>(ec), idx, out fullPathFilename, out crmId);
  public static int NativeDocumentSubsystem_getLocalFullPathFilenameAndIdByTitle(HandleRef self, HandleRef ec, string documentTitle, out string fullPathFilename, out string crmId) => H.Self<NativeDocumentSubsystem>(self).LocalFileByTitle(H.Get<ErrorContainer>(ec), documentTitle, out fullPathFilename, out crmId);
  public static int NativeDocumentSubsystem_getLocalDocumentTitle(HandleRef self, HandleRef ec, string ContentDocumentId, out string documentTitle) { int idx = -1; return H.Self<NativeDocumentSubsystem>(self).IndexAndTitle(H.Get<ErrorContainer>(ec), ContentDocumentId, ref idx, out documentTitle); }
  public static int NativeDocumentSubsystem_getLocalDocumentIndexAndTitle(HandleRef self, HandleRef ec, string ContentDocumentId, ref int idx, out string documentTitle) => H.Self<NativeDocumentSubsystem>(self).IndexAndTitle(H.Get<ErrorContainer>(ec), ContentDocumentId, ref idx, out documentTitle);
  public static int NativeDocumentSubsystem_getDocumentIndexAndTitle(HandleRef self, HandleRef ec, string ContentDocumentId, ref int idx, out string documentTitle) => H.Self<NativeDocumentSubsystem>(self).IndexAndTitle(H.Get<ErrorContainer>(ec), ContentDocumentId, ref idx, out documentTitle);
  public static int NativeDocumentSubsystem_getDocumentState(HandleRef self, HandleRef ec, ref int idx, ref bool needInstall, ref bool needUpdate) => H.Self<NativeDocumentSubsystem>(self).State(H.Get<ErrorContainer>(ec), idx, ref needInstall, ref needUpdate);
  public static int NativeDocumentSubsystem_calcCellProperties(HandleRef self, HandleRef ec, bool updateScreen, int idx, HandleRef state, HandleRef cellButtonTitle, ref bool hidden, ref bool interaction, ref bool shareable) => 0;
  public static int NativeDocumentSubsystem_run(HandleRef self, HandleRef ec) => 0;
  public static int NativeDocumentSubsystem_pause(HandleRef self, HandleRef ec) => 0;
  public static int NativeDocumentSubsystem_interrupt(HandleRef self, HandleRef ec) => 0;
  public static void NativeDocumentSubsystem_bridge_ping(HandleRef self) { }
  public static void NativeDocumentSubsystem_sync(HandleRef self) => H.Self<NativeDocumentSubsystem>(self).ReloadInBackground();
  public static void NativeDocumentSubsystem_autosync(HandleRef self) => H.Self<NativeDocumentSubsystem>(self).ReloadInBackground();
  public static int NativeDocumentSubsystem_subscribe__SWIG_0(HandleRef self, HandleRef ec, string ContentDocumentId, bool autoSubscribeRequest) => 0;
  public static int NativeDocumentSubsystem_subscribe__SWIG_1(HandleRef self, HandleRef ec, string ContentDocumentId) => 0;
  public static int NativeDocumentSubsystem_unsubscribe(HandleRef self, HandleRef ec, int idx) => H.Self<NativeDocumentSubsystem>(self).Remove(idx, false);
  public static int NativeDocumentSubsystem_unsubscribeAll(HandleRef self, HandleRef ec) => H.Self<NativeDocumentSubsystem>(self).UnsubscribeAll();
  public static int NativeDocumentSubsystem_install__SWIG_0(HandleRef self, HandleRef ec, int idx) => H.Self<NativeDocumentSubsystem>(self).Install(H.Get<ErrorContainer>(ec), idx);
  public static int NativeDocumentSubsystem_install__SWIG_1(HandleRef self, HandleRef ec, int idx, bool waitOnCompletion) => H.Self<NativeDocumentSubsystem>(self).Install(H.Get<ErrorContainer>(ec), idx);
  public static int NativeDocumentSubsystem_update__SWIG_0(HandleRef self, HandleRef ec, int idx) => H.Self<NativeDocumentSubsystem>(self).Install(H.Get<ErrorContainer>(ec), idx);
  public static int NativeDocumentSubsystem_update__SWIG_1(HandleRef self, HandleRef ec, int idx, bool waitOnCompletion) => H.Self<NativeDocumentSubsystem>(self).Install(H.Get<ErrorContainer>(ec), idx);
  public static int NativeDocumentSubsystem_finishOperation(HandleRef self, HandleRef ec, int idx, int syncResult, HandleRef futureDest) => 0;
  public static int NativeDocumentSubsystem_touchViewed(HandleRef self, HandleRef ec, int idx) => H.Self<NativeDocumentSubsystem>(self).TouchViewed(idx);
  public static int NativeDocumentSubsystem_removeFromRecent(HandleRef self, HandleRef ec, int idx) => 0;
  public static void NativeDocumentSubsystem_reloadInBackground(HandleRef self) => H.Self<NativeDocumentSubsystem>(self).ReloadInBackground();
  public static void NativeDocumentSubsystem_reloadInBackgroundIfNeedSoql(HandleRef self) => H.Self<NativeDocumentSubsystem>(self).ReloadInBackground();
  public static bool NativeDocumentSubsystem_dbRekey(HandleRef self, string oldKey) => false;
  public static bool NativeDocumentSubsystem_getSyncThreadRunning(HandleRef self) => H.Self<NativeDocumentSubsystem>(self).Running;
  public static int NativeDocumentSubsystem_getSyncState(HandleRef self, HandleRef ec, HandleRef value) => 0;
  public static IntPtr NativeDocumentSubsystem_getSoqlList(HandleRef self) => H.Own(H.Self<NativeDocumentSubsystem>(self).SoqlList());
  public static long NativeDocumentSubsystem_getSoqlListTimestampMillis(HandleRef self) => 0;
  public static uint NativeDocumentSubsystem_getSoqlListSize(HandleRef self) => (uint)H.Self<NativeDocumentSubsystem>(self).SoqlList().Count;
  public static int NativeDocumentSubsystem_getSoqlListResult(HandleRef self) => 0;
  public static void NativeDocumentSubsystem_getSharedDocumentPath(HandleRef self, out string value) { value = H.Self<NativeDocumentSubsystem>(self).Folder; }
  public static void NativeDocumentSubsystem_getSharedDocumentHTMLResourcePath(HandleRef self, out string value) { value = ""; }
  public static void NativeDocumentSubsystem_getSharedDocumentHTMLStagingPath(HandleRef self, out string value) { value = ""; }
  public static void NativeDocumentSubsystem_notifySync(HandleRef self) => H.Self<NativeDocumentSubsystem>(self).ReloadInBackground();
}

}
