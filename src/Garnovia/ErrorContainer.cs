/*
 * Wraps a native message container: every method forwards to an sftoolPINVOKE entry point with
 * this wrapper's handle and throws any exception SWIGPendingException reports afterwards. The
 * collected messages live only on the native side; methods such as pushMessage, loadMessages and
 * concatMessages hand input over, while the getters return strings built there. Ownership and
 * disposal follow the same rules as the other wrappers: the native object is deleted at most once,
 * and only when this wrapper owns it.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class ErrorContainer : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only for wrappers made by the public constructor; cleared before the native delete so it
  /// cannot run twice.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal ErrorContainer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ErrorContainer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }  ~ErrorContainer() {
    // The finalizer path clears the flag so Dispose runs without taking lock(this).
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action dispose_fxn = new Action(() => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // A borrowed container is never deleted here; only its handle is zeroed below.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_ErrorContainer(swigCPtr);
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
  /// Overloads are chosen by the third argument's type: pushMessage("a.cs", 12, "Run", 1, "x")
  /// takes this one, while an int third argument such as 4 selects the tag and column overload
  /// below.
  /// </summary>
  public void pushMessage(string fileName, int line, string function, int level, string format) {
    sftoolPINVOKE.ErrorContainer_pushMessage__SWIG_0(swigCPtr, fileName, line, function, level, format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void pushMessage(string tag, int line, int column, int level, string format) {
    sftoolPINVOKE.ErrorContainer_pushMessage__SWIG_1(swigCPtr, tag, line, column, level, format);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null ec is sent as a zero pointer through getCPtr rather than failing on the managed side.
  /// </summary>
  public void concatMessages(ErrorContainer ec) {
    sftoolPINVOKE.ErrorContainer_concatMessages(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getFormattedMessages() {
    string ret = sftoolPINVOKE.ErrorContainer_getFormattedMessages(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native call fills alertTitle through the out parameter alongside the returned message.
  /// </summary>
  public string getAlertMessage(string sfAlertTitle, string otherTitle, out string alertTitle) {
    string ret = sftoolPINVOKE.ErrorContainer_getAlertMessage__SWIG_0(swigCPtr, sfAlertTitle, otherTitle, out alertTitle);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getAlertMessage() {
    string ret = sftoolPINVOKE.ErrorContainer_getAlertMessage__SWIG_1(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getRootCauseMessage() {
    string ret = sftoolPINVOKE.ErrorContainer_getRootCauseMessage(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSfError(string s) {
    sftoolPINVOKE.ErrorContainer_setSfError(swigCPtr, s);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSfErrorDescription(string s) {
    sftoolPINVOKE.ErrorContainer_setSfErrorDescription(swigCPtr, s);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getSfError() {
    string ret = sftoolPINVOKE.ErrorContainer_getSfError(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getSfErrorDescription() {
    string ret = sftoolPINVOKE.ErrorContainer_getSfErrorDescription(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void clear() {
    sftoolPINVOKE.ErrorContainer_clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void print() {
    sftoolPINVOKE.ErrorContainer_print(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The list's pointer goes through StringList.getCPtr, so a null list arrives as a zero pointer.
  /// </summary>
  public void loadMessages(StringList list) {
    sftoolPINVOKE.ErrorContainer_loadMessages(swigCPtr, StringList.getCPtr(list));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Owns the new native container, so disposing this wrapper deletes it.
  /// </summary>
  public ErrorContainer() : this(sftoolPINVOKE.new_ErrorContainer(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
