/*
 * Wraps a native record holding two record counters, start and end strings and a nested SyncArgs,
 * exposing each field as a property that reads or writes the native field through sftoolPINVOKE.
 * Every accessor rethrows any error the native side left pending. Disposal deletes the native
 * object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class SyncData : IDisposable {
  /// <summary>
  /// Native address; reset to a zero handle after disposal so repeated Dispose calls skip the
  /// delete.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the native delete so the object is deleted at most once.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// True for explicit Dispose, which then locks on this object; the finalizer clears it and
  /// releases without the lock.
  /// </summary>
  private bool _dispose_lock = true;

  internal SyncData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle for the native call.
  /// </summary>
  internal static HandleRef getCPtr(SyncData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SyncData() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action __dispose_func = new Action(() => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SyncData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Suppressing finalization keeps a disposed wrapper out of the finalizer.
      GC.SuppressFinalize(this);
      });

    if (_dispose_lock)
    {
      lock (this)
          __dispose_func();
    }
    else
      __dispose_func();
  }

  public int recordsToSync {
    set {
      sftoolPINVOKE.SyncData_recordsToSync_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncData_recordsToSync_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int recordsSynced {
    set {
      sftoolPINVOKE.SyncData_recordsSynced_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SyncData_recordsSynced_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string syncStartDate {
    set {
      sftoolPINVOKE.SyncData_syncStartDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncData_syncStartDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string syncEndDate {
    set {
      sftoolPINVOKE.SyncData_syncEndDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SyncData_syncEndDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SyncArgs syncArgs {
    set {
      // Passes the handle of value, or a zero handle when value is null.
      sftoolPINVOKE.SyncData_syncArgs_set(swigCPtr, SyncArgs.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // A zero pointer yields null; otherwise the returned wrapper does not own the native
      // SyncArgs, so disposing it never deletes that object.
      IntPtr cPtr = sftoolPINVOKE.SyncData_syncArgs_get(swigCPtr);
      SyncArgs ret = (cPtr == IntPtr.Zero) ? null : new SyncArgs(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Creates a native object owned by this wrapper.
  /// </summary>
  public SyncData() : this(sftoolPINVOKE.new_SyncData(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
