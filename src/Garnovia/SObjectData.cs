namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// One record: its fields by name, each with a text value and a null flag.
/// </summary>
public class SObjectData : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SObjectData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectData() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectData(swigCPtr);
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

  public SObjectData() : this(sftoolPINVOKE.new_SObjectData(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copies the field's text into value and returns true when the record has the field; otherwise
  /// value is empty and false is returned.
  /// </summary>
  public bool getField(string fieldName, out string value) {
    bool ret = sftoolPINVOKE.SObjectData_getField__SWIG_0(swigCPtr, fieldName, out value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Copies the whole field (text and null flag) into fieldData.
  /// </summary>
  public bool getField(string fieldName, SObjectFieldData fieldData) {
    bool ret = sftoolPINVOKE.SObjectData_getField__SWIG_1(swigCPtr, fieldName, SObjectFieldData.getCPtr(fieldData));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like getField, for callers that only want the text: a missing field reads as empty.
  /// </summary>
  public bool safeGetField(string fieldName, out string value) {
    bool ret = sftoolPINVOKE.SObjectData_safeGetField(swigCPtr, fieldName, out value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads the field as an integer. value is left unchanged and false is returned when the field
  /// is missing or not a number.
  /// </summary>
  public bool getFieldInt(string fieldName, ref int value) {
    bool ret = sftoolPINVOKE.SObjectData_getFieldInt(swigCPtr, fieldName, ref value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setField(string fieldName, string value) {
    sftoolPINVOKE.SObjectData_setField(swigCPtr, fieldName, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFieldInt(string fieldName, int value) {
    sftoolPINVOKE.SObjectData_setFieldInt(swigCPtr, fieldName, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFieldBool(string fieldName, bool value) {
    sftoolPINVOKE.SObjectData_setFieldBool(swigCPtr, fieldName, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Replaces all fields with a copy of the given ones.
  /// </summary>
  public void setFields(SObjectFieldDataDict fields) {
    sftoolPINVOKE.SObjectData_setFields(swigCPtr, SObjectFieldDataDict.getCPtr(fields));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    sftoolPINVOKE.SObjectData_clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A copy of the fields, owned by the returned wrapper.
  /// </summary>
  public SObjectFieldDataDict getFieldsCopy() {
    SObjectFieldDataDict ret = new SObjectFieldDataDict(sftoolPINVOKE.SObjectData_getFieldsCopy(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The record's own field map, not a copy: it is valid only while this record lives, and changes
  /// to it change the record.
  /// </summary>
  public SObjectFieldDataDict getFieldsRef_DANGEROUS() {
    SObjectFieldDataDict ret = new SObjectFieldDataDict(sftoolPINVOKE.SObjectData_getFieldsRef_DANGEROUS(swigCPtr), false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
