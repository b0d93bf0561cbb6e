/*
 * Exposes a group of string fields held in a native object. Each field is a property whose getter
 * and setter call a matching sftoolPINVOKE function on swigCPtr. Nothing is cached on the managed
 * side, so every read and write crosses into native code, and each is followed by the same
 * pending-error check used in SObject. Lifetime follows SObject's pattern: the public constructor
 * allocates and owns the native object, and Dispose or the finalizer deletes it at most once.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

public class SObjectContentModel : IDisposable {
  /// <summary>
  /// Native pointer wrapped in a HandleRef, which keeps this object alive during each P/Invoke
  /// call. It becomes IntPtr.Zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag. Dispose clears it before calling delete_SObjectContentModel, so a repeated
  /// Dispose cannot delete twice.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// True for explicit Dispose calls, which lock on this. The finalizer sets it to false so that
  /// its cleanup runs without taking the lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Wraps an existing pointer without allocating. cMemoryOwn false yields a view that Dispose will
  /// not delete.
  /// </summary>
  internal SObjectContentModel(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null model maps to a zero-pointer HandleRef instead of a NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(SObjectContentModel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectContentModel() {
    // Clearing the flag first sends the finalizer's Dispose call down the branch that skips
    // lock(this).
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
		Action a = () => {
			// A zero handle means the object was already disposed. The block is skipped and only
			// SuppressFinalize runs, which makes repeated Dispose calls harmless.
			if(swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwn) {
					swigCMemOwn = false;
					sftoolPINVOKE.delete_SObjectContentModel(swigCPtr);
				}
				// Reset after deletion, or for non-owned views without deletion, so that later
				// property access passes a zero pointer.
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			GC.SuppressFinalize(this);
			return;
		};
		// Explicit calls serialize on this instance, so two threads cannot both see the owned flag
		// set and delete twice.
		if(_dispose_lock) {
			lock(this) {
				a.Invoke();
			}
		}
		else {
			a.Invoke();
		}
	}

  public string contentData {
    // Setting a property passes the value to native code and then checks for a pending error, so a
    // failure throws after the native setter has returned. Every property below uses the same
    // set-then-check shape.
    set {
      sftoolPINVOKE.SObjectContentModel_contentData_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // Each read fetches a fresh string from native code. Two reads return separate managed
      // strings, with no value kept in this wrapper.
      string ret = sftoolPINVOKE.SObjectContentModel_contentData_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string base64 {
    set {
      sftoolPINVOKE.SObjectContentModel_base64_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_base64_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string title {
    set {
      sftoolPINVOKE.SObjectContentModel_title_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_title_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string linkedEntityId {
    set {
      sftoolPINVOKE.SObjectContentModel_linkedEntityId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_linkedEntityId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string contentDocumentId {
    set {
      sftoolPINVOKE.SObjectContentModel_contentDocumentId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_contentDocumentId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string contentDocumentLinkId {
    set {
      sftoolPINVOKE.SObjectContentModel_contentDocumentLinkId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_contentDocumentLinkId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string contentVersionId {
    set {
      sftoolPINVOKE.SObjectContentModel_contentVersionId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_contentVersionId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string fileName {
    set {
      sftoolPINVOKE.SObjectContentModel_fileName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_fileName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string extension {
    set {
      sftoolPINVOKE.SObjectContentModel_extension_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_extension_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string currentDateTime {
    set {
      sftoolPINVOKE.SObjectContentModel_currentDateTime_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_currentDateTime_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string origin {
    set {
      sftoolPINVOKE.SObjectContentModel_origin_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_origin_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string description {
    set {
      sftoolPINVOKE.SObjectContentModel_description_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectContentModel_description_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native object owned by this wrapper (true). If native construction records an
  /// error, the check throws, leaving a partly built wrapper that its finalizer still cleans up.
  /// </summary>
  public SObjectContentModel() : this(sftoolPINVOKE.new_SObjectContentModel(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
