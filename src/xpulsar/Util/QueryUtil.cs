/*
 * Builds and runs SQL-style queries against the Salesforce store of the current session. Helpers
 * classify a query string as select or update and build a bracketed FROM clause and an AND-joined
 * WHERE clause from dictionaries. executeQuery reads through the session's subsystem and reshapes
 * the rows into dictionaries; ExecuteCountQueryForObjectType reads through the locator-provided
 * SubUtil. UpdateSQLQuery splits an update statement into object type, assigned fields and where
 * clause, checks each part and that the type is synced, then runs the update on a worker thread
 * and reports the outcome in a QueryResult.
 */
using Garnovia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar.Util
{
    public static class QueryUtil
    {
		/// <summary>
		/// Matches only when "select" and a whitespace character come first, in any case; a leading
		/// space means no match.
		/// </summary>
		public static Regex SelectRegex = new Regex(@"^select\s", RegexOptions.IgnoreCase);

		private static ISalesforceSubsystem SfSub()
		{
			// Read from App.currentSession on every call, so a change of session is picked up by
			// the next call.
			return App.currentSession.SfSub;
        }

        private static IConfigurationSubsystem ConfSub()
		{
			return App.currentSession.ConfSub;
		}

        public static bool isUpdateQuery(string queryString)
        {
            var comparison = StringComparison.OrdinalIgnoreCase;
            string updateStr = "update ";
            // A null query gives false; the trailing space is required, so "UPDATE Account set
            // ..." matches but "update\tAccount" does not.
            var result = queryString?.StartsWith(updateStr, comparison) ?? false;
            return result;
        }

        public static bool isSelectQuery(string queryString)
        {
	        // Unlike isUpdateQuery, the string goes straight to Regex.IsMatch, which throws
	        // ArgumentNullException for null.
	        return SelectRegex.IsMatch(queryString);
        }

        public static string selectStatementFromDictionary(IDictionary<string, string> dict, string objectType)
        {
            string selectStatement = "Select * FROM [" + objectType + "] WHERE ";
            selectStatement += whereClauseFromDictionary(dict);

            return selectStatement;
        }

        public static string whereClauseFromDictionary(IDictionary<string, string> dict)
        {
            string whereClause = "";

            if (dict != null)
            {
                foreach(string key in dict.Keys)
                {
                    // Only values have single quotes doubled; keys are inserted as given. For
                    // {Name: "O'Neil"} the result is "(Name = 'O''Neil') AND (1 = 1)".
                    string subWhereClause = "(" + key + " = '" + dict[key]?.Replace("'", "''") + "') AND";
                    whereClause += subWhereClause;
                }
            }

            // The always-true term closes the trailing AND and is the whole clause when dict is
            // null or empty.
            whereClause += " (1 = 1)";

            return whereClause;
        }

        public static Dictionary<string, string>[] executeQuery(string query)
        {
            ErrorContainer ec = new ErrorContainer();

            ISalesforceSubsystem _sfSub = App.currentSession.SfSub;

            var dictArray = new Dictionary<string, string>[] { };

            SObjectDataList outSObjectDataList = new SObjectDataList();
            // readSqlList fills outSObjectDataList; its int result is compared against DbResult_t.
            int intResult = _sfSub.readSqlList(ec, query, outSObjectDataList);
            if (intResult == (int)DbResult_t.DB_RESULT_OK)
            {
                // transform result into an SObjectData array
                dictArray = new Dictionary<string, string>[outSObjectDataList.Count];

                for (int ii = 0; ii < outSObjectDataList.Count; ii++)
                {
                    SObjectData sObject = outSObjectDataList.getitem(ii);

                    // pull out column names
                    Dictionary<string, string> dict = sObject.toDictionary();

                    // then generate data row
                    dictArray[ii] = dict;
                }

                return dictArray;
            }

            // Any result other than DB_RESULT_OK gives null rather than an empty array.
            return null;
        }

        // Returns -1 upon error, or a non-negative value describing how many items of type 'objetType' match the the 'whereClause'
        public static int ExecuteCountQueryForObjectType(string objectType, string whereClause)
        {
	        // Stays -1 if the list is null, holds other than one row, or getFieldInt leaves it
	        // unchanged.
	        int result = -1;
	        // With objectType "Account" and whereClause "Name = 'x'" the query is "SELECT COUNT
	        // (1) AS NumItems FROM [Account] WHERE Name = 'x'"; a blank clause counts every row.
	        string query = "SELECT COUNT (1) AS NumItems FROM [" + objectType + "] ";

	        if (!string.IsNullOrWhiteSpace(whereClause))
	        {
		        query += "WHERE " + whereClause;
	        }

	        // Needs SFSubUtilLocator.SetImplementation to have run; after ClearImplementation
	        // SubUtil is null and this call throws.
	        SObjectDataList countDataList = SFSubUtilLocator.SubUtil.ReadSQLList(query);

	        if (countDataList?.Count == 1)
	        {
		        SObjectData countData = countDataList[0];
		        countData.getFieldInt("NumItems", ref result);
	        }

	        return result;
        }

        /// <summary>
        /// Data is never set; only Success and Message report the outcome. For "update [Account]
        /// set Name='X', Phone='1' where Id='a1'" the parts are object Account, fields Name and
        /// Phone, and where clause Id='a1'.
        /// </summary>
        public static async Task<QueryResult> UpdateSQLQuery(string sqlQuery)
        {
            var qresult = new QueryResult() { Data = null, Success = false, Message = null };

            string strUpdate = "update ";
            string strSet = " set ";
            string strWhere = " where ";

            if (isUpdateQuery(sqlQuery))
            {
               // isUpdateQuery has confirmed the seven-character "update " prefix, so this cut is
               // in range.
               string fieldsStr = sqlQuery.Substring(strUpdate.Length);
               if (string.IsNullOrWhiteSpace(fieldsStr))
               {
                    qresult.Message = "update query: incomplete (" + sqlQuery + ")";
                    return qresult;
               }

               var fieldsStrCompare = System.StringComparison.OrdinalIgnoreCase;
               // The spaces around "set" make it match only as a separate word, compared without
               // case; the first occurrence wins.
               int indexOfSet = fieldsStr.IndexOf(strSet, fieldsStrCompare);
               if (indexOfSet == StringUtil.NotFound)
               {
                    qresult.Message = "update query: missing set clause (" + sqlQuery + ")";
                    return qresult;
               }

               // Trimming '[' and ']' lets "[Account]" and "Account" name the same type.
               string updateObjectType = fieldsStr
                                            .Substring(0, indexOfSet)
                                            .Trim(StringUtil.CreateCharArray(true, true, new char[]{'[', ']'}));
               if (string.IsNullOrEmpty(updateObjectType))
               {
                    qresult.Message = "update query: missing object type (" + sqlQuery + ")";
                    return qresult;
               }

               // Rejects types that are not among the subsystem's synced objects before any update
               // is tried.
               var haveSObject = SfSub().haveSObject(updateObjectType);
               if (!haveSObject)
               {
                    qresult.Message = "update query: object type not among synced objects (" + updateObjectType + ")";
                    return qresult;
               }

               fieldsStr = fieldsStr.Substring(indexOfSet + strSet.Length);
               if (string.IsNullOrWhiteSpace(fieldsStr))
               {
                   qresult.Message = "update query: set clause incomplete (" + sqlQuery + ")";
                   return qresult;
               }

               int indexOfWhere = fieldsStr.IndexOf(strWhere, fieldsStrCompare);
               if (indexOfWhere == StringUtil.NotFound)
               {
                    qresult.Message = "update query: where clause missing (" + sqlQuery + ")";
                    return qresult;
               }

                var fieldUpdateList = new List<string>();

               string fieldUpdateStr = fieldsStr.Substring(0, indexOfWhere);
                // Field names are gathered only for the success message; an item whose '=' split
                // does not give exactly two parts is left out of the list, while the update still
                // uses the full query.
                string[] fieldValueSplit = fieldUpdateStr.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in fieldValueSplit)
                {
                    string[] fieldValue = item.Split(new char[]{'='}, StringSplitOptions.RemoveEmptyEntries);
                    if (fieldValue.Length == 2)
                    {
						string fieldName = fieldValue[0].Trim(StringUtil.WhitespaceAndNewLineChars());
						fieldUpdateList.Add(fieldName);
                    }
                }


               // Everything after the first " where " in the remainder becomes the condition.
               string updateWhereClause = fieldsStr
                                            .Substring(indexOfWhere + strWhere.Length)
                                            .Trim(StringUtil.WhitespaceAndNewLineChars());
               if (string.IsNullOrEmpty(updateWhereClause))
               {
                    qresult.Message = "update query: where clause incomplete (" + sqlQuery + ")";
                    return qresult;
               }

               var numRowsUpdated = 0;
               var ec = new ErrorContainer();
               // Runs on a thread-pool thread; the parsed object type, the where clause and the
               // full original query are all passed on, and numRowsUpdated is filled by reference.
               var daRes = await Task.Run(() => (DbResult_t)SfSub().updateSqlQuery(ec, updateObjectType, updateWhereClause, sqlQuery, ref numRowsUpdated));
                // The value handleDbResult returns, not the raw result, decides success.
                daRes = ErrorUtil.handleDbResult(daRes, ec);
                if (daRes != DbResult_t.DB_RESULT_OK)
               {
                    qresult.Message = $"update query: failed ({daRes}: {sqlQuery})";
                    return qresult;
               }

	            // For example "update query: successful (object: Account), (fields: Name, Phone),
	            // (count: 3)".
	            qresult.Message = $"update query: successful (object: {updateObjectType}), (fields: {string.Join(", ", fieldUpdateList)}), (count: {numRowsUpdated})";
	            qresult.Success = true;
               return qresult;
            }

			// Reached for null and for any string without the "update " prefix.
			qresult.Message = "update query: failed (Not a valid update query: " + sqlQuery + ")";
            return qresult;
        }
    }
}
