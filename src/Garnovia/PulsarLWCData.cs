/*
 * Creates a native data object and reads three synchronization flags from it. Each getter asks the
 * native object on every call, so nothing is cached on the managed side and results can differ
 * between calls if the native object changes.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class PulsarLWCData : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal PulsarLWCData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarLWCData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarLWCData() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() { Action action = () => {
    if (swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_PulsarLWCData(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this); };
    if (_dispose_lock) { lock (this) { action(); } } else { action(); }
  }

  /// <summary>
  /// Owns the native object it creates, so Dispose or the finalizer deletes it once.
  /// </summary>
  public PulsarLWCData() : this(sftoolPINVOKE.new_PulsarLWCData(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// After Dispose the handle is zero, and this and the other getters pass a null pointer to native
  /// code.
  /// </summary>
  public bool getLWCSyncEnabled() {
    bool ret = sftoolPINVOKE.PulsarLWCData_getLWCSyncEnabled(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getLWCAllSyncFlag() {
    bool ret = sftoolPINVOKE.PulsarLWCData_getLWCAllSyncFlag(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getLWCObjectInfoSyncFlag() {
    bool ret = sftoolPINVOKE.PulsarLWCData_getLWCObjectInfoSyncFlag(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
