/*
 * Wraps one native sync-query record behind a HandleRef. Every property getter and setter is a
 * direct call into a matching sftoolPINVOKE accessor, followed by a check that rethrows any error
 * the native side left pending. No value is cached in managed memory. Lifetime is tracked by two
 * fields: the handle, and a flag saying whether this wrapper must delete the native object. The
 * public constructor creates and owns a fresh record, while the internal one can wrap a pointer
 * without owning it. Dispose and the finalizer share one teardown routine.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

public class SyncQueryInfo : IDisposable {
  /// <summary>
  /// Passing a HandleRef instead of a bare IntPtr keeps this wrapper reachable for the length of
  /// each native call, so the finalizer cannot delete the record mid-call. It becomes a zero handle
  /// once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// This is true only when this wrapper must delete the native object. Dispose clears it before
  /// deleting, so a repeated or concurrent second pass does not call delete_SyncQueryInfo again.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// This stays true for ordinary Dispose calls, which then lock on the instance. The finalizer
  /// sets it to false before calling Dispose, so that path runs the teardown without taking the
  /// lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Pass cMemoryOwn false when the native memory belongs to someone else, so Dispose only forgets
  /// the pointer. IntPtr.Zero is not rejected, and it yields a wrapper whose Dispose does nothing.
  /// </summary>
  internal SyncQueryInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so callers can pass null straight through to native
  /// setters. The handle is returned as is, and ownership does not move.
  /// </summary>
  internal static HandleRef getCPtr(SyncQueryInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing _dispose_lock first makes the finalizer-thread Dispose skip lock(this) and run the
  /// teardown body directly.
  /// </summary>
  ~SyncQueryInfo() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// The teardown sits in one lambda so the locked and unlocked paths run identical steps. The
  /// method is idempotent: a second call finds a zero handle and skips deletion. Example: for a
  /// wrapper built with cMemoryOwn false, Dispose sets swigCPtr to zero and leaves the native
  /// memory alone.
  /// </summary>
  public virtual void Dispose() {
	  Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SyncQueryInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs even when the handle was already zero, so an explicitly disposed wrapper is
      // never queued for finalization again.
      GC.SuppressFinalize(this);
    };

		// Locking on the instance serializes concurrent Dispose calls. The first caller zeroes the
		// handle, and any later caller sees zero and skips the delete.
		if (_dispose_lock)
		{
			lock (this)
			{
				a();
			}
		}
		else
		{
			a();
		}
  }

  /// <summary>
  /// Each access crosses into native code, so a read always reflects the native field at that
  /// moment, including changes made through another wrapper of the same pointer.
  /// </summary>
  public string query {
    set {
      sftoolPINVOKE.SyncQueryInfo_query_set(swigCPtr, value);
      // The native side records an error instead of unwinding through managed frames. Checking
      // right after the call throws it here, tied to this property access.
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_query_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The enum is stored natively as an int and cast in both directions. A C# enum cast does not
  /// validate, so an undefined number reads back as an out-of-range SoqlQueryType_t value without
  /// an exception.
  /// </summary>
  public SoqlQueryType_t queryType {
    set {
      sftoolPINVOKE.SyncQueryInfo_queryType_set(swigCPtr, (int)value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      SoqlQueryType_t ret = (SoqlQueryType_t)sftoolPINVOKE.SyncQueryInfo_queryType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string objectType {
    set {
      sftoolPINVOKE.SyncQueryInfo_objectType_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_objectType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool firstSync {
    set {
      sftoolPINVOKE.SyncQueryInfo_firstSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_firstSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Dates cross the boundary as plain strings. This side does no parsing or format check, so any
  /// text is passed through as given.
  /// </summary>
  public string windowBeginDate {
    set {
      sftoolPINVOKE.SyncQueryInfo_windowBeginDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_windowBeginDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string windowEndDate {
    set {
      sftoolPINVOKE.SyncQueryInfo_windowEndDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_windowEndDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string overrideBeginDate {
    set {
      sftoolPINVOKE.SyncQueryInfo_overrideBeginDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_overrideBeginDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// This is a separate native field from syncGeneration, and each one has its own accessor pair.
  /// </summary>
  public int generation {
    set {
      sftoolPINVOKE.SyncQueryInfo_generation_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_generation_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int successfulRuns {
    set {
      sftoolPINVOKE.SyncQueryInfo_successfulRuns_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_successfulRuns_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool runAnalyzeThisSuccessRun {
    set {
      sftoolPINVOKE.SyncQueryInfo_runAnalyzeThisSuccessRun_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_runAnalyzeThisSuccessRun_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// As with queryType, this is an unchecked int cast both ways, so unknown native values survive
  /// the read as undefined SyncState_t members.
  /// </summary>
  public SyncState_t state {
    set {
      sftoolPINVOKE.SyncQueryInfo_state_set(swigCPtr, (int)value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      SyncState_t ret = (SyncState_t)sftoolPINVOKE.SyncQueryInfo_state_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The integer wave fields are passed through unchanged, with no range or consistency check on
  /// this side (for example, between waveNumber and waveMaxWaves).
  /// </summary>
  public int waveNumber {
    set {
      sftoolPINVOKE.SyncQueryInfo_waveNumber_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_waveNumber_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int waveWindowOffset {
    set {
      sftoolPINVOKE.SyncQueryInfo_waveWindowOffset_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_waveWindowOffset_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int waveOffsetSize {
    set {
      sftoolPINVOKE.SyncQueryInfo_waveOffsetSize_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_waveOffsetSize_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int waveMaxWaves {
    set {
      sftoolPINVOKE.SyncQueryInfo_waveMaxWaves_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_waveMaxWaves_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string waveWindowBeginDate {
    set {
      sftoolPINVOKE.SyncQueryInfo_waveWindowBeginDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_waveWindowBeginDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string waveWindowEndDate {
    set {
      sftoolPINVOKE.SyncQueryInfo_waveWindowEndDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_waveWindowEndDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool lastWave {
    set {
      sftoolPINVOKE.SyncQueryInfo_lastWave_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_lastWave_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool cdlSync {
    set {
      sftoolPINVOKE.SyncQueryInfo_cdlSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_cdlSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool fullRecordSync {
    set {
      sftoolPINVOKE.SyncQueryInfo_fullRecordSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_fullRecordSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool contentTablesSync {
    set {
      sftoolPINVOKE.SyncQueryInfo_contentTablesSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_contentTablesSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string idSourceTable {
    set {
      sftoolPINVOKE.SyncQueryInfo_idSourceTable_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_idSourceTable_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int groupNumber {
    set {
      sftoolPINVOKE.SyncQueryInfo_groupNumber_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_groupNumber_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool relSync {
    set {
      sftoolPINVOKE.SyncQueryInfo_relSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_relSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int relSyncDepth {
    set {
      sftoolPINVOKE.SyncQueryInfo_relSyncDepth_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_relSyncDepth_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool relSyncInitial {
    set {
      sftoolPINVOKE.SyncQueryInfo_relSyncInitial_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_relSyncInitial_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool relSyncCatchup {
    set {
      sftoolPINVOKE.SyncQueryInfo_relSyncCatchup_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncQueryInfo_relSyncCatchup_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The getter builds a new wrapper on every read, with ownership false, so disposing it never
  /// frees the item. A zero native pointer comes back as null. The setter passes the value's
  /// handle, and null becomes a zero pointer.
  /// </summary>
  public SWIGTYPE_p_RelationshipSyncItem rsi {
    set {
      sftoolPINVOKE.SyncQueryInfo_rsi_set(swigCPtr, SWIGTYPE_p_RelationshipSyncItem.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncQueryInfo_rsi_get(swigCPtr);
      // Ownership false means the returned wrapper only borrows the pointer. Its Dispose just
      // zeroes its own handle.
      SWIGTYPE_p_RelationshipSyncItem ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_RelationshipSyncItem(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string relSyncQueryType {
    set {
      sftoolPINVOKE.SyncQueryInfo_relSyncQueryType_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_relSyncQueryType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string relSyncSoqlFilter {
    set {
      sftoolPINVOKE.SyncQueryInfo_relSyncSoqlFilter_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncQueryInfo_relSyncSoqlFilter_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// This is distinct from generation, and it is read and written through its own native accessors.
  /// </summary>
  public int syncGeneration {
    set {
      sftoolPINVOKE.SyncQueryInfo_syncGeneration_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncQueryInfo_syncGeneration_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// As with rsi, every read returns a fresh non-owning StringList over the native list. A zero
  /// pointer reads as null, and a null value is passed to the setter as a zero handle.
  /// </summary>
  public StringList relSyncBackfillFieldList {
    set {
      sftoolPINVOKE.SyncQueryInfo_relSyncBackfillFieldList_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncQueryInfo_relSyncBackfillFieldList_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// This allocates a new native record and passes true, so this wrapper owns it and Dispose or the
  /// finalizer will delete it. If allocation left a pending native error, it is thrown before the
  /// object is returned.
  /// </summary>
  public SyncQueryInfo() : this(sftoolPINVOKE.new_SyncQueryInfo(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
