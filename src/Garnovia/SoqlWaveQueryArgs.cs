/*
 * Wraps a native query-arguments object in a .NET class. The public constructor asks the native
 * library for a new instance and owns it, while the internal constructor wraps an existing pointer
 * with the ownership the caller gives. Every property reads or writes one native field through a
 * pair of sftoolPINVOKE calls on the stored handle, then rethrows any exception the native side
 * left pending. Object-valued properties pass handles across without this wrapper taking ownership
 * of them. Dispose, whether called directly or from the finalizer, deletes the native object once
 * if it is owned and then zeroes the handle, so later calls pass a null pointer.
 */
namespace Garnovia {
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

public class SoqlWaveQueryArgs : IDisposable {
  /// <summary>
  /// Native pointer held as a HandleRef, which keeps this wrapper reachable for the length of each
  /// P/Invoke call that receives it; it becomes IntPtr.Zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; Dispose clears it before the delete
  /// call, so the object is deleted at most once.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Stays true for calls to Dispose from user code, which then run under lock(this); the finalizer
  /// sets it to false, so its cleanup runs without taking the object's monitor.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Wraps a pointer obtained elsewhere; with cMemoryOwn false, Dispose only forgets the pointer
  /// and never calls the native delete.
  /// </summary>
  internal SoqlWaveQueryArgs(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns the handle to pass to native calls; a null wrapper maps to a zero handle, so native
  /// code receives a null pointer instead of .NET raising an exception here.
  /// </summary>
  internal static HandleRef getCPtr(SoqlWaveQueryArgs obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs on the finalizer thread only when Dispose was never called, because Dispose suppresses
  /// finalization for this instance.
  /// </summary>
  ~SoqlWaveQueryArgs() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Example: after new SoqlWaveQueryArgs(), ownership is true, so the first Dispose clears
  /// ownership, deletes the native object and zeroes the handle; a second Dispose finds a zero
  /// handle and deletes nothing. GC.SuppressFinalize runs on every call, even when nothing was
  /// freed.
  /// </summary>
  public virtual void Dispose() {
    Action function = () => {
    if(swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SoqlWaveQueryArgs(swigCPtr);
      }
      // The handle is zeroed for non-owning wrappers too, so later property calls pass a null
      // pointer rather than the old address.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this);
    };

    if(_dispose_lock)
    {
      lock(this) { function(); }
    }
    else
    {
      function();
    }
  }

  /// <summary>
  /// Creates a fresh native object and takes ownership of it; if creation left a native exception
  /// pending, it is thrown after the chained constructor has already stored the returned pointer.
  /// </summary>
  public SoqlWaveQueryArgs() : this(sftoolPINVOKE.new_SoqlWaveQueryArgs(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Every property follows one pattern: one native get or set call on the stored handle, then a
  /// check that rethrows any exception the native side recorded as pending, so a failed access
  /// surfaces as a .NET exception rather than returning quietly.
  /// </summary>
  public bool firstSync {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_firstSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_firstSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool lastWave {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_lastWave_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_lastWave_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The enum crosses as an int in both directions; the cast back to SoqlQueryType_t does not
  /// validate, so a native value with no matching member is returned unchanged.
  /// </summary>
  public SoqlQueryType_t queryType {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_queryType_set(swigCPtr, (int)value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      SoqlQueryType_t ret = (SoqlQueryType_t)sftoolPINVOKE.SoqlWaveQueryArgs_queryType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool useSyncWindow {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_useSyncWindow_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_useSyncWindow_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string beginDate {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_beginDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SoqlWaveQueryArgs_beginDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string endDate {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_endDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SoqlWaveQueryArgs_endDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool filterByUserId {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_filterByUserId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_filterByUserId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Setting passes only the handle of value, so the caller's StringList keeps its own ownership; a
  /// null value reaches native code as a null pointer through getCPtr.
  /// </summary>
  public StringList ownerIdList {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_ownerIdList_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SoqlWaveQueryArgs_ownerIdList_get(swigCPtr);
      // The returned wrapper is built with ownership false, and a zero native pointer yields null
      // instead of a wrapper.
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      // The check comes after the wrapper is built, so on a native failure that wrapper is
      // discarded and only the exception reaches the caller.
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int offset {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_offset_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SoqlWaveQueryArgs_offset_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int limit {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_limit_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SoqlWaveQueryArgs_limit_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string currentUserId {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_currentUserId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SoqlWaveQueryArgs_currentUserId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Like the list properties, this exchanges only a pointer: set passes the handle of value, and
  /// get wraps the returned pointer without ownership or returns null for a zero pointer.
  /// </summary>
  public SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t shouldIgnoreUserIdFilterObjectMap {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_shouldIgnoreUserIdFilterObjectMap_set(swigCPtr, SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SoqlWaveQueryArgs_shouldIgnoreUserIdFilterObjectMap_get(swigCPtr);
      SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string syncFilterIn {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_syncFilterIn_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SoqlWaveQueryArgs_syncFilterIn_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string cdlSyncFilterIn {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_cdlSyncFilterIn_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SoqlWaveQueryArgs_cdlSyncFilterIn_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same pointer exchange as shouldIgnoreUserIdFilterObjectMap; the map's contents are never
  /// copied into .NET objects by this property.
  /// </summary>
  public SWIGTYPE_p_std__mapT_std__string_SObject_p_std__lessT_std__string_t_t feedObjectList {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_feedObjectList_set(swigCPtr, SWIGTYPE_p_std__mapT_std__string_SObject_p_std__lessT_std__string_t_t.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SoqlWaveQueryArgs_feedObjectList_get(swigCPtr);
      SWIGTYPE_p_std__mapT_std__string_SObject_p_std__lessT_std__string_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_std__mapT_std__string_SObject_p_std__lessT_std__string_t_t(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool removeParentheses {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_removeParentheses_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_removeParentheses_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool cdlSync {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_cdlSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_cdlSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool fullRecordSync {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_fullRecordSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_fullRecordSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Each get builds a new SObject wrapper, so two reads never return the same .NET reference even
  /// when the native pointer is the same.
  /// </summary>
  public SObject cdlSchema {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_cdlSchema_set(swigCPtr, SObject.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SoqlWaveQueryArgs_cdlSchema_get(swigCPtr);
      SObject ret = (cPtr == IntPtr.Zero) ? null : new SObject(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool contentTablesSync {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_contentTablesSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_contentTablesSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string idSourceTable {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_idSourceTable_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SoqlWaveQueryArgs_idSourceTable_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A null value passes a null pointer to the native setter; a zero pointer from the native getter
  /// gives null.
  /// </summary>
  public StringList idList {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_idList_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SoqlWaveQueryArgs_idList_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool relSync {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_relSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_relSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The value goes straight to the native setter with no range check on this side, so negative or
  /// very large numbers reach native code unchanged.
  /// </summary>
  public int relSyncDepth {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_relSyncDepth_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SoqlWaveQueryArgs_relSyncDepth_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool relSyncInitial {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_relSyncInitial_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_relSyncInitial_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool relSyncCatchup {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_relSyncCatchup_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SoqlWaveQueryArgs_relSyncCatchup_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string relSyncCatchupFieldList {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_relSyncCatchupFieldList_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SoqlWaveQueryArgs_relSyncCatchupFieldList_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The wrapper built on get has ownership false, matching the other pointer-valued properties.
  /// </summary>
  public SWIGTYPE_p_RelationshipSyncItem rsi {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_rsi_set(swigCPtr, SWIGTYPE_p_RelationshipSyncItem.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SoqlWaveQueryArgs_rsi_get(swigCPtr);
      SWIGTYPE_p_RelationshipSyncItem ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_RelationshipSyncItem(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string relSyncQueryType {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_relSyncQueryType_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SoqlWaveQueryArgs_relSyncQueryType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int syncGeneration {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_syncGeneration_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SoqlWaveQueryArgs_syncGeneration_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Null handling matches ownerIdList and idList: null in becomes a null pointer, and a zero
  /// pointer out becomes null.
  /// </summary>
  public StringList relSyncBackfillFieldList {
    set {
      sftoolPINVOKE.SoqlWaveQueryArgs_relSyncBackfillFieldList_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SoqlWaveQueryArgs_relSyncBackfillFieldList_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

#pragma warning restore 1591
}
