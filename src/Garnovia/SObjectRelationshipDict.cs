/*
 * Holds a handle to a native map of child relationships and exposes no lookup members; its only
 * job is native lifetime management.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::map&lt;std::string, SObjectRelationship&gt;: child relationships by name. Only passed
/// through.
/// </summary>
public class SObjectRelationshipDict : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When false, disposal only zeroes the handle and leaves the native map alive.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectRelationshipDict(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SObjectRelationshipDict obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectRelationshipDict() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Deletes the native map at most once, because ownership is cleared before the delete and the
  /// handle is zeroed after it.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectRelationshipDict(swigCPtr);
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
