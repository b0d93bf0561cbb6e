/*
 * Wraps a native object through the pointer in swigCPtr and exposes its members as properties,
 * each getter and setter calling a matching sftoolPINVOKE entry point and then throwing any
 * pending exception that SWIGPendingException reports. Nothing is cached on the managed side, so
 * every read goes to the native object and every write reaches it at once. Members of pointer type
 * come back as new wrappers that do not own what they point to. The native object itself is
 * deleted at most once, through Dispose or the finalizer, and only if this wrapper owns it.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class EnqueueArguments : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper, so the wrapper cannot be collected while a native
  /// call holding the handle is still running; a zero handle marks a wrapper that has been
  /// disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; Dispose clears it before deleting,
  /// so a later Dispose or finalizer run cannot delete the same object again.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Stays true for calls from user code, so Dispose locks on this object; the finalizer sets it to
  /// false first, so that path takes no lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// With cMemoryOwn false the wrapper only borrows the pointer, as the property getters in this
  /// file do, and disposing it leaves the native object alone.
  /// </summary>
  internal EnqueueArguments(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, so setters below pass a null pointer when assigned null
  /// instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(EnqueueArguments obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }  ~EnqueueArguments() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Can be called more than once: after the first run the handle is zero and the body only
  /// suppresses finalization again.
  /// </summary>
  public virtual void Dispose() {
    Action dispose_fxn = new Action(() => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete call, so even if delete_EnqueueArguments
          // throws, no later pass deletes the same pointer.
          swigCMemOwn = false;
          sftoolPINVOKE.delete_EnqueueArguments(swigCPtr);
        }
        // Owned or borrowed, the wrapper drops its pointer here, so later property calls pass a
        // zero handle to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so an explicit Dispose always keeps the
      // finalizer from running later.
      GC.SuppressFinalize(this);
    });
    // Explicit calls serialize on this object, so two threads disposing at once cannot both pass
    // the ownership check.
    if (_dispose_lock) {
      lock(this) {
        dispose_fxn();
      }
    } else {
      dispose_fxn();
    }
  }

  /// <summary>
  /// A read wraps the native member's pointer with cMemoryOwn false, so disposing the result frees
  /// nothing, and a zero pointer comes back as null; a write passes the given wrapper's pointer, or
  /// a zero pointer for null.
  /// </summary>
  public SWIGTYPE_p_std__listT_std__string_t workingList {
    set {
      sftoolPINVOKE.EnqueueArguments_workingList_set(swigCPtr, SWIGTYPE_p_std__listT_std__string_t.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = sftoolPINVOKE.EnqueueArguments_workingList_get(swigCPtr);
      // Each read builds a new wrapper, so two reads give distinct objects around the same pointer
      // and reference equality between them is false.
      SWIGTYPE_p_std__listT_std__string_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_std__listT_std__string_t(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same pattern as workingList: non-owning wrapper on read, null for a zero pointer, null written
  /// as a zero pointer.
  /// </summary>
  public SWIGTYPE_p_fifo_work_queueT_std__string_t cursorBatchList {
    set {
      sftoolPINVOKE.EnqueueArguments_cursorBatchList_set(swigCPtr, SWIGTYPE_p_fifo_work_queueT_std__string_t.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = sftoolPINVOKE.EnqueueArguments_cursorBatchList_get(swigCPtr);
      SWIGTYPE_p_fifo_work_queueT_std__string_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_fifo_work_queueT_std__string_t(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The bool goes straight to and from the native member; the pending-exception check still
  /// follows each call.
  /// </summary>
  public bool cdlSync {
    set {
      sftoolPINVOKE.EnqueueArguments_cdlSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.EnqueueArguments_cdlSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool fullRecordSync {
    set {
      sftoolPINVOKE.EnqueueArguments_fullRecordSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.EnqueueArguments_fullRecordSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool contentTablesSync {
    set {
      sftoolPINVOKE.EnqueueArguments_contentTablesSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.EnqueueArguments_contentTablesSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SWIGTYPE_p_std__listT_std__string_t cdlWorkingList {
    set {
      sftoolPINVOKE.EnqueueArguments_cdlWorkingList_set(swigCPtr, SWIGTYPE_p_std__listT_std__string_t.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = sftoolPINVOKE.EnqueueArguments_cdlWorkingList_get(swigCPtr);
      SWIGTYPE_p_std__listT_std__string_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_std__listT_std__string_t(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The three map properties share one wrapper type and the same non-owning read, so disposing a
  /// returned map wrapper does not free the map.
  /// </summary>
  public SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t totalHandledSoFarMap {
    set {
      sftoolPINVOKE.EnqueueArguments_totalHandledSoFarMap_set(swigCPtr, SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = sftoolPINVOKE.EnqueueArguments_totalHandledSoFarMap_get(swigCPtr);
      SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t maxWavesMap {
    set {
      sftoolPINVOKE.EnqueueArguments_maxWavesMap_set(swigCPtr, SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = sftoolPINVOKE.EnqueueArguments_maxWavesMap_get(swigCPtr);
      SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t completedWavesMap {
    set {
      sftoolPINVOKE.EnqueueArguments_completedWavesMap_set(swigCPtr, SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = sftoolPINVOKE.EnqueueArguments_completedWavesMap_get(swigCPtr);
      SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// No range check is made here, so a negative value reaches the native member unchanged.
  /// </summary>
  public int waveOffsetSize {
    set {
      sftoolPINVOKE.EnqueueArguments_waveOffsetSize_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.EnqueueArguments_waveOffsetSize_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int waveMaxWaves {
    set {
      sftoolPINVOKE.EnqueueArguments_waveMaxWaves_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.EnqueueArguments_waveMaxWaves_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Unsigned on both sides, so a caller cannot assign a negative number without an explicit cast.
  /// </summary>
  public uint expected {
    set {
      sftoolPINVOKE.EnqueueArguments_expected_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = sftoolPINVOKE.EnqueueArguments_expected_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The enum crosses as int: the setter casts the value to int and the getter casts the result
  /// back.
  /// </summary>
  public SoqlQueryType_t queryType {
    set {
      sftoolPINVOKE.EnqueueArguments_queryType_set(swigCPtr, (int)value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // The cast accepts any int, so a native value that matches no named member, say 7, still
      // comes back as (SoqlQueryType_t)7 without an exception.
      SoqlQueryType_t ret = (SoqlQueryType_t)sftoolPINVOKE.EnqueueArguments_queryType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string countQueryWindowEndDate {
    set {
      sftoolPINVOKE.EnqueueArguments_countQueryWindowEndDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.EnqueueArguments_countQueryWindowEndDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SyncArgs syncArgs {
    set {
      sftoolPINVOKE.EnqueueArguments_syncArgs_set(swigCPtr, SyncArgs.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = sftoolPINVOKE.EnqueueArguments_syncArgs_get(swigCPtr);
      // Built with cMemoryOwn false, so disposing the returned SyncArgs only zeroes its own
      // handle.
      SyncArgs ret = (cPtr == global::System.IntPtr.Zero) ? null : new SyncArgs(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int syncGeneration {
    set {
      sftoolPINVOKE.EnqueueArguments_syncGeneration_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.EnqueueArguments_syncGeneration_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool relSync {
    set {
      sftoolPINVOKE.EnqueueArguments_relSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.EnqueueArguments_relSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int relSyncDepth {
    set {
      sftoolPINVOKE.EnqueueArguments_relSyncDepth_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.EnqueueArguments_relSyncDepth_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same non-owning read and null-to-zero write as the other pointer properties, through
  /// StringStringListDict.getCPtr.
  /// </summary>
  public StringStringListDict relSyncBackfill {
    set {
      sftoolPINVOKE.EnqueueArguments_relSyncBackfill_set(swigCPtr, StringStringListDict.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = sftoolPINVOKE.EnqueueArguments_relSyncBackfill_get(swigCPtr);
      StringStringListDict ret = (cPtr == global::System.IntPtr.Zero) ? null : new StringStringListDict(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Creates a new native object and takes ownership of it, so Dispose or the finalizer will call
  /// delete_EnqueueArguments on it.
  /// </summary>
  public EnqueueArguments() : this(sftoolPINVOKE.new_EnqueueArguments(), true) {
    // Runs after the wrapper is built, so a failure reported by new_EnqueueArguments throws out of
    // the constructor.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
