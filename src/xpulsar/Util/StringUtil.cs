using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace xpulsar.Util
{
    /// <summary>
    /// Parsing of setting strings into lists, sets and dictionaries, SQL quoting, colours,
    /// versions and URL parameters.
    /// </summary>
    public static partial class StringUtil
    {
        /// <summary>
        /// What IndexOf returns when nothing is found.
        /// </summary>
        public const int NotFound = -1;
        public const string EmptyString = "";

        /// <summary>
        /// Entry separators used when a caller passes null or an empty string.
        /// </summary>
        private const string DefaultSeparators = ",;";

        public static char[] WhitespaceAndNewLineChars()
        {
            return CreateCharArray(true, true);
        }

        /// <summary>
        /// The given characters, plus space and tab when includeWhitespace, plus carriage return and
        /// line feed when includeNewLines.
        /// </summary>
        public static char[] CreateCharArray(bool includeWhitespace, bool includeNewLines, params char[] chars)
        {
            var list = new List<char>();
            if (includeWhitespace)
                list.AddRange(new[] { ' ', '\t' });
            if (includeNewLines)
                list.AddRange(new[] { '\r', '\n' });
            if (chars != null)
                list.AddRange(chars);
            return list.ToArray();
        }

        /// <summary>
        /// Splits value at any of the separator characters (",;" when none are given), in order.
        /// trim strips whitespace and newlines from each entry; removeEmpty drops entries that are
        /// empty after that. A null value gives an empty list.
        /// </summary>
        public static void ParseStringToList(string value, out List<string> list, bool trim = true, bool removeEmpty = true, string separators = null)
        {
            list = new List<string>();
            if (value == null)
                return;
            var separatorChars = (string.IsNullOrEmpty(separators) ? DefaultSeparators : separators).ToCharArray();
            foreach (var part in value.Split(separatorChars))
            {
                var entry = trim ? part.Trim(WhitespaceAndNewLineChars()) : part;
                if (removeEmpty && entry.Length == 0)
                    continue;
                list.Add(entry);
            }
        }

        /// <summary>
        /// As ParseStringToList, into a set; toLower lower-cases every entry.
        /// </summary>
        public static void ParseStringToSet(string value, out HashSet<string> set, bool trim = true, bool removeEmpty = true, string separators = null, bool toLower = false)
        {
            ParseStringToList(value, out var list, trim, removeEmpty, separators);
            set = new HashSet<string>(toLower ? list.Select(entry => entry.ToLower()) : list);
        }

        /// <summary>
        /// "key:value" entries, as ParseStringToDictWithOptions with ':' between key and value.
        /// </summary>
        public static void ParseStringToDict(string value, out Dictionary<string, string> dict, bool trim = true, bool removeEmpty = true, string separators = null)
        {
            ParseStringToDictWithOptions(value, out dict, trim, removeEmpty, separators);
        }

        /// <summary>
        /// Splits value into entries as ParseStringToList does, then each entry into key and value at
        /// keyValueSeparator: at its first occurrence when splitAtFirstSeparator (so a value may hold
        /// it, as in "name:https://host"), else at its last. A later entry for the same key wins.
        /// An entry without the key/value separator is, in this order: appended to the previous
        /// entry's value with the first separator character when appendValuesWithoutKey (so
        /// "a:1,2,b:3" gives a = "1,2" and b = "3"); a key with an empty value when
        /// allowKeyWithoutValue; else dropped.
        /// </summary>
        public static void ParseStringToDictWithOptions(string value, out Dictionary<string, string> dict, bool trim = true, bool removeEmpty = true,
                                              string separators = null, char keyValueSeparator = ':', bool splitAtFirstSeparator = true,
                                              bool appendValuesWithoutKey = false, bool allowKeyWithoutValue = false)
        {
            dict = new Dictionary<string, string>();
            var entrySeparators = string.IsNullOrEmpty(separators) ? DefaultSeparators : separators;
            ParseStringToList(value, out var entries, trim, removeEmpty, entrySeparators);

            string previousKey = null;
            foreach (var entry in entries)
            {
                var index = splitAtFirstSeparator ? entry.IndexOf(keyValueSeparator) : entry.LastIndexOf(keyValueSeparator);
                if (index == NotFound)
                {
                    if (appendValuesWithoutKey && previousKey != null)
                        dict[previousKey] = dict[previousKey] + entrySeparators[0] + entry;
                    else if (allowKeyWithoutValue)
                        dict[previousKey = entry] = "";
                    continue;
                }

                var key = entry.Substring(0, index);
                var val = entry.Substring(index + 1);
                if (trim)
                {
                    key = key.Trim(WhitespaceAndNewLineChars());
                    val = val.Trim(WhitespaceAndNewLineChars());
                }
                dict[key] = val;
                previousKey = key;
            }
        }

        /// <summary>
        /// Makes a value safe inside a single-quoted SQL literal: removes every character of
        /// charsToRemove, removes double quotes unless allowQuotes, and doubles single quotes.
        /// </summary>
        public static string SafenSQLString(string value, bool allowQuotes = false, string charsToRemove = null)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            var removed = (charsToRemove ?? "") + (allowQuotes ? "" : "\"");
            var kept = new string(value.Where(c => removed.IndexOf(c) == NotFound).ToArray());
            return kept.Replace("'", "''");
        }

        /// <summary>
        /// Search text for a full-text MATCH '...' clause: double quotes removed (they would open
        /// a phrase), single quotes doubled, and each word a prefix ("Bet Far" gives "Bet* Far*").
        /// Null gives "".
        /// </summary>
        public static string SafenSQLStringForMatchQuery(string value)
        {
            if (value == null)
                return "";
            var words = (SafenSQLString(value) ?? "").Split(WhitespaceAndNewLineChars(), StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", words.Select(word => word + "*"));
        }

        /// <summary>
        /// A colour from its text ("#RRGGBB", "#AARRGGBB", "#RGB", a named colour ...), or null when
        /// the text is empty or not a colour.
        /// </summary>
        public static Color? GetColor(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            try
            {
                return (Color)new ColorTypeConverter().ConvertFromInvariantString(value.Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The decoded value of the query parameter parameterName of url, or null when absent.
        /// </summary>
        public static string ExtractUrlParameter(string url, string parameterName)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(parameterName))
                return null;
            var queryStart = url.IndexOf('?');
            if (queryStart == NotFound)
                return null;
            var query = url.Substring(queryStart + 1);
            var fragmentStart = query.IndexOf('#');
            if (fragmentStart != NotFound)
                query = query.Substring(0, fragmentStart);
            foreach (var pair in query.Split('&'))
            {
                var equals = pair.IndexOf('=');
                var name = Uri.UnescapeDataString(equals == NotFound ? pair : pair.Substring(0, equals));
                if (name == parameterName)
                    return equals == NotFound ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
            }
            return null;
        }

        /// <summary>
        /// Compares dotted versions part by part ("1.10" is above "1.9"; a missing part counts as 0;
        /// parts that are not numbers compare as text). Returns -1, 0 or 1.
        /// </summary>
        public static int CompareVersionString(string left, string right)
        {
            var leftParts = (left ?? "").Trim().Split('.');
            var rightParts = (right ?? "").Trim().Split('.');
            for (var i = 0; i < Math.Max(leftParts.Length, rightParts.Length); i++)
            {
                var l = i < leftParts.Length ? leftParts[i].Trim() : "0";
                var r = i < rightParts.Length ? rightParts[i].Trim() : "0";
                int result;
                if (long.TryParse(l, out var ln) && long.TryParse(r, out var rn))
                    result = ln.CompareTo(rn);
                else
                    result = string.CompareOrdinal(l, r);
                if (result != 0)
                    return Math.Sign(result);
            }
            return 0;
        }
    }
}
