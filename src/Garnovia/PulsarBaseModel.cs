/*
 * Wraps a native base model object and exposes its type description; the public constructor
 * creates the object and owns it. Derived action wrappers hold their own handles on top of this
 * one, so Dispose is virtual and they call it last.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class PulsarBaseModel : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;
  private bool _dispose_lock = true;

  internal PulsarBaseModel(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarBaseModel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarBaseModel() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() { Action action = () => {
    if (swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwnBase) {
        swigCMemOwnBase = false;
        sftoolPINVOKE.delete_PulsarBaseModel(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this); };
    if (_dispose_lock) { lock (this) { action(); } } else { action(); }
  }

  public virtual string describeType() {
    string ret = sftoolPINVOKE.PulsarBaseModel_describeType(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates the native object and wraps it as owned; the pending-exception check runs only after
  /// the wrapper exists.
  /// </summary>
  public PulsarBaseModel() : this(sftoolPINVOKE.new_PulsarBaseModel(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
