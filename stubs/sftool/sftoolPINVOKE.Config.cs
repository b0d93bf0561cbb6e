// Stand-in: the native sftool engine, entry points: the settings store (NativeConfigurationSubsystem) and its callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of ConfigurationSubsystemCallbacks, NativeConfigurationSubsystem. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // ConfigurationSubsystemCallbacks
  public static void delete_ConfigurationSubsystemCallbacks(HandleRef self) => H.Delete(self);
  public static IntPtr new_ConfigurationSubsystemCallbacks() => H.Own(new ConfigurationSubsystemCallbacks());
  public static void ConfigurationSubsystemCallbacks_setSetupConfigurationDefaultsFunc(HandleRef self, Delegate func) => H.Self<ConfigurationSubsystemCallbacks>(self).SetupConfigurationDefaultsFunc = func;
  public static void ConfigurationSubsystemCallbacks_setUseIdlePreventionFunc(HandleRef self, Delegate func) => H.Self<ConfigurationSubsystemCallbacks>(self).UseIdlePreventionFunc = func;
  public static void ConfigurationSubsystemCallbacks_setFreeIdlePreventionFunc(HandleRef self, Delegate func) => H.Self<ConfigurationSubsystemCallbacks>(self).FreeIdlePreventionFunc = func;
  public static void ConfigurationSubsystemCallbacks_setUseNetworkFunc(HandleRef self, Delegate func) => H.Self<ConfigurationSubsystemCallbacks>(self).UseNetworkFunc = func;
  public static void ConfigurationSubsystemCallbacks_setFreeNetworkFunc(HandleRef self, Delegate func) => H.Self<ConfigurationSubsystemCallbacks>(self).FreeNetworkFunc = func;
  public static void ConfigurationSubsystemCallbacks_setHaveNetworkConnectivityFunc(HandleRef self, Delegate func) => H.Self<ConfigurationSubsystemCallbacks>(self).HaveNetworkConnectivityFunc = func;

  // NativeConfigurationSubsystem
  public static void delete_NativeConfigurationSubsystem(HandleRef self) => H.Delete(self);
  public static IntPtr NativeConfigurationSubsystem_create_instance(HandleRef sess) => H.Ref(NativeConfigurationSubsystem.Create(H.Get<NativeSalesforceSession>(sess)));
  public static IntPtr NativeConfigurationSubsystem_get_instance() => H.Ref(NativeConfigurationSubsystem.Instance);
  public static void NativeConfigurationSubsystem_shutdownNow(HandleRef self) => H.Self<NativeConfigurationSubsystem>(self).ShutdownNow();
  /// <summary>
  /// Both encryption switches have empty bodies in this stub, so neither call changes anything,
  /// whereas a generated entry point passes the call into the native engine.
  /// </summary>
  public static void NativeConfigurationSubsystem_disableEncryption(HandleRef self) { }
  public static void NativeConfigurationSubsystem_enableEncryption(HandleRef self) { }
  /// <summary>
  /// This stub returns a fixed 0 and runs no test.
  /// </summary>
  public static int NativeConfigurationSubsystem_Test(HandleRef self) => 0;
  public static int NativeConfigurationSubsystem_init(HandleRef self, HandleRef ec, string dbFileName, string configSubDir) => H.Self<NativeConfigurationSubsystem>(self).Init(H.Get<ErrorContainer>(ec), dbFileName, configSubDir);
  public static void NativeConfigurationSubsystem_initCallbacks(HandleRef self, HandleRef cb) => H.Self<NativeConfigurationSubsystem>(self).callbacks = H.Copy(H.Get<ConfigurationSubsystemCallbacks>(cb));
  public static bool NativeConfigurationSubsystem_hasNetworkConnectivity(HandleRef self) => H.Self<NativeConfigurationSubsystem>(self).HasNetworkConnectivity();
  public static int NativeConfigurationSubsystem_sync(HandleRef self, HandleRef ec) => H.Self<NativeConfigurationSubsystem>(self).Sync(H.Get<ErrorContainer>(ec));
  public static int NativeConfigurationSubsystem_prepareForUse(HandleRef self, HandleRef ec) => H.Self<NativeConfigurationSubsystem>(self).PrepareForUse(H.Get<ErrorContainer>(ec));
  public static bool NativeConfigurationSubsystem_isCachePrepared(HandleRef self) => H.Self<NativeConfigurationSubsystem>(self).Prepared;
  /// <summary>
  /// This stub ignores oldKey and always returns false, so no rekeying is done.
  /// </summary>
  public static bool NativeConfigurationSubsystem_dbRekey(HandleRef self, string oldKey) => false;
  public static int NativeConfigurationSubsystem_doSyncDescribeTabs(HandleRef self, HandleRef ec) => H.Self<NativeConfigurationSubsystem>(self).SyncDescribeTabs(H.Get<ErrorContainer>(ec));
  /// <summary>
  /// This stub never reads the store: layoutXml always comes back empty and the result is always 0.
  /// </summary>
  public static int NativeConfigurationSubsystem_getDescribeTabs(HandleRef self, HandleRef ec, out string layoutXml) { layoutXml = ""; return 0; }
  public static int NativeConfigurationSubsystem_getAppTabs(HandleRef self, HandleRef ec, HandleRef tabDataList, string appName, HandleRef sobjectList) => H.Self<NativeConfigurationSubsystem>(self).GetAppTabs(H.Get<ErrorContainer>(ec), H.Self<List<SObjectData>>(tabDataList), appName, H.Get<List<string>>(sobjectList));
  public static int NativeConfigurationSubsystem_getApps__SWIG_0(HandleRef self, HandleRef ec, HandleRef appDataList, string appName) => H.Self<NativeConfigurationSubsystem>(self).GetApps(H.Get<ErrorContainer>(ec), H.Self<List<SObjectData>>(appDataList), appName);
  public static int NativeConfigurationSubsystem_getApps__SWIG_1(HandleRef self, HandleRef ec, HandleRef appDataList) => H.Self<NativeConfigurationSubsystem>(self).GetApps(H.Get<ErrorContainer>(ec), H.Self<List<SObjectData>>(appDataList), null);
  public static int NativeConfigurationSubsystem_getLocalProperty(HandleRef self, HandleRef ec, string propertyKey, out string propertyValue) => H.Self<NativeConfigurationSubsystem>(self).GetLocal(H.Get<ErrorContainer>(ec), propertyKey, out propertyValue);
  public static int NativeConfigurationSubsystem_setLocalProperty(HandleRef self, HandleRef ec, string propertyKey, string propertyValue) => H.Self<NativeConfigurationSubsystem>(self).SetLocal(H.Get<ErrorContainer>(ec), propertyKey, propertyValue);
  public static int NativeConfigurationSubsystem_getLocalBoolProperty(HandleRef self, HandleRef ec, string propertyKey, ref bool propertyValue) => H.Self<NativeConfigurationSubsystem>(self).GetLocalBool(H.Get<ErrorContainer>(ec), propertyKey, ref propertyValue);
  public static int NativeConfigurationSubsystem_setLocalBoolProperty(HandleRef self, HandleRef ec, string propertyKey, bool propertyValue) => H.Self<NativeConfigurationSubsystem>(self).SetLocal(H.Get<ErrorContainer>(ec), propertyKey, propertyValue ? "1" : "0");
  public static int NativeConfigurationSubsystem_getLocalIntProperty(HandleRef self, HandleRef ec, string propertyKey, ref int propertyValue) { long v = propertyValue; int r = H.Self<NativeConfigurationSubsystem>(self).GetLocalLong(H.Get<ErrorContainer>(ec), propertyKey, ref v); propertyValue = (int)v; return r; }
  public static int NativeConfigurationSubsystem_setLocalIntProperty(HandleRef self, HandleRef ec, string propertyKey, int propertyValue) => H.Self<NativeConfigurationSubsystem>(self).SetLocal(H.Get<ErrorContainer>(ec), propertyKey, propertyValue.ToString(CultureInfo.InvariantCulture));
  public static int NativeConfigurationSubsystem_getLocalInt64Property(HandleRef self, HandleRef ec, string propertyKey, ref long propertyValue) => H.Self<NativeConfigurationSubsystem>(self).GetLocalLong(H.Get<ErrorContainer>(ec), propertyKey, ref propertyValue);
  public static int NativeConfigurationSubsystem_setLocalInt64Property(HandleRef self, HandleRef ec, string propertyKey, long propertyValue) => H.Self<NativeConfigurationSubsystem>(self).SetLocal(H.Get<ErrorContainer>(ec), propertyKey, propertyValue.ToString(CultureInfo.InvariantCulture));
  public static int NativeConfigurationSubsystem_deleteLocalProperty(HandleRef self, HandleRef ec, string propertyKey) => H.Self<NativeConfigurationSubsystem>(self).DeleteLocal(H.Get<ErrorContainer>(ec), propertyKey, false);
  public static int NativeConfigurationSubsystem_deleteLocalPropertyPrefix(HandleRef self, HandleRef ec, string propertyKeyPrefix) => H.Self<NativeConfigurationSubsystem>(self).DeleteLocal(H.Get<ErrorContainer>(ec), propertyKeyPrefix, true);
  /// <summary>
  /// This stub ignores key and returns a new empty list on every call.
  /// </summary>
  public static IntPtr NativeConfigurationSubsystem_getKeyList(HandleRef self, string key) => H.Own(new List<string>());
  public static IntPtr NativeConfigurationSubsystem_getKeys(HandleRef self) => H.Own(H.Self<NativeConfigurationSubsystem>(self).Keys());
  public static bool NativeConfigurationSubsystem_getSettingDate(HandleRef self, string key, out string dateValue) => H.Self<NativeConfigurationSubsystem>(self).GetDate(key, "LastModifiedDate", out dateValue);
  public static bool NativeConfigurationSubsystem_getSettingServerDate(HandleRef self, string key, out string dateValue) => H.Self<NativeConfigurationSubsystem>(self).GetDate(key, "LastModifiedDate", out dateValue);
  public static bool NativeConfigurationSubsystem_getSettingAttachmentDate(HandleRef self, string key, out string dateValue) => H.Self<NativeConfigurationSubsystem>(self).GetDate(key, "AttachmentDate", out dateValue);
  public static bool NativeConfigurationSubsystem_getSettingAttachmentServerDate(HandleRef self, string key, out string dateValue) => H.Self<NativeConfigurationSubsystem>(self).GetDate(key, "AttachmentDate", out dateValue);
  public static bool NativeConfigurationSubsystem_getSetting(HandleRef self, string key, out string value) => H.Self<NativeConfigurationSubsystem>(self).Get(key, out value);
  public static bool NativeConfigurationSubsystem_getIntSetting(HandleRef self, string key, ref int value) { long v = value; bool found = H.Self<NativeConfigurationSubsystem>(self).GetLong(key, ref v); if (found) value = (int)v; return found; }
  public static bool NativeConfigurationSubsystem_getInt64Setting(HandleRef self, string key, ref long value) => H.Self<NativeConfigurationSubsystem>(self).GetLong(key, ref value);
  public static bool NativeConfigurationSubsystem_getDoubleSetting(HandleRef self, string key, ref double value) => H.Self<NativeConfigurationSubsystem>(self).GetDouble(key, ref value);
  public static bool NativeConfigurationSubsystem_getBoolSetting(HandleRef self, string key, ref bool value) => H.Self<NativeConfigurationSubsystem>(self).GetBool(key, ref value);
  public static bool NativeConfigurationSubsystem_getAttachmentForSetting(HandleRef self, string key, out string file) => H.Self<NativeConfigurationSubsystem>(self).GetAttachment(key, out file);
  public static IntPtr NativeConfigurationSubsystem_getSettingsPrefixed(HandleRef self, string keyPrefix) => H.Own(H.Self<NativeConfigurationSubsystem>(self).Prefixed(keyPrefix));
  public static void NativeConfigurationSubsystem_setDefaultSetting(HandleRef self, string key, string value) => H.Self<NativeConfigurationSubsystem>(self).SetDefault(key, value);
  public static void NativeConfigurationSubsystem_setDefaultIntSetting(HandleRef self, string key, int value) => H.Self<NativeConfigurationSubsystem>(self).SetDefault(key, value.ToString(CultureInfo.InvariantCulture));
  public static void NativeConfigurationSubsystem_setDefaultInt64Setting(HandleRef self, string key, long value) => H.Self<NativeConfigurationSubsystem>(self).SetDefault(key, value.ToString(CultureInfo.InvariantCulture));
  public static void NativeConfigurationSubsystem_setDefaultDoubleSetting(HandleRef self, string key, double value) => H.Self<NativeConfigurationSubsystem>(self).SetDefault(key, value.ToString("R", CultureInfo.InvariantCulture));
  public static void NativeConfigurationSubsystem_setDefaultBoolSetting(HandleRef self, string key, bool value) => H.Self<NativeConfigurationSubsystem>(self).SetDefault(key, value ? "true" : "false");
  public static void NativeConfigurationSubsystem_setDefaultAttachmentForSetting(HandleRef self, string key, string file) => H.Self<NativeConfigurationSubsystem>(self).SetDefaultAttachment(key, file);
  /// <summary>
  /// This stub has an empty body, so the request neither reaches a sync nor writes to the error
  /// container.
  /// </summary>
  public static void NativeConfigurationSubsystem_requestSyncInterrupt(HandleRef self, HandleRef ec) { }
  /// <summary>
  /// This stub always returns false, because it never starts a sync thread.
  /// </summary>
  public static bool NativeConfigurationSubsystem_getSyncThreadRunning(HandleRef self) => false;
  public static int NativeConfigurationSubsystem_readSqlList(HandleRef self, HandleRef ec, string sqlQuery, HandleRef list) => H.Self<NativeConfigurationSubsystem>(self).ReadSqlList(H.Get<ErrorContainer>(ec), sqlQuery, H.Self<List<SObjectData>>(list));
  /// <summary>
  /// This stub checks nothing: it always reports the database as safe to delete, with reason 0, an
  /// empty message and a result of 0.
  /// </summary>
  public static int NativeConfigurationSubsystem_isSafeToDeleteConfigDb(HandleRef self, HandleRef ec, ref bool isSafe, ref int notSafeReason, out string notSafeMessage) { isSafe = true; notSafeReason = 0; notSafeMessage = ""; return 0; }
  public static int NativeConfigurationSubsystem_deleteConfigDb(HandleRef self, HandleRef ec) => H.Self<NativeConfigurationSubsystem>(self).DeleteDb(H.Get<ErrorContainer>(ec));
  public static bool NativeConfigurationSubsystem_isTester(HandleRef self) => H.Self<NativeConfigurationSubsystem>(self).IsTester;
  public static void NativeConfigurationSubsystem_setIsTester(HandleRef self, bool value) => H.Self<NativeConfigurationSubsystem>(self).IsTester = value;
  /// <summary>
  /// This stub has an empty body, so the ping does nothing.
  /// </summary>
  public static void NativeConfigurationSubsystem_bridge_ping(HandleRef self) { }
  /// <summary>
  /// In SWIG, director_connect registers a C# subclass's overrides of virtual methods with the
  /// native object, so that native code can call back into them. This stub's body is empty, so
  /// nothing is registered and no override is ever called back through it.
  /// </summary>
  public static void NativeConfigurationSubsystem_director_connect(HandleRef self) { }
}

}
