/*
 * Wraps a native record of six string fields, each property getter and setter forwarding to its
 * own sftoolPINVOKE entry point and then throwing any pending SWIGPendingException. Values are
 * never held on the managed side, so a write is visible to any other wrapper holding the same
 * native pointer. Disposal deletes the native record only if this wrapper owns it, and at most
 * once.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class FilterField : IDisposable {
  /// <summary>
  /// Zeroed by Dispose; getCPtr returns it unchanged, so a disposed FilterField passes a zero
  /// pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before delete_FilterField is called, so a second Dispose or the finalizer cannot
  /// delete again.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal FilterField(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FilterField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }  ~FilterField() {
    // Clearing the flag lets the finalizer call Dispose without locking.
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action dispose_fxn = new Action(() => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_FilterField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    });
    // Explicit Dispose calls serialize on this object so concurrent callers cannot both reach the
    // delete.
    if (_dispose_lock) {
      lock(this) {
        dispose_fxn();
      }
    } else {
      dispose_fxn();
    }
  }

  /// <summary>
  /// Every string property below follows one pattern: set forwards the value, get returns the
  /// native string, and each is followed by the pending-exception check.
  /// </summary>
  public string sourceObject {
    set {
      sftoolPINVOKE.FilterField_sourceObject_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.FilterField_sourceObject_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string sourceField {
    set {
      sftoolPINVOKE.FilterField_sourceField_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.FilterField_sourceField_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string sourceLabel {
    set {
      sftoolPINVOKE.FilterField_sourceLabel_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.FilterField_sourceLabel_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string relationshipIdField {
    set {
      sftoolPINVOKE.FilterField_relationshipIdField_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.FilterField_relationshipIdField_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string filterFieldValue {
    set {
      sftoolPINVOKE.FilterField_filterFieldValue_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.FilterField_filterFieldValue_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Like the other fields, no checks are made on the text here; it reaches the native member as
  /// given.
  /// </summary>
  public string referenceWhereClause {
    set {
      sftoolPINVOKE.FilterField_referenceWhereClause_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.FilterField_referenceWhereClause_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Creates and owns a new native record; the pending check throws if creating it failed.
  /// </summary>
  public FilterField() : this(sftoolPINVOKE.new_FilterField(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
