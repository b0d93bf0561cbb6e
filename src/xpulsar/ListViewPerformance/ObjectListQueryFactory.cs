/*
 * Builds text for the row and count queries of a list view by appending clauses to a base SELECT
 * in a fixed order. The row query goes through columns, list-view WHERE, filters, search LIKE,
 * ORDER BY and then LIMIT/OFFSET. The count query reuses the same WHERE, filter and search steps
 * without columns, sorting or paging, so it counts the same filtered rows. Each later step checks
 * the text built so far for "WHERE" to choose between WHERE and AND, which makes the step order
 * matter. The field list and list-view dictionary come from the adapter on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace xpulsar.ListViewPerformance
{
    public class ObjectListQueryFactory : IObjectListQueryFactory
    {
        /// <summary>
        /// Alias of the count column in BuildCountQuery's text.
        /// </summary>
        public const string CountString = "RECORD_COUNT";
        public const string WhereClauseKey = "whereClause";
        /// <summary>
        /// Each row query returns at most this many rows.
        /// </summary>
        private const int PaginationSize = 20;
        private readonly ISalesforceSubsystemAdapter _salesforceSubsystemAdapter;
        private readonly ISetting _setting;

        public ObjectListQueryFactory(ISalesforceSubsystemAdapter salesforceSubsystemAdapter, ISetting setting)
        {
            _salesforceSubsystemAdapter = salesforceSubsystemAdapter;
            _setting = setting;
        }

        public string BuildSelectQuery(string sobjectType, string selectedListViewKey, string listViewKeyToUse, int itemsCount,
            string searchQuery, List<IHeaderPresentationObject> headers, List<IFilterFieldInfoPresentationObject> filters, string additionalWhereClause)
        {
            var fields = _salesforceSubsystemAdapter.getListViewFieldList(sobjectType, listViewKeyToUse);
            var listViewsDictionaryFull = _salesforceSubsystemAdapter.GetListViewFullDictionary(sobjectType, listViewKeyToUse);
            // InsertColumnsString must run first, because it passes the whole query through
            // string.Format, where braces in text appended later would be read as format items.
            var selectQuery = "SELECT {0} FROM [" + sobjectType + "]";
            selectQuery = InsertColumnsString(sobjectType, fields, selectQuery);
            selectQuery = InsertWhereStringBasedOnListView(sobjectType, selectQuery, selectedListViewKey, listViewsDictionaryFull, additionalWhereClause);
            selectQuery = InsertFilterWhereString(sobjectType, filters, selectQuery);
            // This is the number of items already loaded: with 40 loaded, the query ends with
            // LIMIT 20 OFFSET 40, which is the third page.
            var offset = itemsCount;
            selectQuery = InsertLikeString(sobjectType, fields, selectQuery, searchQuery);
            selectQuery = InsertSortString(sobjectType, headers, selectQuery);
            selectQuery = InsertPaginationString(sobjectType, selectQuery, offset);
            return selectQuery;
        }

        /// <summary>
        /// Only one source applies, in this order of precedence: the additional clause, then the
        /// fixed recent-list key, then the where clause from the list-view dictionary.
        /// </summary>
        private string InsertWhereStringBasedOnListView(string sobjectType, string selectQuery, string selectedListViewKey, Dictionary<string, object> listViewsDictionaryFull, string additionalWhereClause)
        {
            if (!string.IsNullOrEmpty(additionalWhereClause))
            {
                return selectQuery += " WHERE (" + additionalWhereClause + ")";
            }

            // The recent view ignores the list-view dictionary and keeps only rows whose viewed
            // count is above zero.
            if (selectedListViewKey == "GarnoviaLocalRecentListView")
            {
                return selectQuery + " WHERE (GarnoviaViewed> 0)";
            }

            return listViewsDictionaryFull != null ? InsertWhereString(listViewsDictionaryFull, selectQuery) : selectQuery;
        }

       

        private string InsertSortString(string sobjectType, List<IHeaderPresentationObject> headers, string selectQuery)
        {
            // Selected headers sort in list order, so Name ascending then Date descending gives "
            // ORDER BY Name ASC, Date DESC".
            var selectedHeaders = headers.Where(h => h.Selected).ToList();
            if (selectedHeaders.Any())
            {
                var sb = new StringBuilder(selectQuery);
                sb.Append(" ORDER BY");
                for (int i = 0; i < selectedHeaders.Count; i++)
                {
                    var selHeader = selectedHeaders[i];
                    var sortOrder = selHeader.Direction == SortDirection.Ascending ? "ASC" : "DESC";
                    sb.AppendFormat(" {0} {1}", selHeader.Id, sortOrder);
                    if (i < selectedHeaders.Count - 1)
                    {
                        sb.Append(",");
                    }
                }
                return sb.ToString();
            }
            else
            {
                // based on preferences
                if (_setting.ListViewSortClauseForObjectType(sobjectType, out var sortClause))
                {
                    return selectQuery + " " + sortClause;
                }
                else
                {
                    return selectQuery;
                }
            }
        }

        public string BuildCountQuery(string sobjectType, string selectedListViewKey, string listViewKeyToUse, int itemsCount,
            string searchQuery, List<IHeaderPresentationObject> headers, List<IFilterFieldInfoPresentationObject> filters, string additionalWhereClause)
        {
            var fields = _salesforceSubsystemAdapter.getListViewFieldList(sobjectType, listViewKeyToUse);
            var listViewsDictionaryFull = _salesforceSubsystemAdapter.GetListViewFullDictionary(sobjectType, listViewKeyToUse);

            var selectQuery = "SELECT COUNT() AS RECORD_COUNT FROM [" + sobjectType + "]";
            selectQuery = InsertWhereStringBasedOnListView(sobjectType, selectQuery, selectedListViewKey, listViewsDictionaryFull, additionalWhereClause);
            selectQuery = InsertFilterWhereString(sobjectType, filters, selectQuery);
            selectQuery = InsertLikeString(sobjectType, fields, selectQuery, searchQuery);
            return selectQuery;
        }

        private string InsertLikeString(string sobjectType, IList<string> fields, string selectQuery, string searchQuery)
        {
            // A null or empty search leaves the query unchanged.
            if (string.IsNullOrEmpty(searchQuery)) return selectQuery;

            // Doubling single quotes keeps the term inside the literal, so O'Neil becomes O''Neil.
            var escapedSearchQuery = searchQuery.Replace("'", "''");
            var sb = new StringBuilder(selectQuery);

            if (selectQuery.Contains("WHERE"))
            {
                sb.Append(" AND (");
            }
            else
            {
                sb.Append(" WHERE (");
            }
            // for each field
            for (int i = 0; i < fields.Count; i++)
            {
                var field = fields[i];
                sb.Append(field + " LIKE '%" + escapedSearchQuery + "%'");
                if (i < fields.Count - 1)
                {
                    sb.Append(" OR ");
                }
                else
                {
                    sb.Append(")");
                }
            }
            return sb.ToString();
        }

        private string InsertPaginationString(string sobjectType, string selectQuery, int offset)
        {
            selectQuery = string.Format("{0} LIMIT {1} OFFSET {2}",
                selectQuery,
                PaginationSize,
                offset);
            return selectQuery;
        }

        private string InsertWhereString(Dictionary<string, object> listViewsDictionaryFull, string selectQuery)
        {
            if (listViewsDictionaryFull.ContainsKey(WhereClauseKey))
            {
                // A missing key, a null value or an empty string all leave the query unchanged.
                var val = listViewsDictionaryFull[WhereClauseKey]?.ToString();
                if (!string.IsNullOrEmpty(val))
                {
                    var whereClausedValue = listViewsDictionaryFull[WhereClauseKey];
                    selectQuery = string.Format("{0} WHERE ({1})",
                        selectQuery,
                        whereClausedValue);
                }
            }
            return selectQuery;
        }

        private string InsertFilterWhereString(string sobjectType, List<IFilterFieldInfoPresentationObject> filters, string selectQuery)
        {
            var sb = new StringBuilder(selectQuery);
            // Selected filters are joined with AND. The nil picklist text stands for "no value"
            // and becomes IS NULL instead of an equality test.
            foreach (var f in filters.Where(f => f.HasFilterSelected))
            {
                var filterFieldInfo = f.FilterFieldInfo;
                var filterValue = f.SelectedFilterValue;
                var currentFilterQueryString = string.Empty;
                if (filterValue != PicklistPageViewModel.kPicklistItemNilText)
                {
                    // Quotes are doubled as in the search step, giving for example ([T].[F] ==
                    // 'x').
                    currentFilterQueryString = "([" + filterFieldInfo.sobjectType + "].[" + filterFieldInfo.fieldName + "] == '" + filterValue?.Replace("'", "''") + "')";
                }
                else
                {
                    currentFilterQueryString = "([" + filterFieldInfo.sobjectType + "].[" + filterFieldInfo.fieldName + "] IS NULL)";
                }

                // The text is re-scanned on every pass, so the first filter uses WHERE only when
                // neither the list-view step nor an earlier filter added one.
                if (sb.ToString().Contains("WHERE"))
                {
                    sb.Append(" AND " + currentFilterQueryString);
                }
                else
                {
                    sb.Append(" WHERE " + currentFilterQueryString);
                }
            }
            var result = sb.ToString();
            return result;
        }

        private string InsertColumnsString(string sobjectType, IList<string> fields, string selectQuery)
        {
            // Id always comes first, so fields Name and Phone fill {0} with "Id,Name,Phone".
            var sb = new StringBuilder();
            sb.Append("Id,");
            for (int i = 0; i < fields.Count; i++)
            {
                var field = fields[i];
                sb.AppendFormat("{0}", field);
                if (i < fields.Count - 1)
                {
                    sb.Append(",");
                }
            }
            var fieldsStrings = string.Format(selectQuery, sb);
            return fieldsStrings;
        }
    }
}
