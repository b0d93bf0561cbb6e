/*
 * Wraps a native session object in a managed class: each instance holds a handle to a native
 * pointer and a flag that says whether the wrapper owns it, and every instance method passes that
 * handle and its arguments to a matching entry point on sftoolPINVOKE. After each native call the
 * wrapper checks sftoolPINVOKE.SWIGPendingException and rethrows any exception the native side
 * queued, so native errors surface as managed exceptions as well as through returned status codes.
 * Sessions come from the static create_instance overloads, which own what they return, or from
 * get_instance, which does not; Dispose or the finalizer deletes the native object only for owned
 * wrappers. Many requests come in three shapes: a one-call do method, a URL builder, and a build
 * step that returns an operation handle paired with a complete step that takes that handle, an
 * ErrorContainer and a Response.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// The class implements xpulsar.ISalesforceSession and IDisposable. Disposing an owned instance
/// frees its native object at a known point; an owned instance that is only dropped keeps the
/// native object until the finalizer runs.
/// </summary>
public class NativeSalesforceSession : xpulsar.ISalesforceSession, IDisposable {
  /// <summary>
  /// HandleRef pairs the native pointer with this wrapper, so the wrapper stays reachable for the
  /// length of each native call and its finalizer cannot delete the object while a call is in
  /// progress. After Dispose it holds a zero pointer and a null wrapper.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object. Dispose clears it before calling
  /// delete, so a second Dispose, or the finalizer running after an explicit Dispose, never deletes
  /// the same object twice.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Starts true, so every explicit Dispose takes a lock on the instance. Only the finalizer sets
  /// it to false, which lets the finalizer run the release step without taking that lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Stores the pointer and ownership flag exactly as given and does no zero check. The factory
  /// methods below return null rather than call this constructor with a zero pointer.
  /// </summary>
  internal NativeSalesforceSession(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Used when a session has to be handed to native code as an argument. A null wrapper maps to a
  /// zero handle, so a null session reaches the native side as a null pointer instead of throwing
  /// NullReferenceException here.
  /// </summary>
  internal static HandleRef getCPtr(NativeSalesforceSession obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if no Dispose call has suppressed finalization. It clears the lock flag and then
  /// reuses Dispose, so the delete logic exists in one place for both paths.
  /// </summary>
  ~NativeSalesforceSession() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// The release runs in four steps: check for a non-zero pointer, delete only when owned, replace
  /// the handle with a zero one, then suppress finalization. Example: an owned wrapper disposed
  /// twice deletes on the first call; the second call finds a zero handle and only repeats
  /// SuppressFinalize. A wrapper from get_instance skips the delete but still drops its pointer.
  /// </summary>
  public virtual void Dispose() {
    Action _dispose_action = () =>
    {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The flag is cleared before the native delete. If the delete throws, a later Dispose
          // therefore finds the flag false and does not try to delete again.
          swigCMemOwnBase = false;
          sftoolPINVOKE.delete_NativeSalesforceSession(swigCPtr);
        }
        // With the handle zeroed, any later method call on this wrapper passes a zero pointer to
        // the native side instead of the address of a deleted object.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs on every path, including unowned and already-released wrappers, so once any
      // Dispose has completed the finalizer will not run for this instance.
      GC.SuppressFinalize(this);
    };

    // lock(this) serializes explicit Dispose calls on the same instance, so two threads cannot
    // both see the owned flag set and both call delete. The lock object is the public instance
    // itself, so outside code that locks the same object also contends with Dispose.
    if(_dispose_lock) {
      lock(this) {
        _dispose_action();
      }
    } else {
      _dispose_action();
    }
  }

  /// <summary>
  /// Factory that takes a username, password, client id, client secret and an int server type. The
  /// result owns its native object. A zero pointer from native gives null instead of a wrapper, so
  /// callers must check for null before use.
  /// </summary>
  public static NativeSalesforceSession create_instance(string username, string password, string clientId, string clientSecret, int serverType) {
    IntPtr cPtr = sftoolPINVOKE.NativeSalesforceSession_create_instance__SWIG_0(username, password, clientId, clientSecret, serverType);
    // The wrapper is built before the pending-exception check. If an exception is then rethrown,
    // the owned wrapper becomes unreachable, and its finalizer later deletes the native object
    // through Dispose.
    NativeSalesforceSession ret = (cPtr == IntPtr.Zero) ? null : new NativeSalesforceSession(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overload resolution tells the factories apart by argument types. An argument list of (string,
  /// string, string, int) lands here, while (string, string, int, int) picks the overload below;
  /// for example create_instance(u, p, t, 1) calls this one and create_instance(r, c, 1, 1) calls
  /// the next.
  /// </summary>
  public static NativeSalesforceSession create_instance(string username, string password, string securityToken, int serverType) {
    IntPtr cPtr = sftoolPINVOKE.NativeSalesforceSession_create_instance__SWIG_1(username, password, securityToken, serverType);
    NativeSalesforceSession ret = (cPtr == IntPtr.Zero) ? null : new NativeSalesforceSession(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The oauth and serverType ints pass straight through with no check on this side, so any range
  /// rule is left to the native code. This factory follows the same null-on-zero and ownership
  /// rules as the other two.
  /// </summary>
  public static NativeSalesforceSession create_instance(string refreshToken, string clientId, int oauth, int serverType) {
    IntPtr cPtr = sftoolPINVOKE.NativeSalesforceSession_create_instance__SWIG_2(refreshToken, clientId, oauth, serverType);
    NativeSalesforceSession ret = (cPtr == IntPtr.Zero) ? null : new NativeSalesforceSession(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is wrapped as not owned, so disposing or finalizing the returned wrapper leaves the
  /// shared native session in place. It returns null when the native side hands back a zero
  /// pointer.
  /// </summary>
  public static NativeSalesforceSession get_instance() {
    IntPtr cPtr = sftoolPINVOKE.NativeSalesforceSession_get_instance();
    NativeSalesforceSession ret = (cPtr == IntPtr.Zero) ? null : new NativeSalesforceSession(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Forwards with this instance's handle only. It does not touch swigCPtr or the ownership flag,
  /// so an owned wrapper still needs Dispose afterwards to free the native object.
  /// </summary>
  public void shutdownNow() {
    sftoolPINVOKE.NativeSalesforceSession_shutdownNow(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native call returns an int that is cast to SfResult_t. A C# enum cast does not check that
  /// the number is a defined member, so an unknown code arrives as a bare numeric enum value rather
  /// than an error. ec is passed through ErrorContainer.getCPtr.
  /// </summary>
  public SfResult_t loginIfSessionOld(ErrorContainer ec) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_loginIfSessionOld(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Forwards exactly like loginIfSessionOld but calls a different entry point. Any difference in
  /// when a network login takes place is decided by the native code, not on this side.
  /// </summary>
  public SfResult_t login(ErrorContainer ec) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_login(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the user info by pointer through SalesforceUserInfo.getCPtr together with the error
  /// container. The status comes back as the same unchecked SfResult_t cast.
  /// </summary>
  public SfResult_t offlineLogin(ErrorContainer ec, SalesforceUserInfo userInfo) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_offlineLogin(swigCPtr, ErrorContainer.getCPtr(ec), SalesforceUserInfo.getCPtr(userInfo));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The Response is handed to native by pointer through Response.getCPtr, so the caller's object
  /// is the one the native call works with. Only the status is returned here.
  /// </summary>
  public SfResult_t doRestLicenseCheck(ErrorContainer ec, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doRestLicenseCheck(swigCPtr, ErrorContainer.getCPtr(ec), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The url out parameter is assigned during the same native call that produces the operation
  /// handle. The caller therefore gets the handle and a URL string together, and C# requires no
  /// prior value for url.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGenericGETOperation(out string url) {
    // The returned wrapper is created with true as its second constructor argument. No zero check
    // is made here, unlike create_instance, so a wrapper is returned even when the native pointer
    // is zero.
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGenericGETOperation(swigCPtr, out url), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Nothing is cached on this side; every call crosses into native code and returns whatever
  /// string the native side gives back at that moment.
  /// </summary>
  public string getDataAPIUrl() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getDataAPIUrl(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This is the counterpart of getDataAPIUrl. It is read the same way and is not cached either, so
  /// a value read before a login may differ from one read after.
  /// </summary>
  public string getToolingAPIUrl() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getToolingAPIUrl(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// One-call form of a query request: the query string and the Response go to native in one call.
  /// buildSoqlQueryOperation and completeSoqlQueryOperation split a request into two calls around
  /// an operation handle.
  /// </summary>
  public SfResult_t doSoqlQuery(ErrorContainer ec, string query, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSoqlQuery(swigCPtr, ErrorContainer.getCPtr(ec), query, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The bool is passed through unchanged to the first of two native entry points for this URL
  /// builder.
  /// </summary>
  public string buildSoqlQueryUrl(string query, bool isToolingAPI) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSoqlQueryUrl__SWIG_0(swigCPtr, query, isToolingAPI);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload calls its own native entry point instead of forwarding a default value for
  /// isToolingAPI, so whatever default applies is chosen on the native side.
  /// </summary>
  public string buildSoqlQueryUrl(string query) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSoqlQueryUrl__SWIG_1(swigCPtr, query);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an operation handle rather than a status. Errors show up only as a rethrown pending
  /// exception, because this method takes no ErrorContainer.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSoqlQueryOperation(string query, bool isToolingAPI) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSoqlQueryOperation__SWIG_0(swigCPtr, query, isToolingAPI), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as the two-argument overload but with its own native entry point. The handle is wrapped
  /// without a zero check.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSoqlQueryOperation(string query) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSoqlQueryOperation__SWIG_1(swigCPtr, query), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes an operation handle in rop, passed through its type's getCPtr, and reports the status
  /// through the returned SfResult_t and ec. The result is written into the caller's Response.
  /// </summary>
  public SfResult_t completeSoqlQueryOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSoqlQueryOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Search-query counterpart of doSoqlQuery, with the same parameter order of error container,
  /// query text, then Response.
  /// </summary>
  public SfResult_t doSoslQuery(ErrorContainer ec, string query, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSoslQuery(swigCPtr, ErrorContainer.getCPtr(ec), query, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like buildSoqlQueryUrl, this pair of overloads splits on isToolingAPI, and each overload calls
  /// a separate native entry point.
  /// </summary>
  public string buildSoslQueryUrl(string query, bool isToolingAPI) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSoslQueryUrl__SWIG_0(swigCPtr, query, isToolingAPI);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The single-argument overload leaves the choice of API to the native side, because no bool is
  /// sent.
  /// </summary>
  public string buildSoslQueryUrl(string query) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSoslQueryUrl__SWIG_1(swigCPtr, query);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same shape as doSoqlQuery: the query string passes through as given and the outcome comes back
  /// as a status plus the filled Response.
  /// </summary>
  public SfResult_t doDataQuery(ErrorContainer ec, string query, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doDataQuery(swigCPtr, ErrorContainer.getCPtr(ec), query, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The requestBody string and the autoAssignHeader flag pass straight through. No encoding or
  /// validation happens on this side.
  /// </summary>
  public SfResult_t doDataPatchQuery(ErrorContainer ec, string query, string requestBody, bool autoAssignHeader, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doDataPatchQuery(swigCPtr, ErrorContainer.getCPtr(ec), query, requestBody, autoAssignHeader, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes the URL for a further page of records. This wrapper does not loop over pages, so callers
  /// repeat the call for each page they want.
  /// </summary>
  public SfResult_t doSoqlNextRecords(ErrorContainer ec, string nextRecordsUrl, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSoqlNextRecords(swigCPtr, ErrorContainer.getCPtr(ec), nextRecordsUrl, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The parameter is named query, but it is forwarded unchanged to the native URL builder for
  /// next-record pages.
  /// </summary>
  public string buildSoqlNextRecordsUrl(string query) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSoqlNextRecordsUrl(swigCPtr, query);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an operation handle for a next-record page. It takes no ErrorContainer, so failures at
  /// build time appear only as a rethrown pending exception.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSoqlNextRecordsOperation(string query) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSoqlNextRecordsOperation(swigCPtr, query), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds a create URL from the object type alone; no record id is involved.
  /// </summary>
  public string buildSObjectCreateUrl(string sobjectType) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSObjectCreateUrl(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Parameter order is error container, object type, request body, header flag, then Response.
  /// Because the two strings are adjacent, swapping sobjectType and requestBody still compiles.
  /// </summary>
  public SfResult_t doSObjectCreate(ErrorContainer ec, string sobjectType, string requestBody, bool autoAssignHeader, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectCreate(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, requestBody, autoAssignHeader, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This completion step takes the handle from an earlier build step plus a Response; the status
  /// is returned and the body lands in response.
  /// </summary>
  public SfResult_t completeSObjectCreateOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSObjectCreateOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads a record by type and id without a field list, through the first of two native entry
  /// points.
  /// </summary>
  public SfResult_t doSObjectRead(ErrorContainer ec, string sobjectType, string sobjectId, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectRead__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, sobjectId, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The fields string comes after response, so this overload is not the four-argument form with an
  /// extra argument before Response. It calls the second native entry point.
  /// </summary>
  public SfResult_t doSObjectRead(ErrorContainer ec, string sobjectType, string sobjectId, Response response, string fields) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectRead__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, sobjectId, Response.getCPtr(response), fields);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only type and id are used; there is no overload of this URL builder that takes a field list.
  /// </summary>
  public string buildSObjectReadUrl(string sobjectType, string sobjectId) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSObjectReadUrl(swigCPtr, sobjectType, sobjectId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike doSObjectRead, this builder has a single form and always takes fields, so callers who
  /// want no field list still pass a value.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSObjectReadOperation(string sobjectType, string sobjectId, string fields) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSObjectReadOperation(swigCPtr, sobjectType, sobjectId, fields), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The completion step takes the handle built for a record read and fills response.
  /// </summary>
  public SfResult_t completeSObjectReadOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSObjectReadOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This takes six arguments, including three adjacent strings (type, id, body), so a positional
  /// mix-up still compiles and is caught only by the native side or the server.
  /// </summary>
  public SfResult_t doSObjectUpdate(ErrorContainer ec, string sobjectType, string sobjectId, string requestBody, bool autoAssignHeader, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectUpdate(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, sobjectId, requestBody, autoAssignHeader, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Delete takes type and id only; no body is sent from this side, and the result is reported
  /// through the status and response.
  /// </summary>
  public SfResult_t doSObjectDelete(ErrorContainer ec, string sobjectType, string sobjectId, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectDelete(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, sobjectId, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Describe request for one object type, sent in a single call.
  /// </summary>
  public SfResult_t doSObjectDescribe(ErrorContainer ec, string sobjectType, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectDescribe(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds the describe URL for one object type without sending a request.
  /// </summary>
  public string buildSObjectDescribeUrl(string sobjectType) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeUrl(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Handle counterpart of doSObjectDescribe; it pairs with completeSObjectDescribeOperation.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSObjectDescribeOperation(string sobjectType) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeOperation(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for a describe handle.
  /// </summary>
  public SfResult_t completeSObjectDescribeOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSObjectDescribeOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The overload with recordTypeId puts it last, after response, matching the order in the
  /// compact-layout overloads further down.
  /// </summary>
  public SfResult_t doSObjectDescribeLayout(ErrorContainer ec, string sobjectType, Response response, string recordTypeId) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectDescribeLayout__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Response.getCPtr(response), recordTypeId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The form without a record type calls its own native entry point, so no default id is chosen on
  /// this side.
  /// </summary>
  public SfResult_t doSObjectDescribeLayout(ErrorContainer ec, string sobjectType, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectDescribeLayout__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This URL builder takes recordTypeId, but it has no overload without one; callers decide what
  /// to pass when they have no record type.
  /// </summary>
  public string buildSObjectDescribeLayoutUrl(string sobjectType, string recordTypeId) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeLayoutUrl(swigCPtr, sobjectType, recordTypeId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Two-argument handle builder; the one-argument overload below uses a separate native entry
  /// point.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSObjectDescribeLayoutOperation(string sobjectType, string recordTypeId) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeLayoutOperation__SWIG_0(swigCPtr, sobjectType, recordTypeId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Omits recordTypeId entirely instead of passing an empty value.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSObjectDescribeLayoutOperation(string sobjectType) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeLayoutOperation__SWIG_1(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for a layout handle.
  /// </summary>
  public SfResult_t completeSObjectDescribeLayoutOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSObjectDescribeLayoutOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Search-layout request for one object type, done in one call.
  /// </summary>
  public SfResult_t doSObjectDescribeSearchLayout(ErrorContainer ec, string sobjectType, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectDescribeSearchLayout(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds the search-layout URL for one object type.
  /// </summary>
  public string buildSObjectDescribeSearchLayoutUrl(string sobjectType) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeSearchLayoutUrl(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Pairs with completeSObjectDescribeSearchLayoutOperation.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSObjectDescribeSearchLayoutOperation(string sobjectType) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeSearchLayoutOperation(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for a search-layout handle.
  /// </summary>
  public SfResult_t completeSObjectDescribeSearchLayoutOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSObjectDescribeSearchLayoutOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Follows the same overload scheme as doSObjectDescribeLayout, with recordTypeId last.
  /// </summary>
  public SfResult_t doSObjectDescribeCompactLayout(ErrorContainer ec, string sobjectType, Response response, string recordTypeId) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectDescribeCompactLayout__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Response.getCPtr(response), recordTypeId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The form without a record type goes to the second native entry point.
  /// </summary>
  public SfResult_t doSObjectDescribeCompactLayout(ErrorContainer ec, string sobjectType, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSObjectDescribeCompactLayout__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds the compact-layout URL from object type and record type id.
  /// </summary>
  public string buildSObjectDescribeCompactLayoutUrl(string sobjectType, string recordTypeId) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeCompactLayoutUrl(swigCPtr, sobjectType, recordTypeId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Handle builder that includes a record type.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSObjectDescribeCompactLayoutOperation(string sobjectType, string recordTypeId) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeCompactLayoutOperation__SWIG_0(swigCPtr, sobjectType, recordTypeId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Handle builder without a record type.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSObjectDescribeCompactLayoutOperation(string sobjectType) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSObjectDescribeCompactLayoutOperation__SWIG_1(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for a compact-layout handle.
  /// </summary>
  public SfResult_t completeSObjectDescribeCompactLayoutOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSObjectDescribeCompactLayoutOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This one-call form takes only actionName, while the URL and handle builders below also take
  /// sobjectType. The two paths do not take the same inputs.
  /// </summary>
  public SfResult_t doGetDescribeQuickAction(ErrorContainer ec, string actionName, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetDescribeQuickAction(swigCPtr, ErrorContainer.getCPtr(ec), actionName, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both sobjectType and actionName are needed here, in that order.
  /// </summary>
  public string buildGetDescribeQuickActionUrl(string sobjectType, string actionName) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildGetDescribeQuickActionUrl(swigCPtr, sobjectType, actionName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a handle; this class has no complete method named for quick actions, so callers pick
  /// one of the general completion methods themselves.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetDescribeQuickActionOperation(string sobjectType, string actionName) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetDescribeQuickActionOperation(swigCPtr, sobjectType, actionName), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds the object-info URL for one object type.
  /// </summary>
  public string buildLWCObjectInfoDescribeUrl(string sobjectType) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildLWCObjectInfoDescribeUrl(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Handle form of the object-info request, wrapped without a zero check.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildLWCObjectInfoDescribeOperation(string sobjectType) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildLWCObjectInfoDescribeOperation(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Needs only the error container and a Response; no arguments describe the request.
  /// </summary>
  public SfResult_t doGetServerTimestamp(ErrorContainer ec, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetServerTimestamp(swigCPtr, ErrorContainer.getCPtr(ec), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The user info ends up in response; the cached getters further down read values from the native
  /// session and do not need this call on this side.
  /// </summary>
  public SfResult_t doGetUserInfo(ErrorContainer ec, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetUserInfo(swigCPtr, ErrorContainer.getCPtr(ec), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns only a status. The name itself is read with getUserProfileName, which takes no error
  /// container.
  /// </summary>
  public SfResult_t doGetUserProfileName(ErrorContainer ec) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetUserProfileName(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same pattern as doGetUserProfileName; the role name is read later with getUserRoleName.
  /// </summary>
  public SfResult_t doGetUserRoleName(ErrorContainer ec) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetUserRoleName(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns only a status; the refreshed values are read through the getter methods afterwards.
  /// </summary>
  public SfResult_t refreshUserInfo(ErrorContainer ec) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_refreshUserInfo(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// month is passed by ref, so C# requires the caller to assign it first. The native call may
  /// overwrite it, and the status tells whether the new value can be relied on.
  /// </summary>
  public SfResult_t doGetFiscalYearStartMonth(ErrorContainer ec, ref int month) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetFiscalYearStartMonth(swigCPtr, ErrorContainer.getCPtr(ec), ref month);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The argument wraps a pointer to a native std::map from string to bool, so reading entries
  /// needs that wrapper type rather than a managed dictionary.
  /// </summary>
  public SfResult_t doGetPermissionSetPermissions(ErrorContainer ec, SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t permissionMap) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetPermissionSetPermissions(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t.getCPtr(permissionMap));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Three ref bools are passed in the order viewAllData, modifyAllData, manageUnlistedGroups. They
  /// must be assigned before the call, and their values after a failed status should not be trusted
  /// without checking ec.
  /// </summary>
  public SfResult_t doGetUserPermissions(ErrorContainer ec, ref bool viewAllData, ref bool modifyAllData, ref bool manageUnlistedGroups) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetUserPermissions(swigCPtr, ErrorContainer.getCPtr(ec), ref viewAllData, ref modifyAllData, ref manageUnlistedGroups);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both version strings are forwarded unchanged; nothing here checks their format.
  /// </summary>
  public SfResult_t doSendUserInfo(ErrorContainer ec, string buildVersion, string osVersion) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSendUserInfo(swigCPtr, ErrorContainer.getCPtr(ec), buildVersion, osVersion);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// edition is an out parameter, so it is always assigned by the call, even when the returned
  /// status is a failure.
  /// </summary>
  public SfResult_t doGetEdition(ErrorContainer ec, out string edition) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetEdition(swigCPtr, ErrorContainer.getCPtr(ec), out edition);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Two out strings are filled in one native call; the small URL comes first and the full URL
  /// second.
  /// </summary>
  public SfResult_t doGetUserPhotoUrls(ErrorContainer ec, out string smallPhotoUrl, out string fullPhotoUrl) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetUserPhotoUrls(swigCPtr, ErrorContainer.getCPtr(ec), out smallPhotoUrl, out fullPhotoUrl);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// values is a StringList passed by pointer, so the caller supplies the list and the native side
  /// fills it.
  /// </summary>
  public SfResult_t doGetConvertedStatusValues(ErrorContainer ec, StringList values) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetConvertedStatusValues(swigCPtr, ErrorContainer.getCPtr(ec), StringList.getCPtr(values));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// One-call tabs request.
  /// </summary>
  public SfResult_t doGetDescribeTabs(ErrorContainer ec, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetDescribeTabs(swigCPtr, ErrorContainer.getCPtr(ec), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike most handle builders, this one takes an ErrorContainer, so build-time errors can be
  /// reported there as well as through a pending exception.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetDescribeTabsOperation(ErrorContainer ec) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetDescribeTabsOperation(swigCPtr, ErrorContainer.getCPtr(ec)), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for the tabs handle.
  /// </summary>
  public SfResult_t completeGetDescribeTabsOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeGetDescribeTabsOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a tab name and returns a handle for it.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSyncSpecificTabMetadataOperation(string specificTabName) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSyncSpecificTabMetadataOperation(swigCPtr, specificTabName), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for the specific-tab handle.
  /// </summary>
  public SfResult_t completeSyncSpecificTabMetadataOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSyncSpecificTabMetadataOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes the object type and a Response and returns a status.
  /// </summary>
  public SfResult_t doGetDescribeLayout(ErrorContainer ec, string sobjectType, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetDescribeLayout(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Search-layout request in the one-call form.
  /// </summary>
  public SfResult_t doGetDescribeSearchLayout(ErrorContainer ec, string sobjectType, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetDescribeSearchLayout(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Handle builder that pairs with completeGetDescribeSearchLayoutOperation.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetDescribeSearchLayoutOperation(string sobjectType) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetDescribeSearchLayoutOperation(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Needs both object type and list view id.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetDescribeListViewOperation(string sobjectType, string listViewId) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetDescribeListViewOperation(swigCPtr, sobjectType, listViewId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// There is no completion method named for this builder here; callers choose one of the general
  /// completion methods.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetListViewOperation(string sobjectType, string listViewId) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetListViewOperation(swigCPtr, sobjectType, listViewId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for the search-layout handle.
  /// </summary>
  public SfResult_t completeGetDescribeSearchLayoutOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeGetDescribeSearchLayoutOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for list-view describe handles.
  /// </summary>
  public SfResult_t completeGetDescribeListViewOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeGetDescribeListViewOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// showDefault passes through as a bool to the first native entry point.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetFieldServiceTemplateOperation(string templateId, bool showDefault) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetFieldServiceTemplateOperation__SWIG_0(swigCPtr, templateId, showDefault), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Omits showDefault and calls a second entry point, so the default is decided on the native
  /// side.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetFieldServiceTemplateOperation(string templateId) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetFieldServiceTemplateOperation__SWIG_1(swigCPtr, templateId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// General completion step for handles of REST-style requests that have no dedicated complete
  /// method.
  /// </summary>
  public SfResult_t completeSalesforceRestOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSalesforceRestOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// SOAP counterpart of completeSalesforceRestOperation, with the same argument order.
  /// </summary>
  public SfResult_t completeSalesforceSoapOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeSalesforceSoapOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The request is described by a SoapArgs object passed by pointer instead of separate
  /// parameters.
  /// </summary>
  public SfResult_t doCreate(ErrorContainer ec, SoapArgs soapArgs) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doCreate(swigCPtr, ErrorContainer.getCPtr(ec), SoapArgs.getCPtr(soapArgs));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a prepared inner body plus two flags; the wrapper does not build or check the body.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildSoapCreateOperation(string soapInnerBody, bool autoAssignHeader, bool sendEmail) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildSoapCreateOperation(swigCPtr, soapInnerBody, autoAssignHeader, sendEmail), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same shape as doCreate, with SoapArgs by pointer.
  /// </summary>
  public SfResult_t doUpdate(ErrorContainer ec, SoapArgs sa) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doUpdate(swigCPtr, ErrorContainer.getCPtr(ec), SoapArgs.getCPtr(sa));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes eleven positional arguments, and several strings sit next to each other. For example
  /// accountId, contactId and convertedStatus come in that order, so a call that swaps them still
  /// compiles and is caught only downstream.
  /// </summary>
  public SfResult_t doConvertLead(ErrorContainer ec, string accountId, string contactId, string convertedStatus, bool doNotCreateOpportunity, string leadId, string opportunityName, bool overwriteLeadSource, string ownerId, bool sendNotificationEmail, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doConvertLead(swigCPtr, ErrorContainer.getCPtr(ec), accountId, contactId, convertedStatus, doNotCreateOpportunity, leadId, opportunityName, overwriteLeadSource, ownerId, sendNotificationEmail, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// startDate and endDate are plain strings here; their format is not checked on this side.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetDeletedOperation(string sobjectType, string startDate, string endDate) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetDeletedOperation(swigCPtr, sobjectType, startDate, endDate), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step for the deleted-records handle.
  /// </summary>
  public SfResult_t completeGetDeletedOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeGetDeletedOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a URL suffix, not a full URL.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetVersionDataOperation(string versionDataUrlSuffix) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetVersionDataOperation(swigCPtr, versionDataUrlSuffix), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same shape as buildGetVersionDataOperation but calls a different native entry point.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetDocumentVersionDataOperation(string versionDataUrlSuffix) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetDocumentVersionDataOperation(swigCPtr, versionDataUrlSuffix), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Also takes a URL suffix.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetBodyOperation(string base64UrlSuffix) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetBodyOperation(swigCPtr, base64UrlSuffix), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no arguments; the URL comes only from native session state.
  /// </summary>
  public string buildProcessApprovalUrl() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildProcessApprovalUrl(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds a URL from one content version id.
  /// </summary>
  public string buildContentVersionBase64Url(string contentVersionId) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildContentVersionBase64Url(swigCPtr, contentVersionId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Short form with action type, actor, context and comments.
  /// </summary>
  public SfResult_t doProcessApproval(ErrorContainer ec, string actionType, string contextActorId, string contextId, string comments, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doProcessApproval__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), actionType, contextActorId, contextId, comments, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The long form adds a StringList of next approver ids, a process name or id, and a skip flag.
  /// It is the second native entry point, not the short form with defaults.
  /// </summary>
  public SfResult_t doProcessApproval(ErrorContainer ec, string actionType, string contextActorId, string contextId, string comments, StringList nextApproverIds, string processDefinitionNameOrId, bool skipEntryCriteria, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doProcessApproval__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), actionType, contextActorId, contextId, comments, StringList.getCPtr(nextApproverIds), processDefinitionNameOrId, skipEntryCriteria, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Built from session state with no arguments.
  /// </summary>
  public string buildChatterUrl() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildChatterUrl(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Built from session state.
  /// </summary>
  public string buildChatterPrivateMessagesUrl() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildChatterPrivateMessagesUrl(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Built from session state.
  /// </summary>
  public string buildChatterConversationsUrl() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildChatterConversationsUrl(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// pageNumber is an int passed as is; this side does no range check.
  /// </summary>
  public SfResult_t doGetMentionCompletions(ErrorContainer ec, string subjectId, string searchQuery, int pageNumber, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetMentionCompletions(swigCPtr, ErrorContainer.getCPtr(ec), subjectId, searchQuery, pageNumber, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The parameter named Id is forwarded unchanged.
  /// </summary>
  public SfResult_t doGetChatterFeedItemsForRecord(ErrorContainer ec, string Id, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetChatterFeedItemsForRecord(swigCPtr, ErrorContainer.getCPtr(ec), Id, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The like request needs only the item id.
  /// </summary>
  public SfResult_t doLikeChatterFeedItem(ErrorContainer ec, string Id, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doLikeChatterFeedItem(swigCPtr, ErrorContainer.getCPtr(ec), Id, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The body is a native vector of string pairs, passed by pointer through its wrapper type.
  /// </summary>
  public SfResult_t doAddChatterFeedItemOLD(ErrorContainer ec, string feed, SWIGTYPE_p_std__vectorT_std__pairT_std__string_std__string_t_t body, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doAddChatterFeedItemOLD(swigCPtr, ErrorContainer.getCPtr(ec), feed, SWIGTYPE_p_std__vectorT_std__pairT_std__string_std__string_t_t.getCPtr(body), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Mention ids and attachment ids go in as two separate StringLists passed by pointer.
  /// </summary>
  public SfResult_t doAddChatterFeedItem(ErrorContainer ec, string parentId, string itemText, StringList mentionIdList, StringList attachmentIdList, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doAddChatterFeedItem(swigCPtr, ErrorContainer.getCPtr(ec), parentId, itemText, StringList.getCPtr(mentionIdList), StringList.getCPtr(attachmentIdList), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// attachmentContentId is the last argument, after response.
  /// </summary>
  public SfResult_t doAddChatterFeedItemComment(ErrorContainer ec, string parentId, string feedItemId, string commentText, StringList mentionIdList, Response response, string attachmentContentId) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doAddChatterFeedItemComment(swigCPtr, ErrorContainer.getCPtr(ec), parentId, feedItemId, commentText, StringList.getCPtr(mentionIdList), Response.getCPtr(response), attachmentContentId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// value is an out string, so it is always assigned by the call; check the status before using
  /// it.
  /// </summary>
  public SfResult_t doGetChatterFeedItemValueForKey(ErrorContainer ec, string Id, string key, out string value, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doGetChatterFeedItemValueForKey(swigCPtr, ErrorContainer.getCPtr(ec), Id, key, out value, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Recipients go in as a StringList and inReplyTo as a plain string.
  /// </summary>
  public SfResult_t doSendChatterPrivateMessage(ErrorContainer ec, StringList recipientList, string inReplyTo, string message, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_doSendChatterPrivateMessage(swigCPtr, ErrorContainer.getCPtr(ec), StringList.getCPtr(recipientList), inReplyTo, message, Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload passes lastMessageId to the first entry point.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetChatterPrivateMessagesOperation(string lastMessageId) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetChatterPrivateMessagesOperation__SWIG_0(swigCPtr, lastMessageId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// With no arguments, this calls a second entry point rather than passing an empty id.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetChatterPrivateMessagesOperation() {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetChatterPrivateMessagesOperation__SWIG_1(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Completion step named for Chatter GET handles.
  /// </summary>
  public SfResult_t completeGetChatterOperation(ErrorContainer ec, SWIGTYPE_p_GarnoviaOp_ptr rop, Response response) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_completeGetChatterOperation(swigCPtr, ErrorContainer.getCPtr(ec), SWIGTYPE_p_GarnoviaOp_ptr.getCPtr(rop), Response.getCPtr(response));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a date string and a message id; both pass through unchanged.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetChatterConversationsOperation(string lastMessageSentDate, string lastMessageId) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetChatterConversationsOperation(swigCPtr, lastMessageSentDate, lastMessageId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Adds a conversation id in front of the two paging values.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildGetChatterConversationMessagesOperation(string conversationId, string lastMessageSentDate, string lastMessageId) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildGetChatterConversationMessagesOperation(swigCPtr, conversationId, lastMessageSentDate, lastMessageId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no arguments and returns nothing; any output comes from the native side.
  /// </summary>
  public void print() {
    sftoolPINVOKE.NativeSalesforceSession_print(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A void call with no arguments; only a pending exception can report a problem.
  /// </summary>
  public void bridge_ping() {
    sftoolPINVOKE.NativeSalesforceSession_bridge_ping(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static, so it needs no session. sfResult is sent as an int, and the returned int is cast back
  /// to SfResult_t, which may differ from the value passed in.
  /// </summary>
  public static SfResult_t parseSoapFailureResponse(ErrorContainer ec, SfResult_t sfResult, string responseBody) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseSoapFailureResponse__SWIG_0(ErrorContainer.getCPtr(ec), (int)sfResult, responseBody);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Adds failedField as an out string, so it is always assigned, even when no field failed.
  /// </summary>
  public static SfResult_t parseSoapFailureResponse(ErrorContainer ec, SfResult_t sfResult, string responseBody, out string failedField) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseSoapFailureResponse__SWIG_1(ErrorContainer.getCPtr(ec), (int)sfResult, responseBody, out failedField);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// REST counterpart of parseSoapFailureResponse, with the same int round trip of the status.
  /// </summary>
  public static SfResult_t parseRestFailureResponse(ErrorContainer ec, SfResult_t sfResult, string responseBody) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseRestFailureResponse(ErrorContainer.getCPtr(ec), (int)sfResult, responseBody);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no error container, only the error text and a status, and returns the status the native
  /// side chooses.
  /// </summary>
  public static SfResult_t parseFailureResponseCommon(string error, SfResult_t sfResult) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseFailureResponseCommon(error, (int)sfResult);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Ids are written into the caller's StringList, and the status is returned.
  /// </summary>
  public static SfResult_t parseSoapCreateResponse(ErrorContainer ec, SfResult_t sfResult, string responseBody, StringList objectIdList) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseSoapCreateResponse(ErrorContainer.getCPtr(ec), (int)sfResult, responseBody, StringList.getCPtr(objectIdList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// REST counterpart of parseSoapCreateResponse, with the same list-filling pattern.
  /// </summary>
  public static SfResult_t parseRestCreateResponse(ErrorContainer ec, SfResult_t sfResult, string responseBody, StringList objectIdList) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseRestCreateResponse(ErrorContainer.getCPtr(ec), (int)sfResult, responseBody, StringList.getCPtr(objectIdList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// opportunityId is an out string; doNotCreateOpportunity is passed in so the native parser knows
  /// whether to look for one.
  /// </summary>
  public static SfResult_t parseSoapConvertResponse(ErrorContainer ec, SfResult_t sfResult, string responseBody, bool doNotCreateOpportunity, out string opportunityId) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseSoapConvertResponse(ErrorContainer.getCPtr(ec), (int)sfResult, responseBody, doNotCreateOpportunity, out opportunityId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Writes ids into idList.
  /// </summary>
  public static SfResult_t parseSoapGetDeletedResponse(ErrorContainer ec, SfResult_t sfResult, string responseBody, StringList idList) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseSoapGetDeletedResponse(ErrorContainer.getCPtr(ec), (int)sfResult, responseBody, StringList.getCPtr(idList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Writes values into the caller's list.
  /// </summary>
  public static SfResult_t parseSoqlGetConvertedStatusValuesResponse(ErrorContainer ec, SfResult_t sfResult, string responseBody, StringList values) {
    SfResult_t ret = (SfResult_t)sftoolPINVOKE.NativeSalesforceSession_parseSoqlGetConvertedStatusValuesResponse(ErrorContainer.getCPtr(ec), (int)sfResult, responseBody, StringList.getCPtr(values));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static and takes no session handle, so it can be called before any instance exists.
  /// </summary>
  public static void setHTTPProxy(string proxy) {
    sftoolPINVOKE.NativeSalesforceSession_setHTTPProxy(proxy);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static getter that matches setHTTPProxy.
  /// </summary>
  public static string getHTTPProxy() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getHTTPProxy();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static, with no session involved.
  /// </summary>
  public static string getUserAgentString() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserAgentString();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static; it sets a string that no session handle is tied to.
  /// </summary>
  public static void setUserAgentString(string appUserAgentString) {
    sftoolPINVOKE.NativeSalesforceSession_setUserAgentString(appUserAgentString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each getter here crosses into native code on every call; nothing is cached in this wrapper.
  /// </summary>
  public string getUsername() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUsername(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a bool from native session state.
  /// </summary>
  public bool isUsernameFromSalesforce() {
    bool ret = sftoolPINVOKE.NativeSalesforceSession_isUsernameFromSalesforce(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the stored value as a managed string.
  /// </summary>
  public string getPassword() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getPassword(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getSecurityToken() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getSecurityToken(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getRefreshToken() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getRefreshToken(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getClientId() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getClientId(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getClientSecret() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getClientSecret(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getSessionId() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getSessionId(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getServerName() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getServerName(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getServerUrl() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getServerUrl(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returned as a long, matching the long taken by setSessionIdAcquiredAtMillis.
  /// </summary>
  public long getSessionIdAcquiredAtMillis() {
    long ret = sftoolPINVOKE.NativeSalesforceSession_getSessionIdAcquiredAtMillis(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overwrites the acquired time held by the native session.
  /// </summary>
  public void setSessionIdAcquiredAtMillis(long sessionAcquiredMillis) {
    sftoolPINVOKE.NativeSalesforceSession_setSessionIdAcquiredAtMillis(swigCPtr, sessionAcquiredMillis);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets the validity length; getSessionSecondsValid reads it back.
  /// </summary>
  public void setSessionValidSeconds(long seconds) {
    sftoolPINVOKE.NativeSalesforceSession_setSessionValidSeconds(swigCPtr, seconds);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read counterpart of setSessionValidSeconds.
  /// </summary>
  public long getSessionSecondsValid() {
    long ret = sftoolPINVOKE.NativeSalesforceSession_getSessionSecondsValid(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getUserFullName() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserFullName(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a bool and fills the two wrapper objects passed by pointer; the data and schema should
  /// not be trusted when it returns false.
  /// </summary>
  public bool getUserFieldData(string fieldName, SObjectFieldData fieldData, SObjectFieldSchemaListEntry fieldSchema) {
    bool ret = sftoolPINVOKE.NativeSalesforceSession_getUserFieldData(swigCPtr, fieldName, SObjectFieldData.getCPtr(fieldData), SObjectFieldSchemaListEntry.getCPtr(fieldSchema));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getUserLocale() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserLocale(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getUserLanguage() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserLanguage(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getUserType() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserType(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an int directly, with no status, unlike doGetFiscalYearStartMonth, which reports
  /// through a status and a ref parameter.
  /// </summary>
  public int getUserFiscalYearStart() {
    int ret = sftoolPINVOKE.NativeSalesforceSession_getUserFiscalYearStart(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getUserId() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserId(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getUserProfileId() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserProfileId(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getUserRoleId() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserRoleId(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads the name without an error container; doGetUserProfileName is the status-reporting call.
  /// </summary>
  public string getUserProfileName() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserProfileName(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads the role name; doGetUserRoleName is the status-reporting call.
  /// </summary>
  public string getUserRoleName() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserRoleName(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native session.
  /// </summary>
  public string getUserOrganizationId() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getUserOrganizationId(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a bool; the two single-currency getters below return strings.
  /// </summary>
  public bool getIsMultiCurrencyOrg() {
    bool ret = sftoolPINVOKE.NativeSalesforceSession_getIsMultiCurrencyOrg(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a string from the native session.
  /// </summary>
  public string getSingleCurrencyOrgIsoCode() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getSingleCurrencyOrgIsoCode(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a string from the native session.
  /// </summary>
  public string getSingleCurrencyOrgSymbol() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getSingleCurrencyOrgSymbol(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read counterpart of setSafeMode.
  /// </summary>
  public bool getSafeMode() {
    bool ret = sftoolPINVOKE.NativeSalesforceSession_getSafeMode(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read counterpart of setDbkey.
  /// </summary>
  public string getDbkey() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getDbkey(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read counterpart of setDbkeyPrevious.
  /// </summary>
  public string getDbkeyPrevious() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getDbkeyPrevious(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sets one of two separate values; setDbkeyPrevious sets the other.
  /// </summary>
  public void setDbkey(string key) {
    sftoolPINVOKE.NativeSalesforceSession_setDbkey(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Stored apart from setDbkey, so setting one does not change the other on this side.
  /// </summary>
  public void setDbkeyPrevious(string key) {
    sftoolPINVOKE.NativeSalesforceSession_setDbkeyPrevious(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Write counterpart of getSafeMode.
  /// </summary>
  public void setSafeMode(bool value) {
    sftoolPINVOKE.NativeSalesforceSession_setSafeMode(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets both tokens in one native call, in the order access token then refresh token.
  /// </summary>
  public void setSessionTokens(string accessToken, string refreshToken) {
    sftoolPINVOKE.NativeSalesforceSession_setSessionTokens(swigCPtr, accessToken, refreshToken);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes no arguments and changes only native state; swigCPtr and ownership are untouched.
  /// </summary>
  public void setSessionInvalid() {
    sftoolPINVOKE.NativeSalesforceSession_setSessionInvalid(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Write counterpart of getCustomLoginServerURL.
  /// </summary>
  public void setCustomLoginServerURL(string customLoginURL) {
    sftoolPINVOKE.NativeSalesforceSession_setCustomLoginServerURL(swigCPtr, customLoginURL);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read counterpart of setCustomLoginServerURL.
  /// </summary>
  public string getCustomLoginServerURL() {
    string ret = sftoolPINVOKE.NativeSalesforceSession_getCustomLoginServerURL(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes four strings in the order image id, object type, object id, field name.
  /// </summary>
  public string buildRichTextImageUrl(string imageId, string sobjectType, string objId, string fieldName) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildRichTextImageUrl(swigCPtr, imageId, sobjectType, objId, fieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes an image URL and returns the string the native side builds from it.
  /// </summary>
  public string buildImageUrl(string imageUrl) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_buildImageUrl(swigCPtr, imageUrl);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a download handle for the given URL, wrapped without a zero check.
  /// </summary>
  public SWIGTYPE_p_GarnoviaOp_ptr buildImageDownloadOperation(string imageUrl) {
    SWIGTYPE_p_GarnoviaOp_ptr ret = new SWIGTYPE_p_GarnoviaOp_ptr(sftoolPINVOKE.NativeSalesforceSession_buildImageDownloadOperation(swigCPtr, imageUrl), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static check that needs no session.
  /// </summary>
  public static bool isSalesforceUrl(string url) {
    bool ret = sftoolPINVOKE.NativeSalesforceSession_isSalesforceUrl(url);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The cookie string is forwarded as given, keyed by domain.
  /// </summary>
  public void setCookie(string domain, string cookie) {
    sftoolPINVOKE.NativeSalesforceSession_setCookie(swigCPtr, domain, cookie);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads back the cookies for one domain as a single string.
  /// </summary>
  public string rawCookies(string domain) {
    string ret = sftoolPINVOKE.NativeSalesforceSession_rawCookies(swigCPtr, domain);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The JSON string passes through without parsing on this side.
  /// </summary>
  public void setProfileJson(string jsonString) {
    sftoolPINVOKE.NativeSalesforceSession_setProfileJson(swigCPtr, jsonString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The five-argument form includes a refresh token and goes to the first native entry point.
  /// </summary>
  public void setSession(string sessionId, string serverName, string serverUrl, long sessionSecondsValid, string refreshToken) {
    sftoolPINVOKE.NativeSalesforceSession_setSession__SWIG_0(swigCPtr, sessionId, serverName, serverUrl, sessionSecondsValid, refreshToken);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Drops the refresh token and calls a second entry point, so no token value is chosen on this
  /// side.
  /// </summary>
  public void setSession(string sessionId, string serverName, string serverUrl, long sessionSecondsValid) {
    sftoolPINVOKE.NativeSalesforceSession_setSession__SWIG_1(swigCPtr, sessionId, serverName, serverUrl, sessionSecondsValid);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Drops the validity length as well and calls a third entry point.
  /// </summary>
  public void setSession(string sessionId, string serverName, string serverUrl) {
    sftoolPINVOKE.NativeSalesforceSession_setSession__SWIG_2(swigCPtr, sessionId, serverName, serverUrl);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
