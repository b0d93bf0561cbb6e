/*
 * Wraps a native PulsarState with no members beyond lifetime handling: an internal constructor
 * adopts a pointer with the given ownership, and Dispose or the finalizer deletes the native state
 * once when it is owned.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The state a Pulsar app module reduces and hands to its subscribers. Only passed through.
/// </summary>
public class PulsarState : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal PulsarState(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarState() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Unowned wrappers only drop their handle here; the native state is deleted only when
  /// swigCMemOwn is true.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_PulsarState(swigCPtr);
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

}

}
