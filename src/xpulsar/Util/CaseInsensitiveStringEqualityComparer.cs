using System;
using System.Collections.Generic;

namespace xpulsar.Util
{
    /// <summary>
    /// Compares and orders strings ignoring case (ordinal rules), for name lookups and list sorting.
    /// </summary>
    public class CaseInsensitiveStringEqualityComparer : IEqualityComparer<string>, IComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return StringComparer.OrdinalIgnoreCase.Equals(x, y);
        }

        public int GetHashCode(string obj)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }

        public int Compare(string x, string y)
        {
            return StringComparer.OrdinalIgnoreCase.Compare(x, y);
        }
    }
}
