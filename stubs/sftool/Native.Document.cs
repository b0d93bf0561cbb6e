// Stand-in: the native sftool engine, the objects behind the document library (NativeDocumentSubsystem) and its callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Garnovia.Native {

/// <summary>
/// The document library: docs-&lt;username&gt;.db holds the Document table the app reads (one row a
/// file of the record store's ContentDocument, with the server's and the installed version side by
/// side), and the docs-&lt;username&gt; folder holds the installed files, one folder a document. A
/// file's library folder is its owner's personal library, named after the owner. The server's
/// copy of each latest version is what a reload of the record store gives (table ServerVersion),
/// so installing needs no open record store: it writes that copy into the folder.
/// Every operation ends with the app's "finished" callbacks.
/// </summary>
internal class NativeDocumentSubsystem {
  internal static NativeDocumentSubsystem Instance;

  const int STATE_NEEDS_INSTALLING = 10;
  const int STATE_UP_TO_DATE = 20;
  const int STATE_NEEDS_UPDATING = 30;

  public DocumentSubsystemCallbacks callbacks;
  public readonly NativeSalesforceSession session;
  Store db;
  string folder = "";
  public bool suppressDocSync;
  volatile bool running;

  NativeDocumentSubsystem(NativeSalesforceSession session) {
    this.session = session;
  }

  internal static NativeDocumentSubsystem Create(NativeSalesforceSession session) {
    Instance?.ShutdownNow();
    Instance = new NativeDocumentSubsystem(session);
    return Instance;
  }

  internal void ShutdownNow() {
    Store old = db;
    db = null;
    old?.Dispose();
  }

  internal bool Running => running;

  internal int Init(ErrorContainer ec, string dbFileName, string docsSubDir) {
    try {
      db = new Store(Engine.DataPath(dbFileName));
      db.Exec("CREATE TABLE IF NOT EXISTS Document (idx INTEGER PRIMARY KEY AUTOINCREMENT, crmId TEXT UNIQUE, source TEXT, state INTEGER, fileType TEXT, "
        + "serverWorkspaceName TEXT, serverTitle TEXT, serverDescription TEXT, serverLatestVersion TEXT, serverCreatedDate TEXT, serverLatestContentVersionDate TEXT, "
        + "serverLatestVersionSize TEXT, serverKeywords TEXT, serverClientFileName TEXT, serverContentUrl TEXT, localWorkspaceName TEXT, localTitle TEXT, "
        + "localLatestVersion TEXT, localLatestContentVersionDate TEXT, localLatestVersionSize TEXT, localClientFileName TEXT, lastViewedTimestampMillis INTEGER, localPath TEXT)");
      db.Exec("CREATE TABLE IF NOT EXISTS ServerVersion (versionId TEXT PRIMARY KEY, data TEXT)");
      folder = Engine.DataPath(string.IsNullOrEmpty(docsSubDir) ? "docs" : docsSubDir);
      Directory.CreateDirectory(folder);
      return Codes.OK;
    } catch (Exception e) {
      ec?.Push(Logger.LOG_ERR, "docsub init: " + e.Message);
      return Store.ResultOf(e);
    }
  }

  /// <summary>Reads the library again from the record store, in the background; then the badge and "sync finished".</summary>
  internal void ReloadInBackground() {
    Task.Run(() => {
      running = true;
      int result = Codes.OK;
      try {
        result = Reload();
      } catch (Exception e) {
        Logger.Write(Logger.LOG_ERR, "docsub reload: " + e.Message);
        result = Codes.SYNC_ERROR;
      } finally {
        running = false;
      }
      long pending = db != null ? Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM Document WHERE state = @p0", STATE_NEEDS_UPDATING), CultureInfo.InvariantCulture) : 0;
      Engine.Call(callbacks?.UpdateBadgeFunc, pending == 0, pending == 0 ? "" : pending.ToString(CultureInfo.InvariantCulture));
      Engine.Call(callbacks?.SyncFinishedFunc, result);
    });
  }

  int Reload() {
    NativeSalesforceSubsystem sfsub = NativeSalesforceSubsystem.Instance;
    if (db == null || sfsub == null || !sfsub.Ready || !sfsub.Have("ContentDocument") || !sfsub.Have("ContentVersion"))
      return Codes.OK;
    List<SObjectData> documents = new List<SObjectData>();
    int r = sfsub.ReadSqlList(null, "SELECT d.Id, d.Title, d.FileType, d.ContentSize, d.LatestPublishedVersionId, d.CreatedDate, v.PathOnClient, v.Description, v.LastModifiedDate, v.VersionData, "
      + "(SELECT Name FROM [User] WHERE [User].Id = d.OwnerId) AS Owner FROM [ContentDocument] d LEFT JOIN [ContentVersion] v ON v.Id = d.LatestPublishedVersionId", documents);
    if (r != Codes.OK)
      return r;
    HashSet<string> ids = new HashSet<string>();
    foreach (SObjectData d in documents) {
      string id, title, type, size, version, created, path, description, date, owner, data;
      d.GetField("Id", out id);
      d.GetField("Title", out title);
      d.GetField("FileType", out type);
      d.GetField("ContentSize", out size);
      d.GetField("LatestPublishedVersionId", out version);
      d.GetField("CreatedDate", out created);
      d.GetField("PathOnClient", out path);
      d.GetField("Description", out description);
      d.GetField("LastModifiedDate", out date);
      d.GetField("Owner", out owner);
      d.GetField("VersionData", out data);
      db.Exec("INSERT OR REPLACE INTO ServerVersion (versionId, data) VALUES (@p0, @p1)", version, data);
      ids.Add(id);
      db.Exec("INSERT INTO Document (crmId, source, fileType, serverWorkspaceName, serverTitle, serverDescription, serverLatestVersion, serverCreatedDate, "
        + "serverLatestContentVersionDate, serverLatestVersionSize, serverKeywords, serverClientFileName, serverContentUrl, state) "
        + "VALUES (@p0, 'salesforce', @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, '', @p9, '', @p10) ON CONFLICT(crmId) DO UPDATE SET fileType = @p1, serverWorkspaceName = @p2, "
        + "serverTitle = @p3, serverDescription = @p4, serverLatestVersion = @p5, serverCreatedDate = @p6, serverLatestContentVersionDate = @p7, serverLatestVersionSize = @p8, "
        + "serverClientFileName = @p9, state = CASE WHEN localLatestVersion IS NULL THEN @p10 WHEN localLatestVersion = @p5 THEN @p11 ELSE @p12 END",
        id, type, owner, title, description, version, created, date, size, Path.GetFileName(path), STATE_NEEDS_INSTALLING, STATE_UP_TO_DATE, STATE_NEEDS_UPDATING);
    }
    foreach (KeyValuePair<string, string>[] row in db.Rows("SELECT idx, crmId FROM Document")) {
      if (!ids.Contains(row[1].Value))
        Remove(int.Parse(row[0].Value, CultureInfo.InvariantCulture), true);
    }
    return Codes.OK;
  }

  internal List<SObjectData> SoqlList() {
    List<SObjectData> list = new List<SObjectData>();
    NativeSalesforceSubsystem sfsub = NativeSalesforceSubsystem.Instance;
    if (sfsub != null && sfsub.Have("ContentDocument"))
      sfsub.ReadSqlList(null, "SELECT * FROM [ContentDocument]", list);
    return list;
  }

  /// <summary>Runs the app's SQL on the library as it is; each row becomes a record of its columns.</summary>
  internal int ReadSqlList(ErrorContainer ec, string sql, List<SObjectData> list) {
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, "docsub readSqlList: the store is not open");
      return Codes.DB_APP_UNAVAILABLE;
    }
    try {
      foreach (KeyValuePair<string, string>[] row in db.Rows(sql)) {
        SObjectData data = new SObjectData();
        foreach (KeyValuePair<string, string> column in row)
          data.fields[column.Key] = new SObjectFieldData { value = column.Value ?? "", isNull = column.Value == null };
        list.Add(data);
      }
      return Codes.OK;
    } catch (Microsoft.Data.Sqlite.SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "docsub readSqlList: " + e.Message + " (" + sql + ")");
      return Store.ResultOf(e);
    }
  }

  Dictionary<string, string> Row(string where, object arg) {
    if (db == null)
      return null;
    List<KeyValuePair<string, string>[]> rows = db.Rows("SELECT * FROM Document WHERE " + where, arg);
    return rows.Count > 0 ? rows[0].ToDictionary(c => c.Key, c => c.Value ?? "") : null;
  }

  /// <summary>A document of the library (the local database), installed or not.</summary>
  internal int IndexAndTitle(ErrorContainer ec, string contentDocumentId, ref int idx, out string title) {
    title = "";
    Dictionary<string, string> row = Row("crmId = @p0", contentDocumentId);
    if (row == null) {
      ec?.Push(Logger.LOG_INFO, "no document " + contentDocumentId);
      return Codes.DB_RECORD_NOT_FOUND;
    }
    idx = int.Parse(row["idx"], CultureInfo.InvariantCulture);
    title = row["serverTitle"];
    return Codes.OK;
  }

  internal int LocalFile(ErrorContainer ec, int idx, out string path, out string id) {
    Dictionary<string, string> row = Row("idx = @p0", idx);
    path = "";
    id = "";
    if (row == null) {
      ec?.Push(Logger.LOG_INFO, "no document at " + idx);
      return Codes.DB_RECORD_NOT_FOUND;
    }
    id = row["crmId"];
    path = row["localPath"];
    return Codes.OK;
  }

  internal int LocalFileByTitle(ErrorContainer ec, string title, out string path, out string id) {
    Dictionary<string, string> row = Row("serverTitle = @p0", title);
    path = "";
    id = "";
    if (row == null)
      return Codes.DB_RECORD_NOT_FOUND;
    id = row["crmId"];
    path = row["localPath"];
    return Codes.OK;
  }

  internal int State(ErrorContainer ec, int idx, ref bool needInstall, ref bool needUpdate) {
    Dictionary<string, string> row = Row("idx = @p0", idx);
    if (row == null)
      return Codes.DB_RECORD_NOT_FOUND;
    bool installed = row["localLatestVersion"].Length > 0 && File.Exists(row["localPath"]);
    needInstall = !installed;
    needUpdate = installed && row["localLatestVersion"] != row["serverLatestVersion"];
    return Codes.OK;
  }

  /// <summary>Writes the document's latest version from the record store into the library folder, then reports "finished".</summary>
  internal int Install(ErrorContainer ec, int idx) {
    Dictionary<string, string> row = Row("idx = @p0", idx);
    if (row == null)
      return Codes.DB_RECORD_NOT_FOUND;
    string data = db.Scalar("SELECT data FROM ServerVersion WHERE versionId = @p0", row["serverLatestVersion"]) as string;
    int result = data != null ? Codes.OK : Codes.DB_RECORD_NOT_FOUND;
    if (result == Codes.OK) {
      string name = string.Join("_", (row["serverClientFileName"].Length > 0 ? row["serverClientFileName"] : row["serverTitle"]).Split(Path.GetInvalidFileNameChars()));
      string path = Path.Combine(folder, row["crmId"], name);
      try {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, Convert.FromBase64String(data));
        db.Exec("UPDATE Document SET localLatestVersion = serverLatestVersion, localLatestContentVersionDate = serverLatestContentVersionDate, localTitle = serverTitle, "
          + "localClientFileName = serverClientFileName, localWorkspaceName = serverWorkspaceName, localLatestVersionSize = serverLatestVersionSize, localPath = @p0, state = @p1 WHERE idx = @p2",
          path, STATE_UP_TO_DATE, idx);
      } catch (Exception e) {
        ec?.Push(Logger.LOG_ERR, "install: " + e.Message);
        result = Codes.DB_ERROR;
      }
    }
    int finished = result;
    Task.Run(() => {
      if (finished != Codes.OK)
        Engine.Call(callbacks?.SyncDownloadErrorFunc, Codes.SYNC_ERROR);
      Engine.Call(callbacks?.OperationFinishedFunc, idx, finished == Codes.OK ? Codes.OK : Codes.SYNC_ERROR);
    });
    return result;
  }

  internal int TouchViewed(int idx) {
    db?.Exec("UPDATE Document SET lastViewedTimestampMillis = @p0 WHERE idx = @p1", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), idx);
    return db != null ? Codes.OK : Codes.DB_APP_UNAVAILABLE;
  }

  /// <summary>Deletes the installed file; the row goes too when its document is gone from the record store.</summary>
  internal int Remove(int idx, bool row) {
    Dictionary<string, string> found = Row("idx = @p0", idx);
    if (found == null)
      return Codes.DB_RECORD_NOT_FOUND;
    if (File.Exists(found["localPath"]))
      File.Delete(found["localPath"]);
    if (row)
      db.Exec("DELETE FROM Document WHERE idx = @p0", idx);
    else
      db.Exec("UPDATE Document SET localLatestVersion = NULL, localLatestContentVersionDate = NULL, localPath = NULL, state = @p0 WHERE idx = @p1", STATE_NEEDS_INSTALLING, idx);
    return Codes.OK;
  }

  /// <summary>Removes every installed document from the library folder; the library's list stays.</summary>
  internal int UnsubscribeAll() {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    foreach (KeyValuePair<string, string>[] row in db.Rows("SELECT idx FROM Document WHERE localPath IS NOT NULL"))
      Remove(int.Parse(row[0].Value, CultureInfo.InvariantCulture), false);
    return Codes.OK;
  }

  internal string Folder => folder;
}

internal class DocumentSubsystemCallbacks : NativeStruct {
  public Delegate UseNetworkFunc;
  public Delegate FreeNetworkFunc;
  public Delegate UseIdlePreventionFunc;
  public Delegate FreeIdlePreventionFunc;
  public Delegate SyncPercentDoneFunc;
  public Delegate OperationFinishedFunc;
  public Delegate SyncDownloadErrorFunc;
  public Delegate SyncFinishedFunc;
  public Delegate UpdateBadgeFunc;
  public Delegate RepaintFunc;
  public Delegate HaveNetworkConnectivityFunc;
}

}
