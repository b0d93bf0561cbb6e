/*
 * Wraps a native dispatcher object behind a handle and forwards flow and quick-action events to
 * it. Each public method passes the stored handle and its arguments to the matching sftoolPINVOKE
 * function. It then throws any exception the native layer flagged as pending, so native failures
 * surface as managed exceptions once the call returns. Every call uses the handle and ownership
 * flag set at construction. After Dispose the handle is zero, so later calls pass a null native
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class PulsarAppDispatcher : IDisposable {
  /// <summary>
  /// Handle to the native object; as a HandleRef it also keeps this wrapper reachable for the
  /// duration of each native call that receives it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; it is cleared before the delete so a
  /// second Dispose skips it.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Stays true for explicit Dispose calls, which then run under lock(this); the finalizer sets it
  /// false so its own call skips the lock.
  /// </summary>
  private bool _dispose_lock = true;

  internal PulsarAppDispatcher(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, so native functions receive a null pointer instead of the
  /// managed side throwing.
  /// </summary>
  internal static HandleRef getCPtr(PulsarAppDispatcher obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarAppDispatcher() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Deletes the native object only when the handle is non-zero and owned, and zeroes the handle
  /// either way, so a repeated call does nothing native. SuppressFinalize runs on every call, so
  /// after an explicit Dispose the finalizer does not run the same work again.
  /// </summary>
  public virtual void Dispose() { Action action = () => {
    if (swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_PulsarAppDispatcher(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this); };
    if (_dispose_lock) { lock (this) { action(); } } else { action(); }
  }

  public void initializePulsarApp() {
    sftoolPINVOKE.PulsarAppDispatcher_initializePulsarApp(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The wrapper stores no reference to callback; when it is marshaled to a native function
  /// pointer, the caller must keep the delegate reachable while native code may still call it.
  /// </summary>
  public void setFlowUISubscriber(PulsarUISubscriberDelegate callback) {
    sftoolPINVOKE.PulsarAppDispatcher_setFlowUISubscriber(swigCPtr, callback);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setQuickActionUISubscriber(PulsarUISubscriberDelegate callback) {
    sftoolPINVOKE.PulsarAppDispatcher_setQuickActionUISubscriber(swigCPtr, callback);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// inputMap is passed by handle, so a null map reaches native code as a null pointer.
  /// </summary>
  public void FlowRun(string name, string Id, string title, string appExName, string user, string recordId, string parentId, StringStringDict inputMap) {
    sftoolPINVOKE.PulsarAppDispatcher_FlowRun(swigCPtr, name, Id, title, appExName, user, recordId, parentId, StringStringDict.getCPtr(inputMap));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void FlowTerminated(string flowId) {
    sftoolPINVOKE.PulsarAppDispatcher_FlowTerminated(swigCPtr, flowId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void FlowBackAction(string flowId) {
    sftoolPINVOKE.PulsarAppDispatcher_FlowBackAction(swigCPtr, flowId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void FlowScreenDisplayInProgress(string flowId) {
    sftoolPINVOKE.PulsarAppDispatcher_FlowScreenDisplayInProgress(swigCPtr, flowId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native result is read first and dropped if an exception was flagged, so a false return
  /// means the native check returned false, not that it failed.
  /// </summary>
  public bool ValidateFlowScreenField(string validationFormula, StringStringDict screenData) {
    bool ret = sftoolPINVOKE.PulsarAppDispatcher_ValidateFlowScreenField(swigCPtr, validationFormula, StringStringDict.getCPtr(screenData));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void FlowFinished(string flowId) {
    sftoolPINVOKE.PulsarAppDispatcher_FlowFinished(swigCPtr, flowId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void FlowCancelAction(string flowId) {
    sftoolPINVOKE.PulsarAppDispatcher_FlowCancelAction(swigCPtr, flowId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void FlowScreenFinished(string flowId, StringStringDict screenData) {
    sftoolPINVOKE.PulsarAppDispatcher_FlowScreenFinished(swigCPtr, flowId, StringStringDict.getCPtr(screenData));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void QuickActionExecuting(string actionName) {
    sftoolPINVOKE.PulsarAppDispatcher_QuickActionExecuting(swigCPtr, actionName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void QuickActionFinished(string actionName, string resId) {
    sftoolPINVOKE.PulsarAppDispatcher_QuickActionFinished(swigCPtr, actionName, resId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void QuickActionFailed(string actionName) {
    sftoolPINVOKE.PulsarAppDispatcher_QuickActionFailed(swigCPtr, actionName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SObjectCRUDFinished(string resultList) {
    sftoolPINVOKE.PulsarAppDispatcher_SObjectCRUDFinished(swigCPtr, resultList);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The object is wrapped with ownership before the pending-exception check, so if that check
  /// throws, the finalizer still deletes the native object.
  /// </summary>
  public PulsarAppDispatcher() : this(sftoolPINVOKE.new_PulsarAppDispatcher(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
