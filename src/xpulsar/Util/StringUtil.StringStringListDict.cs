using Garnovia;

namespace xpulsar.Util
{
    /// <summary>
    /// The StringUtil parser that fills an engine container.
    /// </summary>
    public static partial class StringUtil
    {
        /// <summary>
        /// "Object:field1,field2;Object2:field3" into a map of object to field list.
        /// </summary>
        public static void ParseStringToStringStringListDict(string value, out StringStringListDict dict)
        {
            dict = new StringStringListDict();
            ParseStringToDictWithOptions(value, out var entries, true, true, null, ':', true, true, false);
            foreach (var entry in entries)
            {
                ParseStringToList(entry.Value, out var fields, true, true, ",");
                var list = new StringList();
                foreach (var field in fields)
                    list.Add(field);
                dict[entry.Key] = list;
            }
        }
    }
}
