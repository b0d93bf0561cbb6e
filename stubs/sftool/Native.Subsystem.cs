// Stand-in: the native sftool engine, the objects behind the record store and sync engine (NativeSalesforceSubsystem) and its callbacks, formula results, ids, list views and filter fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Garnovia.Native {

/// <summary>
/// The user's record store: one SQLite file (&lt;username&gt;.db in the data folder) with a table
/// per object type and a column per field, the schemas and layouts from the describe file, and the
/// sync. A record the app writes is marked as a local change (column GarnoviaDirty: 1 created, 2
/// updated; deletes go to GarnoviaDeleted) until a sync sends it. There is no server: a sync has
/// nothing to fetch and nowhere to send, so it marks the local changes as sent, counts a
/// generation and reports through the app's callbacks.
/// </summary>
internal partial class NativeSalesforceSubsystem {
  internal static NativeSalesforceSubsystem Instance;

  public SalesforceSubsystemCallbacks callbacks;
  public readonly NativeSalesforceSession session;
  Store db;
  readonly Map<SObject> schemas = new Map<SObject>();
  readonly List<string> wanted = new List<string>();
  volatile bool syncRunning;
  volatile bool interruptRequested;
  public int appState = Codes.APP_STATE_STARTUP;

  public bool listViewsEnabled;
  public bool quickActionsEnabled;
  public bool fieldServiceEnabled;
  public bool inactiveLayoutsEnabled;
  public bool soqlFilterByOwnerId;
  public bool forcedSyncFlag;
  public int maxWaves;
  public string sessionRefreshDate = "";
  public Map<List<FilterField>> filterFields = new Map<List<FilterField>>();
  public Map<List<string>> customListLayoutFields = new Map<List<string>>();
  public Map<List<string>> customListLayoutFieldLabels = new Map<List<string>>();
  public Map<string> customListLayoutNameField = new Map<string>();
  public Map<List<string>> objectRichTextFieldMap = new Map<List<string>>();
  public Map<List<string>> syncFieldsMap = new Map<List<string>>();
  public Map<string> sobjectSyncFilterMap = new Map<string>();

  NativeSalesforceSubsystem(NativeSalesforceSession session) {
    this.session = session;
  }

  internal static NativeSalesforceSubsystem Create(NativeSalesforceSession session) {
    Instance?.ShutdownNow();
    Instance = new NativeSalesforceSubsystem(session);
    return Instance;
  }

  internal void ShutdownNow() {
    interruptRequested = true;
    Store old = db;
    db = null;
    old?.Dispose();
    appState = Codes.APP_STATE_STARTUP;
  }

  internal bool Ready => db != null;

  string UserId => session?.user.userId ?? "";

  #region Opening the store

  /// <summary>
  /// Opens the user's store and makes a table for each wanted type the describe file knows (all of
  /// them when none is named), with its search index, and for Attachment, which the app writes to
  /// when it is not synced (signatures, clearing bodies); then the signed-in user's User row.
  /// </summary>
  internal int Init(ErrorContainer ec, string dbFileName, List<string> wantedTypes) {
    try {
      db = new Store(Engine.DataPath(dbFileName));
      db.Exec("CREATE TABLE IF NOT EXISTS GarnoviaProperties (Key TEXT PRIMARY KEY, Value TEXT)");
      db.Exec("CREATE TABLE IF NOT EXISTS GarnoviaDeleted (Id TEXT PRIMARY KEY, Type TEXT, DeletedDate TEXT)");
      db.Exec("CREATE TABLE IF NOT EXISTS GarnoviaSent (Id TEXT PRIMARY KEY, Type TEXT, Data TEXT)");
      DescribeFile describe = Engine.Describe;
      wanted.Clear();
      foreach (string type in wantedTypes != null && wantedTypes.Count > 0 ? wantedTypes : describe.ObjectNames.ToList()) {
        if (describe.Has(type) && !wanted.Contains(type))
          wanted.Add(type);
      }
      if (!wanted.Contains("User") && describe.Has("User"))
        wanted.Add("User");
      schemas.Clear();
      foreach (string type in wanted.Append("Attachment").Distinct().Where(describe.Has)) {
        SObject schema = new SObject();
        schema.Parse(describe.ObjectDescribe(type).ToJsonString());
        CreateTable(schema);
        schemas[type] = schema;
      }
      WriteUserRow();
      appState = Codes.APP_STATE_NORMAL;
      Logger.Write(Logger.LOG_INFO, "sfsub: opened " + db.FilePath + " with " + string.Join(",", wanted));
    } catch (Exception e) {
      ec?.Push(Logger.LOG_ERR, "init: " + e.Message);
      appState = Codes.APP_STATE_STARTUP + 1;
      return Store.ResultOf(e);
    }
    Engine.Call(callbacks?.NotifySObjectsInitializedFunc);
    return Codes.OK;
  }

  void CreateTable(SObject schema) {
    db.Exec(schema.CreateSql(""));
    HashSet<string> columns = db.Columns(schema.objectType);
    foreach (SObjectFieldSchemaListEntry f in schema.fields) {
      if (!columns.Contains(f.name))
        db.Exec("ALTER TABLE " + Store.Quote(schema.objectType) + " ADD COLUMN " + f.ColumnSql().Replace(" PRIMARY KEY", ""));
    }
    List<string> searchFields = SearchFields(schema);
    if (searchFields.Count > 0) {
      string fts = Store.Quote(schema.objectType + "_FTS");
      db.Exec("CREATE VIRTUAL TABLE IF NOT EXISTS " + fts + " USING fts4(" + string.Join(", ", searchFields.Select(Store.Quote)) + ")");
    }
  }

  /// <summary>The text fields of the search layout, which the list search looks in.</summary>
  List<string> SearchFields(SObject schema) {
    List<string> fields = Engine.Describe.Strings(schema.objectType, "searchLayout");
    if (fields.Count == 0 && schema.nameField.Length > 0)
      fields.Add(schema.nameField);
    return fields.Where(n => { SObjectFieldSchemaListEntry f = schema.Field(n); return f != null && f.type != "id" && f.type != "reference" && !f.IsNumeric(); }).ToList();
  }

  /// <summary>The signed-in user's row in [User], from what the session knows of the user.</summary>
  void WriteUserRow() {
    if (!schemas.ContainsKey("User") || UserId.Length == 0)
      return;
    SalesforceUserInfo u = session.user;
    string full = u.userFullName.Length > 0 ? u.userFullName : u.username;
    int space = full.LastIndexOf(' ');
    string first = space > 0 ? full.Substring(0, space) : "";
    string last = space > 0 ? full.Substring(space + 1) : full;
    string now = Engine.Now();
    db.Exec("INSERT INTO [User] (Id, Username, FirstName, LastName, Name, Email, Alias, IsActive, LocaleSidKey, LanguageLocaleKey, TimeZoneSidKey, CreatedDate, LastModifiedDate, SystemModstamp) "
      + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, 'TRUE', @p7, @p8, 'GMT', @p9, @p9, @p9) "
      + "ON CONFLICT(Id) DO UPDATE SET Username = @p1, Email = @p5, LocaleSidKey = @p7, LanguageLocaleKey = @p8",
      u.userId, u.username, first.Length > 0 ? first : null, last, full, u.username,
      last.Length > 8 ? last.Substring(0, 8) : last, u.userLocale.Length > 0 ? u.userLocale : "en_US",
      u.userLanguage.Length > 0 ? u.userLanguage : "en_US", now);
  }

  #endregion

  #region Schemas

  internal bool Have(string type) => type != null && schemas.ContainsKey(type);

  internal SObject Schema(string type) => Containers.Find(schemas, type);

  internal List<string> Types => new List<string>(wanted.Where(schemas.ContainsKey));

  internal List<string> LayoutableTypes => Types.Where(t => schemas[t].layoutable).ToList();

  internal List<string> WantedTypes => new List<string>(wanted);

  internal SObject SchemaForId(string id) {
    if (id == null || id.Length < 3)
      return null;
    string prefix = id.Substring(0, 3);
    return schemas.Values.FirstOrDefault(s => s.keyPrefix == prefix);
  }

  #endregion

  #region Properties

  internal string Property(string key) {
    return db?.Scalar("SELECT Value FROM GarnoviaProperties WHERE Key = @p0", key) as string;
  }

  internal void SetProperty(string key, string value) {
    db?.Exec("INSERT INTO GarnoviaProperties (Key, Value) VALUES (@p0, @p1) ON CONFLICT(Key) DO UPDATE SET Value = @p1", key, value);
  }

  int IntProperty(string key) {
    int n;
    return int.TryParse(Property(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
  }

  #endregion

  #region Reading

  static SObjectData DataOf(KeyValuePair<string, string>[] row, SObject onlySchema) {
    SObjectData data = new SObjectData();
    foreach (KeyValuePair<string, string> column in row) {
      if (onlySchema != null && !onlySchema.HasField(column.Key))
        continue;
      data.fields[column.Key] = new SObjectFieldData { value = column.Value ?? "", isNull = column.Value == null };
    }
    return data;
  }

  /// <summary>Runs the app's SQL as it is; each row becomes a record of its columns.</summary>
  internal int ReadSqlList(ErrorContainer ec, string sql, List<SObjectData> list) {
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, "readSqlList: the store is not open");
      return Codes.DB_APP_UNAVAILABLE;
    }
    try {
      foreach (KeyValuePair<string, string>[] row in db.Rows(sql))
        list.Add(DataOf(row, null));
      return Codes.OK;
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "readSqlList: " + e.Message + " (" + sql + ")");
      return Store.ResultOf(e);
    }
  }

  /// <summary>Runs the SQL the app gives (a query or a change) and gives its output as text, or the error.</summary>
  internal string SqlCommandText(string sql) {
    if (db == null)
      return "Error: the store is not open\n";
    try {
      return db.Listing(sql);
    } catch (SqliteException e) {
      Logger.Write(Logger.LOG_ERR, "appendSqlCommandToString: " + e.Message + " (" + sql + ")");
      return "Error: " + e.Message + "\n";
    }
  }

  /// <summary>The rows of a query as column-to-text maps (NULL as ""), for the list cursors.</summary>
  internal List<Map<string>> Dicts(string sql) {
    List<Map<string>> rows = new List<Map<string>>();
    if (db == null)
      return rows;
    foreach (KeyValuePair<string, string>[] row in db.Rows(sql)) {
      Map<string> m = new Map<string>();
      foreach (KeyValuePair<string, string> column in row)
        m[column.Key] = column.Value ?? "";
      rows.Add(m);
    }
    return rows;
  }

  internal int Read(ErrorContainer ec, string type, string id, SObjectData value) {
    SObject schema = Schema(type);
    if (schema == null || db == null) {
      ec?.Push(Logger.LOG_ERR, "readSObjectData: no table for " + type);
      return Codes.DB_NO_SCHEMA;
    }
    try {
      List<KeyValuePair<string, string>[]> rows = db.Rows("SELECT * FROM " + Store.Quote(type) + " WHERE Id = @p0", id);
      if (rows.Count == 0) {
        ec?.Push(Logger.LOG_INFO, "readSObjectData: no " + type + " " + id);
        return Codes.DB_RECORD_NOT_FOUND;
      }
      value.fields = DataOf(rows[0], schema).fields;
      return Codes.OK;
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "readSObjectData: " + e.Message);
      return Store.ResultOf(e);
    }
  }

  internal string ReadValue(ErrorContainer ec, string type, string id, string field, ref int result) {
    SObjectData data = new SObjectData();
    result = Read(ec, type, id, data);
    string value = "";
    if (result == Codes.OK && !data.GetField(field, out value)) {
      ec?.Push(Logger.LOG_ERR, "readSObjectValueForField: " + type + " has no field " + field);
      result = Codes.DB_ERROR;
    }
    return value;
  }

  internal int FindSObjectForId(ErrorContainer ec, string id, out string type) {
    type = "";
    SObject schema = SchemaForId(id);
    if (schema != null) {
      type = schema.objectType;
      return Codes.OK;
    }
    ec?.Push(Logger.LOG_INFO, "findSObjectforId: no object type for " + id);
    return Codes.DB_RECORD_NOT_FOUND;
  }

  /// <summary>An id this engine gave a record created here that no sync has sent yet.</summary>
  internal bool IsLocalId(string id) {
    SObject schema = SchemaForId(id);
    return schema != null && db != null
      && Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM " + Store.Quote(schema.objectType) + " WHERE Id = @p0 AND GarnoviaDirty = 1", id), CultureInfo.InvariantCulture) > 0;
  }

  internal void SetViewed(string type, string id) {
    if (Have(type))
      db?.Exec("UPDATE " + Store.Quote(type) + " SET GarnoviaViewed = @p0 WHERE Id = @p1", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), id);
  }

  #endregion

  #region Writing

  static string BoolText(string value) {
    string v = (value ?? "").Trim().ToLowerInvariant();
    return v == "true" || v == "1" || v == "yes" ? "TRUE" : "FALSE";
  }

  /// <summary>A value as the column keeps it: booleans TRUE/FALSE, empty text as NULL.</summary>
  static object ColumnValue(SObjectFieldSchemaListEntry f, SObjectFieldData data) {
    if (data.isNull)
      return null;
    if (f.type == "boolean")
      return BoolText(data.value);
    if (data.value.Length == 0)
      return null;
    if (f.IsNumeric()) {
      double d;
      if (double.TryParse(data.value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
        return f.type == "int" ? (object)(long)Math.Round(d) : d;
    }
    return data.value;
  }

  /// <summary>Reports a write to the app: which stores it allows, and that the local one took it.</summary>
  void ReportWrite(int result) {
    object enabled = Engine.Call(callbacks?.GetEnabledDatastoresFunc);
    Engine.Call(callbacks?.NotifyDatastoresResultFunc, enabled is int e ? e : Codes.SFDS_LOCAL, Codes.SFDS_LOCAL, false, result);
  }

  int WriteDenied(ErrorContainer ec, string what) {
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, what + ": the store is not open");
      return Codes.DB_APP_UNAVAILABLE;
    }
    return Codes.OK;
  }

  /// <summary>
  /// Creates a record with a new id of the type's key prefix. Fields the type does not have or
  /// that are not createable are left out; the engine sets the system fields, the owner, defaults
  /// of picklists and checkboxes and a compound name. A required field left empty refuses the
  /// create.
  /// </summary>
  internal int Create(ErrorContainer ec, string type, SObjectData value, out string id) {
    id = "";
    int denied = WriteDenied(ec, "createSObjectData");
    if (denied != Codes.OK)
      return denied;
    SObject schema = Schema(type);
    if (schema == null) {
      ec?.Push(Logger.LOG_ERR, "createSObjectData: no table for " + type);
      return Codes.DB_NO_SCHEMA;
    }
    Dictionary<string, object> row = new Dictionary<string, object>();
    foreach (SObjectFieldSchemaListEntry f in schema.fields) {
      SObjectFieldData data = value.FieldFor(f.name);
      if (data != null && f.createable)
        row[f.name] = ColumnValue(f, data);
    }
    string now = Engine.Now();
    foreach (SObjectFieldSchemaListEntry f in schema.fields) {
      object v;
      if (row.TryGetValue(f.name, out v) && v != null)
        continue;
      if (f.name == "CreatedDate" || f.name == "LastModifiedDate" || f.name == "SystemModstamp")
        row[f.name] = now;
      else if (f.name == "CreatedById" || f.name == "LastModifiedById" || f.name == "OwnerId")
        row[f.name] = UserId;
      else if (f.type == "boolean")
        row[f.name] = "FALSE";
      else if (f.type == "picklist" && f.picklistEntries.Any(p => p.defaultValue && p.active))
        row[f.name] = f.picklistEntries.First(p => p.defaultValue && p.active).value;
    }
    SetCompoundNames(schema, row);
    List<string> missing = schema.fields.Where(f => f.createable && !f.nillable && !f.defaultedOnCreate && f.type != "boolean"
      && (!row.ContainsKey(f.name) || row[f.name] == null)).Select(f => f.label).ToList();
    if (missing.Count > 0) {
      string message = "Required fields are missing: [" + string.Join(", ", missing) + "]";
      if (ec != null) {
        ec.sfError = "REQUIRED_FIELD_MISSING";
        ec.sfErrorDescription = message;
        ec.Push(Logger.LOG_ERR, "createSObjectData (" + type + "): " + message);
      }
      ReportWrite(Codes.SYNC_ERROR);
      return Codes.DB_CONSTRAINT;
    }
    id = Engine.NewId(schema.keyPrefix);
    row["Id"] = id;
    try {
      lock (db.Gate) {
        List<string> names = row.Keys.ToList();
        db.Exec("INSERT INTO " + Store.Quote(type) + " (" + string.Join(", ", names.Select(Store.Quote)) + ", GarnoviaDirty) VALUES ("
          + string.Join(", ", names.Select((n, i) => "@p" + i)) + ", 1)", names.Select(n => row[n]).ToArray());
        Reindex(schema, id);
      }
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "createSObjectData: " + e.Message);
      id = "";
      ReportWrite(Codes.SYNC_ERROR);
      return Store.ResultOf(e);
    }
    Logger.Write(Logger.LOG_INFO, "sfsub: created " + type + " " + id);
    ReportWrite(Codes.OK);
    return Codes.OK;
  }

  /// <summary>
  /// Changes the fields the app gives (those the type has and allows to update) and the system
  /// fields; the record then counts as a local change.
  /// </summary>
  internal int Update(ErrorContainer ec, string type, string id, SObjectData value) {
    int denied = WriteDenied(ec, "updateSObjectData");
    if (denied != Codes.OK)
      return denied;
    SObject schema = Schema(type);
    if (schema == null) {
      ec?.Push(Logger.LOG_ERR, "updateSObjectData: no table for " + type);
      return Codes.DB_NO_SCHEMA;
    }
    SObjectData current = new SObjectData();
    int read = Read(ec, type, id, current);
    if (read != Codes.OK)
      return read;
    Dictionary<string, object> row = new Dictionary<string, object>();
    foreach (SObjectFieldSchemaListEntry f in schema.fields) {
      SObjectFieldData data = value.FieldFor(f.name);
      if (data != null && f.updateable)
        row[f.name] = ColumnValue(f, data);
    }
    foreach (SObjectFieldSchemaListEntry f in schema.fields) {
      if (!row.ContainsKey(f.name) && f.name != "Id") {
        SObjectFieldData data = Containers.Find(current.fields, f.name);
        if (data != null)
          row[f.name] = ColumnValue(f, data);
      }
    }
    string now = Engine.Now();
    if (schema.HasField("LastModifiedDate"))
      row["LastModifiedDate"] = now;
    if (schema.HasField("SystemModstamp"))
      row["SystemModstamp"] = now;
    if (schema.HasField("LastModifiedById"))
      row["LastModifiedById"] = UserId;
    SetCompoundNames(schema, row);
    List<string> missing = schema.fields.Where(f => f.updateable && !f.nillable && f.type != "boolean"
      && (!row.ContainsKey(f.name) || row[f.name] == null)).Select(f => f.label).ToList();
    if (missing.Count > 0) {
      string message = "Required fields are missing: [" + string.Join(", ", missing) + "]";
      if (ec != null) {
        ec.sfError = "REQUIRED_FIELD_MISSING";
        ec.sfErrorDescription = message;
        ec.Push(Logger.LOG_ERR, "updateSObjectData (" + type + " " + id + "): " + message);
      }
      ReportWrite(Codes.SYNC_ERROR);
      return Codes.DB_CONSTRAINT;
    }
    try {
      lock (db.Gate) {
        if (Convert.ToInt64(db.Scalar("SELECT GarnoviaDirty FROM " + Store.Quote(type) + " WHERE Id = @p0", id), CultureInfo.InvariantCulture) == 0)
          db.Exec("INSERT OR REPLACE INTO GarnoviaSent (Id, Type, Data) VALUES (@p0, @p1, @p2)", id, type,
            new JsonObject(current.fields.Select(kv => new KeyValuePair<string, JsonNode>(kv.Key, kv.Value.isNull ? null : JsonValue.Create(kv.Value.value)))).ToJsonString());
        List<string> names = row.Keys.ToList();
        List<object> args = names.Select(n => row[n]).ToList();
        args.Add(id);
        db.Exec("UPDATE " + Store.Quote(type) + " SET " + string.Join(", ", names.Select((n, i) => Store.Quote(n) + " = @p" + i))
          + ", GarnoviaDirty = CASE GarnoviaDirty WHEN 1 THEN 1 ELSE 2 END WHERE Id = @p" + names.Count, args.ToArray());
        Reindex(schema, id);
      }
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "updateSObjectData: " + e.Message);
      ReportWrite(Codes.SYNC_ERROR);
      return Store.ResultOf(e);
    }
    Logger.Write(Logger.LOG_INFO, "sfsub: updated " + type + " " + id);
    ReportWrite(Codes.OK);
    return Codes.OK;
  }

  /// <summary>
  /// Deletes a record, and the children its type deletes with it (cascading relationships). A
  /// record that was sent before is remembered as a delete to send.
  /// </summary>
  internal int Delete(ErrorContainer ec, string type, string id, out string failureMessage) {
    failureMessage = "";
    int denied = WriteDenied(ec, "deleteSObjectData");
    if (denied != Codes.OK)
      return denied;
    SObject schema = Schema(type);
    if (schema == null) {
      failureMessage = "no table for " + type;
      ec?.Push(Logger.LOG_ERR, "deleteSObjectData: " + failureMessage);
      return Codes.DB_NO_SCHEMA;
    }
    try {
      lock (db.Gate) {
        object dirty = db.Scalar("SELECT GarnoviaDirty FROM " + Store.Quote(type) + " WHERE Id = @p0", id);
        if (dirty == null) {
          failureMessage = "no " + type + " " + id;
          ec?.Push(Logger.LOG_ERR, "deleteSObjectData: " + failureMessage);
          return Codes.DB_RECORD_NOT_FOUND;
        }
        foreach (SObjectRelationship r in schema.childRelationships.Where(r => r.cascadeDelete && Have(r.childSObject))) {
          foreach (KeyValuePair<string, string>[] child in db.Rows("SELECT Id FROM " + Store.Quote(r.childSObject) + " WHERE " + Store.Quote(r.field) + " = @p0", id)) {
            string ignored;
            Delete(ec, r.childSObject, child[0].Value, out ignored);
          }
        }
        Unindex(schema, id);
        db.Exec("DELETE FROM " + Store.Quote(type) + " WHERE Id = @p0", id);
        if (Convert.ToInt64(dirty, CultureInfo.InvariantCulture) != 1)
          db.Exec("INSERT OR REPLACE INTO GarnoviaDeleted (Id, Type, DeletedDate) VALUES (@p0, @p1, @p2)", id, type, Engine.Now());
      }
    } catch (SqliteException e) {
      failureMessage = e.Message;
      ec?.Push(Logger.LOG_ERR, "deleteSObjectData: " + e.Message);
      ReportWrite(Codes.SYNC_ERROR);
      return Store.ResultOf(e);
    }
    Logger.Write(Logger.LOG_INFO, "sfsub: deleted " + type + " " + id);
    ReportWrite(Codes.OK);
    return Codes.OK;
  }

  /// <summary>The app's UPDATE statement on the type's table; the rows its WHERE text selects count as local changes.</summary>
  internal int UpdateSql(ErrorContainer ec, string type, string whereClause, string updateQuery, ref int numUpdated) {
    int denied = WriteDenied(ec, "updateSqlQuery");
    if (denied != Codes.OK)
      return denied;
    if (!Have(type)) {
      ec?.Push(Logger.LOG_ERR, "updateSqlQuery: no table for " + type);
      return Codes.DB_NO_SCHEMA;
    }
    try {
      lock (db.Gate) {
        db.Exec("UPDATE " + Store.Quote(type) + " SET GarnoviaDirty = CASE GarnoviaDirty WHEN 1 THEN 1 ELSE 2 END"
          + (string.IsNullOrWhiteSpace(whereClause) ? "" : " WHERE " + whereClause));
        numUpdated = db.Exec(updateQuery);
      }
      return Codes.OK;
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "updateSqlQuery: " + e.Message);
      return Store.ResultOf(e);
    }
  }

  void SetCompoundNames(SObject schema, Dictionary<string, object> row) {
    foreach (SObjectFieldSchemaListEntry f in schema.fields) {
      List<string> parts = Engine.Describe.CompoundOf(schema.objectType, f.name);
      if (parts == null)
        continue;
      row[f.name] = string.Join(" ", parts.Select(p => row.TryGetValue(p, out object v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : null)
        .Where(v => !string.IsNullOrEmpty(v)));
    }
  }

  void Reindex(SObject schema, string id) {
    List<string> fields = SearchFields(schema);
    if (fields.Count == 0)
      return;
    Unindex(schema, id);
    db.Exec("INSERT INTO " + Store.Quote(schema.objectType + "_FTS") + " (docid, " + string.Join(", ", fields.Select(Store.Quote)) + ") SELECT rowid, "
      + string.Join(", ", fields.Select(Store.Quote)) + " FROM " + Store.Quote(schema.objectType) + " WHERE Id = @p0", id);
  }

  void Unindex(SObject schema, string id) {
    if (SearchFields(schema).Count == 0)
      return;
    db.Exec("DELETE FROM " + Store.Quote(schema.objectType + "_FTS") + " WHERE docid IN (SELECT rowid FROM " + Store.Quote(schema.objectType) + " WHERE Id = @p0)", id);
  }

  /// <summary>Builds the search indexes anew from the tables.</summary>
  internal int InitializeSearchEngine(ErrorContainer ec) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    try {
      lock (db.Gate) {
        foreach (SObject schema in schemas.Values) {
          List<string> fields = SearchFields(schema);
          if (fields.Count == 0)
            continue;
          string fts = Store.Quote(schema.objectType + "_FTS");
          db.Exec("DELETE FROM " + fts);
          db.Exec("INSERT INTO " + fts + " (docid, " + string.Join(", ", fields.Select(Store.Quote)) + ") SELECT rowid, "
            + string.Join(", ", fields.Select(Store.Quote)) + " FROM " + Store.Quote(schema.objectType));
        }
      }
      return Codes.OK;
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "initializeSearchEngine: " + e.Message);
      return Store.ResultOf(e);
    }
  }

  #endregion

  #region Files and attachments

  /// <summary>Writes a record as the server makes it (its own fields included) with a new id, as a local change.</summary>
  string Insert(string type, Dictionary<string, object> row) {
    SObject schema = Schema(type);
    string id = row.ContainsKey("Id") ? (string)row["Id"] : Engine.NewId(schema.keyPrefix);
    string now = Engine.Now();
    row["Id"] = id;
    foreach (string f in new[] { "CreatedDate", "LastModifiedDate", "SystemModstamp" }.Where(schema.HasField))
      row[f] = now;
    foreach (string f in new[] { "CreatedById", "LastModifiedById", "OwnerId" }.Where(schema.HasField))
      row[f] = UserId;
    List<string> names = row.Keys.Where(schema.HasField).ToList();
    db.Exec("INSERT INTO " + Store.Quote(type) + " (" + string.Join(", ", names.Select(Store.Quote)) + ", GarnoviaDirty) VALUES ("
      + string.Join(", ", names.Select((n, i) => "@p" + i)) + ", 1)", names.Select(n => row[n]).ToArray());
    Reindex(schema, id);
    return id;
  }

  /// <summary>
  /// A file, as the server stores one: a new version of the document named in the model (a new
  /// document when none is), marked latest, and the document's link to the record the model names.
  /// </summary>
  internal int CreateLinkedContentDocument(ErrorContainer ec, SObjectContentModel cm) {
    int denied = WriteDenied(ec, "createLinkedContentDocument");
    if (denied != Codes.OK)
      return denied;
    if (!Have("ContentDocument") || !Have("ContentVersion") || !Have("ContentDocumentLink")) {
      ec?.Push(Logger.LOG_ERR, "createLinkedContentDocument: no tables for files");
      return Codes.DB_NO_SCHEMA;
    }
    byte[] bytes;
    try {
      bytes = Convert.FromBase64String(cm.base64 ?? "");
    } catch (FormatException e) {
      ec?.Push(Logger.LOG_ERR, "createLinkedContentDocument: " + e.Message);
      return Codes.DB_ERROR;
    }
    bool newDocument = string.IsNullOrEmpty(cm.contentDocumentId);
    string docId = newDocument ? Engine.NewId(Schema("ContentDocument").keyPrefix) : cm.contentDocumentId;
    string extension = (cm.extension ?? "").TrimStart('.');
    string title = cm.title.Length > 0 ? cm.title : Path.GetFileNameWithoutExtension(cm.fileName);
    string versionId, linkId = "";
    try {
      lock (db.Gate) {
        if (!newDocument && db.Scalar("SELECT Id FROM [ContentDocument] WHERE Id = @p0", docId) == null) {
          ec?.Push(Logger.LOG_ERR, "createLinkedContentDocument: no ContentDocument " + docId);
          return Codes.DB_RECORD_NOT_FOUND;
        }
        db.Exec("UPDATE [ContentVersion] SET IsLatest = 'FALSE' WHERE ContentDocumentId = @p0", docId);
        versionId = Insert("ContentVersion", new Dictionary<string, object> {
          ["ContentDocumentId"] = docId, ["Title"] = title, ["Description"] = cm.description, ["PathOnClient"] = cm.fileName, ["VersionData"] = cm.base64,
          ["FileType"] = extension.ToUpperInvariant(), ["FileExtension"] = extension, ["ContentSize"] = bytes.Length, ["IsLatest"] = "TRUE",
          ["Origin"] = string.IsNullOrEmpty(cm.origin) ? "C" : cm.origin, ["FirstPublishLocationId"] = cm.linkedEntityId });
        Dictionary<string, object> document = new Dictionary<string, object> {
          ["Id"] = docId, ["Title"] = title, ["FileType"] = extension.ToUpperInvariant(), ["FileExtension"] = extension, ["ContentSize"] = bytes.Length, ["LatestPublishedVersionId"] = versionId };
        if (newDocument)
          Insert("ContentDocument", document);
        else
          db.Exec("UPDATE [ContentDocument] SET Title = @p0, FileType = @p1, FileExtension = @p2, ContentSize = @p3, LatestPublishedVersionId = @p4, LastModifiedDate = @p5, "
            + "GarnoviaDirty = CASE GarnoviaDirty WHEN 1 THEN 1 ELSE 2 END WHERE Id = @p6", title, extension.ToUpperInvariant(), extension, bytes.Length, versionId, Engine.Now(), docId);
        if (!string.IsNullOrEmpty(cm.linkedEntityId) && db.Scalar("SELECT Id FROM [ContentDocumentLink] WHERE ContentDocumentId = @p0 AND LinkedEntityId = @p1", docId, cm.linkedEntityId) == null)
          linkId = Insert("ContentDocumentLink", new Dictionary<string, object> {
            ["ContentDocumentId"] = docId, ["LinkedEntityId"] = cm.linkedEntityId, ["ShareType"] = "V", ["Visibility"] = "AllUsers" });
      }
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "createLinkedContentDocument: " + e.Message);
      ReportWrite(Codes.SYNC_ERROR);
      return Store.ResultOf(e);
    }
    cm.contentDocumentId = docId;
    cm.contentVersionId = versionId;
    cm.contentDocumentLinkId = linkId;
    Logger.Write(Logger.LOG_INFO, "sfsub: created file " + docId + " version " + versionId);
    ReportWrite(Codes.OK);
    return Codes.OK;
  }

  /// <summary>Deletes files: each document with its versions and links.</summary>
  internal int DeleteContentDocuments(ErrorContainer ec, List<string> ids) {
    foreach (string id in ids) {
      string ignored;
      int r = Delete(ec, "ContentDocument", id, out ignored);
      if (r != Codes.OK)
        return r;
    }
    return Codes.OK;
  }

  /// <summary>Where a file's latest version is kept on the phone (content/&lt;document id&gt;/&lt;file name&gt;), its data and title.</summary>
  internal int ContentDocumentInfo(ErrorContainer ec, string id, out string filePath, out string thumbPath, out string base64, out string title) {
    filePath = thumbPath = base64 = title = "";
    SObjectData document = new SObjectData(), version = new SObjectData();
    int r = Read(ec, "ContentDocument", id, document);
    if (r != Codes.OK)
      return r;
    string versionId, name;
    document.GetField("Title", out title);
    document.GetField("LatestPublishedVersionId", out versionId);
    r = Read(ec, "ContentVersion", versionId, version);
    if (r != Codes.OK)
      return r;
    version.GetField("VersionData", out base64);
    version.GetField("PathOnClient", out name);
    name = string.Join("_", (Path.GetFileName(name).Length > 0 ? Path.GetFileName(name) : title).Split(Path.GetInvalidFileNameChars()));
    filePath = Path.Combine(Engine.DataPath("content"), id, name);
    thumbPath = Path.Combine(Engine.DataPath("content"), id, "thumb-" + name);
    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
    return Codes.OK;
  }

  /// <summary>Writes a record's base64 field (an attachment's body, a version's data) to the file the app names.</summary>
  internal int DownloadBase64(ErrorContainer ec, string type, string field, string id, string path) {
    int r = Codes.OK;
    string data = ReadValue(ec, type, id, field, ref r);
    if (r != Codes.OK || data.Length == 0)
      return Codes.SYNC_ERROR;
    try {
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      File.WriteAllBytes(path, Convert.FromBase64String(data));
      return Codes.OK;
    } catch (Exception e) {
      ec?.Push(Logger.LOG_ERR, "downloadBase64Document: " + e.Message);
      return Codes.SYNC_ERROR;
    }
  }

  internal int UpdateAttachmentBody(ErrorContainer ec, string id, string body) {
    int denied = WriteDenied(ec, "updateAttachmentBody");
    if (denied != Codes.OK || !Have("Attachment"))
      return denied != Codes.OK ? denied : Codes.DB_NO_SCHEMA;
    int n = db.Exec("UPDATE [Attachment] SET Body = @p0, BodyLength = @p1, GarnoviaDirty = CASE GarnoviaDirty WHEN 1 THEN 1 ELSE 2 END WHERE Id = @p2",
      body, (body ?? "").Length * 3 / 4, id);
    return n > 0 ? Codes.OK : Codes.DB_RECORD_NOT_FOUND;
  }

  #endregion

  #region Local changes and sync

  internal int CalcNumUnpushedChanges(ErrorContainer ec, ref uint count) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    long n = Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM GarnoviaDeleted"), CultureInfo.InvariantCulture);
    foreach (string type in schemas.Keys)
      n += Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM " + Store.Quote(type) + " WHERE GarnoviaDirty <> 0"), CultureInfo.InvariantCulture);
    count = (uint)n;
    return Codes.OK;
  }

  /// <summary>
  /// Drops the local changes: records created here and never sent are deleted, the deletes waiting
  /// to be sent are forgotten, and updated records get back the values the server has for them
  /// (those the last sync sent) and count as unchanged again.
  /// </summary>
  internal int DiscardDirty(ErrorContainer ec) {
    int denied = WriteDenied(ec, "discardDirtyObjects");
    if (denied != Codes.OK)
      return denied;
    try {
      lock (db.Gate) {
        foreach (KeyValuePair<string, string>[] sent in db.Rows("SELECT Id, Type FROM GarnoviaSent"))
          PutBackSent(ec, sent[1].Value, sent[0].Value);
        foreach (SObject schema in schemas.Values) {
          string table = Store.Quote(schema.objectType);
          foreach (KeyValuePair<string, string>[] row in db.Rows("SELECT Id FROM " + table + " WHERE GarnoviaDirty = 1"))
            Unindex(schema, row[0].Value);
          db.Exec("DELETE FROM " + table + " WHERE GarnoviaDirty = 1");
          db.Exec("UPDATE " + table + " SET GarnoviaDirty = 0 WHERE GarnoviaDirty <> 0");
        }
        db.Exec("DELETE FROM GarnoviaDeleted");
      }
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "discardDirtyObjects: " + e.Message);
      return Store.ResultOf(e);
    }
    Logger.Write(Logger.LOG_INFO, "sfsub: local changes discarded");
    return Codes.OK;
  }

  /// <summary>
  /// Fixes the records marked updated that hold again the values the last sync sent (their fields
  /// edited back, or saved unchanged): with nothing to send they get those values back, system
  /// fields too, and count as unchanged. Records with real local changes keep them.
  /// </summary>
  internal int FixDirty(ErrorContainer ec) {
    int denied = WriteDenied(ec, "fixDirtyObjects");
    if (denied != Codes.OK)
      return denied;
    int n = 0;
    lock (db.Gate) {
      foreach (KeyValuePair<string, string>[] sent in db.Rows("SELECT Id, Type, Data FROM GarnoviaSent")) {
        SObject schema = Schema(sent[1].Value);
        SObjectData current = new SObjectData();
        JsonObject data = JsonNode.Parse(sent[2].Value).AsObject();
        if (schema != null && Read(ec, schema.objectType, sent[0].Value, current) == Codes.OK && schema.fields.Where(f => f.updateable)
          .All(f => Containers.Find(current.fields, f.name) is SObjectFieldData v && (v.isNull ? null : v.value) == (string)data[f.name])
          && PutBackSent(ec, schema.objectType, sent[0].Value) == Codes.OK)
          n++;
      }
    }
    Logger.Write(Logger.LOG_INFO, "sfsub: " + n + " record(s) marked changed with nothing changed fixed");
    return Codes.OK;
  }

  internal bool SyncRunning => syncRunning;

  internal int GetSyncInfo(out string beginDate, out string endDate, ref int generation, ref int successRuns, ref bool runAnalyze, ref int state) {
    beginDate = Property("syncWindowBeginDate") ?? "";
    endDate = Property("syncWindowEndDate") ?? "";
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    generation = IntProperty("syncGeneration");
    successRuns = IntProperty("syncSuccessRuns");
    runAnalyze = false;
    state = syncRunning ? Codes.SYNC_STATE_QUERYING_MODIFIED : Codes.SYNC_STATE_NOT_IN_PROGRESS;
    return Codes.OK;
  }

  /// <summary>
  /// A sync: no server to fetch from or send to, so the local changes (a single object sync: its
  /// root record's only) are marked as sent (unless a validation rule refuses one) and a
  /// generation is counted (a normal sync, which also takes in changed describes) or the record is
  /// just refreshed (a mini or single object sync). Progress, log lines and the result reach the
  /// app through its callbacks.
  /// </summary>
  internal int Sync(ErrorContainer ec, SyncArgs sa) {
    if (db == null) {
      ec?.Push(Logger.LOG_ERR, "sync: the store is not open");
      return Codes.SYNC_ERROR;
    }
    lock (this) {
      if (syncRunning)
        return Codes.SYNC_IN_PROGRESS;
      syncRunning = true;
      interruptRequested = false;
    }
    int result = Codes.OK;
    refused = null;
    try {
      string begin = Engine.Now();
      Engine.Call(callbacks?.SyncLogFunc, Logger.LOG_INFO, "Sync started (" + (sa?.Description() ?? "normal") + ")");
      Engine.Call(callbacks?.SyncPercentDoneFunc, 1, 0.0);
      if (sa == null || sa.kind == SyncArgs.Normal)
        MigrateChangedSchemas();
      List<string> types = schemas.Keys.ToList();
      string root = sa?.kind == SyncArgs.SingleObject ? sa.rootObjectId : null;
      long total = 0;
      for (int i = 0; i < types.Count; i++) {
        if (ServerTime(Engine.Describe.SyncSeconds / types.Count)) {
          result = Codes.SYNC_INTERRUPTED;
          break;
        }
        result = Refused(ec, types[i], root);
        if (result != Codes.OK)
          break;
        db.Exec("DELETE FROM GarnoviaSent WHERE Type = @p1 AND (@p0 IS NULL OR Id = @p0)", root, types[i]);
        int sent = db.Exec("UPDATE " + Store.Quote(types[i]) + " SET GarnoviaDirty = 0 WHERE GarnoviaDirty <> 0 AND (@p0 IS NULL OR Id = @p0)", root);
        total += sent;
        if (sent > 0)
          Engine.Call(callbacks?.SyncLogFunc, Logger.LOG_INFO, types[i] + ": " + sent + " local change(s) marked as sent");
        Engine.Call(callbacks?.SyncPercentDoneFunc, 1, (i + 1) / (double)types.Count);
      }
      if (result == Codes.OK) {
        total += db.Exec("DELETE FROM GarnoviaDeleted WHERE @p0 IS NULL OR Id = @p0", root);
        if (sa == null || sa.kind == SyncArgs.Normal) {
          SetProperty("syncGeneration", (IntProperty("syncGeneration") + 1).ToString(CultureInfo.InvariantCulture));
          SetProperty("syncSuccessRuns", (IntProperty("syncSuccessRuns") + 1).ToString(CultureInfo.InvariantCulture));
          SetProperty("syncWindowBeginDate", Property("syncWindowBeginDate") ?? begin);
          SetProperty("syncWindowEndDate", Engine.Now());
        }
        Engine.Call(callbacks?.SyncLogFunc, Logger.LOG_INFO, "Sync completed: " + total + " local change(s) sent, nothing to receive");
      } else {
        Engine.Call(callbacks?.SyncLogFunc, Logger.LOG_INFO, result == Codes.SYNC_INTERRUPTED ? "Sync interrupted" : "Sync stopped: " + ec?.sfErrorDescription);
      }
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "sync: " + e.Message);
      result = Codes.SYNC_ERROR;
    } finally {
      syncRunning = false;
    }
    Engine.Call(callbacks?.NotifySyncResultFunc, result);
    return result;
  }

  /// <summary>
  /// The server's validation rules (the describe file's "validationRules" of a type: a field, a
  /// pattern its value must match, a message) applied to the type's local changes: the first record
  /// that breaks one is refused, and the sync stops there until the record is corrected or its
  /// change abandoned.
  /// </summary>
  int Refused(ErrorContainer ec, string type, string root) {
    foreach (JsonNode rule in Engine.Describe.ValidationRules(type)) {
      string field = (string)rule["field"];
      if (!Schema(type).HasField(field))
        continue;
      foreach (KeyValuePair<string, string>[] row in db.Rows("SELECT Id, GarnoviaDirty, " + Store.Quote(field) + " FROM " + Store.Quote(type) + " WHERE GarnoviaDirty <> 0 AND (@p0 IS NULL OR Id = @p0)", root)) {
        string value = row[2].Value ?? "";
        if (Regex.IsMatch(value, (string)rule["pattern"]))
          continue;
        refused = new ResolveItem { op = row[1].Value == "1" ? Codes.RESOLVE_OP_CREATE : Codes.RESOLVE_OP_UPDATE, type = type, id = row[0].Value, field = field, localValue = value };
        if (ec != null) {
          ec.sfError = "FIELD_CUSTOM_VALIDATION_EXCEPTION";
          ec.sfErrorDescription = (string)rule["message"] ?? "";
          ec.Push(Logger.LOG_ERR, "sync: the server refused " + type + " " + row[0].Value + ": " + ec.sfErrorDescription);
        }
        return Codes.SYNC_FIELD_VALIDATION;
      }
    }
    return Codes.OK;
  }

  sealed class ResolveItem {
    public int op;
    public string type, id, field, localValue;
  }

  ResolveItem refused;

  internal int GetResolveInfo(ref int op, out string type, out string id, out string field, SObjectFieldData localValue) {
    ResolveItem r = refused;
    op = r?.op ?? 0;
    type = r?.type ?? "";
    id = r?.id ?? "";
    field = r?.field ?? "";
    if (r != null && localValue != null)
      localValue.SetField(r.localValue);
    return Codes.OK;
  }

  /// <summary>
  /// Resolves the refused record: abandoning its create deletes it, abandoning its update puts back
  /// the values the last sync sent.
  /// </summary>
  internal int Resolve(ErrorContainer ec, int action, string type, string id) {
    int result;
    if (action == Codes.RESOLVE_ACTION_ABANDON_CREATE) {
      string ignored;
      result = Delete(ec, type, id, out ignored);
    } else if (action == Codes.RESOLVE_ACTION_ABANDON_UPDATE) {
      result = PutBackSent(ec, type, id);
    } else {
      ec?.Push(Logger.LOG_ERR, "resolve: action " + action + " does not apply to a refused record");
      return Codes.SYNC_INVALID_RESOLVE;
    }
    if (result != Codes.OK)
      return Codes.SYNC_ERROR;
    refused = null;
    return Codes.OK;
  }

  int PutBackSent(ErrorContainer ec, string type, string id) {
    SObject schema = Schema(type);
    string data = db?.Scalar("SELECT Data FROM GarnoviaSent WHERE Id = @p0", id) as string;
    if (schema == null || data == null) {
      ec?.Push(Logger.LOG_ERR, "resolve: no values sent before for " + type + " " + id);
      return Codes.DB_RECORD_NOT_FOUND;
    }
    List<KeyValuePair<string, JsonNode>> sent = JsonNode.Parse(data).AsObject().Where(kv => kv.Key != "Id" && schema.HasField(kv.Key)).ToList();
    List<object> args = sent.Select(kv => (object)(string)kv.Value).ToList();
    args.Add(id);
    lock (db.Gate) {
      db.Exec("UPDATE " + Store.Quote(type) + " SET " + string.Join(", ", sent.Select((kv, i) => Store.Quote(kv.Key) + " = @p" + i))
        + ", GarnoviaDirty = 0 WHERE Id = @p" + sent.Count, args.ToArray());
      db.Exec("DELETE FROM GarnoviaSent WHERE Id = @p0", id);
      Reindex(schema, id);
    }
    return Codes.OK;
  }

  /// <summary>
  /// The server's describes as the sync finds them: each type whose describe changed since the
  /// store was opened gets its new schema and the columns of its new fields, between the app's
  /// schema change notifications, with a log line for each.
  /// </summary>
  void MigrateChangedSchemas() {
    DescribeFile describe = Engine.Describe;
    List<SObject> changed = new List<SObject>();
    foreach (string type in wanted.Where(t => schemas.ContainsKey(t) && describe.Has(t))) {
      SObject schema = new SObject();
      schema.Parse(describe.ObjectDescribe(type).ToJsonString());
      if (schema.describeJson != schemas[type].describeJson)
        changed.Add(schema);
    }
    if (changed.Count == 0)
      return;
    Engine.Call(callbacks?.NotifySchemaChangeFunc, true);
    foreach (SObject schema in changed) {
      SObject old = schemas[schema.objectType];
      List<string> added = schema.fields.Where(f => !old.HasField(f.name)).Select(f => f.name).ToList();
      List<string> removed = old.fields.Where(f => !schema.HasField(f.name)).Select(f => f.name).ToList();
      CreateTable(schema);
      schemas[schema.objectType] = schema;
      Engine.Call(callbacks?.SchemaChangeLogFunc, Logger.LOG_INFO, schema.objectType + ": "
        + (added.Count + removed.Count == 0 ? "describe changed" : string.Join(", ", added.Select(n => n + " added").Concat(removed.Select(n => n + " removed")))));
    }
    ServerTime(describe.SyncSeconds);
    Engine.Call(callbacks?.NotifySchemaChangeFunc, false);
  }

  /// <summary>
  /// Waits the time the server takes to answer (the describe file's syncSeconds: for the changed
  /// describes, and for the records spread over the object types); true when an interrupt came.
  /// </summary>
  bool ServerTime(double seconds) {
    for (DateTime until = DateTime.UtcNow.AddSeconds(seconds); !interruptRequested && DateTime.UtcNow < until; )
      System.Threading.Thread.Sleep(50);
    return interruptRequested;
  }

  internal int RequestSyncInterrupt() {
    if (syncRunning)
      interruptRequested = true;
    return Codes.OK;
  }

  /// <summary>Deletes the store's file; the next init makes a new one.</summary>
  internal int DeleteDb(ErrorContainer ec) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    string path = db.FilePath;
    ShutdownNow();
    SqliteConnection.ClearAllPools();
    try {
      System.IO.File.Delete(path);
      return Codes.OK;
    } catch (System.IO.IOException e) {
      ec?.Push(Logger.LOG_ERR, "deleteSalesforceDb: " + e.Message);
      return Codes.DB_ERROR;
    }
  }

  #endregion

  #region Layouts and list views

  internal int DescribeLayout(ErrorContainer ec, string type, out string json) {
    json = "";
    JsonObject layout = Have(type) || type == "Global" ? Engine.Describe.Layout(type) : null;
    if (layout == null) {
      ec?.Push(Logger.LOG_INFO, "getDescribeLayout: no layout for " + type);
      return Codes.DB_RECORD_NOT_FOUND;
    }
    json = layout.ToJsonString();
    return Codes.OK;
  }

  /// <summary>A quick action as the server describes it (type, label, target, parent field, default values as JSON); empty for an unknown name.</summary>
  internal Map<string> QuickActionMap(string name) {
    Map<string> map = new Map<string>();
    JsonObject action = Engine.Describe.QuickAction(name);
    if (action == null)
      return map;
    foreach (string key in new[] { "type", "label", "targetSobjectType", "targetParentField", "targetRecordTypeId" })
      if (action[key] != null)
        map[key] = (string)action[key];
    map["defaultValues"] = action["defaultValues"]?.ToJsonString() ?? "[]";
    return map;
  }

  internal int QuickActionLayout(ErrorContainer ec, string name, out string json) {
    JsonObject layout = Engine.Describe.QuickActionLayout(name);
    json = layout?.ToJsonString() ?? "";
    if (layout == null) {
      ec?.Push(Logger.LOG_INFO, "getQuickActionLayout: no quick action " + name);
      return Codes.DB_RECORD_NOT_FOUND;
    }
    return Codes.OK;
  }

  internal int Describe(ErrorContainer ec, string type, out string json) {
    SObject schema = Schema(type);
    json = schema?.describeJson ?? "";
    if (schema == null) {
      ec?.Push(Logger.LOG_INFO, "getDescribe: no schema for " + type);
      return Codes.DB_NO_SCHEMA;
    }
    return Codes.OK;
  }

  internal int RecordTypeInfo(ErrorContainer ec, string type, out string json) {
    json = Have(type) ? Engine.Describe.RecordTypeMappings(type).ToJsonString() : "";
    return Have(type) ? Codes.OK : Codes.DB_NO_SCHEMA;
  }

  internal int CompactLayoutFields(string type, List<string> names) {
    if (!Have(type))
      return Codes.DB_NO_SCHEMA;
    names.AddRange(Engine.Describe.Strings(type, "compactLayout").Where(n => schemas[type].HasField(n)));
    return Codes.OK;
  }

  /// <summary>The list columns of a type: the app's own columns for it when it set any, else the search layout.</summary>
  internal List<string> ListFields(string type) {
    List<string> custom = Containers.Find(customListLayoutFields, type);
    if (custom != null && custom.Count > 0)
      return new List<string>(custom);
    SObject schema = Schema(type);
    return schema == null ? new List<string>() : Engine.Describe.Strings(type, "searchLayout").Where(schema.HasField).ToList();
  }

  internal List<string> ListFieldLabels(string type) {
    SObject schema = Schema(type);
    List<string> fields = ListFields(type);
    List<string> custom = Containers.Find(customListLayoutFields, type);
    List<string> customLabels = custom != null && custom.Count > 0 ? Containers.Find(customListLayoutFieldLabels, type) : null;
    List<string> labels = new List<string>();
    for (int i = 0; i < fields.Count; i++) {
      string label = customLabels != null && i < customLabels.Count ? customLabels[i] : "-";
      if (label == "-")
        label = schema?.Field(fields[i])?.label ?? fields[i];
      labels.Add(label);
    }
    return labels;
  }

  internal List<Map<string>> ListLayoutDetails(string type) {
    List<Map<string>> details = new List<Map<string>>();
    List<string> fields = ListFields(type);
    List<string> labels = ListFieldLabels(type);
    SObject schema = Schema(type);
    for (int i = 0; i < fields.Count; i++) {
      Map<string> m = new Map<string>();
      m["field"] = type + "." + fields[i];
      m["name"] = fields[i];
      m["label"] = labels[i];
      m["type"] = schema?.Field(fields[i])?.type ?? "";
      details.Add(m);
    }
    return details;
  }

  internal Map<string> ListViewIdMap(string type) {
    Map<string> m = new Map<string>();
    if (listViewsEnabled && Have(type)) {
      foreach (JsonObject lv in Engine.Describe.ListViews(type))
        m[(string)lv["id"]] = (string)lv["label"];
    }
    return m;
  }

  JsonObject ListView(string listViewId, out string type) {
    type = null;
    JsonObject lv = listViewId != null ? Engine.Describe.ListView(listViewId, out type) : null;
    if (lv == null || !Have(type)) {
      type = null;
      return null;
    }
    return lv;
  }

  /// <summary>The columns of a list view; for the app's local list views, the type's list columns.</summary>
  internal List<string> ListViewFields(string type, string listViewId) {
    string lvType;
    JsonObject lv = ListView(listViewId, out lvType);
    if (lv == null)
      return ListFields(type);
    SObject schema = Schema(lvType);
    return lv["fields"].AsArray().Select(n => (string)n).Where(schema.HasField).ToList();
  }

  internal List<string> ListViewFieldLabels(string type, string listViewId) {
    string lvType;
    JsonObject lv = ListView(listViewId, out lvType);
    if (lv == null)
      return ListFieldLabels(type);
    SObject schema = Schema(lvType);
    return ListViewFields(type, listViewId).Select(n => schema.Field(n).label).ToList();
  }

  internal string ListViewWhere(string listViewId) {
    string type;
    return (string)ListView(listViewId, out type)?["where"] ?? "";
  }

  internal string ListViewOrderBy(string listViewId) {
    string type;
    return (string)ListView(listViewId, out type)?["orderBy"] ?? "";
  }

  internal List<FilterField> FilterFields(string type) {
    return Handles.Copy(Containers.Find(filterFields, type) ?? new List<FilterField>());
  }

  #endregion

  #region SOQL

  static readonly Regex SoqlForm = new Regex(@"^\s*SELECT\s+(?<fields>.+?)\s+FROM\s+(?<type>\w+)(?:\s+WHERE\s+(?<where>.+?))?(?:\s+ORDER\s+BY\s+(?<order>.+?))?(?:\s+LIMIT\s+(?<limit>\d+))?\s*$",
    RegexOptions.IgnoreCase | RegexOptions.Singleline);

  /// <summary>
  /// Answers a SOQL query from the store in the server's JSON shape ({totalSize, done, records
  /// with attributes.type and url}); null with the server's error code and message when the query
  /// has another form or names an unknown type or field.
  /// </summary>
  internal string Soql(string query, out string errorCode, out string message) {
    errorCode = "";
    message = "";
    Match m = SoqlForm.Match(query ?? "");
    if (!m.Success) {
      errorCode = "MALFORMED_QUERY";
      message = "only SELECT fields FROM Type [WHERE ...] [ORDER BY ...] [LIMIT n] is answered here";
      return null;
    }
    string type = m.Groups["type"].Value;
    SObject schema = schemas.Values.FirstOrDefault(s => string.Equals(s.objectType, type, StringComparison.OrdinalIgnoreCase));
    if (schema == null) {
      errorCode = "INVALID_TYPE";
      message = "sObject type '" + type + "' is not supported.";
      return null;
    }
    List<string> fields = new List<string>();
    // Each name must be a plain field of the type, so a parent relationship field such as
    // Account.Name, a subquery or COUNT() gives INVALID_FIELD in this stub; Salesforce SOQL
    // accepts all of these in the field list.
    foreach (string raw in m.Groups["fields"].Value.Split(',')) {
      string name = raw.Trim();
      SObjectFieldSchemaListEntry f = schema.fields.FirstOrDefault(x => string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase));
      if (f == null) {
        errorCode = "INVALID_FIELD";
        message = "No such column '" + name + "' on entity '" + schema.objectType + "'.";
        return null;
      }
      fields.Add(f.name);
    }
    string sql = "SELECT " + string.Join(", ", fields.Select(Store.Quote)) + " FROM " + Store.Quote(schema.objectType);
    // The WHERE text goes to SQLite as it is, except that true and false outside quotes become
    // 'TRUE' and 'FALSE'. SOQL-only syntax, such as date literals like TODAY or a parent
    // relationship path, therefore fails in SQLite and comes back as MALFORMED_QUERY in this stub,
    // while Salesforce answers such a query.
    if (m.Groups["where"].Success)
      sql += " WHERE " + Regex.Replace(m.Groups["where"].Value, @"\b(true|false)\b(?=(?:[^']*'[^']*')*[^']*$)", x => "'" + x.Value.ToUpperInvariant() + "'", RegexOptions.IgnoreCase);
    // ORDER BY is also handed to SQLite unchanged. SOQL additions such as NULLS FIRST/LAST or
    // ordering by a relationship field may be rejected here, although Salesforce accepts them.
    if (m.Groups["order"].Success)
      sql += " ORDER BY " + m.Groups["order"].Value;
    if (m.Groups["limit"].Success)
      sql += " LIMIT " + m.Groups["limit"].Value;
    List<KeyValuePair<string, string>[]> rows;
    try {
      rows = db.Rows(sql);
    } catch (SqliteException e) {
      errorCode = "MALFORMED_QUERY";
      message = e.Message;
      return null;
    }
    JsonArray records = Records(schema, rows);
    return new JsonObject { ["totalSize"] = records.Count, ["done"] = true, ["records"] = records }.ToJsonString();
  }

  static readonly Regex SoslForm = new Regex(@"^\s*FIND\s+\{(?<text>(?:\\.|[^\\}])*)\}\s+IN\s+ALL\s+FIELDS\s+RETURNING\s+(?<type>\w+)\s*\((?<fields>[^)]*)\)\s*$",
    RegexOptions.IgnoreCase | RegexOptions.Singleline);

  /// <summary>
  /// Answers a SOSL search (FIND {text} IN ALL FIELDS RETURNING Type(fields)) from the store in the
  /// server's JSON shape ({searchRecords}): the records of the type with a word in one of their
  /// text fields that starts with the text; null with the server's error code and message when the
  /// search has another form or names an unknown type or field.
  /// </summary>
  internal string Sosl(string query, out string errorCode, out string message) {
    Match m = SoslForm.Match(query ?? "");
    SObject schema = m.Success ? schemas.Values.FirstOrDefault(s => string.Equals(s.objectType, m.Groups["type"].Value, StringComparison.OrdinalIgnoreCase)) : null;
    if (schema == null) {
      errorCode = "MALFORMED_SEARCH";
      message = "only FIND {text} IN ALL FIELDS RETURNING Type(fields) of a known type is answered here";
      return null;
    }
    errorCode = "";
    message = "";
    string fields = string.Join(", ", m.Groups["fields"].Value.Split(',').Select(f => Store.Quote(f.Trim())));
    string where = string.Join(" OR ", schema.fields.Where(f => new[] { "string", "textarea", "email", "phone", "url", "picklist", "combobox" }.Contains(f.type))
      .Select(f => "(' ' || " + Store.Quote(f.name) + ") LIKE @p0"));
    try {
      return new JsonObject { ["searchRecords"] = Records(schema, db.Rows("SELECT " + fields + " FROM " + Store.Quote(schema.objectType) + " WHERE " + where,
        "% " + Regex.Replace(m.Groups["text"].Value, @"\\(.)", "$1") + "%")) }.ToJsonString();
    } catch (SqliteException e) {
      errorCode = "INVALID_FIELD";
      message = e.Message;
      return null;
    }
  }

  /// <summary>The rows as the server's records: attributes (type, url), and each value as JSON (booleans and numbers as such).</summary>
  JsonArray Records(SObject schema, List<KeyValuePair<string, string>[]> rows) {
    JsonArray records = new JsonArray();
    foreach (KeyValuePair<string, string>[] row in rows) {
      JsonObject r = new JsonObject();
      string id = row.FirstOrDefault(c => c.Key == "Id").Value;
      r["attributes"] = new JsonObject { ["type"] = schema.objectType, ["url"] = "/services/data/v58.0/sobjects/" + schema.objectType + (id != null ? "/" + id : "") };
      foreach (KeyValuePair<string, string> c in row) {
        SObjectFieldSchemaListEntry f = schema.Field(c.Key);
        if (c.Value == null)
          r[c.Key] = null;
        else if (f != null && f.type == "boolean")
          r[c.Key] = c.Value == "TRUE";
        else if (f != null && f.IsNumeric() && double.TryParse(c.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
          r[c.Key] = d;
        else
          r[c.Key] = c.Value;
      }
      records.Add(r);
    }
    return records;
  }

  #endregion
}

internal class SalesforceSubsystemCallbacks : NativeStruct {
  public object crashLogFunc;
  public object syncBannerEnableFunc;
  public Delegate GetEnabledDatastoresFunc;
  public Delegate NotifyDatastoresResultFunc;
  public Delegate NotifySyncResultFunc;
  public Delegate UseIdlePreventionFunc;
  public Delegate FreeIdlePreventionFunc;
  public Delegate UseNetworkFunc;
  public Delegate FreeNetworkFunc;
  public Delegate SyncLogFunc;
  public Delegate SyncPercentDoneFunc;
  public Delegate NotifySchemaChangeFunc;
  public Delegate SchemaChangeLogFunc;
  public Delegate NotifyDbMigrationFunc;
  public Delegate DbMigrationLogFunc;
  public Delegate InvalidatePageLayout;
  public Delegate InvalidateAllPageLayouts;
  public Delegate NotifySObjectsInitializedFunc;
  public Delegate GetFormattedFieldValueFunc;
  public Delegate GetFormattedDateValueFunc;
  public Delegate GetFormattedNumberValueFunc;
  public Delegate ResolveUserVariablesFunc;
}

internal class SFDCFormulaResult : NativeStruct {
  public double d;
  public long i;
  public string str = "";
  public int type;
  public uint errflags;
  public bool b;
  public bool is_percent;
  public bool is_id;
  public bool is_null;
}

internal class TranslatedId : NativeStruct {
  public string garnoviaId = "";
  public string salesforceId = "";
}

internal class ListView_t : NativeStruct {
  public string listViewId = "";
  public string label = "";
  public string lastModifiedDate = "";
}

internal class FilterField : NativeStruct {
  public string sourceObject = "";
  public string sourceField = "";
  public string sourceLabel = "";
  public string relationshipIdField = "";
  public string filterFieldValue = "";
  public string referenceWhereClause = "";
}

}
