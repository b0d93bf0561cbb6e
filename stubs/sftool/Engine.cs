// Stand-in: the native sftool engine, its shared parts: the app's data folder, the SQLite stores, ids and dates, the describe file and the callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace Garnovia.Native {

/// <summary>
/// Where the engine keeps its files, as the app's own file code expects them: the databases
/// (&lt;user&gt;.db, config-&lt;user&gt;.db, docs-&lt;user&gt;.db) and the per-user folders in
/// Library/Application Support/Garnovia under the app's files folder, the log beside it in
/// Application Support.
/// </summary>
internal static class Engine {
  internal static string AppSupportFolder {
    get {
      string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
      string dir = Path.Combine(personal, "Library", "Application Support");
      Directory.CreateDirectory(dir);
      return dir;
    }
  }

  internal static string DataFolder {
    get {
      string dir = Path.Combine(AppSupportFolder, "Garnovia");
      Directory.CreateDirectory(dir);
      return dir;
    }
  }

  /// <summary>A file name the app gives is placed in the data folder; a full path stays as it is.</summary>
  internal static string DataPath(string name) {
    return Path.IsPathRooted(name) ? name : Path.Combine(DataFolder, name);
  }

  internal static string Now() {
    return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'+0000'", CultureInfo.InvariantCulture);
  }

  const string IdChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
  const string SuffixChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ012345";

  /// <summary>
  /// A new 18-character id as the server makes them: the type's 3-character key prefix, 12 random
  /// characters, and the 3-character suffix that encodes the case of the first 15.
  /// </summary>
  internal static string NewId(string keyPrefix) {
    StringBuilder id = new StringBuilder(keyPrefix);
    byte[] random = RandomNumberGenerator.GetBytes(15);
    for (int i = 0; id.Length < 15; i++)
      id.Append(IdChars[random[i] % IdChars.Length]);
    return To18(id.ToString());
  }

  /// <summary>An id made from a seed, the same each time (for rows the engine derives, like a profile).</summary>
  internal static string SeedId(string keyPrefix, string seed) {
    byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(seed));
    StringBuilder id = new StringBuilder(keyPrefix);
    for (int i = 0; id.Length < 15; i++)
      id.Append(IdChars[hash[i] % IdChars.Length]);
    return To18(id.ToString());
  }

  internal static string To18(string id15) {
    if (id15 == null || id15.Length != 15)
      return id15 ?? "";
    StringBuilder id = new StringBuilder(id15);
    for (int chunk = 0; chunk < 3; chunk++) {
      int flags = 0;
      for (int bit = 0; bit < 5; bit++) {
        char c = id15[chunk * 5 + bit];
        if (c >= 'A' && c <= 'Z')
          flags |= 1 << bit;
      }
      id.Append(SuffixChars[flags]);
    }
    return id.ToString();
  }

  /// <summary>
  /// Calls an app callback as the engine does, from its own thread of work; a callback that throws
  /// is logged and the engine goes on.
  /// </summary>
  internal static object Call(Delegate callback, params object[] args) {
    if (callback == null)
      return null;
    try {
      System.Reflection.ParameterInfo[] parameters = callback.Method.GetParameters();
      for (int i = 0; i < args.Length && i < parameters.Length; i++) {
        if (parameters[i].ParameterType.IsEnum && args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
          args[i] = Enum.ToObject(parameters[i].ParameterType, args[i]);
      }
      return callback.DynamicInvoke(args);
    } catch (Exception e) {
      Logger.Write(Logger.LOG_ERR, "callback " + callback.Method.Name + " failed: " + (e.InnerException ?? e).Message);
      return null;
    }
  }

  static DescribeFile describe;
  static DateTime describeWritten;

  /// <summary>
  /// The describe file, the stand-in for what the server sends about its objects and apps: the
  /// file named by STANDIN_DESCRIBE when there is one (read again when it has changed, as the
  /// server's describes change), else the one built in.
  /// </summary>
  internal static DescribeFile Describe {
    get {
      string path = Environment.GetEnvironmentVariable("STANDIN_DESCRIBE");
      DateTime written = !string.IsNullOrEmpty(path) && File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
      if (describe == null || written != describeWritten) {
        describe = DescribeFile.Load(written != DateTime.MinValue ? path : null);
        describeWritten = written;
      }
      return describe;
    }
  }
}

/// <summary>
/// The result numbers the engine answers with (the app's DbResult_t, SfResult_t, SyncResult_t,
/// SyncState_t and AppState_t in src/Garnovia/PseudoBinding.cs number them the same).
/// </summary>
internal static class Codes {
  internal const int OK = 0;
  internal const int DB_ERROR = 1;
  internal const int DB_CONSTRAINT = 19;
  internal const int DB_RECORD_NOT_FOUND = 151;
  internal const int DB_APP_UNAVAILABLE = 152;
  internal const int DB_NO_SCHEMA = 153;
  internal const int DB_DENIED_SYNC_IN_PROGRESS = 178;
  internal const int SF_FAILED = 120;
  internal const int SF_INVALID_GRANT = 126;
  internal const int SF_RESPONSE_HTTP_NOT_OK = 133;
  internal const int SF_INVALID_FIELD = 144;
  internal const int SF_INVALID_TYPE = 146;
  internal const int SF_NOT_FOUND = 147;
  internal const int SF_MALFORMED_QUERY = 1153;
  internal const int SYNC_INTERRUPTED = 138;
  internal const int SYNC_IN_PROGRESS = 159;
  internal const int SYNC_ERROR = 220;
  internal const int SYNC_FIELD_VALIDATION = 128;
  internal const int SYNC_INVALID_RESOLVE = 228;
  internal const int RESOLVE_OP_CREATE = 1;
  internal const int RESOLVE_OP_UPDATE = 2;
  internal const int RESOLVE_ACTION_ABANDON_CREATE = 10;
  internal const int RESOLVE_ACTION_ABANDON_UPDATE = 11;
  internal const int IM_ERROR = 300;
  internal const int SYNC_STATE_NOT_IN_PROGRESS = 10;
  internal const int SYNC_STATE_QUERYING_MODIFIED = 30;
  internal const int SYNC_STATE_RESOLVING = 70;
  internal const int APP_STATE_STARTUP = 2;
  internal const int APP_STATE_NORMAL = 4;
  internal const int SFDS_LOCAL = 2;
}

/// <summary>
/// One SQLite database file. Every statement runs under one lock, as the engine serialises its
/// database work; values that the engine adds to SQL are parameters.
/// </summary>
internal sealed class Store : IDisposable {
  readonly SqliteConnection connection;
  internal readonly object Gate = new object();
  internal readonly string FilePath;

  internal Store(string path) {
    FilePath = path;
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
    connection.Open();
  }

  SqliteCommand Command(string sql, object[] args) {
    SqliteCommand cmd = connection.CreateCommand();
    cmd.CommandText = sql;
    for (int i = 0; args != null && i < args.Length; i++)
      cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
    return cmd;
  }

  /// <summary>Runs a statement; the parameters are @p0, @p1 ... Returns the rows changed.</summary>
  internal int Exec(string sql, params object[] args) {
    lock (Gate) {
      using (SqliteCommand cmd = Command(sql, args))
        return cmd.ExecuteNonQuery();
    }
  }

  internal object Scalar(string sql, params object[] args) {
    lock (Gate) {
      using (SqliteCommand cmd = Command(sql, args)) {
        object o = cmd.ExecuteScalar();
        return o == DBNull.Value ? null : o;
      }
    }
  }

  /// <summary>Each row as column name to text value; a NULL is a null string.</summary>
  internal List<KeyValuePair<string, string>[]> Rows(string sql, params object[] args) {
    List<KeyValuePair<string, string>[]> rows = new List<KeyValuePair<string, string>[]>();
    lock (Gate) {
      using (SqliteCommand cmd = Command(sql, args))
      using (SqliteDataReader r = cmd.ExecuteReader()) {
        while (r.Read()) {
          KeyValuePair<string, string>[] row = new KeyValuePair<string, string>[r.FieldCount];
          for (int i = 0; i < r.FieldCount; i++)
            row[i] = new KeyValuePair<string, string>(r.GetName(i), r.IsDBNull(i) ? null : Text(r.GetValue(i)));
          rows.Add(row);
        }
      }
    }
    return rows;
  }

  /// <summary>
  /// Runs SQL as it is and gives its output as text: for each result, a line of column names and a
  /// line per row ("|" between columns, NULL as empty); then the rows changed, if it changed any.
  /// </summary>
  internal string Listing(string sql) {
    StringBuilder text = new StringBuilder();
    lock (Gate) {
      using (SqliteCommand cmd = Command(sql, null))
      using (SqliteDataReader r = cmd.ExecuteReader()) {
        do {
          if (r.FieldCount == 0)
            continue;
          string[] names = new string[r.FieldCount];
          for (int i = 0; i < r.FieldCount; i++)
            names[i] = r.GetName(i);
          text.Append(string.Join("|", names)).Append('\n');
          while (r.Read()) {
            string[] values = new string[r.FieldCount];
            for (int i = 0; i < r.FieldCount; i++)
              values[i] = r.IsDBNull(i) ? "" : Text(r.GetValue(i));
            text.Append(string.Join("|", values)).Append('\n');
          }
        } while (r.NextResult());
        if (r.RecordsAffected >= 0)
          text.Append(r.RecordsAffected.ToString(CultureInfo.InvariantCulture)).Append(" row(s) changed\n");
      }
    }
    return text.ToString();
  }

  /// <summary>The columns of a table, empty when there is no such table.</summary>
  internal HashSet<string> Columns(string table) {
    HashSet<string> columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    foreach (KeyValuePair<string, string>[] row in Rows("SELECT name FROM pragma_table_info(@p0)", table))
      columns.Add(row[0].Value);
    return columns;
  }

  internal static string Text(object o) {
    if (o is double d)
      return d.ToString("R", CultureInfo.InvariantCulture);
    if (o is byte[] b)
      return Convert.ToBase64String(b);
    return Convert.ToString(o, CultureInfo.InvariantCulture);
  }

  public void Dispose() {
    lock (Gate) {
      connection.Dispose();
    }
  }

  /// <summary>The SQLite result code of a failed statement, as the engine's DbResult_t numbers them.</summary>
  internal static int ResultOf(Exception e) {
    SqliteException se = e as SqliteException;
    return se != null && se.SqliteErrorCode > 0 ? se.SqliteErrorCode : Codes.DB_ERROR;
  }

  internal static string Quote(string name) {
    return "[" + name.Replace("]", "]]") + "]";
  }
}

}
