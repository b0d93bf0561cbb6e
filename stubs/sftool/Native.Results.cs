// Stand-in: the native sftool engine, the objects behind the windowed result cursor for lists (NativeResultsController).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace Garnovia.Native {

/// <summary>
/// A list's query over the record store, put together from its clauses (select, from, where, the
/// search's like clause, order by, and a second select for a UNION), with its rows cached: each row
/// is a column-to-text map with its position under "__index". The rows are fetched again when a
/// clause changes or is set again, or the app asks for fresh data (updateData).
/// </summary>
internal class NativeResultsController {
  public string selectClause = "";
  public string fromClause = "";
  public string whereClause = "";
  public string likeClause = "";
  public string orderByClause = "";
  public string unionSelectClause = "";
  public string unionFromClause = "";
  public string unionWhereClause = "";
  public string unionLikeClause = "";
  public bool unionDistinctFlag;
  public bool distinctFlag;
  public bool typing;
  public uint windowSize;
  public List<Map<string>> cache = new List<Map<string>>();
  public List<Map<string>> preRows = new List<Map<string>>();
  public NativeSalesforceSubsystem sfsub;
  string cachedQuery;

  public NativeResultsController() {
  }

  public NativeResultsController(NativeSalesforceSubsystem sfsub) {
    this.sfsub = sfsub;
  }

  internal bool IsReady => sfsub != null && sfsub.Ready && !string.IsNullOrWhiteSpace(fromClause);

  static string Part(bool distinct, string select, string from, string where, string like) {
    string sql = "SELECT " + (distinct ? "DISTINCT " : "") + (string.IsNullOrWhiteSpace(select) ? "*" : select) + " FROM " + from;
    List<string> conditions = new[] { where, like }.Where(c => !string.IsNullOrWhiteSpace(c)).Select(c => "(" + c + ")").ToList();
    return conditions.Count > 0 ? sql + " WHERE " + string.Join(" AND ", conditions) : sql;
  }

  internal string Query() {
    string sql = Part(distinctFlag, selectClause, fromClause, whereClause, likeClause);
    if (!string.IsNullOrWhiteSpace(unionSelectClause) && !string.IsNullOrWhiteSpace(unionFromClause))
      sql += (unionDistinctFlag ? " UNION " : " UNION ALL ") + Part(false, unionSelectClause, unionFromClause, unionWhereClause, unionLikeClause);
    if (!string.IsNullOrWhiteSpace(orderByClause))
      sql += " ORDER BY " + orderByClause;
    return sql;
  }

  /// <summary>Runs the query (again when forced or when a clause changed) and keeps its rows.</summary>
  internal void Refresh(bool force) {
    if (!IsReady) {
      cache = new List<Map<string>>(preRows.Select(Handles.Copy));
      cachedQuery = null;
      return;
    }
    string sql = Query();
    if (!force && sql == cachedQuery)
      return;
    List<Map<string>> rows = new List<Map<string>>(preRows.Select(Handles.Copy));
    try {
      rows.AddRange(sfsub.Dicts(sql));
    } catch (SqliteException e) {
      Logger.Write(Logger.LOG_ERR, "results controller: " + e.Message + " (" + sql + ")");
    }
    for (int i = 0; i < rows.Count; i++)
      rows[i]["__index"] = i.ToString(CultureInfo.InvariantCulture);
    cache = rows;
    cachedQuery = sql;
  }

  internal uint CacheCount() {
    Refresh(false);
    return (uint)cache.Count;
  }

  internal List<Map<string>> ItemsAt(int row, int count) {
    Refresh(false);
    return cache.Skip(Math.Max(row, 0)).Take(Math.Max(count, 0)).Select(Handles.Copy).ToList();
  }

  internal void ClearCache() {
    cache = new List<Map<string>>();
    cachedQuery = null;
  }

  internal void CopyClausesTo(NativeResultsController other) {
    other.selectClause = selectClause;
    other.fromClause = fromClause;
    other.whereClause = whereClause;
    other.likeClause = likeClause;
    other.orderByClause = orderByClause;
    other.unionSelectClause = unionSelectClause;
    other.unionFromClause = unionFromClause;
    other.unionWhereClause = unionWhereClause;
    other.unionLikeClause = unionLikeClause;
    other.unionDistinctFlag = unionDistinctFlag;
    other.distinctFlag = distinctFlag;
    other.windowSize = windowSize;
    other.preRows = Handles.Copy(preRows);
    other.sfsub = sfsub;
  }

  /// <summary>Takes the other cursor's clauses and rows, as after a search run on a copy.</summary>
  internal void TakeFrom(NativeResultsController other) {
    other.CopyClausesTo(this);
    cache = other.cache;
    cachedQuery = other.cachedQuery;
    other.cache = new List<Map<string>>();
    other.cachedQuery = null;
  }
}

}
