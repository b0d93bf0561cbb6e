/*
 * Exposes a native sync-statistics object to managed code through a handle, where every property
 * read or write and each of clear and log forwards straight to a native call. The values live only
 * on the native side and nothing is cached here. After each native call, any failure recorded in
 * SWIGPendingException is rethrown as a managed exception. Dispose, or the finalizer if Dispose
 * was never called, deletes the native object only when this wrapper owns it, then zeroes the
 * handle so a later release does nothing.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds no managed copy of any statistic, so every member below reaches the native object through
/// swigCPtr.
/// </summary>
public class ImageSyncStats : IDisposable {
  /// <summary>
  /// Pairs the native address with this wrapper, so the wrapper cannot be collected while a native
  /// call that received it is still running. It is replaced by a zero handle on release, and that
  /// zero is how later Dispose calls detect that the work is already done.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True means this wrapper must delete the native object. Dispose clears it before deleting, so
  /// no later pass can delete the same object twice. It is protected, so derived wrappers can read
  /// or change ownership.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Stays true for explicit Dispose calls, which then run the release under lock(this). Only the
  /// finalizer sets it to false.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Wraps a native pointer that already exists. Pass cMemoryOwn as false when another owner frees
  /// the object, otherwise it would be deleted twice.
  /// </summary>
  internal ImageSyncStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers hand this object to native calls. A null object maps to a zero handle
  /// instead of throwing, so the native side receives a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(ImageSyncStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization. It turns the
  /// lock off first, so the release on the finalizer thread does not take lock(this).
  /// </summary>
  ~ImageSyncStats() {
      _dispose_lock = false;
      Dispose();
  }

  /// <summary>
  /// For example, an owned wrapper deletes the native object on the first call and zeroes the
  /// handle. A second call sees the zero handle and skips everything except SuppressFinalize. A
  /// wrapper that does not own its object only zeroes its handle.
  /// </summary>
  public virtual void Dispose() {
    // The same release steps serve both the locked and the unlocked path.
    Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Ownership is already false at this point, so even if this delete throws, a retry
          // cannot delete the object a second time.
          sftoolPINVOKE.delete_ImageSyncStats(swigCPtr);
        }
        // The handle is zeroed whether or not this wrapper owned the object, so no member keeps
        // pointing at memory that may have been freed.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called on every path, so once Dispose has run the finalizer will not run again.
      GC.SuppressFinalize(this);
    };
    // Locking serialises explicit Dispose calls from different threads on the same wrapper, so
    // only one of them sees a nonzero owned handle.
    if (_dispose_lock) {
      lock (this) a();
    } else {
      a();
    }
  }

  /// <summary>
  /// Creates a fresh native object and takes ownership with true, so Dispose or the finalizer will
  /// delete it.
  /// </summary>
  public ImageSyncStats() : this(sftoolPINVOKE.new_ImageSyncStats(), true) {
    // The native side records a failure in SWIGPendingException instead of throwing across the
    // boundary. Every call in this class checks it straight after the native call and rethrows it
    // here.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards to the native clear. Which fields it changes is decided entirely on the native side.
  /// </summary>
  public void clear() {
    sftoolPINVOKE.ImageSyncStats_clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards to the native log. Nothing is returned, and only a pending native exception reaches
  /// the caller.
  /// </summary>
  public void log() {
    sftoolPINVOKE.ImageSyncStats_log(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Every property below follows this shape: the setter writes the native field and the getter
  /// reads it anew. Two reads can therefore differ if native code changes the field between them.
  /// </summary>
  public int rtfObjectsAttempted {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfObjectsAttempted_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // The result is held in ret until the pending check has passed, so a failed read throws
      // instead of returning a value.
      int ret = sftoolPINVOKE.ImageSyncStats_rtfObjectsAttempted_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// An int counter, like the ones that follow. Its range is that of a 32-bit signed int on this
  /// side.
  /// </summary>
  public int rtfObjectsSkipped {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfObjectsSkipped_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfObjectsSkipped_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int rtfFieldsSkipped {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfFieldsSkipped_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfFieldsSkipped_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int rtfAttachmentObjectSkips {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfAttachmentObjectSkips_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfAttachmentObjectSkips_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A plain int field. This wrapper neither derives it from nor checks it against the other rtf
  /// counters.
  /// </summary>
  public int rtfFileAlreadyExists {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfFileAlreadyExists_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfFileAlreadyExists_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int rtfToDownload {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfToDownload_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfToDownload_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int rtfFilesDropped {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfFilesDropped_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfFilesDropped_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Each error counter is an independent native field. Setting one here does not change any other
  /// counter.
  /// </summary>
  public int rtfLinkParseErrors {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfLinkParseErrors_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfLinkParseErrors_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int rtfFindObjectForIdErrors {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfFindObjectForIdErrors_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfFindObjectForIdErrors_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int rtfLocalPathFromIdErrors {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfLocalPathFromIdErrors_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfLocalPathFromIdErrors_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int rtfFileSystemMkdirErrors {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfFileSystemMkdirErrors_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfFileSystemMkdirErrors_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int rtfFileSystemRemoveErrors {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfFileSystemRemoveErrors_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfFileSystemRemoveErrors_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Stored as an int like the counters, and paired by name with the bool rtfFileListSucceeded
  /// below.
  /// </summary>
  public int rtfFileListStartSize {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfFileListStartSize_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_rtfFileListStartSize_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A bool field, read and written through the same set-then-check and get-then-check pattern as
  /// the int fields.
  /// </summary>
  public bool rtfFileListSucceeded {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfFileListSucceeded_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.ImageSyncStats_rtfFileListSucceeded_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The namedURL fields mirror the rtf fields by name and type, and each is its own native field.
  /// </summary>
  public int namedURLsAttempted {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLsAttempted_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_namedURLsAttempted_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int namedURLFileAlreadyExists {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLFileAlreadyExists_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_namedURLFileAlreadyExists_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int namedURLToDownload {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLToDownload_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_namedURLToDownload_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int namedURLFilesDropped {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLFilesDropped_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_namedURLFilesDropped_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int namedURLFileSystemMkdirErrors {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLFileSystemMkdirErrors_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_namedURLFileSystemMkdirErrors_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int namedURLFileSystemRemoveErrors {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLFileSystemRemoveErrors_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_namedURLFileSystemRemoveErrors_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// An int, paired by name with namedURLFileListSucceeded just below.
  /// </summary>
  public int namedURLFileListStartSize {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLFileListStartSize_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_namedURLFileListStartSize_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool namedURLFileListSucceeded {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLFileListSucceeded_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.ImageSyncStats_namedURLFileListSucceeded_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The Millis fields are 64-bit long values, unlike the int counters. This wrapper applies no
  /// ordering between the start, stage and end times.
  /// </summary>
  public long startTimeMillis {
    set {
      sftoolPINVOKE.ImageSyncStats_startTimeMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.ImageSyncStats_startTimeMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Like every Millis field, this is stored and returned exactly as given. Any difference between
  /// two times must be computed by the caller.
  /// </summary>
  public long rtfInitialFileListsDoneMillis {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfInitialFileListsDoneMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.ImageSyncStats_rtfInitialFileListsDoneMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public long namedURLInitialFileListsDoneMillis {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLInitialFileListsDoneMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.ImageSyncStats_namedURLInitialFileListsDoneMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public long rtfQueryingDoneMillis {
    set {
      sftoolPINVOKE.ImageSyncStats_rtfQueryingDoneMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.ImageSyncStats_rtfQueryingDoneMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public long namedURLQueryingDoneMillis {
    set {
      sftoolPINVOKE.ImageSyncStats_namedURLQueryingDoneMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.ImageSyncStats_namedURLQueryingDoneMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The caller sets this long field directly. Nothing in this class records the time on its own.
  /// </summary>
  public long downloadFilesDoneMillis {
    set {
      sftoolPINVOKE.ImageSyncStats_downloadFilesDoneMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.ImageSyncStats_downloadFilesDoneMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public long cleanupFilesDoneMillis {
    set {
      sftoolPINVOKE.ImageSyncStats_cleanupFilesDoneMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.ImageSyncStats_cleanupFilesDoneMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Nothing here checks that this value is later than startTimeMillis. A caller computing a
  /// duration must handle any order it receives.
  /// </summary>
  public long endTimeMillis {
    set {
      sftoolPINVOKE.ImageSyncStats_endTimeMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.ImageSyncStats_endTimeMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// An int count kept apart from the rtf and namedURL counters. This wrapper does not compute it
  /// from them.
  /// </summary>
  public int filesDownloaded {
    set {
      sftoolPINVOKE.ImageSyncStats_filesDownloaded_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ImageSyncStats_filesDownloaded_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A bool flag read and written natively like the other fields. Nothing in this class sets it on
  /// its own.
  /// </summary>
  public bool didCompleteSync {
    set {
      sftoolPINVOKE.ImageSyncStats_didCompleteSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.ImageSyncStats_didCompleteSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
