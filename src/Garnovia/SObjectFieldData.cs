/*
 * Wraps one native field value, read through the value and isNull getters, each a single native
 * call followed by a check for a pending native exception. The public constructor creates an owned
 * native object; the internal one wraps a pointer, for example an entry inside a record's field
 * map, with the stated ownership.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// One field value of a record: its text and whether it is null.
/// </summary>
public class SObjectFieldData : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectFieldData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SObjectFieldData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectFieldData() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // Wrappers obtained by reference from a map have this false, so disposing them leaves the
        // map's entry intact.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectFieldData(swigCPtr);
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

  public SObjectFieldData() : this(sftoolPINVOKE.new_SObjectFieldData(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read-only from .NET; setField below is the only writer here.
  /// </summary>
  public string value {
    get {
      string ret = sftoolPINVOKE.SObjectFieldData_value_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  /// <summary>
  /// There is no managed setter, so through this wrapper only setField changes it.
  /// </summary>
  public bool isNull {
    get {
      bool ret = sftoolPINVOKE.SObjectFieldData_isNull_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  /// <summary>
  /// Sets the text and clears isNull.
  /// </summary>
  public void setField(string value) {
    sftoolPINVOKE.SObjectFieldData_setField(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
