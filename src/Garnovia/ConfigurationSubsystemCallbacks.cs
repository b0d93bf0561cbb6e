/*
 * Wraps a native callbacks object for the configuration subsystem so managed code can register
 * delegates on it. The public constructor creates the native object and owns it, while the
 * internal constructor adopts an existing pointer with whatever ownership the caller states. Each
 * setter makes one native call with the current handle and the delegate, then rethrows any
 * exception the native side left pending. Dispose or the finalizer releases the native object at
 * most once and leaves a zero handle behind.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds the app callbacks that the native configuration subsystem (setting defaults, network and idle prevention). Each setter hands the delegate to
/// native code, which keeps it; the caller keeps the delegate referenced for as long as native code
/// may call it.
/// </summary>
public class ConfigurationSubsystemCallbacks : IDisposable {
  /// <summary>
  /// Holding this wrapper in the HandleRef keeps it reachable for the whole of each native call;
  /// Dispose swaps in a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native object; it is cleared before the delete so a
  /// repeated Dispose cannot delete twice.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal ConfigurationSubsystemCallbacks(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConfigurationSubsystemCallbacks obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ConfigurationSubsystemCallbacks() {
    // Clearing the flag makes Dispose run its release without locking on this when it is called
    // from the finalizer.
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_ConfigurationSubsystemCallbacks(swigCPtr);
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

  public ConfigurationSubsystemCallbacks() : this(sftoolPINVOKE.new_ConfigurationSubsystemCallbacks(), true) {
    // The native constructor may record an error instead of returning one; it is rethrown here, so
    // the caller gets an exception rather than the wrapper.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSetupConfigurationDefaultsFunc(SetupConfigurationDefaultsDelegate func) {
    sftoolPINVOKE.ConfigurationSubsystemCallbacks_setSetupConfigurationDefaultsFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUseIdlePreventionFunc(UseSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.ConfigurationSubsystemCallbacks_setUseIdlePreventionFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFreeIdlePreventionFunc(FreeSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.ConfigurationSubsystemCallbacks_setFreeIdlePreventionFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUseNetworkFunc(UseSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.ConfigurationSubsystemCallbacks_setUseNetworkFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFreeNetworkFunc(FreeSharedBooleanResourceDelegate func) {
    sftoolPINVOKE.ConfigurationSubsystemCallbacks_setFreeNetworkFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setHaveNetworkConnectivityFunc(HaveNetworkConnectivityDelegate func) {
    sftoolPINVOKE.ConfigurationSubsystemCallbacks_setHaveNetworkConnectivityFunc(swigCPtr, func);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
