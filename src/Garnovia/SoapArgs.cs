/*
 * Holds a handle to native SOAP call arguments and exposes no members beyond disposal, which frees
 * them only when this wrapper owns them.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Arguments of a SOAP create or update call. Only passed through to native code.
/// </summary>
public class SoapArgs : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Owned handles are deleted once; borrowed ones are only dropped.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SoapArgs(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SoapArgs obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SoapArgs() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Repeated calls are harmless because the handle is zeroed on the first call.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SoapArgs(swigCPtr);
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
