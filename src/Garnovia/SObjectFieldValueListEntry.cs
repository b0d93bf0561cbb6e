/*
 * Wraps one native field entry made of a name, an isNull flag and a string value. Each property
 * get or set is its own native call on the held handle, with no managed caching, so repeated reads
 * see native changes. The public constructor creates and owns a new native entry, while the
 * internal constructor owns it only when cMemoryOwn is true. After each native call, any pending
 * SWIGPendingException is rethrown in managed code.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class SObjectFieldValueListEntry : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectFieldValueListEntry(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(SObjectFieldValueListEntry obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectFieldValueListEntry() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Deletes the native entry only when owned, then zeroes the handle so later calls skip the
  /// delete; the finalizer runs this without lock(this).
  /// </summary>
  public virtual void Dispose() {
  Action action = () => {
    if (swigCPtr.Handle != global::System.IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SObjectFieldValueListEntry(swigCPtr);
      }
      swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
    global::System.GC.SuppressFinalize(this);
  };
  if(_dispose_lock){lock(this){ action(); }} else {action();}
  }

  /// <summary>
  /// Creates a new native entry that this wrapper owns and deletes on Dispose.
  /// </summary>
  public SObjectFieldValueListEntry() : this(sftoolPINVOKE.new_SObjectFieldValueListEntry(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string name { get {
    string ret = sftoolPINVOKE.SObjectFieldValueListEntry_name_get(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    sftoolPINVOKE.SObjectFieldValueListEntry_name_set(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  } }

  /// <summary>
  /// isNull and value are read and written through separate native calls.
  /// </summary>
  public bool isNull { get {
    bool ret = sftoolPINVOKE.SObjectFieldValueListEntry_isNull_get(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    sftoolPINVOKE.SObjectFieldValueListEntry_isNull_set(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  } }

  public string value { get {
    string ret = sftoolPINVOKE.SObjectFieldValueListEntry_value_get(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    sftoolPINVOKE.SObjectFieldValueListEntry_value_set(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  } }

}
}
