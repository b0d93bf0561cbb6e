/*
 * Wraps a native SyncArgs object. Every method and property passes the stored handle to a matching
 * sftoolPINVOKE entry point, then rethrows any exception the native side left pending. Only the
 * handle and an ownership flag live on the managed side, so each read goes back to native memory.
 * Instances made with the public constructor own their native object and release it once, through
 * Dispose or the finalizer; after that the handle is zero.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Each instance fronts one native object, and getters and setters act on its fields directly, so
/// two wrappers over the same pointer see the same values.
/// </summary>
public class SyncArgs : IDisposable {
  /// <summary>
  /// The HandleRef keeps this wrapper from being collected during a native call, and Dispose
  /// replaces it with a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object. The public constructor passes true,
  /// while the list and dictionary getters below build their wrappers with false.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Stays true for calls from user code so Dispose locks on this; the finalizer sets it false
  /// before calling Dispose.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes cPtr, so passing true for a pointer that is also
  /// deleted elsewhere would free it twice.
  /// </summary>
  internal SyncArgs(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets native calls accept a null SyncArgs by turning it into a HandleRef with a zero address.
  /// </summary>
  internal static HandleRef getCPtr(SyncArgs obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs on the finalizer thread, so it skips the lock and deletes the native object only if the
  /// wrapper still owns it.
  /// </summary>
  ~SyncArgs() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Can be called more than once. The first owning call clears swigCMemOwn before delete_SyncArgs
  /// and then zeroes the handle, so later calls find a zero handle and only suppress finalization.
  /// For example, new SyncArgs() followed by two Dispose() calls deletes the native object once.
  /// </summary>
  public virtual void Dispose() {
    Action dispose=()=>{if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SyncArgs(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even for a non-owning wrapper, so once Dispose has run the finalizer no longer runs
      // for this object.
      GC.SuppressFinalize(this);};
      // Explicit callers serialize on this object, so two threads cannot both see swigCMemOwn as
      // true and delete twice.
      if(_dispose_lock)
      lock(this){dispose();}
      else
      dispose();
  }

  /// <summary>
  /// Changes the native object in place; nothing is returned and no managed state changes.
  /// </summary>
  public void initializeForNormalSync() {
    sftoolPINVOKE.SyncArgs_initializeForNormalSync(swigCPtr);
    // Native errors are not thrown across the call; they are recorded as pending, and this check
    // raises them as a managed exception right after. The same check follows each native call
    // below.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void initializeForMiniSync() {
    sftoolPINVOKE.SyncArgs_initializeForMiniSync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void initializeForSingleObjectSync() {
    sftoolPINVOKE.SyncArgs_initializeForSingleObjectSync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The fields this clears are chosen on the native side, since the wrapper holds none of them.
  /// </summary>
  public void clearAll() {
    sftoolPINVOKE.SyncArgs_clearAll(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool isNormalSync() {
    // ret is held until the pending check passes, so a native error produces an exception and the
    // value is discarded.
    bool ret = sftoolPINVOKE.SyncArgs_isNormalSync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isMiniSync() {
    bool ret = sftoolPINVOKE.SyncArgs_isMiniSync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isSingleObjectSync() {
    bool ret = sftoolPINVOKE.SyncArgs_isSingleObjectSync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isSingleObjectOnlySync() {
    bool ret = sftoolPINVOKE.SyncArgs_isSingleObjectOnlySync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isMiniAndSingleObjectSync() {
    bool ret = sftoolPINVOKE.SyncArgs_isMiniAndSingleObjectSync(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a flag but has no getter of the same name in this class.
  /// </summary>
  public void setMiniSyncEnabled(bool isEnabled) {
    sftoolPINVOKE.SyncArgs_setMiniSyncEnabled(swigCPtr, isEnabled);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setRelationshipSync(bool isRelSync) {
    sftoolPINVOKE.SyncArgs_setRelationshipSync(swigCPtr, isRelSync);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Nothing is cached here, so each call asks the native side again.
  /// </summary>
  public string getDescription() {
    string ret = sftoolPINVOKE.SyncArgs_getDescription(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unsigned 32-bit count read and written straight on the native field, so negative values cannot
  /// be expressed.
  /// </summary>
  public uint syncedRows {
    set {
      sftoolPINVOKE.SyncArgs_syncedRows_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = sftoolPINVOKE.SyncArgs_syncedRows_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The getter returns a StringList built with ownership false over memory reached through this
  /// object, or null for a zero pointer; use it only while this SyncArgs is undisposed. A null
  /// value on set is passed as a zero handle.
  /// </summary>
  public StringList miniSyncObjectTypeList {
    set {
      sftoolPINVOKE.SyncArgs_miniSyncObjectTypeList_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncArgs_miniSyncObjectTypeList_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The text is passed through as given, with no parsing or validation here.
  /// </summary>
  public string reachabilityStartDate {
    set {
      sftoolPINVOKE.SyncArgs_reachabilityStartDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncArgs_reachabilityStartDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string reachabilityEndDate {
    set {
      sftoolPINVOKE.SyncArgs_reachabilityEndDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncArgs_reachabilityEndDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Uses the same pattern as the list properties: the getter wraps the native dictionary without
  /// ownership, and a zero pointer becomes null.
  /// </summary>
  public StringStringListDict reachabilityDateFieldMap {
    set {
      sftoolPINVOKE.SyncArgs_reachabilityDateFieldMap_set(swigCPtr, StringStringListDict.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncArgs_reachabilityDateFieldMap_get(swigCPtr);
      StringStringListDict ret = (cPtr == IntPtr.Zero) ? null : new StringStringListDict(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool updateEndDateOnly {
    set {
      sftoolPINVOKE.SyncArgs_updateEndDateOnly_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncArgs_updateEndDateOnly_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string rootObjectId {
    set {
      sftoolPINVOKE.SyncArgs_rootObjectId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncArgs_rootObjectId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Like miniSyncObjectTypeList, the returned view should not outlive this object.
  /// </summary>
  public StringList parentIdFieldList {
    set {
      sftoolPINVOKE.SyncArgs_parentIdFieldList_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncArgs_parentIdFieldList_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public StringList childRelationshipList {
    set {
      sftoolPINVOKE.SyncArgs_childRelationshipList_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncArgs_childRelationshipList_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string rootObjectType {
    set {
      sftoolPINVOKE.SyncArgs_rootObjectType_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncArgs_rootObjectType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The returned wrapper is constructed with ownership false, so it does not take over this
  /// object's native memory.
  /// </summary>
  public StringStringListDict parentTypeToFieldListMap {
    set {
      sftoolPINVOKE.SyncArgs_parentTypeToFieldListMap_set(swigCPtr, StringStringListDict.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncArgs_parentTypeToFieldListMap_get(swigCPtr);
      StringStringListDict ret = (cPtr == IntPtr.Zero) ? null : new StringStringListDict(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public StringStringListDict childTypeToFieldListMap {
    set {
      sftoolPINVOKE.SyncArgs_childTypeToFieldListMap_set(swigCPtr, StringStringListDict.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncArgs_childTypeToFieldListMap_get(swigCPtr);
      StringStringListDict ret = (cPtr == IntPtr.Zero) ? null : new StringStringListDict(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public StringList sobSyncObjectTypeList {
    set {
      sftoolPINVOKE.SyncArgs_sobSyncObjectTypeList_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SyncArgs_sobSyncObjectTypeList_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool showNativeSyncBanner {
    set {
      sftoolPINVOKE.SyncArgs_showNativeSyncBanner_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncArgs_showNativeSyncBanner_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// relSyncInitial and relSyncCatchup are separate native flags, and nothing here keeps them
  /// exclusive of each other.
  /// </summary>
  public bool relSyncInitial {
    set {
      sftoolPINVOKE.SyncArgs_relSyncInitial_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncArgs_relSyncInitial_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool relSyncCatchup {
    set {
      sftoolPINVOKE.SyncArgs_relSyncCatchup_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SyncArgs_relSyncCatchup_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native object and takes ownership (true), so Dispose or the finalizer deletes
  /// it. The pending check runs only after the wrapper has been built around the returned pointer.
  /// </summary>
  public SyncArgs() : this(sftoolPINVOKE.new_SyncArgs(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
