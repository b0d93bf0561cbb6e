/*
 * Opens a detail page for a named quick action. It looks up the synced action definition, picks
 * create or edit mode from its type, builds a dictionary of field defaults and then pushes the
 * page on the UI thread. Defaults are applied in layers, each overwriting earlier keys: record
 * type, parent link and evaluated definition defaults first, then predefined literals or formulas
 * from settings, then the caller's values. Date fields are then cut down to their date part. Each
 * early exit logs or quits, calls completion with false and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnovia;
using Newtonsoft.Json.Linq;

namespace xpulsar.Util
{
    /// <summary>
    /// Holds a quick action's setting for one field: a literal value, a formula, or both. When both
    /// are set and the formula gives a non-null result, the formula wins, because it is applied
    /// after the literal.
    /// </summary>
    public class QuickActionPredefinedField {
        public string field;
        public string literalValue;
        /// <summary>
        /// NOTE: Like all SDFC Formulas, here we COMPLETELY ignore into whatever field this goes.
        /// All results have to be return type text (it seems).
        /// This is very much a slam dunk.
        /// </summary>
        public string formula;
    }

    /// <summary>
    /// QuickActionUtil supports two primary uses - you can use it to...
    /// - (1) Create a new SObject record, defaulting the RecordTypeId, containing the context record ID in a specific field,
    ///       and other specific default values
    /// - (2) Edit an existing SObject record, updating the context record id into a special standard field for editing the
    ///       SObject from this context
    /// </summary>
    public static class QuickActionUtil {
        /// Single control entry point for both use cases 
        public static bool ExecuteQuickAction(
            string quickActionName,
            string contextRecordId,
            Dictionary<string, string> userDefaults = null,
            Action<bool, string> completion = null,
            bool isFlowContext = false,
            string flowLabel = null
        )
        {
            Dictionary<string, string> quickActionDict = null;

            // A blank or whitespace-only name fails at once, without any lookup.
            if (!String.IsNullOrWhiteSpace(quickActionName)) {
                quickActionDict = SFSubUtilLocator.SubUtil.getQuickActionDictionary(quickActionName);
            }
            else {
                log.Error("Quick Action Name is required!");
                if (completion != null) {
                    completion(false, null);
                }
                return false;
            }

            // A null dictionary means the name is not among the synced quick actions.
            if (quickActionDict == null) {
                log.Error("Quick Action name (" + quickActionName + ") not found among synced QuickActions");
                if (completion != null) {
                    completion(false, null);
                }
                return false;
            }

            string type;
            // TryGetValue leaves type null when the key is missing, and a null type falls into the
            // unsupported-type branch below.
            quickActionDict.TryGetValue("type", out type);

            string label;
            quickActionDict.TryGetValue("label", out label);

            SFLayoutMode mode = SFLayoutMode.LayoutModeCreate;
            string recordId = null;
            // Only the exact strings "Create" and "Update" are accepted. Only Update sets
            // recordId, to the context record, so that the page edits that record.
            if (type == "Create") {
                mode = SFLayoutMode.LayoutModeCreate;
            }
            else if (type == "Update") {
                mode = SFLayoutMode.LayoutModeEdit;
                recordId = contextRecordId;
            }
            else {
                log.Error("Quick Action name (" + quickActionName + ") has an unsupported type: " + type);
                if (completion != null) {
                    completion(false, null);
                }
                return false;
            }

            Dictionary<string, string> additionalDefaults = new Dictionary<string, string>();

            string targetObjectType;
            quickActionDict.TryGetValue("targetSobjectType", out targetObjectType);

            string targetRecordTypeId;
            quickActionDict.TryGetValue("targetRecordTypeId", out targetRecordTypeId);

            string targetParentField;
            quickActionDict.TryGetValue("targetParentField", out targetParentField);

            // The target object type must be known to SFObjectInfo before a page for it can be
            // built.
            if (!SFObjectInfo.haveSObject(targetObjectType)) {
                log.Error("Quick action name (" + quickActionName + ") requires missing object: " + targetObjectType);
                if (completion != null) {
                    completion(false, null);
                }
                return false;
            }

            if (!String.IsNullOrEmpty(targetRecordTypeId)) {
                // The converted id is also the one later passed to the SFLayout constructor.
                targetRecordTypeId = SFDCUtil.convert15CharTo18CharId(targetRecordTypeId);
                additionalDefaults.Add("RecordTypeId", targetRecordTypeId);
            }

            // This block runs whenever recordId is empty, which covers every Create action and
            // also an Update whose context id is empty.
            if (String.IsNullOrEmpty(recordId)) {
                // The context record is linked through the action's parent field, which receives
                // the 18-character form of the context id.
                if (!String.IsNullOrEmpty(targetParentField) && !String.IsNullOrEmpty(contextRecordId)) {
                    contextRecordId = SFDCUtil.convert15CharTo18CharId(contextRecordId);
                    additionalDefaults.Add(targetParentField, contextRecordId);
                }

                string defaultValues;
                quickActionDict.TryGetValue("defaultValues", out defaultValues);

                if (!String.IsNullOrEmpty(defaultValues)) {
                    // Each deserialized entry is read for "field" and "defaultValue" keys. A null
                    // result only logs a warning and skips the loop.
                    List<Dictionary<string, string>> defaults = PulsarAppUtil.Serializer.Deserialize<List<Dictionary<string, string>>>(defaultValues);
                    if (defaults == null) {
                        log.Warn("No quickAction defaults specified or parsing failed...");
                    }
                    else {
                        // Iterate and eval each one...:
                        foreach (Dictionary<string, string> defaultVal in defaults) {
                            string dvFormula;
                            defaultVal.TryGetValue("defaultValue", out dvFormula);

                            string dvField;
                            defaultVal.TryGetValue("field", out dvField);
                            // Entries that lack either the field name or the formula are skipped
                            // without logging.
                            if (!String.IsNullOrEmpty(dvFormula) && !String.IsNullOrEmpty(dvField)) {
                                ErrorContainer err = new ErrorContainer();
                                SFDCFormulaResult result;
                                bool success;
                                // With a context id, the formula is evaluated against that record;
                                // without one, it is evaluated against a new empty SObjectData of
                                // the target type.
                                if (!String.IsNullOrEmpty(contextRecordId)) {
                                    success = SFDCUtil.EvalFormula(err, contextRecordId, dvFormula, 1 /* pass 1 */, out result);
                                }
                                else {
                                    // This supports flow case where context recordId isn't yet known...
                                    SObjectData obj = new SObjectData();
                                    success = SFDCUtil.EvalFormula(err, targetObjectType, obj, dvFormula, 1 /* pass 1 */, out result);
                                }
                                // A failed evaluation only logs: that field is left out of the
                                // defaults and the loop continues.
                                if (!success) {
                                    log.Error("Error evaluating SFDC Formula for default value field of Quick Action named `" + quickActionName + "`: " + dvFormula);
                                }
                                else {
                                    // A null formula result stores an empty value.
                                    if (!result.is_null) {
                                        dvFormula = SFDCUtil.FormulaResultString(result, true);
                                    }
                                    else {
                                        dvFormula = String.Empty;
                                    }
                                    // A field that was already added, for example when it equals
                                    // targetParentField or RecordTypeId, or repeats within the
                                    // list, takes the later value.
                                    additionalDefaults[dvField] = dvFormula;
                                }
                            }
                        }
                    }
                }
            }

            // Parse any/all pre-defined Field value formulas:
            var predefs = Setting.Instance.GetQuickActionPredefinedFields(quickActionName);
            // Predefined fields come from Setting for this quick action name. Unlike the
            // definition defaults above, they apply in both create and edit mode.
            foreach (var kvp in predefs) {
                var fieldName = kvp.Key;
                var val = kvp.Value;
                // Each entry's key is expected to equal its own field property.
                ErrorUtil.LUAssert(fieldName == val.field);

                var literalValue = val.literalValue;
                if (!String.IsNullOrEmpty(literalValue)) {
                    additionalDefaults[fieldName] = literalValue;
                }
                var formula = val.formula;
                if (!String.IsNullOrEmpty(formula)) {
                    ErrorContainer err = new ErrorContainer();
                    SFDCFormulaResult result;
                    bool success;
                    if (!String.IsNullOrEmpty(contextRecordId)) {
                        success = SFDCUtil.EvalFormula(err, contextRecordId, formula, 1 /* pass 1 */, out result);
                    }
                    else {
                        // This supports flow case where context recordId isn't yet known...
                        SObjectData obj = new SObjectData();
                        success = SFDCUtil.EvalFormula(err, targetObjectType, obj, formula, 1 /* pass 1 */, out result);
                    }
                    // A null formula result keeps any literal value already set. A failed
                    // evaluation logs and also keeps it.
                    if (!(success && !result.is_null)) {
                        if (!success) {
                            log.Error("Error evaluating SFDC Formula for predefined fields of Quick Action named `" + quickActionName + "`: " + formula);
                        }
                    }
                    else {
                        additionalDefaults[fieldName] = SFDCUtil.FormulaResultString(result, true);
                    }
                }
            }

            // Caller-supplied values are applied last, so for the same key they override every
            // earlier source.
            if (userDefaults != null) {
                foreach (var kvp in userDefaults) {
                    string key = kvp.Key;
                    string val = kvp.Value;
                    additionalDefaults[key] = val;
                }
            }

            // Figure out what layout to use...
            string layoutName = SFSubUtilLocator.SubUtil.getQuickActionLayout(quickActionName);
            // When no layout is found for the action's layout name, no page is pushed and the
            // caller receives a failure.
            LayoutObject lo = CustomLayout.QuickActionLayout(layoutName);
            if (lo != null) {
                var layout = new SFLayout(lo, targetObjectType, targetRecordTypeId, mode, LayoutType.QuickAction, quickActionName);
                layout.IsFlowContext = isFlowContext;
                // An explicit flowLabel takes precedence over the quick action's own label.
                layout.FlowLabel = flowLabel ?? label;
                // Check defaults for incorrect user-set entry (i.e., for date fields with a datetime value):
                var keys = additionalDefaults.Keys.ToList();
                // The keys were copied to a list before this loop, which writes converted values
                // back into the same dictionary.
                foreach (var key in keys) {
                    var convertedDefaultValue = ConvertIncorrectUserSetDefault(layout, key, additionalDefaults[key]);
                    if (convertedDefaultValue != null) additionalDefaults[key] = convertedDefaultValue;
                }

                // The push is only queued on the main thread, so a true return means the page was
                // scheduled, not yet shown. The completion callback is handed on to
                // PushDetailPageForObject.
                Action pushit = async () => {
                    await ViewUtil.PushDetailPageForObject(recordId, targetObjectType, additionalDefaults,
                        shouldSkipSetting: false, mode: mode, layout: layout, completionHandler: completion);
                };
                Xamarin.Forms.Device.BeginInvokeOnMainThread(pushit);
                return true;
            }
            else {
                if (completion != null) {
                    completion(false, null);
                }
                return false;
            }
        }

        /// <summary>
        /// Check defaultValue type for mis-matching value for field type.  Return new value if incorrect.
        /// </summary>
        private static string ConvertIncorrectUserSetDefault(SFLayout layout, string fieldName, string defaultValue)
        {
            // Only fields whose layout type is "date" are changed: everything from the first "T"
            // onward is dropped, so a value "AT B" becomes "A". Any other type, a null layout or a
            // value without "T" yields null, which means the caller keeps the original value.
            var refinedDefaultValue = layout?.fieldTypeForField(fieldName) switch {
                string fieldType when fieldType == "date" && defaultValue.IndexOf("T") > -1 => defaultValue.Substring(0, defaultValue.IndexOf("T")),
                _ => null
            };
            return refinedDefaultValue;
        }
    }
}
