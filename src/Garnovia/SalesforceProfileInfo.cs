/*
 * Holds a native profile record with three string fields, profileId, profileName and userType,
 * each read and written directly through sftoolPINVOKE. Nothing is cached on the managed side, so
 * every get is a fresh native call. Each accessor rethrows any native exception left pending by
 * that call. An instance from the public constructor owns its record, and Dispose or the finalizer
 * deletes it at most once.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class SalesforceProfileInfo : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// The finalizer sets this false before calling Dispose, so finalization releases the handle
  /// without taking lock(this).
  /// </summary>
  private bool _dispose_lock = true;

  internal SalesforceProfileInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SalesforceProfileInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SalesforceProfileInfo() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete and the handle zeroed after it, so later calls only
  /// reach GC.SuppressFinalize.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SalesforceProfileInfo(swigCPtr);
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

  public string profileId {
    set {
      sftoolPINVOKE.SalesforceProfileInfo_profileId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceProfileInfo_profileId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string profileName {
    set {
      sftoolPINVOKE.SalesforceProfileInfo_profileName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceProfileInfo_profileName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string userType {
    set {
      sftoolPINVOKE.SalesforceProfileInfo_userType_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceProfileInfo_userType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Ownership true here, so disposing this wrapper deletes the native record; instances built
  /// through the internal constructor with false leave the record in place.
  /// </summary>
  public SalesforceProfileInfo() : this(sftoolPINVOKE.new_SalesforceProfileInfo(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
