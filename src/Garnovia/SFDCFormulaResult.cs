/*
 * Wraps a native formula-result object so managed code can read and write its fields through
 * sftoolPINVOKE. Every property getter and setter calls one native accessor on the stored handle,
 * then checks sftoolPINVOKE.SWIGPendingException and rethrows any exception the native call
 * recorded. The object either allocates its native peer through the public constructor or adopts
 * an existing pointer through the internal one. Dispose or the finalizer releases the peer, but
 * only when this wrapper owns it, and then zeroes the handle.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class SFDCFormulaResult : IDisposable {
  /// <summary>
  /// Native pointer to the peer, held in a HandleRef tied to this wrapper so the wrapper stays
  /// reachable while a P/Invoke call uses it; becomes IntPtr.Zero after disposal.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; a pointer adopted with cMemoryOwn
  /// false is never freed here.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Stays true for explicit Dispose calls, which then run under lock(this); the finalizer sets it
  /// false so cleanup there runs without taking the monitor.
  /// </summary>
  private bool _dispose_lock = true;

  internal SFDCFormulaResult(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer instead of a
  /// managed NullReferenceException being thrown here.
  /// </summary>
  internal static HandleRef getCPtr(SFDCFormulaResult obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clears the lock flag first so the Dispose call below skips lock(this) on the finalizer thread.
  /// </summary>
  ~SFDCFormulaResult() { 
    _dispose_lock = false;
    Dispose(); 
  }

  /// <summary>
  /// Safe to call repeatedly: after the first run the handle is zero, so later calls only call
  /// GC.SuppressFinalize again.
  /// </summary>
  public virtual void Dispose() {
    System.Action dispose = () => {
    if(swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        // Ownership is cleared before the native delete so no later path can delete the same
        // pointer a second time.
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SFDCFormulaResult(swigCPtr);
      }
      // Runs whether or not this wrapper owned the memory, so an adopted pointer is also dropped
      // and no longer reachable through this object.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    // Keeps the finalizer from running Dispose again once cleanup has been done explicitly.
    GC.SuppressFinalize(this);
  };

    if(_dispose_lock) {
      lock (this) {
        dispose();
      }
    } else {
      dispose();
    }
  }

  public double d {
    set {
      sftoolPINVOKE.SFDCFormulaResult_d_set(swigCPtr, value);
      // A native accessor does not throw across the boundary; it records the error, and this check
      // turns it into a managed exception right after the call.
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = sftoolPINVOKE.SFDCFormulaResult_d_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public long i {
    set {
      sftoolPINVOKE.SFDCFormulaResult_i_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.SFDCFormulaResult_i_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string str {
    set {
      sftoolPINVOKE.SFDCFormulaResult_str_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SFDCFormulaResult_str_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public formula_res_t type {
    set {
      // The enum travels as int in both directions; a C# enum cast never validates, so a native
      // value with no matching formula_res_t member comes back as an unnamed enum value.
      sftoolPINVOKE.SFDCFormulaResult_type_set(swigCPtr, (int)value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      formula_res_t ret = (formula_res_t)sftoolPINVOKE.SFDCFormulaResult_type_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint errflags {
    set {
      sftoolPINVOKE.SFDCFormulaResult_errflags_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = sftoolPINVOKE.SFDCFormulaResult_errflags_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool b {
    set {
      sftoolPINVOKE.SFDCFormulaResult_b_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SFDCFormulaResult_b_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool is_percent {
    set {
      sftoolPINVOKE.SFDCFormulaResult_is_percent_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SFDCFormulaResult_is_percent_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool is_id {
    set {
      sftoolPINVOKE.SFDCFormulaResult_is_id_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SFDCFormulaResult_is_id_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool is_null {
    set {
      sftoolPINVOKE.SFDCFormulaResult_is_null_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SFDCFormulaResult_is_null_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native object and passes ownership true, so this wrapper frees it on Dispose;
  /// the pending-exception check runs after the chained constructor has already stored the pointer.
  /// </summary>
  public SFDCFormulaResult() : this(sftoolPINVOKE.new_SFDCFormulaResult(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
