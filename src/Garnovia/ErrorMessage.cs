/*
 * Wraps a single native message record whose fields level, fileName, line, column, tag, function
 * and message are read and written one at a time through sftoolPINVOKE calls. No field is stored
 * on the managed side, so each property access crosses into native code and is followed by a
 * SWIGPendingException check. The native record is deleted through Dispose or the finalizer, at
 * most once, and only when this wrapper owns it.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class ErrorMessage : IDisposable {
  /// <summary>
  /// A zero handle here means the record was released; property calls still pass it to native code.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Set by the public constructor and cleared just before the native delete, which keeps the
  /// delete to one call.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal ErrorMessage(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ErrorMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }  ~ErrorMessage() {
    // The finalizer clears the flag so Dispose skips lock(this) on that thread.
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action dispose_fxn = new Action(() => {
      // After the first Dispose the handle is zero, so repeated calls only repeat
      // GC.SuppressFinalize.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_ErrorMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    });
    if (_dispose_lock) {
      lock(this) {
        dispose_fxn();
      }
    } else {
      dispose_fxn();
    }
  }

  /// <summary>
  /// Int fields such as level, line and column pass straight through with no range check on the
  /// managed side.
  /// </summary>
  public int level {
    set {
      sftoolPINVOKE.ErrorMessage_level_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ErrorMessage_level_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// String fields are handed to and read from native code on each access; nothing is kept here
  /// between calls.
  /// </summary>
  public string fileName {
    set {
      sftoolPINVOKE.ErrorMessage_fileName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.ErrorMessage_fileName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int line {
    set {
      sftoolPINVOKE.ErrorMessage_line_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ErrorMessage_line_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int column {
    set {
      sftoolPINVOKE.ErrorMessage_column_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.ErrorMessage_column_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string tag {
    set {
      sftoolPINVOKE.ErrorMessage_tag_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.ErrorMessage_tag_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string function {
    set {
      sftoolPINVOKE.ErrorMessage_function_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.ErrorMessage_function_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string message {
    set {
      sftoolPINVOKE.ErrorMessage_message_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.ErrorMessage_message_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Takes ownership of a new native record, so this wrapper is responsible for deleting it.
  /// </summary>
  public ErrorMessage() : this(sftoolPINVOKE.new_ErrorMessage(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
