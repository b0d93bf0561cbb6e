/*
 * Wraps a native record of layout record-type data: lists of names and ids, an int vector named
 * recordTypeAvailable, a default id and a selector-required flag. The list and vector getters
 * build a new wrapper with cMemoryOwn false around the pointer the native getter returns, or give
 * null for a zero pointer. The setters pass the given wrapper's handle to the native setter. The
 * strings and the flag are passed by value, and each access is a fresh native call. The public
 * constructor creates a record this wrapper owns, and Dispose or the finalizer deletes it once.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class SObjectLayoutRecordTypeInfo_t : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectLayoutRecordTypeInfo_t(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(SObjectLayoutRecordTypeInfo_t obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectLayoutRecordTypeInfo_t() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Deletes the native record only when owned, then zeroes the handle so later calls skip the
  /// delete; the finalizer path runs without lock(this).
  /// </summary>
  public virtual void Dispose() {
  Action action = () => {
    if (swigCPtr.Handle != global::System.IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SObjectLayoutRecordTypeInfo_t(swigCPtr);
      }
      swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
    global::System.GC.SuppressFinalize(this);
  };
  if(_dispose_lock){lock(this){ action(); }} else {action();}
  }

  /// <summary>
  /// Each get makes a new wrapper that does not own what it points at; two reads give two distinct
  /// objects over the same native pointer.
  /// </summary>
  public StringList recordTypeNames { get {
    global::System.IntPtr cPtr = sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_recordTypeNames_get(swigCPtr);
    StringList ret = (cPtr == global::System.IntPtr.Zero) ? null : new StringList(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    // The native setter receives the handle from StringList.getCPtr.
    sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_recordTypeNames_set(swigCPtr, StringList.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  } }

  public StringList recordTypeIds { get {
    global::System.IntPtr cPtr = sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_recordTypeIds_get(swigCPtr);
    StringList ret = (cPtr == global::System.IntPtr.Zero) ? null : new StringList(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_recordTypeIds_set(swigCPtr, StringList.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  } }

  /// <summary>
  /// Follows the same non-owning getter pattern as the lists, for the int vector typed as
  /// SWIGTYPE_p_std__vectorT_int_t.
  /// </summary>
  public SWIGTYPE_p_std__vectorT_int_t recordTypeAvailable { get {
    global::System.IntPtr cPtr = sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_recordTypeAvailable_get(swigCPtr);
    SWIGTYPE_p_std__vectorT_int_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_std__vectorT_int_t(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_recordTypeAvailable_set(swigCPtr, SWIGTYPE_p_std__vectorT_int_t.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  } }

  /// <summary>
  /// Each read returns a managed string from the native call.
  /// </summary>
  public string defaultRecordTypeId { get {
    string ret = sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_defaultRecordTypeId_get(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_defaultRecordTypeId_set(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  } }

  public bool recordTypeSelectorRequired { get {
    bool ret = sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_recordTypeSelectorRequired_get(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    sftoolPINVOKE.SObjectLayoutRecordTypeInfo_t_recordTypeSelectorRequired_set(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  } }

  /// <summary>
  /// Creates a new native record owned by this wrapper; a native failure surfaces here as the
  /// pending exception.
  /// </summary>
  public SObjectLayoutRecordTypeInfo_t() : this(sftoolPINVOKE.new_SObjectLayoutRecordTypeInfo_t(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
