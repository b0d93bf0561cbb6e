/*
 * Wraps a native record with three string fields, listViewId, label and lastModifiedDate. Each get
 * or set is a native call followed by a check of SWIGPendingException that rethrows any recorded
 * failure. Ownership and release work as in the other wrappers: Dispose deletes the native object
 * only when this wrapper owns it, then zeroes the handle.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class ListView_t : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal ListView_t(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ListView_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ListView_t() {
      // Turns off locking so the finalizer's Dispose runs without taking lock(this).
      _dispose_lock = false;
      Dispose();
  }

  public virtual void Dispose() {
    Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Ownership was cleared on the line above, so a repeated Dispose cannot delete the
          // object again.
          sftoolPINVOKE.delete_ListView_t(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    };
    if (_dispose_lock) {
      lock (this) a();
    } else {
      a();
    }
  }

  /// <summary>
  /// Each string is converted at the boundary on every access, so the getter returns a new managed
  /// string from the current native value.
  /// </summary>
  public string listViewId {
    set {
      sftoolPINVOKE.ListView_t_listViewId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.ListView_t_listViewId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string label {
    set {
      sftoolPINVOKE.ListView_t_label_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.ListView_t_label_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Held as a string and never parsed on this side. Its format is whatever the native field holds.
  /// </summary>
  public string lastModifiedDate {
    set {
      sftoolPINVOKE.ListView_t_lastModifiedDate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.ListView_t_lastModifiedDate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Creates a new native record owned by this wrapper, with true meaning Dispose will delete it.
  /// </summary>
  public ListView_t() : this(sftoolPINVOKE.new_ListView_t(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
