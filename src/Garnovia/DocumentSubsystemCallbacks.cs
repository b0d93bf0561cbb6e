/*
 * Wraps a native callbacks object for the document subsystem, through which managed code registers
 * handlers for progress, results, errors, badge updates, repaint and the network and
 * idle-prevention resources. The public constructor creates and owns the native object, while the
 * internal one adopts a given pointer. No setter depends on another here; each sends the current
 * handle and one delegate across, then rethrows any pending native exception. Once Dispose runs
 * the handle is zero, and later setters pass that zero handle to native code.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds the app callbacks that the native document subsystem (download progress and results, badge, repaint, network and idle
/// prevention). Each setter hands the delegate to
/// native code, which keeps it; the caller keeps the delegate referenced for as long as native code
/// may call it.
/// </summary>
public class DocumentSubsystemCallbacks : IDisposable {
  /// <summary>
  /// Keeps this wrapper alive through each native call that receives the handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object; false when the pointer was adopted without
  /// ownership.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal DocumentSubsystemCallbacks(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DocumentSubsystemCallbacks obj) {
    // Lets other wrappers pass this object, or null as a zero pointer, into native calls.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DocumentSubsystemCallbacks() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// On an explicit call the release runs inside lock(this), so two threads disposing together
  /// delete the native object once; the finalizer path skips the lock.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_DocumentSubsystemCallbacks(swigCPtr);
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

  public DocumentSubsystemCallbacks() : this(sftoolPINVOKE.new_DocumentSubsystemCallbacks(), true) {
    // Rethrows an error the native constructor recorded, so construction fails instead of
    // returning a wrapper.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUseNetworkFunc(UseSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setUseNetworkFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFreeNetworkFunc(FreeSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setFreeNetworkFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUseIdlePreventionFunc(UseSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setUseIdlePreventionFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFreeIdlePreventionFunc(FreeSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setFreeIdlePreventionFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncPercentDoneFunc(SyncPercentDoneDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setSyncPercentDoneFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like every setter here, it checks for a pending native exception right after the call, so a
  /// rejection by native code surfaces as a managed exception in the caller.
  /// </summary>
  public void setOperationFinishedFunc(OperationFinishedDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setOperationFinishedFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncDownloadErrorFunc(SyncDownloadErrorDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setSyncDownloadErrorFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncFinishedFunc(SyncFinishedDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setSyncFinishedFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUpdateBadgeFunc(UpdateBadgeDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setUpdateBadgeFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setRepaintFunc(RepaintDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setRepaintFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setHaveNetworkConnectivityFunc(HaveNetworkConnectivityDelegate func) {
    sftoolPINVOKE.DocumentSubsystemCallbacks_setHaveNetworkConnectivityFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
