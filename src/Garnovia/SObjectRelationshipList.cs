/*
 * Holds a handle to a native vector of child relationships with no element access; disposal frees
 * it only when owned.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::vector&lt;SObjectRelationship&gt;: the child relationships of one object type. Only
/// passed through.
/// </summary>
public class SObjectRelationshipList : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the native delete so the vector is deleted at most once.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectRelationshipList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SObjectRelationshipList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectRelationshipList() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// The finalizer reaches this with the lock flag off, so no lock is taken on that path; an
  /// explicit call locks on this object.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectRelationshipList(swigCPtr);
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
