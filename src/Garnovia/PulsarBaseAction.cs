/*
 * Wraps a native action that is also a PulsarBaseModel. The constructor converts the native
 * pointer to an upcast pointer for the base class and keeps the original pointer for this class's
 * own calls. Disposal deletes the derived pointer first if owned, then lets the base class release
 * the upcast pointer. The type and payload properties read and write native fields on every
 * access.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class PulsarBaseAction : PulsarBaseModel {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;
  private bool _dispose_lock = true;

  /// <summary>
  /// The base part always owns its upcast pointer, whatever cMemoryOwn says; cMemoryOwn governs
  /// only the pointer kept here.
  /// </summary>
  internal PulsarBaseAction(IntPtr cPtr, bool cMemoryOwn) : base(sftoolPINVOKE.PulsarBaseAction_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarBaseAction obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarBaseAction() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// base.Dispose runs inside the same action after this handle is zeroed, so the handles are
  /// released in derived-then-base order.
  /// </summary>
  public override void Dispose() { Action action = () => {
    if (swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwnDerived) {
        swigCMemOwnDerived = false;
        sftoolPINVOKE.delete_PulsarBaseAction(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this);
    base.Dispose(); };
    if (_dispose_lock) { lock (this) { action(); } } else { action(); }
  }

  public int type {
    set {
      sftoolPINVOKE.PulsarBaseAction_type_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.PulsarBaseAction_type_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public StringStringDict payload {
    set {
      sftoolPINVOKE.PulsarBaseAction_payload_set(swigCPtr, StringStringDict.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    // The returned dictionary wrapper does not own its native object, so disposing it frees
    // nothing; each get builds a new wrapper.
    get {
      IntPtr cPtr = sftoolPINVOKE.PulsarBaseAction_payload_get(swigCPtr);
      StringStringDict ret = (cPtr == IntPtr.Zero) ? null : new StringStringDict(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public virtual string module() {
    string ret = sftoolPINVOKE.PulsarBaseAction_module(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual string description() {
    string ret = sftoolPINVOKE.PulsarBaseAction_description(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
