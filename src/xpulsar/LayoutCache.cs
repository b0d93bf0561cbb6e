/*
 * Resolves record types by developer name or Id through SQL on the current session's SfSub, maps
 * LayoutType to a text label, and keeps a process-wide cache of LayoutObject entries keyed first
 * by sobject type, then by record type Id. All cache methods share one lock. Remove drops every
 * record type cached for one sobject type, while InvalidateAllLayoutCaches empties the whole
 * cache.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace xpulsar
{
    public class RecordTypeInfo
    {
        /// <summary>
        /// Returns the Id of the single RecordType row with this developer name; null for blank
        /// input, when RecordType is unavailable, when the query fails, or when zero or several
        /// rows match.
        /// </summary>
        public static string GetRecordTypeIdFromDeveloperName(string developerName)
        {
            var sfSub = App.currentSession.SfSub;
            if (String.IsNullOrWhiteSpace(developerName))
                return null;

            if (!sfSub.haveSObject("RecordType"))
                return null;

            var errorContainer = new Garnovia.ErrorContainer();
            var list = new Garnovia.SObjectDataList();
            developerName = Util.StringUtil.SafenSQLString(developerName, true, "\"`;\\/");
            var sql = $"SELECT Id FROM [RecordType] WHERE ([developerName]='{developerName}')";
            var result = (Garnovia.DbResult_t)sfSub.readSqlList(errorContainer, sql, list);
            // Success is judged on the value returned by handleDbResult, not on the raw read
            // result.
            result = Util.ErrorUtil.handleDbResult(result, errorContainer, false, null);
            // Exactly one row is required, so an ambiguous match yields null rather than an
            // arbitrary row.
            if (result != Garnovia.DbResult_t.DB_RESULT_OK || list.Count != 1)
                return null;

            var obj = list[0];
            string RecordTypeId = null;
            obj.getField("Id", out RecordTypeId);
            return RecordTypeId;
        }

        /// <summary>
        /// Reverse lookup from a record type Id to its DeveloperName, with the same guards and
        /// single-row rule as above.
        /// </summary>
        public static string GetDeveloperNameFromRecordTypeId(string recordTypeId)
        {
            var sfSub = App.currentSession.SfSub;
            if (String.IsNullOrWhiteSpace(recordTypeId))
                return null;

            if (!sfSub.haveSObject("RecordType"))
                return null;

            var errorContainer = new Garnovia.ErrorContainer();
            var list = new Garnovia.SObjectDataList();
            recordTypeId = Util.StringUtil.SafenSQLString(recordTypeId, true, "\"`;\\/");
            var sql = $"SELECT DeveloperName FROM [RecordType] WHERE ([Id]='{recordTypeId}')";
            var result = (Garnovia.DbResult_t)sfSub.readSqlList(errorContainer, sql, list);
            result = Util.ErrorUtil.handleDbResult(result, errorContainer, false, null);
            if (result != Garnovia.DbResult_t.DB_RESULT_OK || list.Count != 1)
                return null;

            var obj = list[0];
            string RecordTypeId = null;
            obj.getField("DeveloperName", out RecordTypeId);
            return RecordTypeId;
        }

        public string[] recordTypeNames;
        public string[] recordTypeIds;
        public bool[] recordTypeAvailable;
        public string defaultRecordTypeId;
        public bool recordTypeSelectorRequired;
    }

    public static class LayoutTypeExtension
    {
        /// <summary>
        /// Any value outside the three listed cases, such as an out-of-range cast integer, throws
        /// instead of returning a label.
        /// </summary>
        public static string GetDescription(this LayoutType t)
        {
            switch (t)
            {
                case LayoutType.SObject:
                    return "SObject";
                
                case LayoutType.QuickAction:
                    return "QuickAction";
                
                case LayoutType.FlowScreen:
                    return "FlowSCreen";
                
                default:
                    throw new InvalidOperationException("Invalid value for enum LayoutType");
            }
        }
    }

    public static class LayoutCache
    {
        // Returns true if a cache was invalidated (did an item exist in cache)
        public static bool Remove(string sobjectType)
        {
            lock (_lock) {
                return _layoutCache.Remove(sobjectType);
            }
        }

        // Returns true if a cache was found and recordTypeId entry found
        public static bool TryGetValue(string sobjectType, string recordTypeId, out LayoutObject layoutDict)
        {
            lock (_lock) {
                // GetLayoutCache inserts an empty inner dictionary for an unseen sobject type.
                // After a miss here, a later Remove of that type therefore returns true.
                var cacheDictionary = GetLayoutCache(sobjectType);
                return cacheDictionary.TryGetValue(recordTypeId, out layoutDict);
            }
        }

        public static void SetValue(string sobjectType, string recordTypeId, LayoutObject layoutDict)
        {
            lock (_lock) {
                var cacheDictionary = GetLayoutCache(sobjectType);
                // The indexer overwrites any layout already stored for this record type Id.
                cacheDictionary[recordTypeId] = layoutDict;
            }
        }

        public static void InvalidateAllLayoutCaches()
        {
            lock (_lock) {
                _layoutCache.Clear();
            }
        }

        /// <summary>
        /// The outer key is the sobject type and the inner key is the record type Id.
        /// </summary>
        private static Dictionary<string, Dictionary<string, LayoutObject>> _layoutCache =
            new Dictionary<string, Dictionary<string, LayoutObject>>();
        /// <summary>
        /// The single lock guards both dictionary levels. GetLayoutCache takes it again while
        /// callers already hold it, which Monitor allows on the same thread.
        /// </summary>
        private static object _lock = new object();

        private static Dictionary<string, LayoutObject> GetLayoutCache(string sobjectType)
        {
            lock (_lock) {
                // Inner dictionaries are created on demand, so callers never get null back.
                if (!_layoutCache.TryGetValue(sobjectType, out var cache)) {
                    cache = new Dictionary<string, LayoutObject>();
                    _layoutCache[sobjectType] = cache;
                }

                return cache;
            }
        }
    }
}
