/*
 * Owns or borrows a native object that has no managed members beyond lifetime handling. It can be
 * created, passed around through getCPtr, and released once through Dispose or the finalizer.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

public class target_equal : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;
  internal target_equal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(target_equal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~target_equal() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
	  Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_target_equal(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    };

		if (_dispose_lock)
		{
			lock (this)
			{
				a();
			}
		}
		else
		{
			a();
		}
  }

  /// <summary>
  /// This allocates a native object that this wrapper owns, so Dispose calls delete_target_equal
  /// exactly once. Any pending native error is rethrown.
  /// </summary>
  public target_equal() : this(sftoolPINVOKE.new_target_equal(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
