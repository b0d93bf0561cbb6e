/*
 * Wraps a native state-key object with the same ownership rules as the other wrappers. The public
 * constructor creates and owns a new native instance, and the internal one wraps an existing
 * pointer. Dispose deletes the native object at most once, and only when it is owned, then zeroes
 * the handle. The class has no properties, only creation, handle access and disposal.
 */
namespace Garnovia {
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

public class StateKey : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal StateKey(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StateKey obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StateKey() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Runs under lock(this) when user code calls it, and without a lock when the finalizer calls it
  /// after clearing _dispose_lock.
  /// </summary>
  public virtual void Dispose() {
    Action function = () => {
    if(swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_StateKey(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this);
    };

    if(_dispose_lock)
    {
      lock(this) { function(); }
    }
    else
    {
      function();
    }
  }

  public StateKey() : this(sftoolPINVOKE.new_StateKey(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }
}

#pragma warning restore 1591
}
