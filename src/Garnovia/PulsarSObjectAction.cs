/*
 * Wraps a native action for an operation on records, built from an operation type plus optional
 * query text, object type and a list of record dictionaries. It sits above PulsarBaseAction and
 * PulsarBaseModel, and each level holds its own handle derived from the same native pointer.
 * Dispose releases them from this class down to the base model. The description and module
 * overrides call their own native functions, so calls through a PulsarBaseAction reference reach
 * these versions.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class PulsarSObjectAction : PulsarBaseAction {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;
  private bool _dispose_lock = true;

  /// <summary>
  /// The base receives the pointer after this class's upcast conversion and is always marked as
  /// owning it; cMemoryOwn applies only to the handle stored here.
  /// </summary>
  internal PulsarSObjectAction(IntPtr cPtr, bool cMemoryOwn) : base(sftoolPINVOKE.PulsarSObjectAction_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarSObjectAction obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarSObjectAction() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Disposal runs through three levels, this handle, then PulsarBaseAction's, then
  /// PulsarBaseModel's, and each level deletes only what it owns.
  /// </summary>
  public override void Dispose() { Action action = () => {
    if (swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwnDerived) {
        swigCMemOwnDerived = false;
        sftoolPINVOKE.delete_PulsarSObjectAction(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this);
    base.Dispose(); };
    if (_dispose_lock) { lock (this) { action(); } } else { action(); }
  }

  /// <summary>
  /// The enum is passed as its underlying int; dataList goes by handle, so a null list becomes a
  /// null pointer.
  /// </summary>
  public PulsarSObjectAction(PulsarSObjectActionType_t t, string query, string objectType, DictList dataList) : this(sftoolPINVOKE.new_PulsarSObjectAction__SWIG_0((int)t, query, objectType, DictList.getCPtr(dataList)), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each shorter overload calls a separate native constructor with fewer parameters rather than
  /// passing nulls for the omitted arguments.
  /// </summary>
  public PulsarSObjectAction(PulsarSObjectActionType_t t, string query, string objectType) : this(sftoolPINVOKE.new_PulsarSObjectAction__SWIG_1((int)t, query, objectType), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public PulsarSObjectAction(PulsarSObjectActionType_t t, string query) : this(sftoolPINVOKE.new_PulsarSObjectAction__SWIG_2((int)t, query), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public PulsarSObjectAction(PulsarSObjectActionType_t t) : this(sftoolPINVOKE.new_PulsarSObjectAction__SWIG_3((int)t), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both overrides call native code with this class's handle, not the base handle.
  /// </summary>
  public override string description() {
    string ret = sftoolPINVOKE.PulsarSObjectAction_description(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override string module() {
    string ret = sftoolPINVOKE.PulsarSObjectAction_module(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each get and set goes straight to the native field, so the value always reflects the native
  /// object's current state.
  /// </summary>
  public string sqlQuery {
    set {
      sftoolPINVOKE.PulsarSObjectAction_sqlQuery_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.PulsarSObjectAction_sqlQuery_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string sobjectType {
    set {
      sftoolPINVOKE.PulsarSObjectAction_sobjectType_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.PulsarSObjectAction_sobjectType_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The getter returns a new non-owning wrapper each time, or null for a zero pointer; the setter
  /// passes the handle of value, so null sends a null pointer.
  /// </summary>
  public DictList objectDataList {
    set {
      sftoolPINVOKE.PulsarSObjectAction_objectDataList_set(swigCPtr, DictList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.PulsarSObjectAction_objectDataList_get(swigCPtr);
      DictList ret = (cPtr == IntPtr.Zero) ? null : new DictList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
