// Stand-in: the native sftool engine, the objects behind the document library (NativeDocumentSubsystem) and its callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Garnovia.Native {

/// <summary>
/// The document library: docs-&lt;username&gt;.db lists the files (ContentDocument records of the
/// record store) under an index each, and the docs-&lt;username&gt; folder holds the ones installed.
/// Nothing is downloaded: installing a document writes its latest version's data from the record
/// store into the folder. Every operation ends with the app's "finished" callbacks.
/// </summary>
internal class NativeDocumentSubsystem {
  internal static NativeDocumentSubsystem Instance;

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
      db.Exec("CREATE TABLE IF NOT EXISTS Documents (Idx INTEGER PRIMARY KEY AUTOINCREMENT, ContentDocumentId TEXT UNIQUE, Title TEXT, FileExtension TEXT, VersionId TEXT, InstalledVersionId TEXT, LocalFile TEXT, Viewed INTEGER DEFAULT 0)");
      folder = Engine.DataPath(string.IsNullOrEmpty(docsSubDir) ? "docs" : docsSubDir);
      Directory.CreateDirectory(folder);
      return 0;
    } catch (Exception e) {
      ec?.Push(Logger.LOG_ERR, "docsub init: " + e.Message);
      return Store.ResultOf(e);
    }
  }

  /// <summary>Reads the library again from the record store, in the background; then the badge and "sync finished".</summary>
  internal void ReloadInBackground() {
    Task.Run(() => {
      running = true;
      int result = 0;
      try {
        result = Reload();
      } catch (Exception e) {
        Logger.Write(Logger.LOG_ERR, "docsub reload: " + e.Message);
        result = Codes.SYNC_ERROR;
      } finally {
        running = false;
      }
      long pending = db != null ? Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM Documents WHERE InstalledVersionId IS NOT NULL AND InstalledVersionId <> VersionId"), CultureInfo.InvariantCulture) : 0;
      Engine.Call(callbacks?.UpdateBadgeFunc, pending == 0, pending == 0 ? "" : pending.ToString(CultureInfo.InvariantCulture));
      Engine.Call(callbacks?.SyncFinishedFunc, result);
    });
  }

  int Reload() {
    NativeSalesforceSubsystem sfsub = NativeSalesforceSubsystem.Instance;
    if (db == null || sfsub == null || !sfsub.Ready || !sfsub.Have("ContentDocument"))
      return 0;
    List<SObjectData> documents = new List<SObjectData>();
    int r = sfsub.ReadSqlList(null, "SELECT Id, Title, FileExtension, LatestPublishedVersionId FROM [ContentDocument]", documents);
    if (r != 0)
      return r;
    foreach (SObjectData d in documents) {
      string id, title, extension, version;
      d.GetField("Id", out id);
      d.GetField("Title", out title);
      d.GetField("FileExtension", out extension);
      d.GetField("LatestPublishedVersionId", out version);
      db.Exec("INSERT INTO Documents (ContentDocumentId, Title, FileExtension, VersionId) VALUES (@p0, @p1, @p2, @p3) "
        + "ON CONFLICT(ContentDocumentId) DO UPDATE SET Title = @p1, FileExtension = @p2, VersionId = @p3", id, title, extension, version);
    }
    return 0;
  }

  internal List<SObjectData> SoqlList() {
    List<SObjectData> list = new List<SObjectData>();
    NativeSalesforceSubsystem sfsub = NativeSalesforceSubsystem.Instance;
    if (sfsub != null && sfsub.Have("ContentDocument"))
      sfsub.ReadSqlList(null, "SELECT * FROM [ContentDocument]", list);
    return list;
  }

  KeyValuePair<string, string>[] Row(string where, object arg) {
    if (db == null)
      return null;
    List<KeyValuePair<string, string>[]> rows = db.Rows("SELECT Idx, ContentDocumentId, Title, FileExtension, VersionId, InstalledVersionId, LocalFile FROM Documents WHERE " + where, arg);
    return rows.Count > 0 ? rows[0] : null;
  }

  static string Col(KeyValuePair<string, string>[] row, int i) => row[i].Value ?? "";

  internal int IndexAndTitle(ErrorContainer ec, string contentDocumentId, ref int idx, out string title, bool installedOnly) {
    title = "";
    KeyValuePair<string, string>[] row = Row("ContentDocumentId = @p0" + (installedOnly ? " AND InstalledVersionId IS NOT NULL" : ""), contentDocumentId);
    if (row == null) {
      ec?.Push(Logger.LOG_INFO, "no document " + contentDocumentId);
      return Codes.DB_RECORD_NOT_FOUND;
    }
    idx = int.Parse(Col(row, 0), CultureInfo.InvariantCulture);
    title = Col(row, 2);
    return 0;
  }

  internal int LocalFile(ErrorContainer ec, int idx, out string path, out string id) {
    KeyValuePair<string, string>[] row = Row("Idx = @p0", idx);
    path = "";
    id = "";
    if (row == null) {
      ec?.Push(Logger.LOG_INFO, "no document at " + idx);
      return Codes.DB_RECORD_NOT_FOUND;
    }
    id = Col(row, 1);
    path = Col(row, 6);
    return 0;
  }

  internal int LocalFileByTitle(ErrorContainer ec, string title, out string path, out string id) {
    KeyValuePair<string, string>[] row = Row("Title = @p0", title);
    path = "";
    id = "";
    if (row == null)
      return Codes.DB_RECORD_NOT_FOUND;
    id = Col(row, 1);
    path = Col(row, 6);
    return 0;
  }

  internal int State(ErrorContainer ec, int idx, ref bool needInstall, ref bool needUpdate) {
    KeyValuePair<string, string>[] row = Row("Idx = @p0", idx);
    if (row == null)
      return Codes.DB_RECORD_NOT_FOUND;
    bool installed = row[5].Value != null && File.Exists(Col(row, 6));
    needInstall = !installed;
    needUpdate = installed && Col(row, 5) != Col(row, 4);
    return 0;
  }

  /// <summary>Writes the document's latest version from the record store into the library folder, then reports "finished".</summary>
  internal int Install(ErrorContainer ec, int idx) {
    KeyValuePair<string, string>[] row = Row("Idx = @p0", idx);
    if (row == null)
      return Codes.DB_RECORD_NOT_FOUND;
    NativeSalesforceSubsystem sfsub = NativeSalesforceSubsystem.Instance;
    SObjectData version = new SObjectData();
    int result = sfsub != null ? sfsub.Read(ec, "ContentVersion", Col(row, 4), version) : Codes.DB_APP_UNAVAILABLE;
    if (result == 0) {
      string data;
      version.GetField("VersionData", out data);
      string extension = Col(row, 3);
      string name = string.Join("_", Col(row, 2).Split(Path.GetInvalidFileNameChars())) + (extension.Length > 0 ? "." + extension : "");
      string path = Path.Combine(folder, Col(row, 1) + "-" + name);
      try {
        File.WriteAllBytes(path, Convert.FromBase64String(data ?? ""));
        db.Exec("UPDATE Documents SET InstalledVersionId = VersionId, LocalFile = @p0 WHERE Idx = @p1", path, idx);
      } catch (Exception e) {
        ec?.Push(Logger.LOG_ERR, "install: " + e.Message);
        result = Codes.DB_ERROR;
      }
    }
    int finished = result;
    Task.Run(() => {
      if (finished != 0)
        Engine.Call(callbacks?.SyncDownloadErrorFunc, Codes.SYNC_ERROR);
      Engine.Call(callbacks?.OperationFinishedFunc, idx, finished == 0 ? 0 : Codes.SYNC_ERROR);
    });
    return result;
  }

  internal int TouchViewed(int idx) {
    db?.Exec("UPDATE Documents SET Viewed = @p0 WHERE Idx = @p1", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), idx);
    return db != null ? 0 : Codes.DB_APP_UNAVAILABLE;
  }

  internal int Unsubscribe(int idx) {
    KeyValuePair<string, string>[] row = Row("Idx = @p0", idx);
    if (row == null)
      return Codes.DB_RECORD_NOT_FOUND;
    if (File.Exists(Col(row, 6)))
      File.Delete(Col(row, 6));
    db.Exec("UPDATE Documents SET InstalledVersionId = NULL, LocalFile = NULL WHERE Idx = @p0", idx);
    return 0;
  }

  /// <summary>Removes every installed document from the library folder; the library's list stays.</summary>
  internal int UnsubscribeAll() {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    foreach (KeyValuePair<string, string>[] row in db.Rows("SELECT Idx FROM Documents WHERE InstalledVersionId IS NOT NULL OR LocalFile IS NOT NULL"))
      Unsubscribe(int.Parse(row[0].Value, CultureInfo.InvariantCulture));
    return 0;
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
