/*
 * Holds a handle to one native child relationship; it exposes no data and is freed only if this
 * wrapper owns it.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// One child relationship from an object describe. Only passed through.
/// </summary>
public class SObjectRelationship : IDisposable {
  /// <summary>
  /// Zeroed after disposal, so a second Dispose does nothing.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectRelationship(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SObjectRelationship obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectRelationship() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Runs under a lock on this object except when called from the finalizer; only an owning wrapper
  /// deletes native memory.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectRelationship(swigCPtr);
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
