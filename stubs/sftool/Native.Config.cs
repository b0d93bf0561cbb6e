// Stand-in: the native sftool engine, the objects behind the settings store (NativeConfigurationSubsystem) and its callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace Garnovia.Native {

/// <summary>
/// The user's settings store: config-&lt;username&gt;.db in the data folder. Settings are what the
/// server sends (table Settings, filled at the settings sync from the describe file's "settings"),
/// with the defaults the app registers through its setupConfigurationDefaults callback behind them;
/// local properties are the app's own key-value store (table LocalProperties); the apps and their
/// tabs come from the describe file with a tab sync (tables Apps and AppTabs).
/// </summary>
internal class NativeConfigurationSubsystem {
  internal static NativeConfigurationSubsystem Instance;

  public ConfigurationSubsystemCallbacks callbacks;
  public readonly NativeSalesforceSession session;
  Store db;
  volatile bool prepared;
  bool tester;
  readonly Map<string> defaults = new Map<string>();
  readonly Map<string> defaultAttachments = new Map<string>();

  NativeConfigurationSubsystem(NativeSalesforceSession session) {
    this.session = session;
  }

  internal static NativeConfigurationSubsystem Create(NativeSalesforceSession session) {
    Instance?.ShutdownNow();
    Instance = new NativeConfigurationSubsystem(session);
    return Instance;
  }

  internal void ShutdownNow() {
    prepared = false;
    Store old = db;
    db = null;
    old?.Dispose();
  }

  internal int Init(ErrorContainer ec, string dbFileName, string configSubDir) {
    try {
      db = new Store(Engine.DataPath(dbFileName));
      db.Exec("CREATE TABLE IF NOT EXISTS Settings (Key TEXT PRIMARY KEY, Value TEXT, LastModifiedDate TEXT, Attachment TEXT, AttachmentDate TEXT)");
      db.Exec("CREATE TABLE IF NOT EXISTS LocalProperties (Key TEXT PRIMARY KEY, Value TEXT)");
      db.Exec("CREATE TABLE IF NOT EXISTS Apps (DeveloperName TEXT PRIMARY KEY, Label TEXT, SortOrder INTEGER)");
      db.Exec("CREATE TABLE IF NOT EXISTS AppTabs (App TEXT, Name TEXT, Label TEXT, SobjectName TEXT, Url TEXT, IconUrl TEXT, Color TEXT, SortOrder INTEGER)");
      if (!string.IsNullOrEmpty(configSubDir))
        Directory.CreateDirectory(Engine.DataPath(configSubDir));
      Logger.Write(Logger.LOG_INFO, "confsub: opened " + db.FilePath);
      return Codes.OK;
    } catch (Exception e) {
      ec?.Push(Logger.LOG_ERR, "confsub init: " + e.Message);
      return Store.ResultOf(e);
    }
  }

  internal bool Prepared => prepared;

  internal bool HasNetworkConnectivity() {
    object connected = Engine.Call(callbacks?.HaveNetworkConnectivityFunc);
    return connected is bool b && b;
  }

  /// <summary>The settings sync: the settings the server holds (the describe file's "settings") replace the stored ones.</summary>
  internal int Sync(ErrorContainer ec) {
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, "confsub sync: the store is not open");
      return Codes.SYNC_ERROR;
    }
    lock (db.Gate) {
      db.Exec("DELETE FROM Settings");
      foreach (KeyValuePair<string, JsonNode> setting in Engine.Describe.Settings)
        db.Exec("INSERT INTO Settings (Key, Value, LastModifiedDate) VALUES (@p0, @p1, @p2)", setting.Key, (string)setting.Value ?? "", Engine.Now());
    }
    Logger.Write(Logger.LOG_INFO, "confsub: settings synced, " + Convert.ToString(db.Scalar("SELECT COUNT(*) FROM Settings"), CultureInfo.InvariantCulture) + " setting(s) held");
    return Codes.OK;
  }

  /// <summary>
  /// Makes the settings ready to read: the app registers its defaults through its callback while
  /// the store is still unprepared, then the settings are written to the settings file the logs
  /// page shows.
  /// </summary>
  internal int PrepareForUse(ErrorContainer ec) {
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, "prepareForUse: the store is not open");
      return Codes.DB_APP_UNAVAILABLE;
    }
    prepared = false;
    Engine.Call(callbacks?.SetupConfigurationDefaultsFunc);
    prepared = true;
    WriteSettingsFile();
    return Codes.OK;
  }

  void WriteSettingsFile() {
    StringBuilder sb = new StringBuilder();
    Map<string> stored = StoredSettings();
    foreach (KeyValuePair<string, string> kv in stored)
      sb.Append(kv.Key).Append(" = ").Append(kv.Value).Append("   (salesforce)").Append(Environment.NewLine);
    foreach (KeyValuePair<string, string> kv in defaults.Where(d => !stored.ContainsKey(d.Key)))
      sb.Append(kv.Key).Append(" = ").Append(kv.Value).Append("   (default)").Append(Environment.NewLine);
    try {
      File.WriteAllText(Logger.SettingsFileName, sb.ToString());
    } catch (IOException e) {
      Logger.Write(Logger.LOG_WARNING, "confsub: settings file not written: " + e.Message);
    }
  }

  Map<string> StoredSettings() {
    Map<string> m = new Map<string>();
    if (db != null) {
      foreach (KeyValuePair<string, string>[] row in db.Rows("SELECT Key, Value FROM Settings"))
        m[row[0].Value] = row[1].Value ?? "";
    }
    return m;
  }

  #region Settings

  internal bool Get(string key, out string value) {
    value = "";
    if (key == null)
      return false;
    if (db != null) {
      List<KeyValuePair<string, string>[]> rows = db.Rows("SELECT Value FROM Settings WHERE Key = @p0", key);
      if (rows.Count > 0) {
        value = rows[0][0].Value ?? "";
        return true;
      }
    }
    string d;
    if (defaults.TryGetValue(key, out d)) {
      value = d;
      return true;
    }
    return false;
  }

  internal bool GetBool(string key, ref bool value) {
    string s;
    if (!Get(key, out s))
      return false;
    string v = s.Trim().ToLowerInvariant();
    value = v == "true" || v == "1" || v == "yes";
    return true;
  }

  internal bool GetLong(string key, ref long value) {
    string s;
    long n;
    if (!Get(key, out s) || !long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
      return false;
    value = n;
    return true;
  }

  internal bool GetDouble(string key, ref double value) {
    string s;
    double n;
    if (!Get(key, out s) || !double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
      return false;
    value = n;
    return true;
  }

  internal bool GetDate(string key, string column, out string date) {
    date = "";
    if (db == null || key == null)
      return false;
    date = db.Scalar("SELECT " + column + " FROM Settings WHERE Key = @p0", key) as string ?? "";
    return date.Length > 0;
  }

  internal bool GetAttachment(string key, out string file) {
    file = "";
    if (db != null && key != null)
      file = db.Scalar("SELECT Attachment FROM Settings WHERE Key = @p0", key) as string ?? "";
    if (file.Length == 0 && key != null)
      file = Containers.Find(defaultAttachments, key) ?? "";
    return file.Length > 0;
  }

  internal void SetDefault(string key, string value) {
    if (key != null)
      defaults[key] = value ?? "";
  }

  internal void SetDefaultAttachment(string key, string file) {
    if (key != null)
      defaultAttachments[key] = file ?? "";
  }

  /// <summary>The values of the settings whose keys start with the prefix.</summary>
  internal List<string> Prefixed(string prefix) {
    Map<string> all = new Map<string>();
    foreach (KeyValuePair<string, string> kv in defaults)
      all[kv.Key] = kv.Value;
    foreach (KeyValuePair<string, string> kv in StoredSettings())
      all[kv.Key] = kv.Value;
    return all.Where(kv => kv.Key.StartsWith(prefix ?? "", StringComparison.Ordinal)).Select(kv => kv.Value).ToList();
  }

  internal List<string> Keys() {
    HashSet<string> keys = new HashSet<string>(defaults.Keys);
    keys.UnionWith(StoredSettings().Keys);
    return keys.OrderBy(k => k, StringComparer.Ordinal).ToList();
  }

  internal bool IsTester {
    get { return tester; }
    set { tester = value; }
  }

  #endregion

  #region Local properties

  internal int GetLocal(ErrorContainer ec, string key, out string value) {
    value = "";
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, "getLocalProperty: the store is not open");
      return Codes.DB_APP_UNAVAILABLE;
    }
    List<KeyValuePair<string, string>[]> rows = db.Rows("SELECT Value FROM LocalProperties WHERE Key = @p0", key ?? "");
    if (rows.Count == 0)
      return Codes.DB_RECORD_NOT_FOUND;
    value = rows[0][0].Value ?? "";
    return Codes.OK;
  }

  internal int SetLocal(ErrorContainer ec, string key, string value) {
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, "setLocalProperty: the store is not open");
      return Codes.DB_APP_UNAVAILABLE;
    }
    db.Exec("INSERT INTO LocalProperties (Key, Value) VALUES (@p0, @p1) ON CONFLICT(Key) DO UPDATE SET Value = @p1", key ?? "", value ?? "");
    return Codes.OK;
  }

  internal int GetLocalBool(ErrorContainer ec, string key, ref bool value) {
    string s;
    int r = GetLocal(ec, key, out s);
    if (r == Codes.OK)
      value = s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
    return r;
  }

  internal int GetLocalLong(ErrorContainer ec, string key, ref long value) {
    string s;
    int r = GetLocal(ec, key, out s);
    long n;
    if (r == Codes.OK && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
      value = n;
    return r;
  }

  internal int DeleteLocal(ErrorContainer ec, string key, bool prefix) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    if (prefix)
      db.Exec("DELETE FROM LocalProperties WHERE substr(Key, 1, length(@p0)) = @p0", key ?? "");
    else
      db.Exec("DELETE FROM LocalProperties WHERE Key = @p0", key ?? "");
    return Codes.OK;
  }

  #endregion

  #region Apps and tabs

  /// <summary>
  /// The tab sync: the apps and their object tabs from the describe file into the store, each tab
  /// labelled with its object's plural label.
  /// </summary>
  internal int SyncDescribeTabs(ErrorContainer ec) {
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, "doSyncDescribeTabs: the store is not open");
      return Codes.SYNC_ERROR;
    }
    DescribeFile describe = Engine.Describe;
    lock (db.Gate) {
      db.Exec("DELETE FROM Apps");
      db.Exec("DELETE FROM AppTabs");
      int appOrder = 0;
      foreach (JsonNode app in describe.Apps) {
        string appName = (string)app["DeveloperName"];
        db.Exec("INSERT INTO Apps (DeveloperName, Label, SortOrder) VALUES (@p0, @p1, @p2)", appName, (string)app["Label"] ?? appName, appOrder++);
        int tabOrder = 0;
        foreach (JsonNode tab in app["tabs"]?.AsArray() ?? new JsonArray()) {
          string type = (string)tab["SobjectName"] ?? "";
          JsonObject objectDescribe = describe.ObjectDescribe(type);
          string label = (string)tab["Label"] ?? (string)objectDescribe?["labelPlural"] ?? type;
          db.Exec("INSERT INTO AppTabs (App, Name, Label, SobjectName, Url, IconUrl, Color, SortOrder) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
            appName, (string)tab["Name"] ?? type, label, type, (string)tab["Url"] ?? "", (string)tab["IconUrl"] ?? "", (string)tab["Color"] ?? "", tabOrder++);
        }
      }
    }
    Logger.Write(Logger.LOG_INFO, "confsub: " + describe.Apps.Count + " app(s) described");
    return Codes.OK;
  }

  internal int GetApps(ErrorContainer ec, List<SObjectData> list, string appName) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    string sql = "SELECT DeveloperName, Label FROM Apps" + (appName != null ? " WHERE DeveloperName = @p0" : "") + " ORDER BY SortOrder";
    foreach (KeyValuePair<string, string>[] row in db.Rows(sql, appName))
      list.Add(Data(row));
    return Codes.OK;
  }

  /// <summary>The app's tabs whose objects are among the given types (tabs without an object always).</summary>
  internal int GetAppTabs(ErrorContainer ec, List<SObjectData> list, string appName, List<string> types) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    foreach (KeyValuePair<string, string>[] row in db.Rows("SELECT Name, Label, SobjectName, Url, IconUrl, Color FROM AppTabs WHERE App = @p0 ORDER BY SortOrder", appName ?? "")) {
      string type = row[2].Value ?? "";
      if (type.Length == 0 || types == null || types.Contains(type))
        list.Add(Data(row));
    }
    return Codes.OK;
  }

  internal int ReadSqlList(ErrorContainer ec, string sql, List<SObjectData> list) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    try {
      foreach (KeyValuePair<string, string>[] row in db.Rows(sql))
        list.Add(Data(row));
      return Codes.OK;
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "confsub readSqlList: " + e.Message);
      return Store.ResultOf(e);
    }
  }

  static SObjectData Data(KeyValuePair<string, string>[] row) {
    SObjectData data = new SObjectData();
    foreach (KeyValuePair<string, string> column in row)
      data.fields[column.Key] = new SObjectFieldData { value = column.Value ?? "", isNull = column.Value == null };
    return data;
  }

  internal int DeleteDb(ErrorContainer ec) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    string path = db.FilePath;
    ShutdownNow();
    try {
      File.Delete(path);
      return Codes.OK;
    } catch (IOException e) {
      ec?.Push(Logger.LOG_ERR, "deleteConfigDb: " + e.Message);
      return Codes.DB_ERROR;
    }
  }

  #endregion
}

internal class ConfigurationSubsystemCallbacks : NativeStruct {
  public Delegate SetupConfigurationDefaultsFunc;
  public Delegate UseIdlePreventionFunc;
  public Delegate FreeIdlePreventionFunc;
  public Delegate UseNetworkFunc;
  public Delegate FreeNetworkFunc;
  public Delegate HaveNetworkConnectivityFunc;
}

}
