/*
 * Holds a handle to a native list and frees it at most once, in Dispose or in the finalizer, and
 * only when this wrapper owns it; other code reads the handle through getCPtr.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::vector&lt;TranslatedId&gt;: pairs of local and server ids. Only passed through to
/// native code.
/// </summary>
public class TranslatedIdList : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal TranslatedIdList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TranslatedIdList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TranslatedIdList() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete call, so repeated Dispose calls never free the list
  /// twice; on the finalizer path the lock is skipped.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_TranslatedIdList(swigCPtr);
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
