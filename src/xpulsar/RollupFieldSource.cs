/*
 * Describes one rollup source (object type, field, field type, rollup kind, extra filter) and
 * turns a rollup name into its enum value, ignoring case.
 */
using System;
namespace xpulsar
{
	internal class RollupFieldSource
	{
		public string SObjectType { get; set; }
        public string FieldName { get; set; }
        public string FieldType { get; set; }
        public RollupType_t RollupType { get; set; }
		public string AdditionalFilter { get; set; }

        public static RollupType_t RollupTypeForString(string rollupTypeString)
        {
			// Lowercasing lets "SUM" and "Sum" both match; a null argument throws here.
			rollupTypeString = rollupTypeString.ToLower();
            if (rollupTypeString == "sum")
                return RollupType_t.Sum;

            if (rollupTypeString == "count")
                return RollupType_t.Count;

            if (rollupTypeString == "min")
                return RollupType_t.Min;

            if (rollupTypeString == "max")
                return RollupType_t.Max;

            // Any other text, including an empty string, gives Unknown instead of an error.
            return RollupType_t.Unknown;
        }



    }
}
