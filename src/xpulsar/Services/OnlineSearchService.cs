/*
 * Builds a SOSL FIND query from the results controller's from and select clauses, runs it through
 * the current session on a worker thread, and turns the JSON response into string dictionaries
 * keyed like local rows. GetFormattedSoslResponse takes the object type from the first bracketed
 * name in fromClause and keeps only the select columns of that type. It escapes the search text
 * with EscapeSosl and hands the body to FormatRecords, which reads each field through ValueText.
 * Every row also carries a position index and the FromOnlineSearch marker.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Garnovia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace xpulsar.Services
{
    /// <summary>
    /// Searches the server (SOSL) for records of the list's object type. The object type and the
    /// fields come from the list's select clause ("[Type].[Field], ..."), so each result row has
    /// the same keys as a local row; rows are marked with FromOnlineSearch.
    /// </summary>
    public class OnlineSearchService
    {
        public const string FromOnlineSearch = "__fromOnlineSearch";

        /// <summary>
        /// Group 1 captures the table and group 2 the field of each "[Type].[Field]" column.
        /// </summary>
        private static readonly Regex SelectColumn = new Regex(@"\[([^\]]+)\]\.\[([^\]]+)\]");
        /// <summary>
        /// Match takes only the first bracketed name of the from clause; any later names are
        /// ignored.
        /// </summary>
        private static readonly Regex FromTable = new Regex(@"\[([^\]]+)\]");
        /// <summary>
        /// EscapeSosl puts a backslash before each of these characters. The backslash is itself in
        /// the set, so a backslash in the search text is doubled.
        /// </summary>
        private const string SoslReservedCharacters = "?&|!{}[]()^~*:\\\"'+-";

        /// <summary>
        /// fromClause and selectClause are read when a search runs, not when the service is built.
        /// </summary>
        private readonly IResultsController _resultsController;

        public OnlineSearchService(IResultsController resultsController)
        {
            _resultsController = resultsController;
        }

        /// <summary>
        /// A failed search is logged and gives no rows.
        /// </summary>
        public Task<List<IDictionary<string, string>>> GetFormattedSoslResponse(string searchText)
        {
            // The query and the blocking session call run on a thread-pool thread, so awaiting
            // callers are not held up.
            return Task.Run(() =>
            {
                // When the match fails, Groups[1].Value is an empty string rather than null.
                var objectType = FromTable.Match(_resultsController.fromClause ?? string.Empty).Groups[1].Value;
                // Columns of other tables are dropped, and Distinct stops a repeated column from
                // being requested twice. Example: "[Account].[Name], [Contact].[Email],
                // [Account].[Name]" with type Account gives [Name].
                var fields = SelectColumn.Matches(_resultsController.selectClause ?? string.Empty).Cast<Match>()
                                         .Where(m => m.Groups[1].Value == objectType)
                                         .Select(m => m.Groups[2].Value)
                                         .Distinct()
                                         .ToList();
                // Id is always requested and placed first; for example, [Name] becomes [Id, Name].
                if (!fields.Contains("Id"))
                {
                    fields.Insert(0, "Id");
                }

                // The doubled braces emit literal braces. For example, searchText "a-b" with
                // Account and [Id, Name] gives FIND {a\-b} IN ALL FIELDS RETURNING Account(Id,
                // Name).
                var query = $"FIND {{{EscapeSosl(searchText)}}} IN ALL FIELDS RETURNING {objectType}({string.Join(", ", fields)})";

                var ec = new ErrorContainer();
                var response = new Response();
                var result = App.currentSession.SfSess.doSoslQuery(ec, query, response);
                // Any code other than success ends the search with an empty list, the same result
                // as a search with no matches.
                if (result != SfResult_t.SF_RESULT_SUCCESS)
                {
                    log.Error($"OnlineSearchService: search failed ({result}): {response.body}");
                    return new List<IDictionary<string, string>>();
                }

                // The same fields list that built the query sets the keys of every row.
                return FormatRecords(response.body, fields);
            });
        }

        private static string EscapeSosl(string text)
        {
            var escaped = new StringBuilder();
            // For example, "(x)" becomes "\(x\)".
            foreach (var c in text)
            {
                if (SoslReservedCharacters.IndexOf(c) >= 0)
                {
                    escaped.Append('\\');
                }
                escaped.Append(c);
            }
            return escaped.ToString();
        }

        /// <summary>
        /// The body is either {"searchRecords": [...]} or the record array itself.
        /// </summary>
        private static List<IDictionary<string, string>> FormatRecords(string body, List<string> fields)
        {
            var rows = new List<IDictionary<string, string>>();
            // An empty or null body gives no rows and is never parsed.
            if (string.IsNullOrEmpty(body))
            {
                return rows;
            }

            JToken json;
            // DateParseHandling.None keeps date strings exactly as sent, instead of turning them
            // into DateTime values that would be re-rendered by culture.
            using (var reader = new JsonTextReader(new StringReader(body)) { DateParseHandling = DateParseHandling.None })
            {
                json = JToken.Load(reader);
            }

            // Any other shape, such as an object without a searchRecords array, gives no rows.
            var records = json is JArray array ? array : json["searchRecords"] as JArray;
            if (records == null)
            {
                return rows;
            }

            foreach (var record in records.OfType<JObject>())
            {
                var row = new Dictionary<string, string>();
                // Every requested field becomes a key, so a field missing from a record is still
                // present with an empty value.
                foreach (var field in fields)
                {
                    row[field] = ValueText(record[field]);
                }
                // __index is the row's position among the rows kept so far (0, 1, 2, ...), taken
                // before the row is added.
                row["__index"] = rows.Count.ToString();
                row[FromOnlineSearch] = "true";
                rows.Add(row);
            }

            return rows;
        }

        private static string ValueText(JToken value)
        {
            if (value == null || value.Type == JTokenType.Null)
            {
                return string.Empty;
            }
            // Booleans are written in lower case, where Convert.ToString would give "True" or
            // "False".
            if (value.Type == JTokenType.Boolean)
            {
                return (bool)value ? "true" : "false";
            }
            // Other scalars use the invariant culture, so 1.5 stays "1.5" in every locale.
            if (value is JValue plain)
            {
                return System.Convert.ToString(plain.Value, CultureInfo.InvariantCulture);
            }
            // Objects and arrays, such as a nested related record, are kept as compact JSON text.
            return value.ToString(Formatting.None);
        }
    }
}
