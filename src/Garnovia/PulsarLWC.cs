/*
 * Gives static access to a native request call that takes a JSON string and returns a string.
 * Instances hold and release a handle like the other wrappers, but lwcCall needs no instance.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class PulsarLWC : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal PulsarLWC(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarLWC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarLWC() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() { Action action = () => {
    if (swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_PulsarLWC(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this); };
    if (_dispose_lock) { lock (this) { action(); } } else { action(); }
  }

  /// <summary>
  /// No handle is passed, so this can be called without constructing a PulsarLWC; a pending native
  /// exception is thrown after the call.
  /// </summary>
  public static string lwcCall(string requestDataJson) {
    string ret = sftoolPINVOKE.PulsarLWC_lwcCall(requestDataJson);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
