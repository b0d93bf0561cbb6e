/*
 * Holds a native two-string record behind a HandleRef. Its properties call sftoolPINVOKE accessors
 * and rethrow pending native errors after each call. It has the same owner-flag lifetime scheme as
 * the other wrappers: owned instances are deleted once by Dispose or the finalizer.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Pairs one garnoviaId with one salesforceId. Both properties read and write native fields directly,
/// so the values last only as long as the native object.
/// </summary>
public class TranslatedId : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  /// <summary>
  /// With cMemoryOwn false, the wrapper only borrows the pointer, and Dispose will not delete it.
  /// </summary>
  internal TranslatedId(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TranslatedId obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TranslatedId() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// The finalizer reaches this with _dispose_lock false and skips the lock. Both paths delete at
  /// most once, because the owner flag is cleared before delete_TranslatedId.
  /// </summary>
  public virtual void Dispose() {
	  Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_TranslatedId(swigCPtr);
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

  public string garnoviaId {
    set {
      sftoolPINVOKE.TranslatedId_garnoviaId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.TranslatedId_garnoviaId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string salesforceId {
    set {
      sftoolPINVOKE.TranslatedId_salesforceId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.TranslatedId_salesforceId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// This creates a new native record owned by this wrapper. A native error during creation is
  /// thrown here.
  /// </summary>
  public TranslatedId() : this(sftoolPINVOKE.new_TranslatedId(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
