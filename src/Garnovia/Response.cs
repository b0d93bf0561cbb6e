/*
 * Holds a native response record with a result code, an HTTP status code and a body string. Each
 * field is read and written straight through sftoolPINVOKE, with no managed copy kept. Every
 * accessor rethrows any pending native exception right after its call. The native object is
 * deleted at most once, and only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class Response : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// The finalizer sets this false before calling Dispose, so finalization releases the handle
  /// without taking lock(this).
  /// </summary>
  private bool _dispose_lock = true;

  internal Response(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Response obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Response() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete and the handle zeroed after it, so a second Dispose
  /// reaches only GC.SuppressFinalize.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_Response(swigCPtr);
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
  /// The parameterless constructor gives this wrapper ownership of the new native record.
  /// </summary>
  public Response() : this(sftoolPINVOKE.new_Response(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    sftoolPINVOKE.Response_clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public SfResult_t sfResult {
    set {
      // The enum crosses the boundary as int. The getter casts it back without checking, so an int
      // with no matching SfResult_t member still comes through as that raw value.
      sftoolPINVOKE.Response_sfResult_set(swigCPtr, (int)value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      SfResult_t ret = (SfResult_t)sftoolPINVOKE.Response_sfResult_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int httpCode {
    set {
      sftoolPINVOKE.Response_httpCode_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.Response_httpCode_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string body {
    set {
      sftoolPINVOKE.Response_body_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.Response_body_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
