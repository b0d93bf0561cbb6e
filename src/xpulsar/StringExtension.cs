using System;
using System.Text.RegularExpressions;
using xpulsar.Util;

namespace xpulsar
{
    /// <summary>
    /// String helpers called as extension methods. The Try forms do not throw: a null string, or a
    /// null or empty text to replace, returns the string unchanged.
    /// </summary>
    public static class StringExtension
    {
        public static string TryReplace(this string value, string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(oldValue))
                return value;
            return value.Replace(oldValue, newValue ?? "");
        }

        public static string TryReplace(this string value, char oldChar, char newChar)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return value.Replace(oldChar, newChar);
        }

        public static string TryReplaceIgnoreCase(this string value, string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(oldValue))
                return value;
            return value.Replace(oldValue, newValue ?? "", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A Bluetooth short UUID ("180D", or up to eight hex digits) widened with the Bluetooth
        /// base UUID, 0000180D-0000-1000-8000-00805F9B34FB.
        /// </summary>
        public static Guid ToGuidFromShortString(this string value)
        {
            return Guid.Parse(value.Trim().PadLeft(8, '0') + "-0000-1000-8000-00805F9B34FB");
        }

        /// <summary>
        /// Upper-cases the first character and keeps the rest, so "account" gives "Account".
        /// </summary>
        public static string ToCanonicalCase(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return char.ToUpperInvariant(value[0]) + value.Substring(1);
        }

        public static string SafenSQLString(this string value, bool allowQuotes = false, string charsToRemove = null)
        {
            return StringUtil.SafenSQLString(value, allowQuotes, charsToRemove);
        }

        public static string SafenSQLStringForMatchQuery(this string value)
        {
            return StringUtil.SafenSQLStringForMatchQuery(value);
        }

        /// <summary>
        /// The text of an HTML fragment for a plain alert: tags dropped, entities decoded.
        /// </summary>
        public static string RemoveHTMLMarkup(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return System.Net.WebUtility.HtmlDecode(Regex.Replace(value, "<[^>]+>", ""));
        }

        public static bool IsBase64String(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;
            var trimmed = value.Trim();
            return Convert.TryFromBase64String(trimmed, new byte[trimmed.Length], out _);
        }
    }
}
