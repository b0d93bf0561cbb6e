/*
 * Wraps a native results controller that keeps query clause strings and flags, plus a second union
 * set, and serves result rows as DictList objects. A controller is built from a
 * NativeSalesforceSubsystem handle and owns the native object it creates. Each clause and flag is
 * reachable both as a property and as a setX method, and these go to separate native entry points.
 * Every forwarding call throws any exception left pending by the native side, and Dispose deletes
 * the native object only when owned, then zeroes the handle.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Keeps no query state in managed fields; every clause, flag and row lives in the native object
/// behind swigCPtr.
/// </summary>
public class NativeResultsController : xpulsar.IResultsController, global::System.IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable during each native call; Dispose swaps it for a zero
  /// handle.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// Dispose locks on this instance while it is true; only the finalizer clears it.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Stores an existing pointer; cMemoryOwn decides whether Dispose deletes it, and a zero pointer
  /// makes Dispose skip the release.
  /// </summary>
  internal NativeResultsController(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null controller maps to a zero handle, which is what shallowBackupTo and restoreAndTakeFrom
  /// send for a null rhs.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(NativeResultsController obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Protected so subclasses can read ownership; it is cleared before the native delete so the
  /// delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;
    /// <summary>
    /// Turns off locking before running the shared release, as it runs on the finalizer thread.
    /// </summary>
    ~NativeResultsController() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// The closure runs under the lock from Dispose and without it from the finalizer. An owning
  /// controller with a live handle deletes its native object and zeroes the handle; a second call
  /// finds a zero handle and only cancels finalization again.
  /// </summary>
  public virtual void Dispose() {
    System.Action action = () => {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            sftoolPINVOKE.delete_NativeResultsController(swigCPtr);
          }
          swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        System.GC.SuppressFinalize(this);
    };
    if (_dispose_lock) {
      lock (this) {
        action();
      }
    } else {
      action();
    }
  }

  /// <summary>
  /// Chains to the internal constructor with ownership set, so the wrapper already holds the new
  /// pointer when the pending-exception check runs; if that check throws, the pointer remains owned
  /// and the finalizer can still release it.
  /// </summary>
  public NativeResultsController(NativeSalesforceSubsystem sfsub) : this(sftoolPINVOKE.new_NativeResultsController(NativeSalesforceSubsystem.getCPtr(sfsub)), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// reset, memoryWarning and clearCache take no arguments and return nothing, so their effect
  /// shows only through later calls such as isReady, cacheCount or numberOfRows.
  /// </summary>
  public void reset() {
    sftoolPINVOKE.NativeResultsController_reset(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void memoryWarning() {
    sftoolPINVOKE.NativeResultsController_memoryWarning(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clearCache() {
    sftoolPINVOKE.NativeResultsController_clearCache(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool isReady() {
    bool ret = sftoolPINVOKE.NativeResultsController_isReady(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// rhs is passed by handle only, and neither wrapper's ownership flag changes here, so each still
  /// deletes its own native object on Dispose.
  /// </summary>
  public void shallowBackupTo(NativeResultsController rhs) {
    sftoolPINVOKE.NativeResultsController_shallowBackupTo(swigCPtr, NativeResultsController.getCPtr(rhs));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like shallowBackupTo, this leaves both ownership flags unchanged; whatever moves between the
  /// two native objects, each wrapper still releases only its own.
  /// </summary>
  public void restoreAndTakeFrom(NativeResultsController rhs) {
    sftoolPINVOKE.NativeResultsController_restoreAndTakeFrom(swigCPtr, NativeResultsController.getCPtr(rhs));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The property and setSelectClause reach different native entry points, so a change made to one
  /// path does not carry over to the other.
  /// </summary>
  public string selectClause {
    set {
      sftoolPINVOKE.NativeResultsController_selectClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_selectClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The parameter shadows the property of the same name; only the argument is forwarded.
  /// </summary>
  public void setSelectClause(string selectClause) {
    sftoolPINVOKE.NativeResultsController_setSelectClause(swigCPtr, selectClause);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same property-plus-setter pairing as selectClause, each with its own native entry point.
  /// </summary>
  public string fromClause {
    set {
      sftoolPINVOKE.NativeResultsController_fromClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_fromClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setFromClause(string fromClause) {
    sftoolPINVOKE.NativeResultsController_setFromClause(swigCPtr, fromClause);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same pairing for the where clause; getters return whatever string the native side holds.
  /// </summary>
  public string whereClause {
    set {
      sftoolPINVOKE.NativeResultsController_whereClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_whereClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setWhereClause(string whereClause) {
    sftoolPINVOKE.NativeResultsController_setWhereClause(swigCPtr, whereClause);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same pairing for the like clause.
  /// </summary>
  public string likeClause {
    set {
      sftoolPINVOKE.NativeResultsController_likeClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_likeClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setLikeClause(string likeClause) {
    sftoolPINVOKE.NativeResultsController_setLikeClause(swigCPtr, likeClause);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same pairing for the order-by clause.
  /// </summary>
  public string orderByClause {
    set {
      sftoolPINVOKE.NativeResultsController_orderByClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_orderByClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Takes its argument as value, unlike the other setters, which name it after the clause.
  /// </summary>
  public void setOrderByClause(string value) {
    sftoolPINVOKE.NativeResultsController_setOrderByClause(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The union clauses form a second set parallel to the main select, from, where and like clauses,
  /// each with the same property-plus-setter pairing.
  /// </summary>
  public string unionSelectClause {
    set {
      sftoolPINVOKE.NativeResultsController_unionSelectClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_unionSelectClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setUnionSelectClause(string unionSelectClause) {
    sftoolPINVOKE.NativeResultsController_setUnionSelectClause(swigCPtr, unionSelectClause);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string unionFromClause {
    set {
      sftoolPINVOKE.NativeResultsController_unionFromClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_unionFromClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setUnionFromClause(string unionFromClause) {
    sftoolPINVOKE.NativeResultsController_setUnionFromClause(swigCPtr, unionFromClause);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string unionWhereClause {
    set {
      sftoolPINVOKE.NativeResultsController_unionWhereClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_unionWhereClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setUnionWhereClause(string unionWhereClause) {
    sftoolPINVOKE.NativeResultsController_setUnionWhereClause(swigCPtr, unionWhereClause);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string unionLikeClause {
    set {
      sftoolPINVOKE.NativeResultsController_unionLikeClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.NativeResultsController_unionLikeClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setUnionLikeClause(string unionLikeClause) {
    sftoolPINVOKE.NativeResultsController_setUnionLikeClause(swigCPtr, unionLikeClause);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Boolean counterpart of distinctFlag for the union set; both paths marshal a bool across.
  /// </summary>
  public bool unionDistinctFlag {
    set {
      sftoolPINVOKE.NativeResultsController_unionDistinctFlag_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.NativeResultsController_unionDistinctFlag_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setUnionDistinctFlag(bool unionDistinctFlag) {
    sftoolPINVOKE.NativeResultsController_setUnionDistinctFlag(swigCPtr, unionDistinctFlag);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Flag for the main clause set, kept apart from unionDistinctFlag.
  /// </summary>
  public bool distinctFlag {
    set {
      sftoolPINVOKE.NativeResultsController_distinctFlag_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.NativeResultsController_distinctFlag_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setDistinctFlag(bool distinctFlag) {
    sftoolPINVOKE.NativeResultsController_setDistinctFlag(swigCPtr, distinctFlag);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Plain flag stored natively; the property and setTyping reach different entry points.
  /// </summary>
  public bool typing {
    set {
      sftoolPINVOKE.NativeResultsController_typing_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.NativeResultsController_typing_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void setTyping(bool typing) {
    sftoolPINVOKE.NativeResultsController_setTyping(swigCPtr, typing);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// rows is passed by handle and this wrapper keeps no reference to it, so the caller keeps
  /// managing the DictList's lifetime.
  /// </summary>
  public void setPreRows(DictList rows) {
    sftoolPINVOKE.NativeResultsController_setPreRows(swigCPtr, DictList.getCPtr(rows));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unsigned, while getItemsAt takes its window size as int, so values above int.MaxValue cannot
  /// be passed straight through there.
  /// </summary>
  public uint windowSize {
    set {
      sftoolPINVOKE.NativeResultsController_windowSize_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = sftoolPINVOKE.NativeResultsController_windowSize_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Returns the native count as uint.
  /// </summary>
  public uint cacheCount() {
    uint ret = sftoolPINVOKE.NativeResultsController_cacheCount(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint numberOfRows() {
    uint ret = sftoolPINVOKE.NativeResultsController_numberOfRows(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// currentRow is a signed int passed unchanged; this wrapper does no range check against
  /// numberOfRows, so bounds are left to the native side.
  /// </summary>
  public void updateData(int currentRow) {
    sftoolPINVOKE.NativeResultsController_updateData(swigCPtr, currentRow);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns an owning DictList, so each call yields a new wrapper that deletes its native list on
  /// Dispose. For example, getItemsAt(20, 10) forwards 20 and 10 unchanged.
  /// </summary>
  public DictList getItemsAt(int currentRow, int windowsize) {
    DictList ret = new DictList(sftoolPINVOKE.NativeResultsController_getItemsAt(swigCPtr, currentRow, windowsize), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike getItemsAt, wraps the pointer without ownership, so disposing the result never deletes
  /// the native cache, and a zero pointer gives null.
  /// </summary>
  public DictList cache() {
    global::System.IntPtr cPtr = sftoolPINVOKE.NativeResultsController_cache(swigCPtr);
    DictList ret = (cPtr == global::System.IntPtr.Zero) ? null : new DictList(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
