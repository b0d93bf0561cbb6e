/*
 * Wraps a native document subsystem object in a managed class. Each public method passes its
 * arguments to a matching entry point on sftoolPINVOKE, turning other wrappers into raw pointers
 * through their getCPtr, and then rethrows any exception the native side left pending. Instances
 * come from create_instance, which returns an owning wrapper, or from get_instance, which returns
 * a non-owning one. The constructor records that choice, and Dispose deletes the native object
 * only when it is owned. The only state the methods share is the handle in swigCPtr; after Dispose
 * it holds a zero handle, and later calls pass that null pointer to native code.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds no managed state besides the native handle and two flags, so a wrapper is cheap to create
/// and copy by reference; the native object behind it may be shared between wrappers.
/// </summary>
public class NativeDocumentSubsystem : xpulsar.IDocumentSubsystem, IDisposable {
  /// <summary>
  /// The ownership flag decides whether Dispose or the finalizer will delete the native object;
  /// HandleRef ties the pointer to this wrapper so the wrapper stays reachable for the length of
  /// each native call that receives it.
  /// </summary>
  internal NativeDocumentSubsystem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }


  /// <summary>
  /// A null wrapper maps to a zero handle instead of throwing, so callers can pass null wherever a
  /// native pointer is expected and the native side receives a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(NativeDocumentSubsystem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing _dispose_lock first means the finalizer runs the release logic directly rather than
  /// taking a lock on this instance.
  /// </summary>
  ~NativeDocumentSubsystem() {
    _dispose_lock = false;
    Dispose();
  }

/// <summary>
/// Safe to call more than once: the first call releases the native object and zeroes the handle,
/// and any later call finds the zero handle and skips straight to SuppressFinalize.
/// </summary>
public virtual void Dispose() {
  Action act = delegate() {
    // A zero handle means either the wrapper was never given a pointer or it has already been
    // disposed; in both cases there is nothing to delete.
    if(swigCPtr.Handle != IntPtr.Zero) {
      // The owned flag is cleared before the native delete so that, even if the delete is reached
      // again through another path, the native object is freed once.
      if (swigCMemOwnBase) {
        swigCMemOwnBase = false;
        sftoolPINVOKE.delete_NativeDocumentSubsystem(swigCPtr);
      }
      // The handle is zeroed for owned and non-owned wrappers alike, so a disposed get_instance
      // wrapper also stops pointing at the shared object.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    // Runs on every path, including an already-disposed wrapper, so an explicitly disposed object
    // never reaches the finalizer.
    GC.SuppressFinalize(this);
  };

  // Explicit calls serialize on the instance monitor; only the finalizer path, which has set
  // _dispose_lock to false, runs without the lock.
  if (_dispose_lock) {
  lock (this) {
    act();
  }
} else {
  act();
}
}

  public static NativeDocumentSubsystem create_instance(NativeSalesforceSession sess) {
    // A null session becomes a zero pointer through getCPtr, and how the native call treats that
    // is decided natively.
    IntPtr cPtr = sftoolPINVOKE.NativeDocumentSubsystem_create_instance(NativeSalesforceSession.getCPtr(sess));
    // A zero pointer from native code yields null; otherwise the wrapper owns the new object and
    // will delete it on Dispose.
    NativeDocumentSubsystem ret = (cPtr == IntPtr.Zero) ? null : new NativeDocumentSubsystem(cPtr, true);
    // The wrapper is built before the pending check, so if an exception is thrown here the owning
    // wrapper is dropped and its native object is left for the finalizer to delete.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static NativeDocumentSubsystem get_instance() {
    IntPtr cPtr = sftoolPINVOKE.NativeDocumentSubsystem_get_instance();
    // This wrapper is created as non-owning, so disposing it leaves the shared native object in
    // place.
    NativeDocumentSubsystem ret = (cPtr == IntPtr.Zero) ? null : new NativeDocumentSubsystem(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void shutdownNow() {
    // Each method from here on follows the same order: call native code, then rethrow a pending
    // native exception before returning anything, so a returned value is never seen when the
    // native call raised an error.
    sftoolPINVOKE.NativeDocumentSubsystem_shutdownNow(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void disableEncryption() {
    sftoolPINVOKE.NativeDocumentSubsystem_disableEncryption(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void enableEncryption() {
    sftoolPINVOKE.NativeDocumentSubsystem_enableEncryption(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public int init(ErrorContainer ec, string dbFileName, string docsSubDir) {
    // The int status is returned unchanged; this wrapper attaches no meaning to its values, so
    // callers must interpret it themselves.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_init(swigCPtr, ErrorContainer.getCPtr(ec), dbFileName, docsSubDir);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setExpirationThresholdMillis(long value) {
    // The long is passed through unchanged with no range check, so zero or negative values reach
    // native code as given.
    sftoolPINVOKE.NativeDocumentSubsystem_setExpirationThresholdMillis(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setNoshareKeyword(string value) {
    sftoolPINVOKE.NativeDocumentSubsystem_setNoshareKeyword(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void initCallbacks(DocumentSubsystemCallbacks cb) {
    // Only the callbacks object's pointer crosses to native code, so the caller must keep that
    // object alive and undisposed for as long as native code may use it.
    sftoolPINVOKE.NativeDocumentSubsystem_initCallbacks(swigCPtr, DocumentSubsystemCallbacks.getCPtr(cb));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasSynced() {
    bool ret = sftoolPINVOKE.NativeDocumentSubsystem_hasSynced(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSuppressDocSync(bool val) {
    sftoolPINVOKE.NativeDocumentSubsystem_setSuppressDocSync(swigCPtr, val);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void syncLoop() {
    sftoolPINVOKE.NativeDocumentSubsystem_syncLoop(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public int readUpdateList(ErrorContainer ec, SObjectDataList list) {
    // The list is passed by pointer, so results land in the caller's SObjectDataList rather than
    // in a new object.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_readUpdateList(swigCPtr, ErrorContainer.getCPtr(ec), SObjectDataList.getCPtr(list));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// isHidden is ref, so the caller must initialise it and native code may read it as well as
  /// overwrite it, while badgeValue is out and always receives a value.
  /// </summary>
  public int calcBadgeValue(ErrorContainer ec, ref bool isHidden, out string badgeValue) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_calcBadgeValue(swigCPtr, ErrorContainer.getCPtr(ec), ref isHidden, out badgeValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int readSqlList(ErrorContainer ec, string sqlQuery, SObjectDataList list) {
    // The query string goes to native code as given; this wrapper neither validates nor escapes
    // it.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_readSqlList(swigCPtr, ErrorContainer.getCPtr(ec), sqlQuery, SObjectDataList.getCPtr(list));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int calcSalesforceCellProperties(ErrorContainer ec, string ContentDocumentId, ref int idx, SWIGTYPE_p_docstate_t state, SWIGTYPE_p_docbutton_t cellButtonTitle, ref bool hidden, ref bool interaction, ref bool subscribed, ref bool shareable) {
    // state and cellButtonTitle cross as raw pointers through their getCPtr, so a null wrapper
    // there becomes a zero pointer; idx and the four flags are ref, so they need initial values
    // and may come back changed.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_calcSalesforceCellProperties(swigCPtr, ErrorContainer.getCPtr(ec), ContentDocumentId, ref idx, SWIGTYPE_p_docstate_t.getCPtr(state), SWIGTYPE_p_docbutton_t.getCPtr(cellButtonTitle), ref hidden, ref interaction, ref subscribed, ref shareable);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getLocalFullPathFilename(ErrorContainer ec, int idx, out string fullPathFilename) {
    // The index and title lookups below differ only in key (index, title or ContentDocumentId) and
    // in which of path, id and title they return through out or ref parameters.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_getLocalFullPathFilename(swigCPtr, ErrorContainer.getCPtr(ec), idx, out fullPathFilename);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getLocalFullPathFilenameAndId(ErrorContainer ec, int idx, out string fullPathFilename, out string crmId) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_getLocalFullPathFilenameAndId(swigCPtr, ErrorContainer.getCPtr(ec), idx, out fullPathFilename, out crmId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getLocalFullPathFilenameAndIdByTitle(ErrorContainer ec, string documentTitle, out string fullPathFilename, out string crmId) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_getLocalFullPathFilenameAndIdByTitle(swigCPtr, ErrorContainer.getCPtr(ec), documentTitle, out fullPathFilename, out crmId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getLocalDocumentTitle(ErrorContainer ec, string ContentDocumentId, out string documentTitle) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_getLocalDocumentTitle(swigCPtr, ErrorContainer.getCPtr(ec), ContentDocumentId, out documentTitle);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getLocalDocumentIndexAndTitle(ErrorContainer ec, string ContentDocumentId, ref int idx, out string documentTitle) {
    // idx is ref here, so the caller's initial value reaches native code and is replaced by
    // whatever the native side writes back.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_getLocalDocumentIndexAndTitle(swigCPtr, ErrorContainer.getCPtr(ec), ContentDocumentId, ref idx, out documentTitle);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getDocumentIndexAndTitle(ErrorContainer ec, string ContentDocumentId, ref int idx, out string documentTitle) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_getDocumentIndexAndTitle(swigCPtr, ErrorContainer.getCPtr(ec), ContentDocumentId, ref idx, out documentTitle);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getDocumentState(ErrorContainer ec, ref int idx, ref bool needInstall, ref bool needUpdate) {
    // All three parameters are ref, so the caller supplies starting values and reads the updated
    // index and install/update flags after the call.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_getDocumentState(swigCPtr, ErrorContainer.getCPtr(ec), ref idx, ref needInstall, ref needUpdate);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int calcCellProperties(ErrorContainer ec, bool updateScreen, int idx, SWIGTYPE_p_docstate_t state, SWIGTYPE_p_docbutton_t cellButtonTitle, ref bool hidden, ref bool interaction, ref bool shareable) {
    // Unlike calcSalesforceCellProperties, idx is passed by value here and there is no subscribed
    // flag, so the caller's index is never changed.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_calcCellProperties(swigCPtr, ErrorContainer.getCPtr(ec), updateScreen, idx, SWIGTYPE_p_docstate_t.getCPtr(state), SWIGTYPE_p_docbutton_t.getCPtr(cellButtonTitle), ref hidden, ref interaction, ref shareable);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int run(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_run(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int pause(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_pause(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int interrupt(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_interrupt(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void bridge_ping() {
    sftoolPINVOKE.NativeDocumentSubsystem_bridge_ping(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void sync() {
    sftoolPINVOKE.NativeDocumentSubsystem_sync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void autosync() {
    sftoolPINVOKE.NativeDocumentSubsystem_autosync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public int subscribe(ErrorContainer ec, string ContentDocumentId, bool autoSubscribeRequest) {
    // The two subscribe overloads map to separate native entry points rather than one calling the
    // other, so the value used when autoSubscribeRequest is omitted is decided natively.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_subscribe__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), ContentDocumentId, autoSubscribeRequest);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int subscribe(ErrorContainer ec, string ContentDocumentId) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_subscribe__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), ContentDocumentId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int unsubscribe(ErrorContainer ec, int idx) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_unsubscribe(swigCPtr, ErrorContainer.getCPtr(ec), idx);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int unsubscribeAll(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_unsubscribeAll(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int install(ErrorContainer ec, int idx) {
    // As with subscribe, omitting waitOnCompletion selects a separate native entry point instead
    // of a managed default.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_install__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), idx);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int install(ErrorContainer ec, int idx, bool waitOnCompletion) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_install__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), idx, waitOnCompletion);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int update(ErrorContainer ec, int idx) {
    // Same overload split as install: the one-argument form has its own native entry point.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_update__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), idx);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int update(ErrorContainer ec, int idx, bool waitOnCompletion) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_update__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), idx, waitOnCompletion);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int finishOperation(ErrorContainer ec, int idx, SyncResult_t syncResult, SObjectData futureDest) {
    // The enum is cast to int for the native call, so any SyncResult_t value, including one not
    // named in the enum, crosses as its raw number.
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_finishOperation(swigCPtr, ErrorContainer.getCPtr(ec), idx, (int)syncResult, SObjectData.getCPtr(futureDest));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int touchViewed(ErrorContainer ec, int idx) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_touchViewed(swigCPtr, ErrorContainer.getCPtr(ec), idx);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int removeFromRecent(ErrorContainer ec, int idx) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_removeFromRecent(swigCPtr, ErrorContainer.getCPtr(ec), idx);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void reloadInBackground() {
    sftoolPINVOKE.NativeDocumentSubsystem_reloadInBackground(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void reloadInBackgroundIfNeedSoql() {
    sftoolPINVOKE.NativeDocumentSubsystem_reloadInBackgroundIfNeedSoql(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool dbRekey(string oldKey) {
    // Only the old key is passed; the boolean result is returned without further checking here.
    bool ret = sftoolPINVOKE.NativeDocumentSubsystem_dbRekey(swigCPtr, oldKey);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getSyncThreadRunning() {
    bool ret = sftoolPINVOKE.NativeDocumentSubsystem_getSyncThreadRunning(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getSyncState(ErrorContainer ec, SWIGTYPE_p_docsyncstate_t value) {
    int ret = sftoolPINVOKE.NativeDocumentSubsystem_getSyncState(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_docsyncstate_t.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectDataList getSoqlList() {
    // No zero-pointer check is made here, unlike create_instance: a SObjectDataList wrapper is
    // always built, with true as its second argument.
    SObjectDataList ret = new SObjectDataList(sftoolPINVOKE.NativeDocumentSubsystem_getSoqlList(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public long getSoqlListTimestampMillis() {
    long ret = sftoolPINVOKE.NativeDocumentSubsystem_getSoqlListTimestampMillis(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint getSoqlListSize() {
    // Returned as an unsigned count, so it cannot be negative; a caller converting it to int must
    // allow for values above int.MaxValue.
    uint ret = sftoolPINVOKE.NativeDocumentSubsystem_getSoqlListSize(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SfResult_t getSoqlListResult() {
    // The native int is cast straight to SfResult_t, so an unlisted value comes back as an enum
    // holding that raw number rather than raising an error.
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeDocumentSubsystem_getSoqlListResult(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void getSharedDocumentPath(out string value) {
    // The three path getters return through an out string rather than a return value, so the
    // caller always gets the variable assigned even though the method is void.
    sftoolPINVOKE.NativeDocumentSubsystem_getSharedDocumentPath(swigCPtr, out value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void getSharedDocumentHTMLResourcePath(out string value) {
    sftoolPINVOKE.NativeDocumentSubsystem_getSharedDocumentHTMLResourcePath(swigCPtr, out value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void getSharedDocumentHTMLStagingPath(out string value) {
    sftoolPINVOKE.NativeDocumentSubsystem_getSharedDocumentHTMLStagingPath(swigCPtr, out value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void notifySync() {
    sftoolPINVOKE.NativeDocumentSubsystem_notifySync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }
  /// <summary>
  /// Replaced by a zero handle in Dispose; every forwarding method passes this field, so calls
  /// after disposal send a null pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only for wrappers from create_instance or other owning construction; cleared just before
  /// the native delete so the delete happens once.
  /// </summary>
  private bool swigCMemOwnBase;
  /// <summary>
  /// Starts true so explicit Dispose calls lock; only the finalizer sets it false before calling
  /// Dispose.
  /// </summary>
  private bool _dispose_lock = true;
}

}
