/*
 * Orders string dictionaries by their "label" entry using the culture-sensitive string.CompareTo;
 * a dictionary without that key throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace xpulsar
{
    public class DictionaryWithLabelComparer : IComparer<Dictionary<string, string>>
    {
        private const string labelKey = "label";
        public int Compare(Dictionary<string, string> a, Dictionary<string, string> b)
        {
            var aLabel = a[labelKey];
            var bLabel = b[labelKey];
            return aLabel.CompareTo(bLabel);
        }
    }
}
