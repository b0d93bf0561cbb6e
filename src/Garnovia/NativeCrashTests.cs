/*
 * Wraps a native object and calls it through sftoolPINVOKE, using the same ownership and disposal
 * pattern as the configuration wrapper. That pattern is a HandleRef plus an owner flag, a Dispose
 * that locks, and a finalizer path that skips the lock.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class NativeCrashTests : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Unlike the configuration wrapper's private flag, this field is protected, so a subclass can
  /// read or change whether Dispose deletes the native object.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal NativeCrashTests(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NativeCrashTests obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NativeCrashTests() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action dispose = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_NativeCrashTests(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    };
    if (_dispose_lock) {
      lock (this) {
        dispose();
      }
    } else {
      dispose();
    }
  }

  /// <summary>
  /// Asks native code for a new object and always owns it. A pending native exception is thrown
  /// only after the chained constructor has stored the handle.
  /// </summary>
  public NativeCrashTests() : this(sftoolPINVOKE.new_NativeCrashTests(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// sigfpe, sigsegv, sigbus and sigill each call their native entry point and then rethrow any
  /// pending exception.
  /// </summary>
  public void sigfpe() {
    sftoolPINVOKE.NativeCrashTests_sigfpe(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void sigsegv() {
    sftoolPINVOKE.NativeCrashTests_sigsegv(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void sigbus() {
    sftoolPINVOKE.NativeCrashTests_sigbus(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void sigill() {
    sftoolPINVOKE.NativeCrashTests_sigill(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the raw pointer as an IntPtr with no wrapper, so nothing here owns or frees it;
  /// setPointer passes a pointer back unchanged.
  /// </summary>
  public IntPtr getPointer() {
    IntPtr ret = sftoolPINVOKE.NativeCrashTests_getPointer(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPointer(IntPtr p) {
    sftoolPINVOKE.NativeCrashTests_setPointer(swigCPtr, p);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// getInt and setInt pass a plain int to and from native state, with no caching here.
  /// </summary>
  public int getInt() {
    int ret = sftoolPINVOKE.NativeCrashTests_getInt(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setInt(int i) {
    sftoolPINVOKE.NativeCrashTests_setInt(swigCPtr, i);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
