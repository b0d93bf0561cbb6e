/*
 * Wraps a native module object that reports its name, combines a state with an action into a new
 * state, and receives states through a subscriber hook. The three methods are virtual, but each
 * body shown calls the native function for the stored handle directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class PulsarAppModule : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag, cleared before the native delete so repeated Dispose calls delete at most
  /// once.
  /// </summary>
  private bool swigCMemOwnBase;
  private bool _dispose_lock = true;

  internal PulsarAppModule(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarAppModule obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarAppModule() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() { Action action = () => {
    if (swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwnBase) {
        swigCMemOwnBase = false;
        sftoolPINVOKE.delete_PulsarAppModule(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this); };
    if (_dispose_lock) { lock (this) { action(); } } else { action(); }
  }

  public virtual string getModuleName() {
    string ret = sftoolPINVOKE.PulsarAppModule_getModuleName(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer from native code becomes null; any other result is wrapped as owning, so
  /// disposing or finalizing it deletes the native state. Null state or action arguments are sent
  /// as null pointers.
  /// </summary>
  public virtual PulsarState reducerLogic(PulsarState state, PulsarBaseAction action) {
    IntPtr cPtr = sftoolPINVOKE.PulsarAppModule_reducerLogic(swigCPtr, PulsarState.getCPtr(state), PulsarBaseAction.getCPtr(action));
    PulsarState ret = (cPtr == IntPtr.Zero) ? null : new PulsarState(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void subscriberLogic(PulsarState state) {
    sftoolPINVOKE.PulsarAppModule_subscriberLogic(swigCPtr, PulsarState.getCPtr(state));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
