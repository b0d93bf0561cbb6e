/*
 * Exposes a native Salesforce subsystem object to managed code through one wrapper class. The
 * class holds the native pointer in swigCPtr, and each method below the factories forwards its
 * arguments to a matching sftoolPINVOKE entry point, with that pointer always as the first
 * argument. Wrapper arguments become raw handles through their static getCPtr helpers, where a
 * null wrapper becomes a null pointer; strings, numbers, bools, enums and ref/out values are
 * marshalled directly. After every native call the method checks SWIGPendingException and rethrows
 * whatever the native side recorded, so native failures surface as managed exceptions from the
 * method that made the call. Instances come from create_instance, which owns the native object, or
 * get_instance, which does not, and Dispose or the finalizer deletes the native object only in the
 * owning case.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Callers can reach it through xpulsar.ISalesforceSubsystem. IDisposable lets a using block
/// release an owned native object at a known point rather than whenever the finalizer runs. All
/// state is the three fields below; every other member reads swigCPtr and passes it on.
/// </summary>
public class NativeSalesforceSubsystem : xpulsar.ISalesforceSubsystem, IDisposable {
  /// <summary>
  /// The HandleRef pairs the native address with this wrapper, so the wrapper stays reachable by
  /// the garbage collector while a native call that uses the handle is running. After Dispose it
  /// holds a zero handle, so later calls pass a null pointer rather than the old address.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object, which is the case for wrappers
  /// built by create_instance. Dispose clears it just before the delete, so the native object is
  /// deleted at most once even when Dispose runs again or runs from the finalizer after an explicit
  /// call.
  /// </summary>
  private bool swigCMemOwnBase;
  /// <summary>
  /// Decides whether Dispose takes lock(this). It starts true, so explicit Dispose calls are
  /// serialized against each other. The finalizer sets it to false before calling Dispose, so
  /// cleanup on the finalizer thread never waits on a lock held by other code.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Only code in the same assembly can build a wrapper around an arbitrary pointer. cMemoryOwn
  /// decides whether Dispose will delete the native object. cPtr is not checked: a zero pointer
  /// gives a wrapper that Dispose treats as already released and that passes a null pointer to
  /// every native call.
  /// </summary>
  internal NativeSalesforceSubsystem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Used when a NativeSalesforceSubsystem is passed as an argument to another wrapper's native
  /// call. A null argument maps to a zero handle, so the native side receives a null pointer. It
  /// returns the stored HandleRef, so after Dispose it yields a zero handle as well.
  /// </summary>
  internal static HandleRef getCPtr(NativeSalesforceSubsystem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization. It turns off
  /// the lock before delegating, so the same release path as an explicit Dispose runs, just without
  /// lock(this).
  /// </summary>
  ~NativeSalesforceSubsystem() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Virtual, so a subclass can extend release. The release body is kept in one lambda, so the
  /// locked path (explicit calls) and the unlocked path (finalizer) run the same steps in the same
  /// order.
  /// </summary>
  public virtual void Dispose() {
    // A zero handle means the wrapper was already disposed or never had a pointer; then nothing is
    // deleted and the handle stays zero.
    global::System.Action _dp_lambda__19 = () => { if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // Clearing the flag before the native delete means a second Dispose, whether explicit or
          // from the finalizer, skips the delete even if the handle were somehow still set.
          swigCMemOwnBase = false;
          // The only place the native object is released. It runs only for owning wrappers, so a
          // wrapper from get_instance never deletes the shared native object.
          sftoolPINVOKE.delete_NativeSalesforceSubsystem(swigCPtr);
        }

        // The handle is reset whether or not this wrapper owned the object. After this, getCPtr
        // and every forwarding method pass a null pointer instead of the old address.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs on every path, including a repeated Dispose with an already-zero handle. After an
      // explicit Dispose the finalizer is skipped, and the lock and the native delete are not
      // attempted again from that thread.
      GC.SuppressFinalize(this);
    };
    // Example: a caller's using block ends, so _dispose_lock is true and the body runs inside
    // lock(this). When the collector finalizes an undisposed wrapper instead, _dispose_lock is
    // false and the same body runs with no lock.
    if (_dispose_lock) { lock(this) { _dp_lambda__19(); } } else { _dp_lambda__19(); }
  }

  /// <summary>
  /// Builds a new native subsystem for the given session, whose handle goes through
  /// NativeSalesforceSession.getCPtr, so a null sess becomes a null pointer. A zero result becomes
  /// null. A nonzero pointer p becomes new NativeSalesforceSubsystem(p, true), and disposing that
  /// wrapper deletes p.
  /// </summary>
  public static NativeSalesforceSubsystem create_instance(NativeSalesforceSession sess) {
    IntPtr cPtr = sftoolPINVOKE.NativeSalesforceSubsystem_create_instance(NativeSalesforceSession.getCPtr(sess));
    NativeSalesforceSubsystem ret = (cPtr == IntPtr.Zero) ? null : new NativeSalesforceSubsystem(cPtr, true);
    // The wrapper is constructed before this check. If a pending exception is thrown, the wrapper
    // is never returned to the caller; because it owns the native object, its finalizer later
    // deletes that object.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a wrapper that does not own its native object (cMemoryOwn is false). Disposing it only
  /// zeroes this wrapper's handle and never deletes the native instance. A zero pointer from native
  /// becomes null, so callers must check for null before use.
  /// </summary>
  public static NativeSalesforceSubsystem get_instance() {
    IntPtr cPtr = sftoolPINVOKE.NativeSalesforceSubsystem_get_instance();
    NativeSalesforceSubsystem ret = (cPtr == IntPtr.Zero) ? null : new NativeSalesforceSubsystem(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing, so a native failure reaches the caller only as the rethrown pending
  /// exception. The wrapper stays valid afterwards; this call does not change swigCPtr or the
  /// ownership flag.
  /// </summary>
  public void shutdownNow() {
    sftoolPINVOKE.NativeSalesforceSubsystem_shutdownNow(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like enableEncryption below, takes no arguments besides the instance pointer and returns
  /// nothing. Any error is reported solely through the pending-exception check.
  /// </summary>
  public void disableEncryption() {
    sftoolPINVOKE.NativeSalesforceSubsystem_disableEncryption(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void enableEncryption() {
    sftoolPINVOKE.NativeSalesforceSubsystem_enableEncryption(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native integer unchanged; this method adds no interpretation or range check.
  /// </summary>
  public int Test() {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_Test(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void bridge_ping() {
    sftoolPINVOKE.NativeSalesforceSubsystem_bridge_ping(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes the wanted object types as a single string; the next overload takes them as a
  /// StringList. Both pass the ErrorContainer by handle, so a null ec sends a null pointer, and
  /// both return the native int status as is.
  /// </summary>
  public int init(ErrorContainer ec, string dbFileName, string wantedSObjectTypString) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_init__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), dbFileName, wantedSObjectTypString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The list goes across as its native pointer only. Any later change the caller makes to
  /// wantedSObjectTypes on the managed side acts on that same native list.
  /// </summary>
  public int init(ErrorContainer ec, string dbFileName, StringList wantedSObjectTypes) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_init__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), dbFileName, StringList.getCPtr(wantedSObjectTypes));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This class stores no reference to cb; only its handle is passed for the length of the call. If
  /// the native side keeps using the callbacks afterwards, the caller must keep cb alive and
  /// undisposed.
  /// </summary>
  public void initCallbacks(SalesforceSubsystemCallbacks cb) {
    sftoolPINVOKE.NativeSalesforceSubsystem_initCallbacks(swigCPtr, SalesforceSubsystemCallbacks.getCPtr(cb));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wrapped with ownership false, so disposing the returned object never deletes the native
  /// callbacks. Each call builds a new wrapper, even when the native side returns the same pointer,
  /// and a zero pointer still yields a non-null wrapper.
  /// </summary>
  public SalesforceSubsystemCallbacks getCallbacks() {
    SalesforceSubsystemCallbacks ret = new SalesforceSubsystemCallbacks(sftoolPINVOKE.NativeSalesforceSubsystem_getCallbacks(swigCPtr), false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native int is cast to AppState_t without validation. An integer that matches no enum
  /// member still comes back as an AppState_t holding that raw value, so a switch over the result
  /// needs a default branch.
  /// </summary>
  public AppState_t protect(ErrorContainer ec) {
    AppState_t ret = (AppState_t)sftoolPINVOKE.NativeSalesforceSubsystem_protect(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like sync and the other SyncResult_t methods, converts the native int to the enum by a plain
  /// cast. Both ec and data go across as native pointers.
  /// </summary>
  public SyncResult_t fetchUpdateCount(ErrorContainer ec, SyncData data) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_fetchUpdateCount(swigCPtr, ErrorContainer.getCPtr(ec), SyncData.getCPtr(data));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// sa is passed by pointer and the result comes back as a SyncResult_t. Whether the call blocks
  /// until the sync ends is decided on the native side, not here.
  /// </summary>
  public SyncResult_t sync(ErrorContainer ec, SyncArgs sa) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_sync(swigCPtr, ErrorContainer.getCPtr(ec), SyncArgs.getCPtr(sa));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SyncResult_t syncChatterConversations(ErrorContainer ec) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_syncChatterConversations(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// messageList goes across as the native pointer of the caller's list. Entries the native call
  /// adds are read back through the same SObjectDataList wrapper, and the int return carries the
  /// native status.
  /// </summary>
  public int getLatestConversations(ErrorContainer ec, string sinceDate, SObjectDataList messageList, string orderBy) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getLatestConversations(swigCPtr, ErrorContainer.getCPtr(ec), sinceDate, SObjectDataList.getCPtr(messageList), orderBy);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same shape as getLatestConversations, plus a userIdList narrowing by user. Both lists go
  /// across as native pointers, and a null list sends a null pointer.
  /// </summary>
  public int getLatestConversationMessages(ErrorContainer ec, string sinceDate, StringList userIdList, SObjectDataList messageList, string orderBy) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getLatestConversationMessages(swigCPtr, ErrorContainer.getCPtr(ec), sinceDate, StringList.getCPtr(userIdList), SObjectDataList.getCPtr(messageList), orderBy);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes lastMessageId where the two methods above take sinceDate, and has no orderBy argument.
  /// Results again land in the caller-supplied messageList.
  /// </summary>
  public int getOlderConversationMessages(ErrorContainer ec, StringList userIdList, SObjectDataList messageList, string lastMessageId) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getOlderConversationMessages(swigCPtr, ErrorContainer.getCPtr(ec), StringList.getCPtr(userIdList), SObjectDataList.getCPtr(messageList), lastMessageId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// sendConfirmed is ref, so the caller's current value goes in and whatever the native side
  /// writes comes back in the same variable. The int result and sendConfirmed are separate outputs
  /// and should both be read.
  /// </summary>
  public int sendChatterPrivateMessage(ErrorContainer ec, string inReplyTo, StringList recipientList, string messageText, ref bool sendConfirmed) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_sendChatterPrivateMessage(swigCPtr, ErrorContainer.getCPtr(ec), inReplyTo, StringList.getCPtr(recipientList), messageText, ref sendConfirmed);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The useLocalProperty flag is forwarded as given. The three-argument overload below calls a
  /// different native entry point that has no such flag, so the choice is made on the native side.
  /// </summary>
  public int getUserPermission(ErrorContainer ec, string permissionName, ref bool permission, bool useLocalProperty) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getUserPermission__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), permissionName, ref permission, useLocalProperty);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getUserPermission(ErrorContainer ec, string permissionName, ref bool permission) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getUserPermission__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), permissionName, ref permission);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No argument besides ec, and the result is a plain cast to SyncResult_t, as in sync.
  /// </summary>
  public SyncResult_t syncBase64Documents(ErrorContainer ec) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_syncBase64Documents(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// filename is out: nothing from the caller's variable is passed in, and the native call writes
  /// the value. preservedFilepath is an ordinary input string.
  /// </summary>
  public SyncResult_t downloadBase64Version(ErrorContainer ec, string objectType, string docId, out string filename, string preservedFilepath) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_downloadBase64Version(swigCPtr, ErrorContainer.getCPtr(ec), objectType, docId, out filename, preservedFilepath);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Differs from downloadBase64Version only by the extra base64Field argument, placed between
  /// objectType and docId. It goes to its own native entry point.
  /// </summary>
  public SyncResult_t downloadBase64Document(ErrorContainer ec, string objectType, string base64Field, string docId, out string filename, string preservedFilepath) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_downloadBase64Document(swigCPtr, ErrorContainer.getCPtr(ec), objectType, base64Field, docId, out filename, preservedFilepath);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// localPath is out and is written by the native call. attachmentId, url and fileName are all
  /// plain inputs.
  /// </summary>
  public SyncResult_t downloadAttachment(ErrorContainer ec, string attachmentId, string url, string fileName, out string localPath) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_downloadAttachment(swigCPtr, ErrorContainer.getCPtr(ec), attachmentId, url, fileName, out localPath);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Fills a caller-supplied SObjectDataList and returns the status as int. The overload below
  /// instead returns a new list and reports the status through ref result.
  /// </summary>
  public int readSqlList(ErrorContainer ec, string sqlQuery, SObjectDataList list) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_readSqlList__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sqlQuery, SObjectDataList.getCPtr(list));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The list wrapper is built with ownership true and is never turned into null, even for a zero
  /// pointer, so callers check result rather than testing for null. The caller should dispose the
  /// returned list.
  /// </summary>
  public SObjectDataList readSqlList(ErrorContainer ec, string sqlQuery, ref int result) {
    SObjectDataList ret = new SObjectDataList(sftoolPINVOKE.NativeSalesforceSubsystem_readSqlList__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sqlQuery, ref result), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the status, and the native call writes the textual answer into the out response
  /// string.
  /// </summary>
  public int readSqlString(ErrorContainer ec, string sqlQuery, out string response) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_readSqlString(swigCPtr, ErrorContainer.getCPtr(ec), sqlQuery, out response);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int localSchemaVersion(ErrorContainer ec, out string version) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_localSchemaVersion(swigCPtr, ErrorContainer.getCPtr(ec), out version);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The ref bool shares its name with the method. The caller's value is passed in and overwritten
  /// with whatever the native call sets.
  /// </summary>
  public int forceLayoutChangePending(ErrorContainer ec, string sobjectType, ref bool forceLayoutChangePending) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_forceLayoutChangePending(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, ref forceLayoutChangePending);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no ErrorContainer, so the only failure channel besides the bool is the pending
  /// exception.
  /// </summary>
  public bool haveRecentRecords(string sobjectType) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_haveRecentRecords(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int setObjectViewed(string sobjectType, string objectId) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_setObjectViewed(swigCPtr, sobjectType, objectId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// serverDataPtr is passed by handle; passing null sends a null pointer. That is not the same
  /// call as the shorter overload below, which goes to its own native entry point.
  /// </summary>
  public int resolveCreate(ErrorContainer ec, string offlineId, out string createdId, SObjectData serverDataPtr) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_resolveCreate__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), offlineId, out createdId, SObjectData.getCPtr(serverDataPtr));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int resolveCreate(ErrorContainer ec, string offlineId, out string createdId) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_resolveCreate__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), offlineId, out createdId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// createSObjectData and safeCreateSObjectData each have four overloads, built from whether
  /// localOnly and feedItemObjectType are given. Each overload calls its own native entry point, so
  /// leaving out an argument selects native behaviour rather than a managed default.
  /// </summary>
  public int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createSObjectData__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), out Id, localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createSObjectData__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), out Id);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same parameter list as the matching createSObjectData overload above, but bound to the
  /// safeCreateSObjectData native entry point.
  /// </summary>
  public int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeCreateSObjectData__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), out Id, localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeCreateSObjectData__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), out Id);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The feedItemObjectType string comes after the out Id and before localOnly. Arguments must be
  /// given in that order, because this overload and the localOnly-only one differ only by this
  /// string.
  /// </summary>
  public int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createSObjectData__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), out Id, feedItemObjectType, localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int createSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createSObjectData__SWIG_3(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), out Id, feedItemObjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeCreateSObjectData__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), out Id, feedItemObjectType, localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int safeCreateSObjectData(ErrorContainer ec, string sobjectType, SObjectData value, out string Id, string feedItemObjectType) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeCreateSObjectData__SWIG_3(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), out Id, feedItemObjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the createSObjectData overloads, here feedItemObjectType comes before the out Id. Code
  /// moving between the two calls must reorder these arguments.
  /// </summary>
  public int createSObjectDataLocal(ErrorContainer ec, string sobjectType, SObjectData value, string feedItemObjectType, out string Id) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createSObjectDataLocal(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, SObjectData.getCPtr(value), feedItemObjectType, out Id);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The out createId sits second, ahead of the isComment flag, which picks post or comment.
  /// mentionsString is forwarded as an opaque string.
  /// </summary>
  public int createChatterPostOrComment(ErrorContainer ec, out string createId, bool isComment, SObjectData postData, string mentionsString) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createChatterPostOrComment(swigCPtr, ErrorContainer.getCPtr(ec), out createId, isComment, SObjectData.getCPtr(postData), mentionsString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The bool return reports whether a feed type was found; feedSObjectType is written by the
  /// native call either way, so check the bool before using it.
  /// </summary>
  public bool getFeedSObjectType(string parentSObjectType, out string feedSObjectType) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getFeedSObjectType(swigCPtr, parentSObjectType, out feedSObjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The first four readSObjectData overloads fill a caller-supplied SObjectData and return an int
  /// status. Each shorter overload drops the last argument and calls its own native entry point:
  /// extraArgs, then skipBase64Fields, then readFromServer.
  /// </summary>
  public int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer, bool skipBase64Fields, StringStringDict extraArgs) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_readSObjectData__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value), readFromServer, skipBase64Fields, StringStringDict.getCPtr(extraArgs));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer, bool skipBase64Fields) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_readSObjectData__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value), readFromServer, skipBase64Fields);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool readFromServer) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_readSObjectData__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value), readFromServer);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int readSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_readSObjectData__SWIG_3(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The last three overloads instead return a new owned SObjectData and report status through ref
  /// dbresult. The wrapper is built even for a zero pointer, so check dbresult before using the
  /// record and dispose the record afterwards.
  /// </summary>
  public SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult, bool writeIntent, bool skipBase64Fields) {
    SObjectData ret = new SObjectData(sftoolPINVOKE.NativeSalesforceSubsystem_readSObjectData__SWIG_4(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, ref dbresult, writeIntent, skipBase64Fields), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The same as above without skipBase64Fields. C# picks between this and the four-argument form
  /// by whether the fourth argument is ref int or an SObjectData.
  /// </summary>
  public SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult, bool writeIntent) {
    SObjectData ret = new SObjectData(sftoolPINVOKE.NativeSalesforceSubsystem_readSObjectData__SWIG_5(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, ref dbresult, writeIntent), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectData readSObjectData(ErrorContainer ec, string sobjectType, string Id, ref int dbresult) {
    SObjectData ret = new SObjectData(sftoolPINVOKE.NativeSalesforceSubsystem_readSObjectData__SWIG_6(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, ref dbresult), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Fills the caller's SObjectData through its native pointer and returns the int status.
  /// </summary>
  public int readServerUserData(ErrorContainer ec, SObjectData value) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_readServerUserData(swigCPtr, ErrorContainer.getCPtr(ec), SObjectData.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the field value directly as a string, while the status comes back through ref
  /// dbresult. The string is whatever the native side produced, with no null or empty check here.
  /// </summary>
  public string readSObjectValueForField(ErrorContainer ec, string sobjectType, string Id, string field, ref int dbresult) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_readSObjectValueForField(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, field, ref dbresult);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Converts an SFDCFormulaResult to text. The one-argument overload below leaves out
  /// truncateDateTimeSecs and goes to its own native entry point.
  /// </summary>
  public string formulaResultString(SFDCFormulaResult res, bool truncateDateTimeSecs) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_formulaResultString__SWIG_0(swigCPtr, SFDCFormulaResult.getCPtr(res), truncateDateTimeSecs);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string formulaResultString(SFDCFormulaResult res) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_formulaResultString__SWIG_1(swigCPtr, SFDCFormulaResult.getCPtr(res));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The first and third overloads evaluate against a stored record by objectId; the second and
  /// fourth take an objectType plus in-memory objectData. flags is passed as a raw uint with no
  /// checking here.
  /// </summary>
  public bool evalFormula(ErrorContainer ec, string objectId, string formulaStr, uint flags, SFDCFormulaResult result) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_evalFormula__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), objectId, formulaStr, flags, SFDCFormulaResult.getCPtr(result));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool evalFormula(ErrorContainer ec, string objectType, SObjectData objectData, string formulaStr, uint flags, SFDCFormulaResult result) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_evalFormula__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), objectType, SObjectData.getCPtr(objectData), formulaStr, flags, SFDCFormulaResult.getCPtr(result));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Identical inputs to the first overload, but the result comes back as an out string instead of
  /// filling an SFDCFormulaResult. The bool return is the native success flag.
  /// </summary>
  public bool evalFormula(ErrorContainer ec, string objectId, string formulaStr, uint flags, out string result) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_evalFormula__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), objectId, formulaStr, flags, out result);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool evalFormula(ErrorContainer ec, string objectType, SObjectData objectData, string formulaStr, uint flags, out string result) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_evalFormula__SWIG_3(swigCPtr, ErrorContainer.getCPtr(ec), objectType, SObjectData.getCPtr(objectData), formulaStr, flags, out result);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing, so errors reach the caller through ec or the pending exception. Both lists go
  /// across as native pointers.
  /// </summary>
  public void calculateAndPersistFormulas(ErrorContainer ec, string objectType, StringList objectIds, StringList fieldNames) {
    sftoolPINVOKE.NativeSalesforceSubsystem_calculateAndPersistFormulas(swigCPtr, ErrorContainer.getCPtr(ec), objectType, StringList.getCPtr(objectIds), StringList.getCPtr(fieldNames));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Every schema and data argument is passed by handle, so a null wrapper becomes a null pointer.
  /// The bool return is the native result, and fieldData is the caller object the native side may
  /// write to.
  /// </summary>
  public bool valueForRelationshipChain(string relationshipChain, SObject objSchema, SObjectData objData, SObjectFieldSchemaListEntry fieldSchema, SObjectFieldData fieldData) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_valueForRelationshipChain(swigCPtr, relationshipChain, SObject.getCPtr(objSchema), SObjectData.getCPtr(objData), SObjectFieldSchemaListEntry.getCPtr(fieldSchema), SObjectFieldData.getCPtr(fieldData));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// updateSObjectData and safeUpdateSObjectData each have three overloads: full, without
  /// serverDataPtr, and without localOnly. Each is bound to its own native entry point.
  /// </summary>
  public int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly, SObjectData serverDataPtr) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_updateSObjectData__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value), localOnly, SObjectData.getCPtr(serverDataPtr));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_updateSObjectData__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value), localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int updateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_updateSObjectData__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same argument order as updateSObjectData above; only the native entry point differs.
  /// </summary>
  public int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly, SObjectData serverDataPtr) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeUpdateSObjectData__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value), localOnly, SObjectData.getCPtr(serverDataPtr));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeUpdateSObjectData__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value), localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int safeUpdateSObjectData(ErrorContainer ec, string sobjectType, string Id, SObjectData value) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeUpdateSObjectData__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, SObjectData.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// numRecordsUpdated is ref, so it must be initialized before the call and holds what the native
  /// side wrote afterwards. The shorter overload leaves out shouldPushLocalChanges.
  /// </summary>
  public int updateSqlQuery(ErrorContainer ec, string sobjectType, string updateWhereClause, string updateQueryString, ref int numRecordsUpdated, bool shouldPushLocalChanges) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_updateSqlQuery__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, updateWhereClause, updateQueryString, ref numRecordsUpdated, shouldPushLocalChanges);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int updateSqlQuery(ErrorContainer ec, string sobjectType, string updateWhereClause, string updateQueryString, ref int numRecordsUpdated) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_updateSqlQuery__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, updateWhereClause, updateQueryString, ref numRecordsUpdated);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The shortest delete form returns no failure message. The two overloads after it add out
  /// failureMessage, optionally with localOnly.
  /// </summary>
  public int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_deleteSObjectData__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_deleteSObjectData__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, out failureMessage, localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int deleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_deleteSObjectData__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, out failureMessage);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Mirrors the three deleteSObjectData overloads one for one, each bound to the matching
  /// safeDeleteSObjectData native entry point.
  /// </summary>
  public int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeDeleteSObjectData__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeDeleteSObjectData__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, out failureMessage, localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int safeDeleteSObjectData(ErrorContainer ec, string sobjectType, string Id, out string failureMessage) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_safeDeleteSObjectData__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType, Id, out failureMessage);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes many positional arguments, so their order matters. The out opportunityId sits between
  /// sendNotificationEmail and the three field-mapping dictionaries, and each dictionary goes
  /// across as a native pointer, so null sends a null pointer.
  /// </summary>
  public int convertLead(ErrorContainer ec, string accountId, string contactId, string convertedStatus, bool doNotCreateOpportunity, string leadId, string opportunityName, bool overwriteLeadSource, string ownerId, bool sendNotificationEmail, out string opportunityId, StringStringDict accountFieldMapping, StringStringDict contactFieldMapping, StringStringDict opportunityFieldMapping) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_convertLead(swigCPtr, ErrorContainer.getCPtr(ec), accountId, contactId, convertedStatus, doNotCreateOpportunity, leadId, opportunityName, overwriteLeadSource, ownerId, sendNotificationEmail, out opportunityId, StringStringDict.getCPtr(accountFieldMapping), StringStringDict.getCPtr(contactFieldMapping), StringStringDict.getCPtr(opportunityFieldMapping));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The localOnly flag is forwarded; the overload without it uses its own native entry point.
  /// createId is out and is written by the native call.
  /// </summary>
  public int createQuote(ErrorContainer ec, SObjectData quoteData, out string createId, bool localOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createQuote__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), SObjectData.getCPtr(quoteData), out createId, localOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int createQuote(ErrorContainer ec, SObjectData quoteData, out string createId) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createQuote__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), SObjectData.getCPtr(quoteData), out createId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int deleteLocalQuote(ErrorContainer ec, string Id) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_deleteLocalQuote(swigCPtr, ErrorContainer.getCPtr(ec), Id);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// quoteData is passed by pointer; the int return is the native status.
  /// </summary>
  public int quoteStartSync(ErrorContainer ec, SObjectData quoteData) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_quoteStartSync(swigCPtr, ErrorContainer.getCPtr(ec), SObjectData.getCPtr(quoteData));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native int status; the ErrorContainer travels by handle as in the other methods.
  /// </summary>
  public int pushLocalChanges(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_pushLocalChanges(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A getter and setter pair for one native flag. The setter returns nothing and reports failure
  /// only by exception.
  /// </summary>
  public bool getForcedSyncFlag() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getForcedSyncFlag(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setForcedSyncFlag(bool value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setForcedSyncFlag(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The date comes back through an out parameter instead of a return value, so calls read it with
  /// the out keyword.
  /// </summary>
  public void getSessionRefreshDate(out string dateVal) {
    sftoolPINVOKE.NativeSalesforceSubsystem_getSessionRefreshDate(swigCPtr, out dateVal);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSessionRefreshDate(string dateVal) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSessionRefreshDate(swigCPtr, dateVal);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a status and writes the date string through out dateVal.
  /// </summary>
  public int dbGetReachabilityOnNextSyncSettingDate(out string dateVal) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_dbGetReachabilityOnNextSyncSettingDate(swigCPtr, out dateVal);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// isNewerSetting is ref: the caller's value goes in, and the native answer comes back in the
  /// same variable alongside the int status.
  /// </summary>
  public int setRelSyncMainSettingDate(string dateVal, ref bool isNewerSetting) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_setRelSyncMainSettingDate(swigCPtr, dateVal, ref isNewerSetting);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same contract as setRelSyncMainSettingDate but for a different native setting.
  /// </summary>
  public int setRelSyncCDLSettingDate(string dateVal, ref bool isNewerSetting) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_setRelSyncCDLSettingDate(swigCPtr, dateVal, ref isNewerSetting);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int patchMissingRecordsDbState(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_patchMissingRecordsDbState(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getFieldServiceDefaultTemplateId(ErrorContainer ec, out string defaultId) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getFieldServiceDefaultTemplateId(swigCPtr, ErrorContainer.getCPtr(ec), out defaultId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Fills the caller's StringList through its native pointer.
  /// </summary>
  public int getPicklistEntries(ErrorContainer ec, string tableName, string fieldName, StringList entries) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getPicklistEntries(swigCPtr, ErrorContainer.getCPtr(ec), tableName, fieldName, StringList.getCPtr(entries));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This and the getDescribe* and get*Template/Flow methods below all return an int status and an
  /// out string. The parameter names mark the search layout as XML and the others as JSON; this
  /// class passes the text through unchecked.
  /// </summary>
  public int getDescribeLayout(ErrorContainer ec, string tableName, string recordTypeId, out string layoutJson) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getDescribeLayout(swigCPtr, ErrorContainer.getCPtr(ec), tableName, recordTypeId, out layoutJson);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getDescribeLayoutRecordTypeInfo(ErrorContainer ec, string tableName, out string layoutJson) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getDescribeLayoutRecordTypeInfo(swigCPtr, ErrorContainer.getCPtr(ec), tableName, out layoutJson);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getDescribeSearchLayout(ErrorContainer ec, string tableName, out string layoutXml) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getDescribeSearchLayout(swigCPtr, ErrorContainer.getCPtr(ec), tableName, out layoutXml);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getDescribe(ErrorContainer ec, string tableName, out string schemaJson) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getDescribe(swigCPtr, ErrorContainer.getCPtr(ec), tableName, out schemaJson);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getQuickActionLayout(ErrorContainer ec, string quickActionName, out string layoutJson) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getQuickActionLayout(swigCPtr, ErrorContainer.getCPtr(ec), quickActionName, out layoutJson);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getFieldServiceTemplate(ErrorContainer ec, string templateId, out string templateJson) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getFieldServiceTemplate(swigCPtr, ErrorContainer.getCPtr(ec), templateId, out templateJson);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getFieldServiceFlow(ErrorContainer ec, string flowId, out string flowJson) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getFieldServiceFlow(swigCPtr, ErrorContainer.getCPtr(ec), flowId, out flowJson);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// discardDirtyObjects and fixDirtyObjects further down both take only ec and return the native
  /// int status.
  /// </summary>
  public int discardDirtyObjects(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_discardDirtyObjects(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getLWCObjectInfoTemplate(ErrorContainer ec, string objectType, out string templateJson) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getLWCObjectInfoTemplate(swigCPtr, ErrorContainer.getCPtr(ec), objectType, out templateJson);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int fixDirtyObjects(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_fixDirtyObjects(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Three outputs besides the status: ref isSafe, ref notSafeReason and out notSafeMessage. The
  /// managed deleteSalesforceDb below does not call this check itself.
  /// </summary>
  public int isSafeToDeleteSalesforceDb(ErrorContainer ec, ref bool isSafe, ref int notSafeReason, out string notSafeMessage) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_isSafeToDeleteSalesforceDb(swigCPtr, ErrorContainer.getCPtr(ec), ref isSafe, ref notSafeReason, out notSafeMessage);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Forwards straight to native deletion, with no managed-side precondition check.
  /// </summary>
  public int deleteSalesforceDb(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_deleteSalesforceDb(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int deleteAllUserDbs(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_deleteAllUserDbs(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The key string goes across unchanged and there is no ErrorContainer. Failure shows only as
  /// false or as the pending exception.
  /// </summary>
  public bool dbRekey(string oldKey) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_dbRekey(swigCPtr, oldKey);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int rebuildIndexesForSObject(ErrorContainer ec, string sobjectType) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_rebuildIndexesForSObject(swigCPtr, ErrorContainer.getCPtr(ec), sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int createIndexesForSObject(SWIGTYPE_p_sqlite3 db, ErrorContainer ec, string sobjectType, bool garnoviaOnly) {
    // db is a separate wrapper around a native database handle, passed as a raw pointer. A null
    // wrapper becomes a null pointer. garnoviaOnly is forwarded as given; the overload without it
    // defers to the native side.
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createIndexesForSObject__SWIG_0(swigCPtr, SWIGTYPE_p_sqlite3.getCPtr(db), ErrorContainer.getCPtr(ec), sobjectType, garnoviaOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as the overload above without garnoviaOnly. The two overloads after it take an SObject
  /// schema instead of a type name.
  /// </summary>
  public int createIndexesForSObject(SWIGTYPE_p_sqlite3 db, ErrorContainer ec, string sobjectType) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createIndexesForSObject__SWIG_1(swigCPtr, SWIGTYPE_p_sqlite3.getCPtr(db), ErrorContainer.getCPtr(ec), sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The schema goes across by its native pointer. A null objectSchema sends a null pointer to the
  /// native call.
  /// </summary>
  public int createIndexesForSObject(SWIGTYPE_p_sqlite3 db, ErrorContainer ec, SObject objectSchema, bool garnoviaOnly) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createIndexesForSObject__SWIG_2(swigCPtr, SWIGTYPE_p_sqlite3.getCPtr(db), ErrorContainer.getCPtr(ec), SObject.getCPtr(objectSchema), garnoviaOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int createIndexesForSObject(SWIGTYPE_p_sqlite3 db, ErrorContainer ec, SObject objectSchema) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createIndexesForSObject__SWIG_3(swigCPtr, SWIGTYPE_p_sqlite3.getCPtr(db), ErrorContainer.getCPtr(ec), SObject.getCPtr(objectSchema));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This and the following getters that return StringList, StringStringDict, StringStringListDict,
  /// FilterFieldList or DictList build a new wrapper with ownership true on each call. Callers
  /// should dispose each result, and a zero pointer still yields a non-null wrapper.
  /// </summary>
  public StringList getWantedSObjectTypes() {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getWantedSObjectTypes(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getAdditionalIndexedFieldsForSObject(string sobjectType) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getAdditionalIndexedFieldsForSObject(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The list goes across as its native pointer, paired with getAdditionalIndexedFieldsForSObject
  /// above.
  /// </summary>
  public void setAdditionalIndexedFieldsForSObject(string sobjectType, StringList value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setAdditionalIndexedFieldsForSObject(swigCPtr, sobjectType, StringList.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public StringList getSyncFieldsForSObject(string sobjectType) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getSyncFieldsForSObject(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Setter matching getSyncFieldsForSObject; the value list is passed by pointer.
  /// </summary>
  public void setSyncFieldsForSObject(string sobjectType, StringList value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncFieldsForSObject(swigCPtr, sobjectType, StringList.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public StringList getFilterFieldNameList(string sobjectType) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getFilterFieldNameList(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getAllListFields(string sobjectType) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getAllListFields(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is keyed by string with string values; getListViewFieldMap below returns string
  /// keys mapped to string lists.
  /// </summary>
  public StringStringDict getListViewIdMap(string sobjectType) {
    StringStringDict ret = new StringStringDict(sftoolPINVOKE.NativeSalesforceSubsystem_getListViewIdMap(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringStringListDict getListViewFieldMap(string sobjectType) {
    StringStringListDict ret = new StringStringListDict(sftoolPINVOKE.NativeSalesforceSubsystem_getListViewFieldMap(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Narrows to one list view by listviewId and returns a new owned StringList.
  /// </summary>
  public StringList getListViewFieldList(string sobjectType, string listviewId) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getListViewFieldList(swigCPtr, sobjectType, listviewId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringStringListDict getListViewFieldLabelMap(string sobjectType) {
    StringStringListDict ret = new StringStringListDict(sftoolPINVOKE.NativeSalesforceSubsystem_getListViewFieldLabelMap(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getListViewFieldLabelList(string sobjectType, string listviewId) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getListViewFieldLabelList(swigCPtr, sobjectType, listviewId), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a plain string, so no wrapper needs disposing; the same holds for getListViewOrderBy.
  /// </summary>
  public string getListViewWhereClause(string listviewId) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_getListViewWhereClause(swigCPtr, listviewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getListViewOrderBy(string listviewId) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_getListViewOrderBy(swigCPtr, listviewId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owned FilterFieldList wrapper; the caller should dispose it.
  /// </summary>
  public FilterFieldList getFilterFieldList(string sobjectType) {
    FilterFieldList ret = new FilterFieldList(sftoolPINVOKE.NativeSalesforceSubsystem_getFilterFieldList(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owned DictList; each call builds a new wrapper around the native pointer.
  /// </summary>
  public DictList getListLayoutDetails(string sobjectType) {
    DictList ret = new DictList(sftoolPINVOKE.NativeSalesforceSubsystem_getListLayoutDetails(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getListLayoutFields(string sobjectType) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getListLayoutFields(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getListLayoutFieldLabels(string sobjectType) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getListLayoutFieldLabels(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getCustomListLayoutFields(string sobjectType) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getCustomListLayoutFields(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getCustomListLayoutFieldLabels(string sobjectType) {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getCustomListLayoutFieldLabels(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a plain string from native for the given type.
  /// </summary>
  public string getCustomListLayoutNameField(string sobjectType) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_getCustomListLayoutNameField(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new owned dictionary for the named quick action.
  /// </summary>
  public StringStringDict getQuickActionMap(string quickActionName) {
    StringStringDict ret = new StringStringDict(sftoolPINVOKE.NativeSalesforceSubsystem_getQuickActionMap(swigCPtr, quickActionName), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringStringDict getFieldServiceReportMap() {
    StringStringDict ret = new StringStringDict(sftoolPINVOKE.NativeSalesforceSubsystem_getFieldServiceReportMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringStringDict getFieldServiceFlowMap() {
    StringStringDict ret = new StringStringDict(sftoolPINVOKE.NativeSalesforceSubsystem_getFieldServiceFlowMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringStringDict getAdditionalSyncedImagesMap() {
    StringStringDict ret = new StringStringDict(sftoolPINVOKE.NativeSalesforceSubsystem_getAdditionalSyncedImagesMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a dictionary of filter field lists by pointer. This and the three setters after it
  /// return nothing and report errors only by exception.
  /// </summary>
  public void setFilterFields(StringFilterFieldListDict values) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setFilterFields(swigCPtr, StringFilterFieldListDict.getCPtr(values));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCustomListLayoutFields(StringStringListDict values) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setCustomListLayoutFields(swigCPtr, StringStringListDict.getCPtr(values));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCustomListLayoutFieldLabels(StringStringListDict values) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setCustomListLayoutFieldLabels(swigCPtr, StringStringListDict.getCPtr(values));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes a StringStringDict, whereas the two setters above take StringStringListDict.
  /// </summary>
  public void setCustomListLayoutNameField(StringStringDict value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setCustomListLayoutNameField(swigCPtr, StringStringDict.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native int status; ec travels by handle.
  /// </summary>
  public int initializeSearchEngine(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_initializeSearchEngine(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool haveSObject(string sobjectType) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_haveSObject(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new owned SObject. The overload below instead writes into a caller-supplied blank
  /// SObject and returns nothing.
  /// </summary>
  public SObject safeGetSObject(string sobjectType) {
    SObject ret = new SObject(sftoolPINVOKE.NativeSalesforceSubsystem_safeGetSObject__SWIG_0(swigCPtr, sobjectType), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// blank goes across by pointer, and a null wrapper sends a null pointer.
  /// </summary>
  public void safeGetSObject(string sobjectType, SObject blank) {
    sftoolPINVOKE.NativeSalesforceSubsystem_safeGetSObject__SWIG_1(swigCPtr, sobjectType, SObject.getCPtr(blank));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool sObjectHasField(string sobjectType, string fieldName) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_sObjectHasField(swigCPtr, sobjectType, fieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool sObjectHasRelationship(string sobjectType, string relationshipName) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_sObjectHasRelationship(swigCPtr, sobjectType, relationshipName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool sharedActivitiesEnabled() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_sharedActivitiesEnabled(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an unsigned count straight from native.
  /// </summary>
  public uint getNumSObjects() {
    uint ret = sftoolPINVOKE.NativeSalesforceSubsystem_getNumSObjects(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both type-list getters return new owned StringLists.
  /// </summary>
  public StringList getSObjectTypes() {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getSObjectTypes(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getLayoutableSObjectTypes() {
    StringList ret = new StringList(sftoolPINVOKE.NativeSalesforceSubsystem_getLayoutableSObjectTypes(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes one string plus a list of names; both go to native unchanged.
  /// </summary>
  public void setupWantedSObjects(string syncObjectList, StringList wantedSObjectTypeNames) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setupWantedSObjects(swigCPtr, syncObjectList, StringList.getCPtr(wantedSObjectTypeNames));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public int initializeFieldService(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_initializeFieldService(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int initializeQuickActions(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_initializeQuickActions(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Two out strings, and ref values for generation, success count, the analyze flag and a
  /// SyncState_t enum. Every ref must be initialized before the call, and each holds the native
  /// value afterwards.
  /// </summary>
  public int getSyncInfo(ErrorContainer ec, SyncArgs sa, out string syncWindowBeginDate, out string syncWindowEndDate, ref int syncGeneration, ref int syncSuccessRuns, ref bool runAnalyzeThisSuccessRun, ref SyncState_t syncState) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSyncInfo(swigCPtr, ErrorContainer.getCPtr(ec), SyncArgs.getCPtr(sa), out syncWindowBeginDate, out syncWindowEndDate, ref syncGeneration, ref syncSuccessRuns, ref runAnalyzeThisSuccessRun, ref syncState);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// resolveOp is a ref enum: the value goes in and is overwritten. localValue and serverValue are
  /// caller wrappers passed by pointer.
  /// </summary>
  public int getResolveInfo(ErrorContainer ec, ref ResolveOp_t resolveOp, out string sobjectType, out string Id, out string fieldName, SObjectFieldData localValue, SObjectFieldData serverValue) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getResolveInfo(swigCPtr, ErrorContainer.getCPtr(ec), ref resolveOp, out sobjectType, out Id, out fieldName, SObjectFieldData.getCPtr(localValue), SObjectFieldData.getCPtr(serverValue));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The ResolveAction_t is cast to int before crossing, and the int result is cast back to
  /// SyncResult_t with no range check.
  /// </summary>
  public SyncResult_t resolve(ErrorContainer ec, ResolveAction_t resolveAction, string sobjectType, string Id, string fieldName, SObjectFieldData newValue) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_resolve__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), (int)resolveAction, sobjectType, Id, fieldName, SObjectFieldData.getCPtr(newValue));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Adds out failureMessage to the overload above and is bound to its own native entry point.
  /// </summary>
  public SyncResult_t resolve(ErrorContainer ec, ResolveAction_t resolveAction, string sobjectType, string Id, string fieldName, SObjectFieldData newValue, out string failureMessage) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_resolve__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), (int)resolveAction, sobjectType, Id, fieldName, SObjectFieldData.getCPtr(newValue), out failureMessage);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// numUnpushedChanges is ref uint, so it must be initialized, and it carries the native count
  /// back.
  /// </summary>
  public int calcNumUnpushedChanges(ErrorContainer ec, ref uint numUnpushedChanges) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_calcNumUnpushedChanges(swigCPtr, ErrorContainer.getCPtr(ec), ref numUnpushedChanges);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This group of sync setters forward scalar values unchanged and return nothing, so out-of-range
  /// values are handled natively, if at all.
  /// </summary>
  public void setSyncActivityWaveMax(int value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncActivityWaveMax(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncAnalyzeEnabled(bool value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncAnalyzeEnabled(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncAnalyzeFrequency(int value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncAnalyzeFrequency(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes the map as a string. The overload of the same name further down takes a native map
  /// pointer and returns an int instead of void.
  /// </summary>
  public void setSyncObjectWaveMaxMap(string valueStr) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncObjectWaveMaxMap__SWIG_0(swigCPtr, valueStr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncRecordReachabilityFrequency(int value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncRecordReachabilityFrequency(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Days are passed as a double, so fractional days reach the native side as given.
  /// </summary>
  public void setSyncRecordReachabilityIntervalDays(double value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncRecordReachabilityIntervalDays(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncRecordReachabilityMaxRecordsInMemory(int value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncRecordReachabilityMaxRecordsInMemory(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Vector form of the reachability object setting. The next method takes a native std::set
  /// wrapper instead.
  /// </summary>
  public void setReachabilityObjectVector(StringList vec) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setReachabilityObjectVector(swigCPtr, StringList.getCPtr(vec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setReachabilityObjectSet(SWIGTYPE_p_std__setT_std__string_t value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setReachabilityObjectSet(swigCPtr, SWIGTYPE_p_std__setT_std__string_t.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCDLAllowedEntityMap(StringStringDict value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setCDLAllowedEntityMap(swigCPtr, StringStringDict.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Set form; the following method takes the same setting as a StringList.
  /// </summary>
  public void setSyncListViewDisabledObjectTypeSet(SWIGTYPE_p_std__unordered_setT_std__string_t value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncListViewDisabledObjectTypeSet(swigCPtr, SWIGTYPE_p_std__unordered_setT_std__string_t.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncListViewDisabledObjectTypeVector(StringList vec) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncListViewDisabledObjectTypeVector(swigCPtr, StringList.getCPtr(vec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The enum is cast to int before crossing, with no check that it names a defined member.
  /// </summary>
  public void setSyncConflictResolvePolicy(SyncConflictResolvePolicy_t policy) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncConflictResolvePolicy(swigCPtr, (int)policy);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFieldLevelSyncPolicyMap(SyncConflictResolvePolicyDict fieldPolicyMap) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setFieldLevelSyncPolicyMap(swigCPtr, SyncConflictResolvePolicyDict.getCPtr(fieldPolicyMap));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Clears the map set by setFieldLevelSyncPolicyMap above; no arguments besides the instance.
  /// </summary>
  public void clearFieldLevelSyncPolicyMap() {
    sftoolPINVOKE.NativeSalesforceSubsystem_clearFieldLevelSyncPolicyMap(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the key string built natively from the type and field name.
  /// </summary>
  public string fieldLevelSyncConflictPolicyKey(string sobjectType, string fieldname) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_fieldLevelSyncConflictPolicyKey(swigCPtr, sobjectType, fieldname);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The int-returning map overload. C# chooses between this and the string overload by the
  /// argument type.
  /// </summary>
  public int setSyncObjectWaveMaxMap(SWIGTYPE_p_std__mapT_std__string_int_std__lessT_std__string_t_t value) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_setSyncObjectWaveMaxMap__SWIG_1(swigCPtr, SWIGTYPE_p_std__mapT_std__string_int_std__lessT_std__string_t_t.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a 64-bit long, so sizes beyond the int range pass through unchanged.
  /// </summary>
  public void setBase64MaximumBytes(long maximumBytes) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setBase64MaximumBytes(swigCPtr, maximumBytes);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a SyncResult_t by plain cast. syncCheckInterrupted near the end of the class returns
  /// the same enum without needing an ErrorContainer.
  /// </summary>
  public SyncResult_t requestSyncInterrupt(ErrorContainer ec) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_requestSyncInterrupt(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This and the following status getters read native values with no arguments and no
  /// ErrorContainer.
  /// </summary>
  public int getGenerationNumber() {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getGenerationNumber(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getSyncThreadRunning() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSyncThreadRunning(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getAnyThreadRunning() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getAnyThreadRunning(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isSafeToEditObjectData() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_isSafeToEditObjectData(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public AppState_t getAppState() {
    AppState_t ret = (AppState_t)sftoolPINVOKE.NativeSalesforceSubsystem_getAppState(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the translation as a new string. The out overload below shares this name but returns
  /// nothing.
  /// </summary>
  public string translateIdFromCache(string possibleGarnoviaId) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_translateIdFromCache__SWIG_0(swigCPtr, possibleGarnoviaId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void translateIdFromCache(out string possibleGarnoviaId) {
    // possibleGarnoviaId is out, so no value is passed in from the caller; the string is only
    // written by the native call.
    sftoolPINVOKE.NativeSalesforceSubsystem_translateIdFromCache__SWIG_1(swigCPtr, out possibleGarnoviaId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The reverse-direction counterpart of translateIdFromCache, with the same pair of overload
  /// shapes.
  /// </summary>
  public string translateReverseIdFromCache(string possibleSalesforceId) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_translateReverseIdFromCache__SWIG_0(swigCPtr, possibleSalesforceId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// As with the translateIdFromCache out overload, the caller's variable is only written by native
  /// code.
  /// </summary>
  public void translateReverseIdFromCache(out string possibleSalesforceId) {
    sftoolPINVOKE.NativeSalesforceSubsystem_translateReverseIdFromCache__SWIG_1(swigCPtr, out possibleSalesforceId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Fills the caller's TranslatedIdList through its native pointer.
  /// </summary>
  public int getTranslatedIds(ErrorContainer ec, TranslatedIdList ids) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getTranslatedIds(swigCPtr, ErrorContainer.getCPtr(ec), TranslatedIdList.getCPtr(ids));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Removes one entry identified by garnoviaId; purgeTranslatedIdTable below takes no id.
  /// </summary>
  public int purgeTranslatedId(ErrorContainer ec, string garnoviaId) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_purgeTranslatedId(swigCPtr, ErrorContainer.getCPtr(ec), garnoviaId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int purgeTranslatedIdTable(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_purgeTranslatedIdTable(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int purgeConvertedLeads(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_purgeConvertedLeads(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a status and writes the type name through out sobjectType.
  /// </summary>
  public int findSObjectforId(ErrorContainer ec, string Id, out string sobjectType) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_findSObjectforId(swigCPtr, ErrorContainer.getCPtr(ec), Id, out sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owned wrapper around an opaque native stats pointer. This class offers no way to
  /// read its fields.
  /// </summary>
  public SWIGTYPE_p_SyncStats getSyncStats() {
    SWIGTYPE_p_SyncStats ret = new SWIGTYPE_p_SyncStats(sftoolPINVOKE.NativeSalesforceSubsystem_getSyncStats(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Despite the name, s is out: no existing text is passed in, and the caller's variable is
  /// replaced by what the native side writes.
  /// </summary>
  public void appendSfsubInfoToString(out string s) {
    sftoolPINVOKE.NativeSalesforceSubsystem_appendSfsubInfoToString(swigCPtr, out s);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same out behaviour as appendSfsubInfoToString; sql is an input string.
  /// </summary>
  public void appendSqlCommandToString(string sql, out string s) {
    sftoolPINVOKE.NativeSalesforceSubsystem_appendSqlCommandToString(swigCPtr, sql, out s);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A simple getter and setter pair; the following enable flags follow the same pattern.
  /// </summary>
  public void setSoqlFilterByOwnerId(bool value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSoqlFilterByOwnerId(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getSoqlFilterByOwnerId() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSoqlFilterByOwnerId(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setListViewsEnabled(bool value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setListViewsEnabled(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getListViewsEnabled() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getListViewsEnabled(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setQuickActionsEnabled(bool value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setQuickActionsEnabled(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getQuickActionsEnabled() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getQuickActionsEnabled(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setFieldServiceEnabled(bool value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setFieldServiceEnabled(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getFieldServiceEnabled() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getFieldServiceEnabled(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setInactiveLayoutsEnabled(bool value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setInactiveLayoutsEnabled(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getInactiveLayoutsEnabled() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getInactiveLayoutsEnabled(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes the list by pointer. getOwnerIdList below fills a caller list rather than returning a
  /// new one.
  /// </summary>
  public void setOwnerIdList(StringList list) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setOwnerIdList(swigCPtr, StringList.getCPtr(list));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The caller must supply a list; passing null sends a null pointer.
  /// </summary>
  public void getOwnerIdList(StringList list) {
    sftoolPINVOKE.NativeSalesforceSubsystem_getOwnerIdList(swigCPtr, StringList.getCPtr(list));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Updates one per-type limit. The two getSoqlFilterLimit overloads read it generally or for one
  /// type.
  /// </summary>
  public void updateSoqlFilterLimitMap(string objectType, int value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_updateSoqlFilterLimitMap(swigCPtr, objectType, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public int getSoqlFilterLimit() {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSoqlFilterLimit__SWIG_0(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getSoqlFilterLimit(string objectType) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSoqlFilterLimit__SWIG_1(swigCPtr, objectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The date is a plain string with no format check here; the getter returns whatever native
  /// holds.
  /// </summary>
  public void setSoqlFilterFirstSyncBeginDate(string value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSoqlFilterFirstSyncBeginDate(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getSoqlFilterFirstSyncBeginDate() {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSoqlFilterFirstSyncBeginDate(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A getter and setter pair for an int.
  /// </summary>
  public void setMaxWaves(int value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setMaxWaves(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public int getMaxWaves() {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getMaxWaves(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// String form of the map setter. The next overload takes a native map pointer, and the getter
  /// after it returns a new owned map wrapper.
  /// </summary>
  public void setShouldIgnoreUserIdFilterObjectMap(string valueStr) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setShouldIgnoreUserIdFilterObjectMap__SWIG_0(swigCPtr, valueStr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setShouldIgnoreUserIdFilterObjectMap(SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setShouldIgnoreUserIdFilterObjectMap__SWIG_1(swigCPtr, SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t getShouldIgnoreUserIdFilterObjectMap() {
    SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t ret = new SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t(sftoolPINVOKE.NativeSalesforceSubsystem_getShouldIgnoreUserIdFilterObjectMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Clears a native map; no managed state changes.
  /// </summary>
  public void clearSObjectSyncFieldsMap() {
    sftoolPINVOKE.NativeSalesforceSubsystem_clearSObjectSyncFieldsMap(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clearSObjectSyncFilterMap() {
    sftoolPINVOKE.NativeSalesforceSubsystem_clearSObjectSyncFilterMap(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets the filter for one type; getSObjectSyncFilter reads it back as a string.
  /// </summary>
  public void setSObjectSyncFilterMap(string sobjectType, string syncFilter) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSObjectSyncFilterMap(swigCPtr, sobjectType, syncFilter);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getSObjectSyncFilter(string sobjectType) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSObjectSyncFilter(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void clearSObjectSyncFilterRemoveParenthesesMap() {
    sftoolPINVOKE.NativeSalesforceSubsystem_clearSObjectSyncFilterRemoveParenthesesMap(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The overload without the bool below calls its own native entry point.
  /// </summary>
  public void setSObjectSyncFilterRemoveParenthesesMap(string sobjectType, bool removeParentheses) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSObjectSyncFilterRemoveParenthesesMap__SWIG_0(swigCPtr, sobjectType, removeParentheses);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSObjectSyncFilterRemoveParenthesesMap(string sobjectType) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSObjectSyncFilterRemoveParenthesesMap__SWIG_1(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getSObjectSyncFilterRemoveParentheses(string sobjectType) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSObjectSyncFilterRemoveParentheses(swigCPtr, sobjectType);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Map form of the base64 setting; the string form follows.
  /// </summary>
  public void setBase64DownloadObjectMap(SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t value) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setBase64DownloadObjectMap__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setBase64DownloadObjectMap(string valueStr) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setBase64DownloadObjectMap__SWIG_1(swigCPtr, valueStr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new owned opaque map wrapper that the caller should dispose.
  /// </summary>
  public SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t getBase64DownloadObjectMap() {
    SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t ret = new SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t(sftoolPINVOKE.NativeSalesforceSubsystem_getBase64DownloadObjectMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the directory path as a plain string.
  /// </summary>
  public string getBase64TempDownloadDir() {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_getBase64TempDownloadDir(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This and the following setting getters and setters forward bool or string values unchanged.
  /// </summary>
  public bool getServerDeletesLocalCascade() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getServerDeletesLocalCascade(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setServerDeletesLocalCascade(bool serverDeletesLocalCascade) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setServerDeletesLocalCascade(swigCPtr, serverDeletesLocalCascade);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getSharedActivitiesSettingEnabled() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getSharedActivitiesSettingEnabled(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSharedActivitiesSettingEnabled(bool sharedActivitiesSettingEnabled) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSharedActivitiesSettingEnabled(swigCPtr, sharedActivitiesSettingEnabled);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setRunReachabilityThisSync(bool runReachabilityThisSync) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setRunReachabilityThisSync(swigCPtr, runReachabilityThisSync);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setReachabilityOnNextSyncSettingDate(string reachabilityOnNextSyncSettingDate) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setReachabilityOnNextSyncSettingDate(swigCPtr, reachabilityOnNextSyncSettingDate);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setMetadataSyncEnabled(bool metadataSyncEnabled) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setMetadataSyncEnabled(swigCPtr, metadataSyncEnabled);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSyncExistingFilesEnabled(bool syncExistingFilesEnabled) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setSyncExistingFilesEnabled(swigCPtr, syncExistingFilesEnabled);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCDDirectSyncEnabled(bool cdDirectSyncEnabled) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setCDDirectSyncEnabled(swigCPtr, cdDirectSyncEnabled);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The in flag goes by value, and the result comes back through ref filterByOwnerIdOut.
  /// ownerIdList is passed by pointer.
  /// </summary>
  public void calcFilterByOwnerId(string sobjectType, bool filterByOwnerIdIn, ref bool filterByOwnerIdOut, StringList ownerIdList) {
    sftoolPINVOKE.NativeSalesforceSubsystem_calcFilterByOwnerId(swigCPtr, sobjectType, filterByOwnerIdIn, ref filterByOwnerIdOut, StringList.getCPtr(ownerIdList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards with no arguments and no result; any error surfaces only by exception.
  /// </summary>
  public void slideToCrashPressed() {
    sftoolPINVOKE.NativeSalesforceSubsystem_slideToCrashPressed(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The bool tells whether a field name was produced; accountIdFieldName is out.
  /// </summary>
  public bool getAccountIdFieldForSObjectType(string sobjectType, out string accountIdFieldName) {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getAccountIdFieldForSObjectType(swigCPtr, sobjectType, out accountIdFieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Three overloads drop isCalledFromSync and then isBase64Data, each bound to its own native
  /// entry point.
  /// </summary>
  public int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody, bool isBase64Data, bool isCalledFromSync) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_updateAttachmentBody__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), attachmentId, attachmentBody, isBase64Data, isCalledFromSync);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody, bool isBase64Data) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_updateAttachmentBody__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), attachmentId, attachmentBody, isBase64Data);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int updateAttachmentBody(ErrorContainer ec, string attachmentId, string attachmentBody) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_updateAttachmentBody__SWIG_2(swigCPtr, ErrorContainer.getCPtr(ec), attachmentId, attachmentBody);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Three overloads drop clearInvalidFields and then onlyIdFields. value and schema go across as
  /// native pointers and nothing is returned.
  /// </summary>
  public void translateIdsFromSObjectDataIfNecessary(SObjectData value, SObject schema, bool onlyIdFields, bool clearInvalidFields) {
    sftoolPINVOKE.NativeSalesforceSubsystem_translateIdsFromSObjectDataIfNecessary__SWIG_0(swigCPtr, SObjectData.getCPtr(value), SObject.getCPtr(schema), onlyIdFields, clearInvalidFields);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void translateIdsFromSObjectDataIfNecessary(SObjectData value, SObject schema, bool onlyIdFields) {
    sftoolPINVOKE.NativeSalesforceSubsystem_translateIdsFromSObjectDataIfNecessary__SWIG_1(swigCPtr, SObjectData.getCPtr(value), SObject.getCPtr(schema), onlyIdFields);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void translateIdsFromSObjectDataIfNecessary(SObjectData value, SObject schema) {
    sftoolPINVOKE.NativeSalesforceSubsystem_translateIdsFromSObjectDataIfNecessary__SWIG_2(swigCPtr, SObjectData.getCPtr(value), SObject.getCPtr(schema));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The map goes by pointer; the getter below returns a new owned copy wrapper.
  /// </summary>
  public void setObjectRichTextFieldMap(StringStringListDict objectFieldMap) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setObjectRichTextFieldMap(swigCPtr, StringStringListDict.getCPtr(objectFieldMap));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public StringStringListDict getObjectRichTextFieldMap() {
    StringStringListDict ret = new StringStringListDict(sftoolPINVOKE.NativeSalesforceSubsystem_getObjectRichTextFieldMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// String form of the override map; the next overload takes a StringStringDict.
  /// </summary>
  public void setLastModifiedDateFieldOverrideMap(string fieldOverrideString) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setLastModifiedDateFieldOverrideMap__SWIG_0(swigCPtr, fieldOverrideString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setLastModifiedDateFieldOverrideMap(StringStringDict fieldOverrideMap) {
    sftoolPINVOKE.NativeSalesforceSubsystem_setLastModifiedDateFieldOverrideMap__SWIG_1(swigCPtr, StringStringDict.getCPtr(fieldOverrideMap));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// dependsOn is ref and holds the native answer after the call.
  /// </summary>
  public int createlistConvertDependsOnId(ErrorContainer ec, string Id, ref bool dependsOn) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createlistConvertDependsOnId(swigCPtr, ErrorContainer.getCPtr(ec), Id, ref dependsOn);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// These permission getters take no arguments and no ErrorContainer, and return bools straight
  /// from native.
  /// </summary>
  public bool getUserPermissionViewAllData() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getUserPermissionViewAllData(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getUserPermissionModifyAllData() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getUserPermissionModifyAllData(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getUserPermissionManageUnlistedGroups() {
    bool ret = sftoolPINVOKE.NativeSalesforceSubsystem_getUserPermissionManageUnlistedGroups(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// eventData and whoIdList go across as native pointers; isEventCreate is forwarded as given.
  /// </summary>
  public int processEventOnSave(ErrorContainer ec, string eventId, SObjectData eventData, StringList whoIdList, bool isEventCreate) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_processEventOnSave(swigCPtr, ErrorContainer.getCPtr(ec), eventId, SObjectData.getCPtr(eventData), StringList.getCPtr(whoIdList), isEventCreate);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// found is ref and three outs describe the record. Read found before relying on the out strings.
  /// </summary>
  public int findFirstDependentRecord(ErrorContainer ec, string Id, ref bool found, out string tableName, out string tableId, out string name) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_findFirstDependentRecord(swigCPtr, ErrorContainer.getCPtr(ec), Id, ref found, out tableName, out tableId, out name);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Fills the caller's fieldNameList through its native pointer.
  /// </summary>
  public int getCompactLayoutFieldList(ErrorContainer ec, string objectType, string recordTypeId, StringList fieldNameList) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getCompactLayoutFieldList(swigCPtr, ErrorContainer.getCPtr(ec), objectType, recordTypeId, StringList.getCPtr(fieldNameList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SyncResult_t syncCheckInterrupted() {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeSalesforceSubsystem_syncCheckInterrupted(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The content model goes across by pointer, and the int status is returned unchanged.
  /// </summary>
  public int createLinkedContentDocument(ErrorContainer ec, SObjectContentModel cm) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_createLinkedContentDocument(swigCPtr, ErrorContainer.getCPtr(ec), SObjectContentModel.getCPtr(cm));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int deleteLinkedContentDocument(ErrorContainer ec, StringList documentIdList) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_deleteLinkedContentDocument(swigCPtr, ErrorContainer.getCPtr(ec), StringList.getCPtr(documentIdList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Four out strings are written by the native call; none of the caller's prior values are passed
  /// in.
  /// </summary>
  public int getContentDocumentInfo(ErrorContainer ec, string contentDocumentId, out string filePath, out string thumbPath, out string base64, out string title) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getContentDocumentInfo(swigCPtr, ErrorContainer.getCPtr(ec), contentDocumentId, out filePath, out thumbPath, out base64, out title);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getContentDocumentPath(ErrorContainer ec, string contentDocumentId, out string filePath) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_getContentDocumentPath(swigCPtr, ErrorContainer.getCPtr(ec), contentDocumentId, out filePath);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no ErrorContainer; the int result is the only status besides an exception.
  /// </summary>
  public int addSyncedImagesFromMap(StringStringDict imagesToAdd) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_addSyncedImagesFromMap(swigCPtr, StringStringDict.getCPtr(imagesToAdd));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The overload without downloadBase64 uses its own native entry point.
  /// </summary>
  public int refreshContentFile(ErrorContainer ec, string contentDocumentId, bool downloadBase64) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_refreshContentFile__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), contentDocumentId, downloadBase64);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int refreshContentFile(ErrorContainer ec, string contentDocumentId) {
    int ret = sftoolPINVOKE.NativeSalesforceSubsystem_refreshContentFile__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), contentDocumentId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the combined string produced natively from both inputs.
  /// </summary>
  public string relationshipSyncObjectsString(string rss, string standardSyncObjects) {
    string ret = sftoolPINVOKE.NativeSalesforceSubsystem_relationshipSyncObjectsString(swigCPtr, rss, standardSyncObjects);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
