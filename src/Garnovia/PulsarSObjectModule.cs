namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native app module that carries record create, update and delete requests from Pulsar apps
/// to the app. There is one; get_instance hands out a wrapper that does not own it.
/// </summary>
public class PulsarSObjectModule : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal PulsarSObjectModule(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarSObjectModule obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarSObjectModule() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_PulsarSObjectModule(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    };
    if (_dispose_lock) {
      lock (this) {
        a();
      }
    } else {
      a();
    }
  }

  public static PulsarSObjectModule get_instance() {
    IntPtr cPtr = sftoolPINVOKE.PulsarSObjectModule_get_instance();
    PulsarSObjectModule ret = (cPtr == IntPtr.Zero) ? null : new PulsarSObjectModule(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The module calls func for each CRUD request. The caller keeps func referenced for as long as
  /// native code may call it.
  /// </summary>
  public void setCRUDSObjectsFunc(PulsarCRUDSObjectsDelegate func) {
    sftoolPINVOKE.PulsarSObjectModule_setCRUDSObjectsFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
