/*
 * Holds a native table of callback slots, filled from managed delegates. The slots cover logging,
 * sync progress and results, schema and database migration notices, page layout invalidation, and
 * value formatting, plus use and free pairs for idle prevention and network. Most slots are filled
 * by a set method that forwards its delegate to sftoolPINVOKE in one call. Two slots take opaque
 * native function pointers, which can also be written and read back as properties. Every call
 * rethrows any pending native exception, and the native table is deleted at most once, only while
 * this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class SalesforceSubsystemCallbacks : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// The finalizer sets this false before calling Dispose, so finalization releases the handle
  /// without taking lock(this).
  /// </summary>
  private bool _dispose_lock = true;

  internal SalesforceSubsystemCallbacks(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SalesforceSubsystemCallbacks obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SalesforceSubsystemCallbacks() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete and the handle zeroed after it, so a repeated Dispose
  /// deletes nothing.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SalesforceSubsystemCallbacks(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    };
    if(_dispose_lock) {
      lock(this) {
        a();
      }
    } else {
      a();
    }
  }

  /// <summary>
  /// The public constructor owns the new native table, so disposing this wrapper deletes it.
  /// </summary>
  public SalesforceSubsystemCallbacks() : this(sftoolPINVOKE.new_SalesforceSubsystemCallbacks(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Opaque native function pointer. The setter passes its handle, and the getter wraps the
  /// returned pointer without ownership, so disposing the result never deletes the function; a zero
  /// pointer reads as null.
  /// </summary>
  public SWIGTYPE_p_f_p_q_const__char_v_______void crashLogFunc {
    set {
      sftoolPINVOKE.SalesforceSubsystemCallbacks_crashLogFunc_set(swigCPtr, SWIGTYPE_p_f_p_q_const__char_v_______void.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SalesforceSubsystemCallbacks_crashLogFunc_get(swigCPtr);
      SWIGTYPE_p_f_p_q_const__char_v_______void ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_f_p_q_const__char_v_______void(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same read and write pattern as crashLogFunc: the getter wraps without ownership and returns
  /// null for a zero pointer.
  /// </summary>
  public SWIGTYPE_p_f_bool__void syncBannerEnableFunc {
    set {
      sftoolPINVOKE.SalesforceSubsystemCallbacks_syncBannerEnableFunc_set(swigCPtr, SWIGTYPE_p_f_bool__void.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SalesforceSubsystemCallbacks_syncBannerEnableFunc_get(swigCPtr);
      SWIGTYPE_p_f_bool__void ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_f_bool__void(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// No field here keeps func after the call, so keeping the delegate reachable for as long as the
  /// native side may use it is left to the caller; the same holds for every delegate set method
  /// below.
  /// </summary>
  public void setGetEnabledDatastoresFunc(GetEnabledDatastoresDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setGetEnabledDatastoresFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setNotifyDatastoresResultFunc(NotifyDatastoresResultDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setNotifyDatastoresResultFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setNotifySyncResultFunc(NotifySyncResultDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setNotifySyncResultFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Idle prevention takes its use and free delegates in two separate calls; setUseNetworkFunc and
  /// setFreeNetworkFunc follow the same pairing for the network.
  /// </summary>
  public void setUseIdlePreventionFunc(UseSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setUseIdlePreventionFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFreeIdlePreventionFunc(FreeSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setFreeIdlePreventionFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUseNetworkFunc(UseSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setUseNetworkFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFreeNetworkFunc(FreeSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setFreeNetworkFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// LogDelegate is also taken by setSchemaChangeLogFunc and setDbMigrationLogFunc, so one logging
  /// method can serve all three slots or each slot can get its own.
  /// </summary>
  public void setSyncLogFunc(LogDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setSyncLogFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncPercentDoneFunc(SyncPercentDoneDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setSyncPercentDoneFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setNotifySchemaChangeFunc(NotifySchemaChangeDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setNotifySchemaChangeFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSchemaChangeLogFunc(LogDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setSchemaChangeLogFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setNotifyDbMigrationFunc(NotifyDbMigrationDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setNotifyDbMigrationFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDbMigrationLogFunc(LogDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setDbMigrationLogFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Page layout invalidation has a single-layout slot here and an all-layouts slot below, each set
  /// on its own.
  /// </summary>
  public void setInvalidatePageLayout(InvalidatePageLayoutDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setInvalidatePageLayout(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setInvalidateAllPageLayouts(InvalidateAllPageLayoutsDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setInvalidateAllPageLayouts(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setNotifySObjectsInitializedFunc(NotifySObjectsInitializedDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setNotifySObjectsInitializedFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Field, date and number formatting each take their own delegate type, so the three are set
  /// through separate calls.
  /// </summary>
  public void setGetFormattedFieldValueFunc(GetFormattedFieldValueDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setGetFormattedFieldValueFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setGetFormattedDateValueFunc(GetFormattedDateValueDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setGetFormattedDateValueFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setGetFormattedNumberValueFunc(GetFormattedNumberValueDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setGetFormattedNumberValueFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Method form for the crash log pointer, passing the handle the same way as the crashLogFunc
  /// setter but through its own sftoolPINVOKE entry.
  /// </summary>
  public void setCrashLogFunc(SWIGTYPE_p_f_p_q_const__char_v_______void func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setCrashLogFunc(swigCPtr, SWIGTYPE_p_f_p_q_const__char_v_______void.getCPtr(func));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Method form for the sync banner pointer, passing the handle as the syncBannerEnableFunc setter
  /// does.
  /// </summary>
  public void setSyncBannerEnableFunc(SWIGTYPE_p_f_bool__void func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setSyncBannerEnableFunc(swigCPtr, SWIGTYPE_p_f_bool__void.getCPtr(func));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// No set method in this class checks or depends on another, so the slots can be filled in any
  /// order after construction.
  /// </summary>
  public void setResolveUserVariablesFunc(ResolveUserVariablesDelegate func) {
    sftoolPINVOKE.SalesforceSubsystemCallbacks_setResolveUserVariablesFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
