/*
 * Wraps a native callbacks object for the image subsystem and registers delegates on it for
 * logging, progress and the network and idle-prevention resources. The public constructor creates
 * the native object and owns it; the internal one adopts a pointer with the given ownership. Each
 * setter sends the handle and delegate in one native call and rethrows any exception native code
 * left pending.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds the app callbacks that the native image subsystem (log, progress, network and idle prevention). Each setter hands the delegate to
/// native code, which keeps it; the caller keeps the delegate referenced for as long as native code
/// may call it.
/// </summary>
public class ImageSubsystemCallbacks : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared just before the native delete, so only the first Dispose deletes the native object.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal ImageSubsystemCallbacks(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ImageSubsystemCallbacks obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ImageSubsystemCallbacks() {
    // The finalizer takes the unlocked path by clearing this flag before calling Dispose.
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_ImageSubsystemCallbacks(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so after any Dispose the finalizer no longer
      // needs to run.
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

  public ImageSubsystemCallbacks() : this(sftoolPINVOKE.new_ImageSubsystemCallbacks(), true) {
    // A native constructor error is rethrown here before the caller ever receives the wrapper.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUseIdlePreventionFunc(UseSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.ImageSubsystemCallbacks_setUseIdlePreventionFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFreeIdlePreventionFunc(FreeSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.ImageSubsystemCallbacks_setFreeIdlePreventionFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Network use and release are set through separate setters; this one takes the use callback and
  /// setFreeNetworkFunc below takes the release.
  /// </summary>
  public void setUseNetworkFunc(UseSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.ImageSubsystemCallbacks_setUseNetworkFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFreeNetworkFunc(FreeSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.ImageSubsystemCallbacks_setFreeNetworkFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncLogFunc(LogDelegate func) {
    sftoolPINVOKE.ImageSubsystemCallbacks_setSyncLogFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncPercentDoneFunc(SyncPercentDoneDelegate func) {
    sftoolPINVOKE.ImageSubsystemCallbacks_setSyncPercentDoneFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
