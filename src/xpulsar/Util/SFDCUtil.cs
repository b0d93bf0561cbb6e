/*
 * Static helpers for Salesforce object metadata and for query text. parseListLayoutFields reads
 * per-type list-view settings from the configuration subsystem, resolves each filter field through
 * processSchemaRelationshipChain and hands four dictionaries back to the Salesforce subsystem.
 * Other helpers map parent and child object types to their linking fields, fill Who, What and
 * Account defaults for new activities, clean SOQL column names, recognise Salesforce URLs, convert
 * 15-character ids to 18-character ones and look up field types. The EvalFormula overloads and
 * FormulaResultString forward to the current session's Salesforce subsystem, returning false or an
 * empty string when there is none.
 */
using System;
using System.Collections.Generic;
using Garnovia;
using System.Text.RegularExpressions;

namespace xpulsar.Util
{
    public static class SFDCUtil
    {
        /// <summary>
        /// For each wanted object type it reads three groups of settings under
        /// pulsar.&lt;type&gt;.toplevellist: the name field, the field list and the filters. All
        /// results are collected locally and handed to the subsystem in one batch after the loop,
        /// replacing the filter fields, list layout fields, field labels and name fields together.
        /// </summary>
        public static void parseListLayoutFields(
            ISalesforceSubsystem sfs, 
            IConfigurationSubsystem cfs
            )
        {
            StringList sos = sfs.getWantedSObjectTypes();
            StringFilterFieldListDict ffds = new StringFilterFieldListDict();
            StringStringListDict llfs = new StringStringListDict();
            StringStringListDict llfls = new StringStringListDict();
            StringStringDict lnfs = new StringStringDict();
            log.Info("Parsing list view field and filter settings...");
            // Field lists may be split by CRLF, LF or comma; a where-clause filter setting is
            // split only on line breaks, so commas inside a clause stay intact.
            const string separator = "\r\n";
            const string separator2 = "\n";
            const string commaseparator = ",";
            string[] lvSeparatorList = { separator, separator2, commaseparator };
            string[] fSeparatorList = { separator, separator2 };
            for (int ii = 0; ii < sos.Count; ++ii) {
                StringList fl = new StringList();
                StringList fll = new StringList();
                string ty = sos[ii];
                string path = "pulsar." + ty + ".toplevellist";
                string val;
                string nameField = path + ".nameField";
                cfs.getSetting(nameField, out val);
                lnfs[ty] = val;
                string astr = "";
                string tmpFL = path + ".fields";
                cfs.getSetting(tmpFL, out astr);
                // getSetting must return a non-null string here; an empty value means the type has
                // no custom list fields.
                if (astr.Length > 0) {
                    string fieldList = astr;
                    fieldList = fieldList.Trim();
                    string[] fieldListComponents = fieldList.Split(lvSeparatorList, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string component in fieldListComponents) {
                        string field;
                        string label;
                        // Each entry is either field or field;label, e.g. "Name ; Account Name"
                        // gives field Name and label Account Name. An entry without a semicolon
                        // gets the label "-", and text after a second semicolon is dropped.
                        if (component.Contains(";")) {
                            string[] parts = component.Split(';');
                            field = parts[0];
                            label = parts[1];
                            field = field.Trim();
                            label = label.Trim();
                        }
                        else {
                            field = component.Trim();
                            label = "-";
                        }
                        fl.Add(field);
                        fll.Add(label);
                    }
                }
                // Types with no field setting still get empty lists, so every wanted type has an
                // entry in both dictionaries.
                llfs[ty] = fl;
                llfls[ty] = fll;
                string filterString = "";
                // The .filters.whereclause setting takes priority. Only when it is empty is
                // .filters read, and in that case commas separate entries too.
                string fcw = path + ".filters.whereclause";
                cfs.getSetting(fcw, out filterString);
                string[] sepList = fSeparatorList;
                if (filterString.Length == 0) {
                    tmpFL = path + ".filters";
                    cfs.getSetting(tmpFL, out filterString);
                    sepList = lvSeparatorList;
                }
                if (filterString.Length > 0) {
                    string filterList = filterString;
                    string[] filterListComponents = filterList.Split(sepList, StringSplitOptions.RemoveEmptyEntries);
                    FilterFieldList ffl = new FilterFieldList();
                    foreach (string component in filterListComponents) {
                        FilterField ff = new FilterField();
                        string fcomp = component.Trim();
                        // A filter entry is field or field:whereclause, where field may be one
                        // relationship deep, as in Owner.Name. Entries with more than one colon
                        // fall through both branches and are skipped.
                        string[] filterComponents = fcomp.Split(':');
                        if (filterComponents.Length == 1) {
                            string filterFieldValue = filterComponents[0];
                            List<string> filterSourceObjectList;
                            string sourceField;
                            List<string> filterSourceLabelList;
                            string filteredReferenceField;
                            processSchemaRelationshipChain(sfs, filterFieldValue, ty, out filterSourceObjectList, out sourceField, out filterSourceLabelList, out filteredReferenceField);
                            // Filters whose chain resolved to no source object or no field are
                            // dropped; otherwise the first resolved object and its field label
                            // describe the filter.
                            if (0 != filterSourceObjectList.Count && 0 != sourceField.Length) {
                                ff.sourceField = sourceField;
                                ff.sourceObject = filterSourceObjectList[0];
                                ff.sourceLabel = filterSourceLabelList[0];
                                ff.relationshipIdField = filteredReferenceField;
                                ff.filterFieldValue = filterFieldValue;
                                ff.referenceWhereClause = "";
                                ffl.Add(ff);
                            }
                        }
                        else if (filterComponents.Length == 2) {
                            string filterFieldValue = filterComponents[0];
                            filterFieldValue = filterFieldValue.Trim();
                            string referenceWhereClause = filterComponents[1];
                            referenceWhereClause = referenceWhereClause.Trim();
                            List<string> filterSourceObjectList;
                            string sourceField;
                            List<string> filterSourceLabelList;
                            string filteredReferenceField;
                            processSchemaRelationshipChain(sfs, filterFieldValue, ty, out filterSourceObjectList, out sourceField, out filterSourceLabelList, out filteredReferenceField);
                            if (0 != filterSourceObjectList.Count && 0 != sourceField.Length) {
                                ff.sourceField = sourceField;
                                ff.sourceObject = filterSourceObjectList[0];
                                ff.sourceLabel = filterSourceLabelList[0];
                                ff.relationshipIdField = filteredReferenceField;
                                ff.filterFieldValue = filterFieldValue;
                                ff.referenceWhereClause = referenceWhereClause;
                                ffl.Add(ff);
                            }
                        }
                    }
                    // A type gets a filter list only when some filter setting was non-empty, even
                    // if every entry in it was dropped.
                    ffds[ty] = ffl;
                }
            }
            sfs.setFilterFields(ffds);
            sfs.setCustomListLayoutFields(llfs);
            sfs.setCustomListLayoutFieldLabels(llfls);
            sfs.setCustomListLayoutNameField(lnfs);
        }

        /// <summary>
        /// Unwraps toLabel(x) and then convertCurrency(x), returning the inner text; e.g.
        /// toLabel(convertCurrency(Amount)) gives convertCurrency(Amount) after the first pattern
        /// and Amount after the second. The greedy capture runs to the last closing parenthesis,
        /// and names without either wrapper come back unchanged.
        /// </summary>
        public static string cleanupSOQLColumnName(string columnName)
        {
            const RegexOptions optsi = RegexOptions.Compiled;
            Regex rel = new Regex(@"toLabel\((.+)\)", optsi);
            Regex ccur = new Regex(@"convertCurrency\((.+)\)", optsi);
            List<Regex> tocleanre = new List<Regex> { rel, ccur };
            string result = columnName;
            foreach (Regex re in tocleanre) {
                Match match = re.Match(result);
                if (null != match && match.Groups.Count > 1)
                {
                    if (match.Groups[1].Captures.Count > 0)
                    {
                        result = match.Groups[1].Captures[0].Value;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when the trimmed string is a URL, with or without http or https, whose host ends in
        /// one of the listed Salesforce domains below at least one subdomain, optionally followed
        /// by a slash and a path without spaces. So na1.salesforce.com/001 matches, while a bare
        /// salesforce.com does not. Null, blank input and any regex failure all give false.
        /// </summary>
        public static bool IsSFDCLink(string urlString)
        {
            if (null == urlString)
            {
                return false;
            }
            urlString = urlString.Trim();
            if (urlString == string.Empty)
            {
                return false;
            }

            const RegexOptions opts = (RegexOptions.IgnoreCase | RegexOptions.Compiled);
            string regexstr = @"^(https?://)?([\w\-]+\.)+(salesforce|force|forcesslreports|forceusercontent|documentforce|lightning|visualforce)\.com($|/\S*$)";
            Regex re = null;
            try {
                re = new Regex(regexstr, opts);
            }
            catch (Exception ex)
            {
                log.Error(String.Format("IsSFDCLink regex setup failed ({0})", ex));
                return false;
            }
            Match match = null;
            try {
                match = re.Match(urlString);
            }
            catch (Exception ex) {
                log.Error(String.Format("IsSFDCLink regex match failed ({0})", ex));
                return false;
            }

            if (null != match)
            {
                return match.Success;
            }
            return false;
        }

        private static readonly string WhoEmailFieldName = "WhoIdEmail";
        private static readonly string FieldTypeMissingField = "Missing Field";

        /// <summary>
        /// Names the field on a child record that points at its parent: ParentId for Attachment and
        /// Note; WhoId for Task, CALL and Event under a Lead or Contact and WhatId under anything
        /// else; ContactId or AccountId for a Case. Any other pair, including a Case under another
        /// parent, gives null.
        /// </summary>
        public static string KeyFieldForChildObjectType(string childObjectType, string parentObjectType)
        {
            string keyFieldName = null;
            if (childObjectType == "Attachment" ||
                childObjectType == "Note")
            {
                keyFieldName = "ParentId";
            }
            else if (childObjectType == "Task" ||
                      childObjectType == "CALL" ||
                      childObjectType == "Event")
            {
                if (parentObjectType == "Lead" ||
                    parentObjectType == "Contact")
                {
                    keyFieldName = "WhoId";
                }
                else
                {
                    keyFieldName = "WhatId";
                }
            }
            else if (childObjectType == "Case")
            {
                if (parentObjectType == "Contact")
                {
                    keyFieldName = "ContactId";
                }
                else if (parentObjectType == "Account")
                {
                    keyFieldName = "AccountId";
                }
            }
            return keyFieldName;
        }

        /// <summary>
        /// Returns a SOQL fragment that excludes rows whose IsRecurrence is TRUE when the type has
        /// an IsRecurrence field, and an empty string otherwise or when the type is unknown. The
        /// fragment begins with AND, so it must be appended after an existing condition.
        /// </summary>
        public static string recurrenceFilterForObjectType(string objectType)
        {
            bool objectTypeHasIsRecurrenceFieldName = false;
            bool objectTypeHasIsRecurrence2FieldName = false;
            SFObjectInfo sfoi;
            if (SFObjectInfo.GetSFObjectInfo(objectType, out sfoi))
            {
                objectTypeHasIsRecurrenceFieldName = (sfoi.hasField("IsRecurrence"));
                objectTypeHasIsRecurrence2FieldName = (sfoi.hasField("IsRecurrence2"));
            }

            if (!objectTypeHasIsRecurrenceFieldName)
            {
                return "";
            }
            return " AND (IsRecurrence IS NULL OR IsRecurrence != 'TRUE') ";
        }

        /// <summary>
        /// Resolves a filter path against filteredObject. A plain field such as Name resolves to
        /// filteredObject itself. A one-hop path such as Owner.Name finds the field whose
        /// relationshipName is Owner, stores that field's name in filteredReferenceField and takes
        /// every object it may reference as a candidate. Candidates that the subsystem lacks or
        /// that lack the target field are removed, and a label is added for each one kept. On any
        /// early error all outputs stay empty.
        /// </summary>
        public static void processSchemaRelationshipChain(ISalesforceSubsystem sfs, string rChain, string filteredObject, out List<string> sourceObjects, out string sourceField, out List<string> sourceLabels, out string filteredReferenceField)
        {
            sourceObjects = new List<string>();
            sourceField = "";
            sourceLabels = new List<string>();
            filteredReferenceField = "";

            const string DOT = ".";
            if (0 == rChain.Length ||
                0 == filteredObject.Length) {
                log.Error("processSChemaRelationshipChain: called without required parameters");
                return;
            }
            if (!sfs.haveSObject(filteredObject)) {
                log.Error("processSChemaRelationshipChain: filtered object missing (" + filteredObject + ")");
                return;
            }

            // Doubled dots give empty pieces that the split drops, so Owner..Name still counts as
            // two components; whitespace-only pieces are caught by the check below.
            string[] components = rChain.Split(DOT.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (components.Length > 2) {
                log.Error("processSchemaRelationshipChain: filter field only supports up to 1 relationship (" + filteredObject + ", " + rChain + ")");
                return;
            }

            List<string> toksClean = new List<string>();
            foreach (string component in components) {
                string cleaned = component;
                cleaned = cleaned.Trim();
                if (0 == cleaned.Length) {
                    log.Error("processSchemaRelationshipChain: filter field format issue; component misssing (" + filteredObject + ", " + rChain + ")");
                    return;
                }
                toksClean.Add(cleaned);
            }

            int numClean = toksClean.Count;
            if (numClean > 2) {
                log.Error("processSchemaRelationshipChain: unexpected number of dot components (" + filteredObject + ", " + rChain + ")");
                return;
            }

            List<string> sourceObjectsTmp = new List<string>();
            string sourceFieldTmp = "";
            List<string> sourceLabelsTmp = new List<string>();
            if (numClean == 1) {
                sourceObjectsTmp.Add(filteredObject);
                sourceFieldTmp = toksClean[0];
            }
            else {
                string ref1 = toksClean[0];
                SObject filteredO = sfs.safeGetSObject(filteredObject);
                SObjectFieldSchemaListEntries fields = filteredO.getFields();
                sourceFieldTmp = toksClean[1];
                // Relationship names are compared exactly, so the case must match the schema.
                for (int ii = 0; ii < fields.Count; ++ii) {
                    SObjectFieldSchemaListEntry fsle = fields[ii];
                    if (fsle.relationshipName == ref1) {
                        StringList refTos = fsle.referenceTo;
                        if (0 == refTos.Count) {
                            log.Error("processSchemaRelationshipChain: reference to list does not have any objects (" + filteredObject + ", " + rChain + ")");
                            return;
                        }
                        filteredReferenceField = fsle.name;
                        sourceObjectsTmp.AddRange(refTos);
                        break;
                    }
                }
                if (0 == sourceObjectsTmp.Count) {
                    log.Error("Parse relationship failed: did not find object relationship (" + filteredObject + ", " + rChain + ", " + ref1 + ")");
                    return;
                }
            }

            // The loop walks a copy because candidates are removed from sourceObjectsTmp inside
            // it.
            string[] sourceObjectsArray = new string[sourceObjectsTmp.Count];
            sourceObjectsTmp.CopyTo(sourceObjectsArray);
            foreach (string so in sourceObjectsArray) {
                if (!sfs.haveSObject(so)) {
                    log.Info("Parse relationship: (" + filteredObject + ", " + rChain + ", missing object " + so + ", removing it");
                    sourceObjectsTmp.Remove(so);
                    continue;
                }
                string slabel = "";
                SObject sourceO = sfs.safeGetSObject(so);
                SObjectFieldSchemaListEntries fields = sourceO.getFields();
                for (int jj = 0; jj < fields.Count; ++jj) {
                    SObjectFieldSchemaListEntry fsle = fields[jj];
                    if (fsle.name == sourceFieldTmp) {
                        slabel = fsle.label;
                        break;
                    }
                }
                // An empty label means the candidate object has no field by that exact name, so
                // the object is removed and no label is added.
                if (0 == slabel.Length) {
                    log.Error("Parse relationship failed: (" + filteredObject + ", " + rChain + ", " + so + ", missing field: " + sourceFieldTmp);
                    sourceObjectsTmp.Remove(so);
                }
                else {
                    sourceLabelsTmp.Add(slabel);
                }
            }

            sourceObjects = sourceObjectsTmp;
            sourceField = sourceFieldTmp;
            sourceLabels = sourceLabelsTmp;
        }

        /// <summary>
        /// True when the activity type's linking field (ParentId, WhoId or WhatId, picked the same
        /// way as in KeyFieldForChildObjectType) can reference sObjectType according to the
        /// activity's object info. A null or other activity name, or missing object info, gives
        /// false.
        /// </summary>
        public static bool checkParentRelationshipExistsForActivity(string activityName, string sObjectType)
        {
            if (null == activityName)
                return false;

            string relatedField;
            if (activityName == "Attachment" ||
                activityName == "Note") {
                relatedField = "ParentId";
            }
            else if (activityName == "Event" ||
                      activityName == "Task" ||
                      activityName == "Call") {
                if (sObjectType == "Lead" ||
                    sObjectType == "Contact") {
                    relatedField = "WhoId";
                }
                else {
                    relatedField = "WhatId";
                }
            }
            else {
                return false;
            }

            SFObjectInfo sfoi;
            if (!SFObjectInfo.GetSFObjectInfo(activityName, out sfoi)) {
                return false;
            }

            List<string> ol = sfoi.referenceTablesForField(relatedField);
            if (ol.Contains(sObjectType)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills Who, What and Account defaults for a record created from another record,
        /// overwriting any existing keys. Lead sets WhoId. Contact sets WhoId, and its AccountId
        /// also becomes WhatId. Any other type sets WhatId, and Account also sets AccountId and
        /// stops there. For the rest the source record is read locally, and an AccountId found on
        /// it becomes the AccountId default.
        /// </summary>
        public static void updateCommonWhoWhatObjectsWithDefaultValues(
            string fromSObjectType,
            string fromSObjectId,
            ref Dictionary<string, string> defaultValues)
        {
            bool isFromContact = false;
            if (fromSObjectType == "Lead")
            {
                defaultValues["WhoId"] = fromSObjectId;
            }
            else if (fromSObjectType == "Contact")
            {
                defaultValues["WhoId"] = fromSObjectId;
                isFromContact = true;
            }
            else
            {
                defaultValues["WhatId"] = fromSObjectId;
                if (fromSObjectType == "Account")
                {
                    defaultValues["AccountId"] = fromSObjectId;
                    return;
                }
            }

            ErrorContainer ec = new ErrorContainer();
            SObjectData data = new SObjectData();
            int rc = App.currentSession.SfSub.readSObjectData(ec, fromSObjectType, fromSObjectId, data);
            // The handled result is zero on success; any other value ends the method with only the
            // Who or What default set.
            rc = (int)ErrorUtil.handleDbResult((DbResult_t)rc, ec);
            if (0 != rc)
                return;

            string accountId;
            if (data.getField("AccountId", out accountId))
            {
                if (isFromContact)
                {
                    defaultValues["WhatId"] = accountId;
                }
                defaultValues["AccountId"] = accountId;
            }
        }


        // Make sure there are no 15-character IDs in the search criteria of a SOQL query.
        public static void convertWhereClause15To18CharIds(ref string whereClause)
        {
            string localWhereClause = whereClause;

            // Only 15-character alphanumeric tokens wrapped in single quotes count as ids, so
            // unquoted words and longer quoted literals are left alone. Each match is converted,
            // and the clause text is changed only when the conversion gave a non-empty result.
            string tagoutquote = @"'([a-zA-Z0-9]{15})'";
            Regex reTagOut = new Regex(tagoutquote);
            MatchCollection tagoutquoteMatches = reTagOut.Matches(localWhereClause, 0);
            foreach (Match mtoq in tagoutquoteMatches) {
                if (mtoq.Groups.Count > 1) {
                    if (mtoq.Groups[1].Captures.Count > 0) {
                        string node = mtoq.Groups[1].Captures[0].Value;
                        string node18 = convert15CharTo18CharId(node);
                        if (node18.Length > 0 && localWhereClause.Contains("'" + node + "'")) {
                            localWhereClause = localWhereClause.TryReplace(node, node18);
                        }
                    }
                }
            }

            whereClause = localWhereClause;
        }

        /// <summary>
        /// Null or empty input gives an empty string; any other value is passed to the converter
        /// without a length check here.
        /// </summary>
        public static string convert15CharTo18CharId(string sfId)
        {
            if (sfId?.Length == 0 || sfId == null)
            {
                return string.Empty;
            }
            return sftool.convert15CharTo18CharId(sfId);
        }

        /// <summary>
        /// Gives an empty string when the table has no object info.
        /// </summary>
        public static string identifyingNameFieldFromTable(string tableName)
        {
            SFObjectInfo sfoi;
            if (SFObjectInfo.GetSFObjectInfo(tableName, out sfoi))
            {
                return sfoi.NameField();
            }

            return "";
        }

        public static string identifyingNameForSObject(string sObjectType)
        {
            var nameField = identifyingNameFieldFromTable(sObjectType);
            return nameField;
        }

        /// <summary>
        /// Extra condition that every query of a table must carry; only User has one, and every
        /// other table gets an empty string.
        /// </summary>
        public static string commonSQLWhereClauseForTable(string tableName)
        {
            var r = "";
            if (tableName == "User")
            {
                r = "(UserType <> 'CSNOnly')";
            }
            return r;
        }

        // Field names in the cache and in SOQL are case insensitive. That means we need
        // to be prepared for case sensitive issues where the user tries to read/write
        // keys in a dictionary where the case does not match. This function resolves
        // dictionary keys that fields from that object would be found under.
        public static Dictionary<string, string> CaseInsensitiveFieldDict(string sobjectType)
        {
            // Maps each lower-cased schema field name to its schema spelling, e.g. accountid to
            // AccountId; a caller lower-cases its key to find the real one. The object type must
            // exist in the subsystem.
            Dictionary<string, string> caseCorrector = new Dictionary<string, string>();
            ISalesforceSubsystem sf = App.currentSession.SfSub;
            SObject so = sf.safeGetSObject(sobjectType);
            SObjectFieldSchemaListEntries fields = so.getFields();
            foreach (SObjectFieldSchemaListEntry fsle in fields) {
                caseCorrector[fsle.name.ToLower()] = fsle.name;
            }

            return caseCorrector;
        }

        /// <summary>
        /// Resolves a field's schema type. Null or blank arguments or an unknown object type give
        /// null, while a field the schema lacks gives the "Missing Field" marker rather than null.
        /// The three fixed names are checked before the schema, so they resolve even for unknown
        /// types. Street fields report string only when the schema knows them.
        /// </summary>
        public static string FieldTypeForField(string sobjectType, string fieldName)
        {
            ISalesforceSubsystem sfsub = App.currentSession.SfSub;
            if (string.IsNullOrWhiteSpace(sobjectType) || string.IsNullOrWhiteSpace(fieldName))
                return null;

            if (fieldName.Equals(WhoEmailFieldName))
            {
                return "email";
            }

            if (fieldName.Equals("GarnoviaAutoAssigned"))
            {
                return "boolean";
            }
            if (fieldName.Equals("GarnoviaEmailSent"))
            {
                return "boolean";
            }

            if (!SFObjectInfo.GetSFObjectInfo(sobjectType, out SFObjectInfo sfoi))
                return null;

            string fieldType = sfoi.fieldType(fieldName);

            if (string.IsNullOrEmpty(fieldType))
            {
                return FieldTypeMissingField;
            }

            if (fieldName == "Street" ||
                fieldName == "BillingStreet" ||
                fieldName == "ShippingStreet" ||
                fieldName == "MailingStreet" ||
                fieldName == "OtherStreet")
            {
                return "string";
            }

            return fieldType;
        }

        /// <summary>
        /// Evaluates a formula against a stored record by id. result is always a fresh object, so
        /// callers can read it even when false comes back because there is no subsystem.
        /// </summary>
        public static bool EvalFormula(ErrorContainer ec, string objectId, string formulaStr, uint flags, out SFDCFormulaResult result)
        {
            result = new SFDCFormulaResult();
            ISalesforceSubsystem sfsub = App.currentSession.SfSub;
            if (null == sfsub)
            {
                return false;
            }
            bool r = sfsub.evalFormula(ec, objectId, formulaStr, flags, result);
            return r;
        }

        /// <summary>
        /// Same, but against in-memory field data of the given object type instead of a stored
        /// record id.
        /// </summary>
        public static bool EvalFormula(ErrorContainer ec, string objectType, SObjectData objectData, 
            string formulaStr, uint flags, out SFDCFormulaResult result)
        {
            result = new SFDCFormulaResult();
            ISalesforceSubsystem sfsub = App.currentSession.SfSub;
            if (null == sfsub)
            {
                return false;
            }
            bool r = sfsub.evalFormula(ec, objectType, objectData, formulaStr, flags, result);
            return r;
        }

        /// <summary>
        /// String-result form of the id overload; result is empty when there is no subsystem.
        /// </summary>
        public static bool EvalFormula(ErrorContainer ec, string objectId, string formulaStr, uint flags, out string result)
        {
            result = "";
            ISalesforceSubsystem sfsub = App.currentSession.SfSub;
            if (null == sfsub)
            {
                return false;
            }
            bool r = sfsub.evalFormula(ec, objectId, formulaStr, flags, out result);
            return r;
        }

        /// <summary>
        /// String-result form of the in-memory overload; result is empty when there is no
        /// subsystem.
        /// </summary>
        public static bool EvalFormula(ErrorContainer ec, string objectType, SObjectData objectData,
            string formulaStr, uint flags, out string result)
        {
            result = "";
            ISalesforceSubsystem sfsub = App.currentSession.SfSub;
            if (null == sfsub)
            {
                return false;
            }
            bool r = sfsub.evalFormula(ec, objectType, objectData, formulaStr, flags, out result);
            return r;
        }

        /// <summary>
        /// Formats a formula result as text, optionally dropping seconds from date-time values;
        /// gives an empty string when there is no subsystem.
        /// </summary>
        public static string FormulaResultString(SFDCFormulaResult result, bool truncateDateTimeSecs = false)
        {
            ISalesforceSubsystem sfsub = App.currentSession.SfSub;
            if (null == sfsub) {
                return "";
            }
            return sfsub.formulaResultString(result, truncateDateTimeSecs);
        }
    }
}
