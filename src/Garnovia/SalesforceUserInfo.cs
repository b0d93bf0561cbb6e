/*
 * Exposes a native user-information record to managed code, one property per native field, each
 * read or write going through a matching sftoolPINVOKE accessor. After every native call the code
 * checks sftoolPINVOKE.SWIGPendingException and rethrows a recorded error as a managed exception.
 * Lifetime follows one rule: the native record is deleted only if this wrapper owns it, either
 * because the public constructor allocated it or because the internal constructor was told it owns
 * the pointer. Dispose can run from user code under a lock or from the finalizer without one, and
 * it zeroes the handle so every later accessor call passes a null pointer.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds no managed copy of any field; every property value lives in the native record and is
/// fetched or stored on each access.
/// </summary>
public class SalesforceUserInfo : IDisposable {
  /// <summary>
  /// HandleRef pairs the raw pointer with this wrapper, keeping the wrapper from being collected in
  /// the middle of a native call that uses it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag read by Dispose; it is protected, so a subclass can change whether the native
  /// record gets deleted.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Decides whether Dispose takes lock(this); only the finalizer sets it to false.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Adopts an existing native pointer; with cMemoryOwn false this wrapper only views the record
  /// and another owner must free it.
  /// </summary>
  internal SalesforceUserInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for a null argument so a native function receiving this wrapper as a
  /// parameter sees a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(SalesforceUserInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization; clearing the
  /// flag keeps the finalizer thread from taking the monitor on this object.
  /// </summary>
  ~SalesforceUserInfo() { 
    _dispose_lock = false;
    Dispose(); 
  }

  /// <summary>
  /// Builds the cleanup as a delegate so the same steps run both inside lock(this) and, on the
  /// finalizer path, without it.
  /// </summary>
  public virtual void Dispose() {
    System.Action dispose = () => {
    if(swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        // The flag is set false before the delete, so a second Dispose, even one racing on the
        // unlocked finalizer path after this point, does not delete twice.
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SalesforceUserInfo(swigCPtr);
      }
      // Zeroes the handle even for a non-owned pointer so later property calls pass a null pointer
      // instead of one that may already be freed.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    // Called on every Dispose, including the no-op case where the handle is already zero.
    GC.SuppressFinalize(this);
  };

    // Explicit callers lock on this instance, so two threads calling Dispose at once run the
    // check-and-delete one after the other.
    if(_dispose_lock) {
      lock (this) {
        dispose();
      }
    } else {
      dispose();
    }
  }

  public string userId {
    set {
      sftoolPINVOKE.SalesforceUserInfo_userId_set(swigCPtr, value);
      // Same after-call check as every accessor in this class: an error recorded by the native
      // setter is rethrown before the setter returns.
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // The managed string is produced from the native field on each read, so two reads can give
      // different instances for the same value.
      string ret = sftoolPINVOKE.SalesforceUserInfo_userId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string username {
    set {
      sftoolPINVOKE.SalesforceUserInfo_username_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_username_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string userFullName {
    set {
      sftoolPINVOKE.SalesforceUserInfo_userFullName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_userFullName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string userLocale {
    set {
      sftoolPINVOKE.SalesforceUserInfo_userLocale_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_userLocale_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string userLanguage {
    set {
      sftoolPINVOKE.SalesforceUserInfo_userLanguage_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_userLanguage_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string serverName {
    set {
      sftoolPINVOKE.SalesforceUserInfo_serverName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_serverName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string serverUrl {
    set {
      sftoolPINVOKE.SalesforceUserInfo_serverUrl_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_serverUrl_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string roleId {
    set {
      sftoolPINVOKE.SalesforceUserInfo_roleId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_roleId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string roleName {
    set {
      sftoolPINVOKE.SalesforceUserInfo_roleName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_roleName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string profileId {
    set {
      sftoolPINVOKE.SalesforceUserInfo_profileId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_profileId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string profileName {
    set {
      sftoolPINVOKE.SalesforceUserInfo_profileName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_profileName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string organizationId {
    set {
      sftoolPINVOKE.SalesforceUserInfo_organizationId_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_organizationId_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Plain flag stored natively; no code in this class ties it to the single-currency properties
  /// below.
  /// </summary>
  public bool isMultiCurrencyOrg {
    set {
      sftoolPINVOKE.SalesforceUserInfo_isMultiCurrencyOrg_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SalesforceUserInfo_isMultiCurrencyOrg_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The native field is read and written independently of isMultiCurrencyOrg; nothing here keeps
  /// the two consistent.
  /// </summary>
  public string singleCurrencyOrgIsoCode {
    set {
      sftoolPINVOKE.SalesforceUserInfo_singleCurrencyOrgIsoCode_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_singleCurrencyOrgIsoCode_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string singleCurrencyOrgSymbol {
    set {
      sftoolPINVOKE.SalesforceUserInfo_singleCurrencyOrgSymbol_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SalesforceUserInfo_singleCurrencyOrgSymbol_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Stored as a 64-bit integer; if the units in this name and the next one hold, an end time needs
  /// scaling, e.g. 1,000,000 ms plus 3,600 s gives 1,000,000 + 3,600 × 1000 = 4,600,000 ms.
  /// </summary>
  public long sessionIdAcquiredAtMillis {
    set {
      sftoolPINVOKE.SalesforceUserInfo_sessionIdAcquiredAtMillis_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.SalesforceUserInfo_sessionIdAcquiredAtMillis_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Passed through as a long with no range check, so zero or negative values reach the native
  /// record unchanged.
  /// </summary>
  public long sessionValidSeconds {
    set {
      sftoolPINVOKE.SalesforceUserInfo_sessionValidSeconds_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      long ret = sftoolPINVOKE.SalesforceUserInfo_sessionValidSeconds_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a fresh native record and takes ownership, so Dispose or the finalizer deletes it;
  /// an allocation error recorded natively is thrown only after the pointer has been wrapped.
  /// </summary>
  public SalesforceUserInfo() : this(sftoolPINVOKE.new_SalesforceUserInfo(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
