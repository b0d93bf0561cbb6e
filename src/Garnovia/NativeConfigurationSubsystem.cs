/*
 * Wraps a native configuration object behind a HandleRef and forwards each call through
 * sftoolPINVOKE. Instances come from create_instance, which owns the native object so Dispose
 * deletes it, or get_instance, which only borrows it; both return null when the native side gives
 * back a zero pointer. Every public method after those two calls its native entry point, then
 * checks SWIGPendingException and rethrows anything queued, so native errors reach callers as
 * managed exceptions. Many methods also take an ErrorContainer and return an int or SyncResult_t
 * status, and list results come back as StringList objects built with the ownership flag set.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class NativeConfigurationSubsystem : xpulsar.IConfigurationSubsystem, IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper in a HandleRef, which keeps the wrapper reachable for
  /// the length of each native call it is passed to. Dispose sets it to a zero handle, which makes
  /// later Dispose calls do nothing but suppress finalization.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object. create_instance sets it and
  /// get_instance does not. Dispose clears it before the delete runs, so the delete happens at most
  /// once.
  /// </summary>
  private bool swigCMemOwnBase;
  /// <summary>
  /// Stays true for explicit Dispose calls, which then lock on this. The finalizer sets it false,
  /// so its own call to Dispose runs without taking the lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Ownership is whatever the caller says: with cMemoryOwn true, Dispose will pass cPtr to
  /// delete_NativeConfigurationSubsystem.
  /// </summary>
  internal NativeConfigurationSubsystem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Supplies the native handle of obj to native calls. A null obj yields a zero handle rather than
  /// throwing, so null arguments reach native code as zero pointers.
  /// </summary>
  internal static HandleRef getCPtr(NativeConfigurationSubsystem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization. Clearing
  /// _dispose_lock first makes the Dispose below skip the lock.
  /// </summary>
  ~NativeConfigurationSubsystem() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// With a borrowed wrapper from get_instance, this only zeroes the handle and deletes nothing. A
  /// second call finds a zero handle and just suppresses finalization again.
  /// </summary>
  public virtual void Dispose() {
    Action dispose = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // Ownership is cleared before the native delete, so no later pass through this block can
          // delete the same object twice.
          swigCMemOwnBase = false;
          sftoolPINVOKE.delete_NativeConfigurationSubsystem(swigCPtr);
        }
        // The handle is zeroed whether or not this wrapper owned the object, which detaches the
        // wrapper from native memory in both cases.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so once any Dispose has run the finalizer will
      // not run.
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
  /// Builds a native subsystem for sess and wraps it as an owner; a null sess is sent as a zero
  /// handle. A zero pointer gives null. A pending native exception is thrown after the wrapper is
  /// created, and in that case ret is never returned.
  /// </summary>
  public static NativeConfigurationSubsystem create_instance(NativeSalesforceSession sess) {
    IntPtr cPtr = sftoolPINVOKE.NativeConfigurationSubsystem_create_instance(NativeSalesforceSession.getCPtr(sess));
    NativeConfigurationSubsystem ret = (cPtr == IntPtr.Zero) ? null : new NativeConfigurationSubsystem(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Wraps the instance the native side returns without taking ownership, so disposing the result
  /// never deletes it. Each call builds a new wrapper object, and a zero pointer gives null.
  /// </summary>
  public static NativeConfigurationSubsystem get_instance() {
    IntPtr cPtr = sftoolPINVOKE.NativeConfigurationSubsystem_get_instance();
    NativeConfigurationSubsystem ret = (cPtr == IntPtr.Zero) ? null : new NativeConfigurationSubsystem(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like every public method below, sends swigCPtr to its native entry point and then throws any
  /// exception the native side left pending. A native failure therefore shows up here as an
  /// exception, not as a return value.
  /// </summary>
  public void shutdownNow() {
    sftoolPINVOKE.NativeConfigurationSubsystem_shutdownNow(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void disableEncryption() {
    sftoolPINVOKE.NativeConfigurationSubsystem_disableEncryption(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void enableEncryption() {
    sftoolPINVOKE.NativeConfigurationSubsystem_enableEncryption(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public int Test() {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_Test(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native int status unchanged. ec is passed by its handle, so a null ec reaches
  /// native code as a zero pointer.
  /// </summary>
  public int init(ErrorContainer ec, string dbFileName, string configSubDir) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_init(swigCPtr, ErrorContainer.getCPtr(ec), dbFileName, configSubDir);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the native handle of cb. This class keeps no managed reference to cb itself.
  /// </summary>
  public void initCallbacks(ConfigurationSubsystemCallbacks cb) {
    sftoolPINVOKE.NativeConfigurationSubsystem_initCallbacks(swigCPtr, ConfigurationSubsystemCallbacks.getCPtr(cb));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasNetworkConnectivity() {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_hasNetworkConnectivity(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native integer is cast straight to SyncResult_t, so a number that matches none of the
  /// enum's members still comes through as that raw value.
  /// </summary>
  public SyncResult_t sync(ErrorContainer ec) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeConfigurationSubsystem_sync(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int prepareForUse(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_prepareForUse(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isCachePrepared() {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_isCachePrepared(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool dbRekey(string oldKey) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_dbRekey(swigCPtr, oldKey);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SyncResult_t doSyncDescribeTabs(ErrorContainer ec) {
    SyncResult_t ret = (SyncResult_t)sftoolPINVOKE.NativeConfigurationSubsystem_doSyncDescribeTabs(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The int return is the status, and layoutXml is an out string filled by the native call.
  /// </summary>
  public int getDescribeTabs(ErrorContainer ec, out string layoutXml) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_getDescribeTabs(swigCPtr, ErrorContainer.getCPtr(ec), out layoutXml);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// tabDataList and sobjectList are passed by their native handles, so the native call works on
  /// the objects the caller supplied.
  /// </summary>
  public int getAppTabs(ErrorContainer ec, SObjectDataList tabDataList, string appName, StringList sobjectList) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_getAppTabs(swigCPtr, ErrorContainer.getCPtr(ec), SObjectDataList.getCPtr(tabDataList), appName, StringList.getCPtr(sobjectList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The two getApps overloads call separate native entry points, __SWIG_0 with appName and
  /// __SWIG_1 without it. Leaving out appName selects a different native function rather than
  /// sending a default value.
  /// </summary>
  public int getApps(ErrorContainer ec, SObjectDataList appDataList, string appName) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_getApps__SWIG_0(swigCPtr, ErrorContainer.getCPtr(ec), SObjectDataList.getCPtr(appDataList), appName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getApps(ErrorContainer ec, SObjectDataList appDataList) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_getApps__SWIG_1(swigCPtr, ErrorContainer.getCPtr(ec), SObjectDataList.getCPtr(appDataList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Local property calls each take a key and the caller's ErrorContainer and return an int status.
  /// String values come back through out, while the bool, int and long variants use ref.
  /// </summary>
  public int getLocalProperty(ErrorContainer ec, string propertyKey, out string propertyValue) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_getLocalProperty(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey, out propertyValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int setLocalProperty(ErrorContainer ec, string propertyKey, string propertyValue) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_setLocalProperty(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey, propertyValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Because propertyValue is ref, the caller's starting value is sent in and stays as it was
  /// unless the native side writes over it.
  /// </summary>
  public int getLocalBoolProperty(ErrorContainer ec, string propertyKey, ref bool propertyValue) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_getLocalBoolProperty(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey, ref propertyValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int setLocalBoolProperty(ErrorContainer ec, string propertyKey, bool propertyValue) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_setLocalBoolProperty(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey, propertyValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getLocalIntProperty(ErrorContainer ec, string propertyKey, ref int propertyValue) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_getLocalIntProperty(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey, ref propertyValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int setLocalIntProperty(ErrorContainer ec, string propertyKey, int propertyValue) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_setLocalIntProperty(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey, propertyValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getLocalInt64Property(ErrorContainer ec, string propertyKey, ref long propertyValue) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_getLocalInt64Property(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey, ref propertyValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int setLocalInt64Property(ErrorContainer ec, string propertyKey, long propertyValue) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_setLocalInt64Property(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey, propertyValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int deleteLocalProperty(ErrorContainer ec, string propertyKey) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_deleteLocalProperty(swigCPtr, ErrorContainer.getCPtr(ec), propertyKey);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a key prefix rather than one full key, and returns an int status like
  /// deleteLocalProperty.
  /// </summary>
  public int deleteLocalPropertyPrefix(ErrorContainer ec, string propertyKeyPrefix) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_deleteLocalPropertyPrefix(swigCPtr, ErrorContainer.getCPtr(ec), propertyKeyPrefix);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native list pointer is wrapped with true as the second StringList constructor argument,
  /// the same ownership flag this class's own constructor takes.
  /// </summary>
  public StringList getKeyList(string key) {
    StringList ret = new StringList(sftoolPINVOKE.NativeConfigurationSubsystem_getKeyList(swigCPtr, key), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringList getKeys() {
    StringList ret = new StringList(sftoolPINVOKE.NativeConfigurationSubsystem_getKeys(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The four date getters share one shape: a bool result, with the date passed back through out as
  /// a string that is not parsed here.
  /// </summary>
  public bool getSettingDate(string key, out string dateValue) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getSettingDate(swigCPtr, key, out dateValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getSettingServerDate(string key, out string dateValue) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getSettingServerDate(swigCPtr, key, out dateValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getSettingAttachmentDate(string key, out string dateValue) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getSettingAttachmentDate(swigCPtr, key, out dateValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getSettingAttachmentServerDate(string key, out string dateValue) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getSettingAttachmentServerDate(swigCPtr, key, out dateValue);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Setting getters return bool and fill value. The int, long, double and bool variants below take
  /// value by ref, so the caller's prior value remains unless native code writes it.
  /// </summary>
  public bool getSetting(string key, out string value) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getSetting(swigCPtr, key, out value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getIntSetting(string key, ref int value) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getIntSetting(swigCPtr, key, ref value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getInt64Setting(string key, ref long value) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getInt64Setting(swigCPtr, key, ref value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getDoubleSetting(string key, ref double value) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getDoubleSetting(swigCPtr, key, ref value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getBoolSetting(string key, ref bool value) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getBoolSetting(swigCPtr, key, ref value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getAttachmentForSetting(string key, out string file) {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getAttachmentForSetting(swigCPtr, key, out file);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Built the same way as getKeyList, with the returned StringList wrapped using the ownership
  /// flag set to true.
  /// </summary>
  public StringList getSettingsPrefixed(string keyPrefix) {
    StringList ret = new StringList(sftoolPINVOKE.NativeConfigurationSubsystem_getSettingsPrefixed(swigCPtr, keyPrefix), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The setDefault methods return nothing, so a native failure can reach the caller only as a
  /// pending exception thrown after the call.
  /// </summary>
  public void setDefaultSetting(string key, string value) {
    sftoolPINVOKE.NativeConfigurationSubsystem_setDefaultSetting(swigCPtr, key, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDefaultIntSetting(string key, int value) {
    sftoolPINVOKE.NativeConfigurationSubsystem_setDefaultIntSetting(swigCPtr, key, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDefaultInt64Setting(string key, long value) {
    sftoolPINVOKE.NativeConfigurationSubsystem_setDefaultInt64Setting(swigCPtr, key, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDefaultDoubleSetting(string key, double value) {
    sftoolPINVOKE.NativeConfigurationSubsystem_setDefaultDoubleSetting(swigCPtr, key, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDefaultBoolSetting(string key, bool value) {
    sftoolPINVOKE.NativeConfigurationSubsystem_setDefaultBoolSetting(swigCPtr, key, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDefaultAttachmentForSetting(string key, string file) {
    sftoolPINVOKE.NativeConfigurationSubsystem_setDefaultAttachmentForSetting(swigCPtr, key, file);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns nothing itself; the native running state is read separately through
  /// getSyncThreadRunning.
  /// </summary>
  public void requestSyncInterrupt(ErrorContainer ec) {
    sftoolPINVOKE.NativeConfigurationSubsystem_requestSyncInterrupt(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getSyncThreadRunning() {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_getSyncThreadRunning(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// sqlQuery is sent to native code as given, with no checking or escaping on this side, and rows
  /// go into the caller's list through its native handle.
  /// </summary>
  public int readSqlList(ErrorContainer ec, string sqlQuery, SObjectDataList list) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_readSqlList(swigCPtr, ErrorContainer.getCPtr(ec), sqlQuery, SObjectDataList.getCPtr(list));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Besides the int status there are three outputs: isSafe and notSafeReason are ref, so they keep
  /// their incoming values unless native code writes them, and notSafeMessage is out. This check
  /// and deleteConfigDb are separate calls, and nothing here makes the second depend on the first.
  /// </summary>
  public int isSafeToDeleteConfigDb(ErrorContainer ec, ref bool isSafe, ref int notSafeReason, out string notSafeMessage) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_isSafeToDeleteConfigDb(swigCPtr, ErrorContainer.getCPtr(ec), ref isSafe, ref notSafeReason, out notSafeMessage);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int deleteConfigDb(ErrorContainer ec) {
    int ret = sftoolPINVOKE.NativeConfigurationSubsystem_deleteConfigDb(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// isTester and setIsTester read and write native state directly; nothing is cached on this side.
  /// </summary>
  public bool isTester() {
    bool ret = sftoolPINVOKE.NativeConfigurationSubsystem_isTester(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setIsTester(bool value) {
    sftoolPINVOKE.NativeConfigurationSubsystem_setIsTester(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sends only the handle and returns nothing, so a failed ping can surface only as a thrown
  /// pending exception.
  /// </summary>
  public  void bridge_ping() {
    sftoolPINVOKE.NativeConfigurationSubsystem_bridge_ping(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Private, and unlike the public methods it is not followed by a pending-exception check; it
  /// only passes swigCPtr to the native director_connect entry point.
  /// </summary>
  private void SwigDirectorConnect() {
    sftoolPINVOKE.NativeConfigurationSubsystem_director_connect(swigCPtr);
  }
}

}
