/*
 * Lifetime-only wrapper for a native object: creation, handle lookup through getCPtr, and a single
 * owner-guarded delete via Dispose or the finalizer.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

public class target_less : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal target_less(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(target_less obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~target_less() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
	  Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_target_less(swigCPtr);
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
  /// This allocates and owns a native object, which delete_target_less frees on the first Dispose.
  /// A pending native error from creation is thrown here.
  /// </summary>
  public target_less() : this(sftoolPINVOKE.new_target_less(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
