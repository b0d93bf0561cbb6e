/*
 * Helpers for lists of string-to-string dictionaries, treated as rows such as picklist entries.
 * They locate a row whose values agree with every key of a probe, move rows chosen by a value
 * string into a selection list, and merge lists while skipping rows whose value for a key is
 * already present. ListContainsItem relies on ListIndexOfItem, and GetUniqueStringDictList relies
 * on StringDictListContainsObjectWithValueForKey.
 */
using System;
using System.Collections.Generic;
using xpulsar.Util;

namespace xpulsar {
    public static class ListUtil {
        
        /// <summary>
        /// Finds the list item whose values match all key values of the given item.
        /// Returns index or -1 if item is not found.
        /// </summary>
        public static int ListIndexOfItem(List<IDictionary<string, string>> list, IDictionary<string, string> item) {
            var result = -1;
            if (list != null && item != null) {
                for (int i = 0; i < list.Count; i++) {
                    var listItem = list[i];
                    // check if all the items match starting from the fixed list keys
                    var allKeyValuesMatch = true;
                    // Only the keys of item are compared, so extra keys in a list entry are
                    // ignored and an empty item matches index 0. For example, {id:2} against
                    // [{id:1,n:a},{id:2,n:b}] gives 1.
                    foreach (var key in item.Keys) {
                        // The indexer read means each list entry must hold every key of item; a
                        // Dictionary lacking one throws KeyNotFoundException.
                        if (listItem[key] != item[key]) {
                            allKeyValuesMatch = false;
                            break;
                        }
                    }
                    if (allKeyValuesMatch) {
                        result = i;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether the list contains an equal item.
        /// </summary>
        public static bool ListContainsItem(List<IDictionary<string, string>> list, IDictionary<string, string> item) {
            var index = ListIndexOfItem(list, item);
            return index >= 0;
        }
        
        public static void AddPicklistItemToSelectedList(IList<IDictionary<string, string>> validItemList, List<IDictionary<string, string>> selectedList, bool isMultiSelect, string valueString) {
            if (validItemList == null || selectedList == null || string.IsNullOrWhiteSpace(valueString)) {
                return;
            }
            // Trimmed first; in single-select mode the whole trimmed string is the one value to
            // find.
            valueString = valueString.Trim();
            // parse
            var valueStrList = new List<string>();
            if (isMultiSelect) {
                HashSet<string> valueSet;
                StringUtil.ParseStringToSet(valueString, out valueSet);
                foreach (var v in valueSet) {
                    valueStrList.Add(v);
                }
            } else {
                valueStrList.Add(valueString);
            }
            for (var differenceIndex = 0; differenceIndex < valueStrList.Count; differenceIndex++) {
                var idToFind = valueStrList[differenceIndex];
                foreach (var item in validItemList) {
                    // A value matches when it equals any value of the entry, not one particular
                    // field, and the first matching entry wins.
                    if (item.Values.Contains(idToFind)) {
                        // Single-select replaces the selection with that entry and returns; if
                        // nothing matches, the selection is left untouched. Multi-select appends
                        // the entry and moves to the next value.
                        if (!isMultiSelect) {
                            selectedList.Clear();
                        }
                        selectedList.Add(item);
                        if (isMultiSelect) {
                            break;
                        } // else go directly into the next thing in our list
                        return;
                    }
                }
            }
        }

        public static List<Dictionary<string, string>> GetUniqueStringDictList(List<Dictionary<string, string>> startList, List<Dictionary<string, string>> toAddList, string keyName) {
            // returnList is the same list as startList, so startList is changed in place. Later
            // checks see rows added earlier, so duplicates within toAddList are dropped too: start
            // [] with toAdd [{id:1},{id:1}] keyed on id yields [{id:1}]. Rows lacking keyName are
            // always added.
            var returnList = startList;
            foreach (var addDict in toAddList) {
                if (!StringDictListContainsObjectWithValueForKey(startList, addDict, keyName)) {
                    returnList.Add(addDict);
                }
            }
            return returnList;
        }

        public static bool StringDictListContainsObjectWithValueForKey(
            List<Dictionary<string, string>> sourceDictList, 
            Dictionary<string, string> targetDict, 
            string keyName) {

            // A null or empty key name, or a target without that key, counts as not contained;
            // source dictionaries without the key are skipped.
            if (string.IsNullOrEmpty(keyName)) {
                return false;
            }

            var keyValues = new List<string>();
            string testValue;

            foreach (var d in sourceDictList) {
                string sourceValue;
                if (d.TryGetValue(keyName, out sourceValue)) {
                    keyValues.Add(sourceValue);
                }
            }

            if (!targetDict.TryGetValue(keyName, out testValue)) {
                return false;
            }

            return keyValues.Contains(testValue);
        }
    }
}
