/*
 * Builds the list of choices for one filter field, always starting with an "all" row and a "blank"
 * row. For a picklist field the rows are built in memory from the object info's picklist values
 * and labels, and searching filters those rows by a case-insensitive substring match. For any
 * other field, ResultsCXR is given the same two rows as pre-rows plus select, from, where and
 * order-by clauses. Reference fields query the first referenced table by its identifying name
 * field, and other fields query the distinct non-null values of the field on the object's own
 * table. Searches on non-picklist fields go to the base class, and the CalcLikeClause and
 * GetFTSTableName overrides build their condition from QueryTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Garnovia;

using Newtonsoft.Json;
using xpulsar.Util;

namespace xpulsar
{
    public class FilterPageViewModel : PicklistPageViewModel
    {
        /// <summary>
        /// Set by the constructor; setupPicklist reads the object type, field name and optional
        /// where clause from it.
        /// </summary>
        private FilterFieldInfo _filterInfo;
        /// <summary>
        /// Table the rows are queried from: the object's own type, or for a reference field the
        /// first table it refers to. It stays null for picklist fields and when ObjectInfo is null.
        /// </summary>
        private string QueryTable { get; set; }
        /// <summary>
        /// The "all" and "blank" rows handed to ResultsCXR through setPreRows for non-picklist
        /// fields.
        /// </summary>
        DictList _preRows;

        /// <summary>
        /// True only when ObjectInfo reports the field type "picklist". It makes
        /// SearchButtonPressed and ClearSearchIfNecessary work on Items in memory instead of
        /// calling the base class.
        /// </summary>
        protected bool IsPicklistType { get; private set; }
        /// <summary>
        /// For a picklist field this is replaced by a row holding kPicklistItemAllText under both
        /// _itemName and the field name; otherwise it stays empty.
        /// </summary>
        protected Dictionary<string, string> AllRowsDict  { get; private set; } = new Dictionary<string, string>();
        /// <summary>
        /// Same as AllRowsDict, but holding kPicklistItemNilText.
        /// </summary>
        protected Dictionary<string, string> BlankRowsDict  { get; private set; } = new Dictionary<string, string>();
        /// <summary>
        /// Current picklist search result. Every search fills it starting with AllRowsDict and
        /// BlankRowsDict, so a non-zero Count means a search is showing.
        /// </summary>
        protected List<IDictionary<string, string>> MatchedItems { get; set; } = new List<IDictionary<string, string>>();

        public FilterPageViewModel(FilterFieldInfo filterInfo)
            : base("")
        {
            _filterInfo = filterInfo;
            // Needs _filterInfo, so it runs after the assignment above.
            setupPicklist();
        }

        /// <summary>
        /// Chooses between in-memory picklist rows and a query set-up. When ObjectInfo is null
        /// nothing is configured: Items is not set and no clauses are given to ResultsCXR.
        /// </summary>
        private void setupPicklist()
        {
            _sobjectType = _filterInfo.sobjectType;
            string fieldName = _filterInfo.fieldName;
            SFObjectInfo info = this.ObjectInfo;
            if(info != null)
            {
                String fieldType = info.fieldType(_filterInfo.fieldName);
                if (fieldType == "picklist")
                {
                    IsPicklistType = true;
                    // The same text is stored under the display key (_itemName) and the value key
                    // (field name), so the "all" row both shows and selects kPicklistItemAllText.
                    AllRowsDict = new Dictionary<string, string> {{this._itemName, kPicklistItemAllText}, {fieldName, kPicklistItemAllText}};
                    BlankRowsDict = new Dictionary<string, string> {{this._itemName, kPicklistItemNilText}, {fieldName, kPicklistItemNilText}};
                    var rowDicts = new List<IDictionary<string, string>> {AllRowsDict, BlankRowsDict};
                    List<string> values = info.getPicklistValuesForField(fieldName);
                    List<string> labels = info.getPicklistLabelsForField(fieldName);
                    // Values and labels are paired by index, with the value under the field name
                    // and the label under _itemName. For example, value "Open" with label "Open
                    // Case" gives {fieldName: "Open", _itemName: "Open Case"}.
                    for (int i = 0; i < values.Count; i++)
                    {
                        rowDicts.Add(new Dictionary<string, string> {{_filterInfo.fieldName, values[i]}, {this._itemName, labels[i] } });
                    }
                    this.Items = rowDicts;
                }
                else
                {
                    // Non-picklist fields get the same two leading rows, here as query pre-rows.
                    StringStringDict AllRow = new StringStringDict {{this._itemName, kPicklistItemAllText}, {fieldName, kPicklistItemAllText}};
                    StringStringDict BlankRow = new StringStringDict {{this._itemName, kPicklistItemNilText}, {fieldName, kPicklistItemNilText}};
                    _preRows = new DictList {AllRow, BlankRow};
                    this.ResultsCXR.setPreRows(_preRows);
                    QueryTable = _sobjectType;
                    if (fieldType == "reference")
                    {
                        // Stays the field name itself if the field lists no referenced table.
                        string labelName = fieldName; // name when a field is a reference to another end of table
                        List<String> referenceTables = info.referenceTablesForField(fieldName);
                        if (referenceTables.Count > 0)
                        {
                            // Only the first referenced table is used, even when a field can refer
                            // to several.
                            this.QueryTable = referenceTables[0];
                            labelName = SFDCUtil.identifyingNameFieldFromTable(QueryTable); ;
                        }

                        // The label column is selected twice, aliased to the field name and to
                        // _itemName, so queried rows carry the same keys as the pre-rows. For
                        // example, if the name field is Name and the field is OwnerId, this gives
                        // "Id, [Name] AS OwnerId, [Name] AS <itemName>".
                        this.ResultsCXR.setSelectClause("Id, [" + labelName + "] AS " + fieldName + ", [" + labelName + "] AS " + this._itemName);
                        this.ResultsCXR.setFromClause("[" + this.QueryTable + "]");

                        string whereClause;
                        // A non-empty where clause from the filter replaces the generated one
                        // entirely, including the RecordType condition below.
                        if (_filterInfo.whereClause != null && _filterInfo.whereClause.Length > 0)
                        {
                            whereClause = _filterInfo.whereClause;
                        }
                        else
                        {
                            // Otherwise the table's common condition, if there is one, is joined
                            // by AND to a non-null check on the label column.
                            whereClause = SFDCUtil.commonSQLWhereClauseForTable(this.QueryTable);
                            if (whereClause.Length > 0)
                            {
                                whereClause += " AND ";
                            }
                            whereClause += "([" + labelName + "] IS NOT NULL)";
                            // For RecordType, only active record types of this page's own object
                            // type (_sobjectType, not QueryTable) are listed.
                            if (this.QueryTable == "RecordType")
                            {
                                whereClause += " AND ";
                                whereClause += "(SobjectType = '" + _sobjectType + "' AND IsActive = 'TRUE')";
                            }
                        }
                        
                        this.ResultsCXR.setWhereClause(whereClause);
                        this.ResultsCXR.setOrderByClause("[" + this.QueryTable + "].[" + labelName + "]");
                    }
                    else
                    {
                        // Distinct, so each stored value appears once in the list.
                        this.ResultsCXR.setDistinctFlag(true);
                        this.ResultsCXR.setSelectClause("[" + fieldName + "], [" + fieldName + "] AS " + this._itemName);
                        this.ResultsCXR.setFromClause("[" + this._sobjectType + "]");
                        String whereClause = "(" + fieldName + " IS NOT NULL)";
                        this.ResultsCXR.setWhereClause(whereClause);
                        this.ResultsCXR.setOrderByClause("[" + this._sobjectType + "].[" + fieldName + "]");
                    }
                }
            }
        }

        /// <summary>
        /// Picklist fields are searched in memory; all other fields go to the base search.
        /// </summary>
        public override void SearchButtonPressed(String searchText)
        {
            if (!IsPicklistType)
            {
                base.SearchButtonPressed(searchText);
                return;
            }
            // The search text is escaped, so "a.b" matches only a literal "a.b", ignoring case.
            // Null becomes "", which matches every value.
            var regex = new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(searchText ?? ""), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // The "all" and "blank" rows always stay at the top, whatever the search text.
            MatchedItems = new List<IDictionary<string, string>> {AllRowsDict, BlankRowsDict};
            
            foreach (IDictionary<string, string> row in this.Items)
            {
                // Rows without an ItemName value are skipped. So are rows showing the all or blank
                // text, since they were already added above.
                if (row.TryGetValue(this.ItemName, out var value) && value != kPicklistItemAllText && value != kPicklistItemNilText && regex.IsMatch(value))
                    this.MatchedItems.Add(row);
            }
            // A new pagination provider over the matches replaces the current one, and ResetAsync
            // reloads the list.
            this.ListDataSource.Provider = new AlphaChiTech.Virtualization.PaginationManager<System.Collections.Generic.IDictionary<string, string>>(new PicklistSource(MatchedItems));
            ListDataSource.ResetAsync();
        }
        
        public override void ClearSearchIfNecessary()
        {
            if (!IsPicklistType)
            {
                base.ClearSearchIfNecessary();
                return;
            }
            
            // Only rebuilds when a search result is showing; it then restores a provider over the
            // full Items.
            if (MatchedItems.Count > 0)
            {
                MatchedItems.Clear();
                this.ListDataSource.Provider = new AlphaChiTech.Virtualization.PaginationManager<IDictionary<string, string>>(new PicklistSource(Items));
                ListDataSource.ResetAsync();
            }
        }

        protected override string GetFTSTableName()
        {
            // For example, QueryTable "Account" gives "Account_FTS".
            var FTSTableName = $"{QueryTable}_FTS";
            return FTSTableName;
        }

        /// <summary>
        /// Returns "" when the escaped text is empty. Otherwise it returns a MATCH condition on
        /// QueryTable's rowid, ORed with LIKE conditions for configured fields.
        /// </summary>
        protected override string CalcLikeClause(string searchText)
        {
            var escapedSearchText = searchText.SafenSQLStringForMatchQuery();
            var likeClause = "";
            if (escapedSearchText.Length > 0)
            {
                var FTSTableName = GetFTSTableName();
                
                // SS: Id contains queries partial strings on the end of ids - unclear if this is a safe assumption across scenarios
                likeClause = $"([{QueryTable}].rowid IN (SELECT docid FROM {FTSTableName} WHERE {FTSTableName} MATCH '{escapedSearchText}'))";
                
                // The configured fields are narrowed to those also in ListFields. Each remaining
                // field adds "field LIKE '%text%'", joined by OR. For example, Name and City with
                // "ab" give "(Name LIKE '%ab%' OR City LIKE '%ab%')", and the result becomes
                // "(<match> OR (...))".
                var searchableFields = Setting.Instance.GetListViewContainsSearchFieldSet(QueryTable);
                if (searchableFields != null && searchableFields.Count > 0)
                {
                    searchableFields.IntersectWith(ListFields);
                    var regularEscapedSearchText = searchText.SafenSQLString(allowQuotes: true);
                    var containsClause = new System.Text.StringBuilder();
                    foreach (var fieldName in searchableFields)
                    {
                        if (containsClause.Length == 0)
                        {
                            containsClause.Append("(");
                        }
                        else
                        {
                            containsClause.Append(" OR ");
                        }
                        containsClause.AppendFormat("{0} LIKE '%{1}%'", fieldName, regularEscapedSearchText);
                    }
                    // Empty when none of the fields are in ListFields; then the MATCH condition is
                    // returned alone.
                    if (containsClause.ToString().Length > 0)
                    {
                        containsClause.Append(")");
                        likeClause = $"({likeClause} OR {containsClause.ToString()})";
                    }
                }
            }
            return likeClause;
        }
      }
}
