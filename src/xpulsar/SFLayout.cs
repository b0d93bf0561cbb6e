/*
 * Wraps one layout description for an object type and record type and turns it into per-field info
 * records that screens query by section, row and item. One constructor takes a ready layout; the
 * other looks it up in LayoutCache, or on a miss parses layout JSON from the sub-util and stores
 * the result in that cache. createFieldInfoCache walks the display and edit sections and builds an
 * SFLayoutFieldInfo for each field component and placeholder. The query methods read these back
 * from FieldInfoCache under the key given by LayoutInfo and the current mode. The current layout
 * mode decides which set of sections and fields the queries see, and changing the mode drops the
 * field snapshot so it is read again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using xpulsar.Util;
using static xpulsar.LayoutObject;
using static xpulsar.Util.LayoutUtil;

namespace xpulsar
{
    /// <summary>
    /// Every public query assumes a layout was loaded. Both constructors return early when no
    /// object type is given, which leaves Initialized false and the layout null.
    /// </summary>
    public class SFLayout : ObservableObject
    {
        /// <summary>
        /// Holds the loaded layout. createFieldInfoCache can replace its section arrays for Event,
        /// so this object is changed after loading.
        /// </summary>
        LayoutObject _layoutObject = null;

        string _sobjectType = null;
        string _layoutId = null;
        string _recordTypeId = null;

        /// <summary>
        /// Set true only after a layout has been obtained. It is set back to false when GetLayout
        /// fails or when the ObjectInfo schema lookup fails.
        /// </summary>
        bool _initialized = false;

        public bool Initialized
        {
            get
            {
                return _initialized;
            }
        }

        /// <summary>
        /// The setter only stores the id. It does not reload the layout or reset FieldInfoList.
        /// Because LayoutInfo reads this field, a changed id affects later cache lookups only after
        /// the field snapshot is cleared.
        /// </summary>
        public string RecordTypeId {
            set { _recordTypeId = value; }
            get { return _recordTypeId; }
        }

        /// <summary>
        /// Empties both the layout cache and the field info cache for all objects. Any exception is
        /// reported through LUAssert instead of being rethrown to the caller.
        /// </summary>
        static public void invalidateAllLayouts()
        {
            try
            {
                LayoutCache.InvalidateAllLayoutCaches();
                FieldInfoCache.InvalidateAllFieldInfoCaches();

                log.Info("Cleared layout caches");
            }
            catch(Exception ex)
            {
                ErrorUtil.LUAssert(false, "invalidateAllLayouts() : " + ex.Message);
            }
        }

        /// <summary>
        /// Removes one object's layout entry from the cache. The field info cache is then cleared
        /// as a whole, not per object, and only when something was actually removed. A null name
        /// does nothing.
        /// </summary>
        static public void invalidateLayout(string sobjectName)
        {
            try
            {
                if (sobjectName != null)
                {
                    bool removed = LayoutCache.Remove(sobjectName);
                    if (removed == true)
                    {
                        log.Info($"Cleared layout cache (object {sobjectName})");
                        FieldInfoCache.InvalidateAllFieldInfoCaches();
                    }
                }
            }
            catch(Exception ex)
            {
                ErrorUtil.LUAssert(false, "invalidateLayout() : " + ex.Message);
            }
        }

        /// <summary>
        /// Uses a caller-supplied layout and does not store it in LayoutCache or set _layoutId. An
        /// empty or null record type becomes the master record type.
        /// </summary>
        public SFLayout(LayoutObject layout, string objectType = null, string recordTypeId = null, SFLayoutMode layoutMode = SFLayoutMode.LayoutModeDisplay, LayoutType layoutType = LayoutType.SObject, string actionName = null)
        {
            _sobjectType = objectType;
            _recordTypeId = String.IsNullOrEmpty(recordTypeId) ? MASTER_RECORDTYPE_ID : recordTypeId;

            if (objectType == null || objectType.Length == 0)
            {
                log.Error("SFLayout: You must specify an object type.");
                return;
            }

            // These must be set before LayoutInfo is read below, because they are part of the key
            // it returns.
            _layoutType = layoutType;
            _actionName = actionName;

            _layoutObject = layout;

            // ONLY For FLOW
            if (String.Equals(objectType, "FLOW_METADATA_SCREEN"))
            {
                FieldInfoCache.ClearFieldInfoCache(this.LayoutInfo);
            }

            // Create cache
            createFieldInfoCache();
            _initialized = true;

            // The mode is stored after the field info is built. That is possible because the build
            // covers the display and edit modes regardless of _layoutMode.
            _layoutMode = layoutMode;
        }

        /// <summary>
        /// Loads the layout by object and record type. The layout type keeps its default and the
        /// action name stays null, so LayoutInfo keys reflect that.
        /// </summary>
        public SFLayout(string objectType = null, string recordTypeId = null, SFLayoutMode layoutMode = SFLayoutMode.LayoutModeDisplay)
        {
            _sobjectType = objectType;
            _recordTypeId = String.IsNullOrEmpty(recordTypeId) ? MASTER_RECORDTYPE_ID : recordTypeId;

            if (objectType == null || objectType.Length == 0)
            {
                log.Error("SFLayout: You must specify an object type.");
                return;
            }

            // The mode must be set before loading, because GetLayout can call
            // createFieldInfoCache, which reads _layoutMode.
            _layoutMode = layoutMode;

            configureLayoutAndLoadData();
        }


        /// <summary>
        /// Success copies the layout id. On a LayoutCache hit, GetLayout builds no field info, so
        /// the existing FieldInfoCache entries are what the queries see.
        /// </summary>
        void configureLayoutAndLoadData()
        {
            if (GetLayout(_sobjectType, _recordTypeId, out _layoutObject) == true)
            {
                _layoutId = _layoutObject.id;
                _initialized = true;
            }
            else
            {
                _initialized = false;
            }
        }

        SFObjectInfo _objectInfo = null;
        /// <summary>
        /// Loads the schema lazily on first use. A failed lookup logs an error, marks the instance
        /// uninitialized and returns null, so callers must handle a null result.
        /// </summary>
        public SFObjectInfo ObjectInfo
        {
            get
            {
                if (_objectInfo == null)
                {
                    if (SFObjectInfo.GetSFObjectInfo(_sobjectType, out _objectInfo) == false)
                    {
                        _initialized = false;
                        log.Error($"SFLayout has no schema info ({_sobjectType})!");
                        return null;
                    }
                    else
                    {
                        return _objectInfo;
                    }
                }
                else
                {
                    return _objectInfo;
                }
            }
        }

        SFLayoutMode _layoutMode;
        /// <summary>
        /// Setting the mode resets the field snapshot so the next FieldInfoList read fetches fields
        /// for the new mode. The change notification is queued on the main thread, so listeners run
        /// after the setter returns. It is raised even when the value is unchanged.
        /// </summary>
        public SFLayoutMode LayoutMode
        {
            set
            {
                _layoutMode = value;

                FieldInfoList = null;

                Device.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged("LayoutMode");
                });
            }
            get
            {
                return _layoutMode;
            }
        }

        string _actionName;
        LayoutType _layoutType = default;
        /// <summary>
        /// True for every mode other than Display, which includes both Edit and Create.
        /// </summary>
        public bool InEditMode
        {
            get
            {
                return _layoutMode != SFLayoutMode.LayoutModeDisplay;
            }
        }

        public bool IsQuickAction {
            get { return _layoutType == LayoutType.QuickAction; }
        }

        public bool IsFlowContext { get; set; }

        public string FlowLabel { get; set; }

        /// <summary>
        /// Builds a fresh key object on each read from the current type, record type, layout type
        /// and action name. These fields select which FieldInfoCache entries are read or built.
        /// </summary>
        public SFLayoutInfo LayoutInfo
        {
            get
            {
                return new SFLayoutInfo { SObjectType = _sobjectType, RecordTypeId = _recordTypeId, Type = _layoutType, ActionName = _actionName };
            }
        }



        /// <summary>
        /// Create is treated like Edit here and goes back to Display. The setter already clears the
        /// field snapshot and raises the change notification.
        /// </summary>
        public void toggleLayoutMode()
        {
            // Toggling switches between modes: display goes to edit, and edit or create go back to
            // display.
            LayoutMode = (_layoutMode == SFLayoutMode.LayoutModeDisplay) ? SFLayoutMode.LayoutModeEdit : SFLayoutMode.LayoutModeDisplay;
            FieldInfoList = null;

        }

        /// <summary>
        /// Writes a multi-line summary to the log. Missing ids appear as empty text, and a null
        /// record type is shown as the master record type.
        /// </summary>
        public void printLayoutDebugInfo(string contextString, string objectId)
        {
            string layoutModeString = layoutModeDescription(_layoutMode);

            string sobjectType = _sobjectType;
            string objectIdString = objectId ?? "";
            string recordTypeIdString = _recordTypeId ?? MASTER_RECORDTYPE_ID;
            string layoutId = _layoutId ?? "";

            log.Info(@"
Object Type:  " + sobjectType + @"
Object Id:  " + objectIdString + @"
Layout Context:  " + contextString + @"
Layout Id:  " + layoutId + @"
Record Type Id:  " + recordTypeIdString + @"
Layout Mode:  " + layoutModeString + @"
");
        }

        /// <summary>
        /// Any value outside the three named modes is reported as "Unknown".
        /// </summary>
        static string layoutModeDescription(SFLayoutMode layoutMode)
        {
            switch (layoutMode)
            {
                case SFLayoutMode.LayoutModeCreate: return "Create";
                case SFLayoutMode.LayoutModeEdit: return "Edit";
                case SFLayoutMode.LayoutModeDisplay: return "Display";
                default: return "Unknown";
            }
        }

        //
        // Internal Utility Functions
        //

        /// <summary>
        /// returns layout for object type and record type.
        /// </summary>
        /// <param name="sobjectType">SalesForce sObjectType name as string. Example: "Account", "Case", "my_custom_object__c".</param>
        /// <param name="recordTypeId">SalesForce record type (15 or 18 char identifier as string) - returns master record type layout if nil or empty.</param>
        /// <param name="layoutDict">dictionary containing serialized layout for sobjectType, recordTypeId and layoutMode</param>
        /// <returns></returns>
        private bool GetLayout(string sobjectType, string recordTypeId, out LayoutObject layoutDict)
        {
            // init
            layoutDict = null;
            // A null object type fails before any cache lookup.
            if (sobjectType == null)
                return false;

            // get layout from cache if possible
            recordTypeId = recordTypeId ?? LayoutUtil.MASTER_RECORDTYPE_ID;
            // The cache is keyed by both object type and record type. A null record type was
            // mapped to master just above, so null and master share one entry.
            if (LayoutCache.TryGetValue(sobjectType, recordTypeId, out layoutDict) == false)
            {
                // "Global" is accepted even when the sub-util does not report it as an object.
                if (SFSubUtilLocator.SubUtil.HaveSObject(sobjectType) == true || sobjectType == "Global")  // SFSubUtilLocator.SubUtil.HaveSObject initializes cache if necesary
                {
                    layoutDict = parseLayout(sobjectType, recordTypeId);
                    if (layoutDict != null)
                    {
                        LayoutCache.SetValue(sobjectType, recordTypeId, layoutDict);
                        // The out parameter is the _layoutObject field when called from
                        // configureLayoutAndLoadData. The field therefore already holds the parsed
                        // layout when the field info build reads it.
                        createFieldInfoCache();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return true;
            }

            // Reached only when the object is unknown and is not "Global". The result is false
            // with no layout.
            return false;
        }

        /// <summary>
        /// Note and OpportunityContactRole layouts are built locally, and the record type is
        /// ignored for them. Every other type comes from layout JSON fetched through the sub-util
        /// for the given record type.
        /// </summary>
        private static LayoutObject parseLayout(string sobjectType, string recordTypeId)
        {
            LayoutObject layoutDict = null;

            // custom layout override
            if (sobjectType == "Note")
            {
                layoutDict = CustomLayout.NoteLayout();
            }
            else if (sobjectType == "OpportunityContactRole")
            {
                layoutDict = CustomLayout.OpportunityContactRoleLayout();
            }
            else // old school - default to SF cloud query
            {
                string jsonStr = SFSubUtilLocator.SubUtil.GetSObjectLayoutJson(sobjectType, recordTypeId);
                // A null or empty response yields null, which GetLayout reports as failure without
                // caching anything.
                if (string.IsNullOrEmpty(jsonStr))
                    return null;
                log.Info("describe layout did succeed");

                int len = jsonStr == null ? 0 : jsonStr.Length;
                log.Info(String.Format("json string unicode chars: {0}", len));

                if (jsonStr.Length > 0)
                {
                    log.Info("attempting to parse json string");
                    // Malformed JSON makes DeserializeObject throw, and nothing in this method
                    // catches it. A null result is only logged and returned as null.
                    layoutDict = (LayoutObject)JsonConvert.DeserializeObject<LayoutObject>(jsonStr);

                    if (layoutDict == null)
                    {
                        log.Error("JSON serialization error");
                    }
                }
            }

            return layoutDict;
        }

        /// <summary>
        /// Some synthetic field names are answered before any schema lookup. For example, the
        /// auto-assignment, email-notification and recurrence names all report "boolean".
        /// </summary>
        public string fieldTypeForField(string fieldName)
        {
            if (fieldName == "WhoIdEmail")
            {
                return "email";
            }

            if (fieldName == kAutoAssignmentFieldName)
            {
                return "boolean";
            }

            if (fieldName == kSendEmailNotificationsFieldName)
            {
                return "boolean";
            }

            if (fieldName == kRecurringEventFieldName)
            {
                return "boolean";
            }

            // A name the schema lacks yields the text "Missing Field" instead of null. Reading
            // ObjectInfo here can also clear Initialized when the schema lookup fails.
            if (ObjectInfo == null || !ObjectInfo.hasField(fieldName))
            {
                return "Missing Field";
            }

            string sfType = ObjectInfo.fieldType(fieldName);
            // The five street fields are reported as "string" whatever type the schema gives them.
            if (fieldName == "Street" || fieldName == "BillingStreet" || fieldName == "ShippingStreet" || fieldName == "MailingStreet" || fieldName == "OtherStreet")
            {
                sfType = "string";
            }

            return sfType;
        }

        /// <summary>
        /// Only a lookup, it never builds anything. The result is false for a null name or when no
        /// entry exists for this layout key and mode.
        /// </summary>
        private bool GetSFLayoutFieldInfo(string fieldName, SFLayoutMode layoutMode, out SFLayoutFieldInfo fieldInfo)
        {
            fieldInfo = null;

            if (fieldName == null)
            {
                return false;
            }

            if (SFLayoutFieldInfo.GetFieldInfoFromCache(fieldName, LayoutInfo, layoutMode, out fieldInfo))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pre loads layout cache.  Call ONLY after GetLayout() or when switching layour editing / display modes 
        /// </summary>
        private void createFieldInfoCache()
        {
            // With no layout, for example when a constructor was given null, no field info is
            // built.
            if (_layoutObject == null)
            {
                return;
            }

            // ____ Custom Event Recurrence Fields
            var mode = (int)_layoutMode == 0 /* unknown */ ? SFLayoutMode.LayoutModeEdit : _layoutMode;

            // When recurrence is enabled, Event layouts get an extra section holding the
            // recurrence flag and the master recurrence reference. The same section object is
            // appended to both the edit and detail arrays.
            if (_sobjectType == "Event" && Setting.Instance.IsEventRecurrenceEnabled())
            {
                var recurrenceSection = new LayoutObject.LayoutSection
                {
                    columns = 1,
                    heading = Resources.AppResources.EventRecurrence,
                    useHeading = true,
                };

                var recurrenceField = CustomLayout.CreateLayoutComponent("Event", "IsRecurrence", "boolean", Resources.AppResources.RecurringEvent);
                var masterRecurrenceField = CustomLayout.CreateLayoutComponent("Event", "RecurrenceActivityId", "reference", Resources.AppResources.MasterRecurringEvent, 1,  null);

                var recurrenceItem = CustomLayout.CreateLayoutItem(false, true, true, Resources.AppResources.RecurringEvent, recurrenceField);
                var masterRecurrenceItem = CustomLayout.CreateLayoutItem(false, false, false, Resources.AppResources.MasterRecurringEvent, masterRecurrenceField);

                var recurrenceRow = CustomLayout.CreateLayoutRow(recurrenceItem);
                var masterRecurrenceRow = CustomLayout.CreateLayoutRow(masterRecurrenceItem);

                recurrenceSection.layoutRows = new LayoutRow[] { recurrenceRow, masterRecurrenceRow };
                // The row count must match layoutRows, which gives two here.
                recurrenceSection.rows = recurrenceSection.layoutRows.Length;

                // Arrays cannot grow, so each is copied to a list, extended and copied back. The
                // new section becomes the last one, so its index equals the old section count.
                var editSections = _layoutObject.editLayoutSections.ToList();
                editSections.Add(recurrenceSection);
                _layoutObject.editLayoutSections = editSections.ToArray();

                var detailSections = _layoutObject.detailLayoutSections.ToList();
                detailSections.Add(recurrenceSection);
                _layoutObject.detailLayoutSections = detailSections.ToArray();
            }

            // Only the display and edit modes are walked, so Create mode gets no entries from this
            // build.
            var layoutModeDict = new Dictionary<SFLayoutMode, LayoutObject.LayoutSection[]>();
            layoutModeDict.Add(SFLayoutMode.LayoutModeDisplay, _layoutObject.detailLayoutSections);
            layoutModeDict.Add(SFLayoutMode.LayoutModeEdit, _layoutObject.editLayoutSections);

            foreach (var modeInfo in layoutModeDict)
            {
                var pLayoutMode = modeInfo.Key;
                var sectionList = modeInfo.Value;

                // The indexes s, r, i and c are stored on each info object. fieldsForSection,
                // fieldsForSectionAndRow and numberOfRowsInSection group and order fields by them.
                for (int s = 0; s < sectionList.Length; s++)
                {
                    LayoutSection layoutSection = sectionList[s];
                    LayoutRow[] rowArray = layoutSection.layoutRows;
                    for (int r = 0; r < rowArray.Length; r++)
                    {
                        LayoutRow layoutRow = rowArray[r];
                        LayoutItem[] itemArray = layoutRow.layoutItems;
                        for (int i = 0; i < itemArray.Length; i++)
                        {
                            LayoutItem layoutItem = itemArray[i];
                            if (layoutItem.placeholder)
                            {
                                // Placeholders get a name built from their position. For example,
                                // section 2, row 0, item 1 gives "placeholder-S2:R0:I1", so two
                                // placeholders never share a name.
                                SFLayoutFieldInfo placeholderInfo = new SFLayoutFieldInfo($"placeholder-S{s}:R{r}:I{i}", LayoutInfo, pLayoutMode, layoutItem, null, null);
                                placeholderInfo.SectionIndex = s; 
                                placeholderInfo.RowIndex = r;
                                placeholderInfo.ItemIndex = i;                        
                                continue;
                            }
                            LayoutComponent[] compArray = layoutItem.layoutComponents;
                            for (int c = 0; c < compArray.Length; c++)
                            {
                                LayoutComponent comp = compArray[c];
                                string type = comp.type;
                                string piece = comp.value;
                                SFLayoutFieldInfo fieldInfo;
                                // Only components of type "Field" produce field info. Other
                                // component types are skipped.
                                if (type == "Field")
                                {
                                    // If an entry already exists for this name, layout key and
                                    // mode, nothing is built and the existing entry keeps its
                                    // indexes. A field placed twice in one mode therefore keeps
                                    // the position of its first entry.
                                    if (GetSFLayoutFieldInfo(piece, pLayoutMode, out fieldInfo) == false)
                                    {
                                        fieldInfo = new SFLayoutFieldInfo(piece, LayoutInfo, pLayoutMode, layoutItem, comp, null);
                                        fieldInfo.SectionIndex = s;
                                        fieldInfo.RowIndex = r;
                                        fieldInfo.ItemIndex = i;
                                        fieldInfo.ComponentIndex = c;

                                        // Compound fields get one child info per sub-component.
                                        // Each child shares the parent's name and indexes and adds
                                        // its own SubComponentIndex, for example 0 and 1 for a
                                        // two-part field.
                                        if (comp.components != null)
                                        {
                                            fieldInfo.SubComponents = new List<SFLayoutFieldInfo>();
                                            for (var idx = 0; idx < comp.components.Length; idx++)
                                            {
                                                var subComp = comp.components[idx];
                                                var subInfo = new SFLayoutFieldInfo(piece, LayoutInfo, pLayoutMode, layoutItem, comp, subComp);
                                                subInfo.SectionIndex = s;
                                                subInfo.RowIndex = r;
                                                subInfo.ItemIndex = i;
                                                subInfo.ComponentIndex = c;
                                                subInfo.SubComponentIndex = idx;
                                                fieldInfo.SubComponents.Add(subInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        List<SFLayoutFieldInfo> _fieldInfoList;
        /// <summary>
        /// On first read, copies the cache's entries for the current LayoutInfo and LayoutMode into
        /// a new list. Assigning null forces the next read to fetch again, which the mode setter
        /// relies on.
        /// </summary>
        public List<SFLayoutFieldInfo> FieldInfoList
        {
            set
            {
                _fieldInfoList = value;
            }
            get 
            {
                if (_fieldInfoList == null)
                {
                    _fieldInfoList = new List<SFLayoutFieldInfo>(FieldInfoCache.Values(LayoutInfo, LayoutMode));
                }

                return _fieldInfoList;
            }
        }

        public struct HeadingStruct
        {
            public HeadingStruct(string _headingString, bool _shouldDisplay)
            {
                headingString = _headingString;
                shouldDisplay = _shouldDisplay;
            }

            public string headingString { get; set; }
            public bool shouldDisplay { get; set; }
        };

        /// <summary>
        /// Returns one entry per section in the current mode's array, in section-index order.
        /// Create reads the edit sections, and a missing layout gives an empty list.
        /// </summary>
        public List<HeadingStruct> getSectionHeadings()
        {
            LayoutSection[] sectionArray = (_layoutMode == SFLayoutMode.LayoutModeDisplay) ? _layoutObject?.detailLayoutSections : _layoutObject?.editLayoutSections;
            if (sectionArray == null)
            {
                return new List<HeadingStruct>();
            }

            List<HeadingStruct> headingStructArray = new List<HeadingStruct>(from s in sectionArray select new HeadingStruct (s.heading, s.useHeading));
            return headingStructArray;
        }

        /// <summary>
        /// Converts each related list to a dictionary, keeping the layout's order. A layout and its
        /// relatedLists array must be present.
        /// </summary>
        public List<IDictionary<string, object>> getRelatedListInfo()
        {
            LayoutObject.RelatedList[] arrRLInfo = _layoutObject.relatedLists;        
            List<IDictionary<string, object>> arrRLD = new List<IDictionary<string, object>>();
            foreach (var rlInfo in arrRLInfo)
            {
                arrRLD.Add(rlInfo.toDictionary());
            }
            return arrRLD;
        }

        /// <summary>
        /// In edit modes, entries that have sub-components are left out, so only plain entries
        /// remain. In display mode, entries with a ParentFieldName are left out instead. The result
        /// is sorted by RowIndex, and OrderBy keeps the original order for ties.
        /// </summary>
        public List<SFLayoutFieldInfo> fieldsForSection(int section)
        {
            if (InEditMode)
            {
                var allFields_aInEdit = new List<SFLayoutFieldInfo>();
                foreach (var fi in FieldInfoList)
                {
                    if (fi != null && fi.SectionIndex == section)
                    {
                        if (!(fi.SubComponents?.Count > 0))
                        {
                            allFields_aInEdit.Add(fi);
                        }
                    }
                }
                return allFields_aInEdit.OrderBy(f => f.RowIndex).ToList();
            }
            return FieldInfoList.Where(fi => fi != null && fi.SectionIndex == section && fi?.ParentFieldName == null).OrderBy(f => f.RowIndex).ToList();
        }

        /// <summary>
        /// Applies the same edit and display filtering as fieldsForSection, narrowed to one row.
        /// The result is sorted by ItemIndex.
        /// </summary>
        public List<SFLayoutFieldInfo> fieldsForSectionAndRow(int section, int row)
        {
            if (InEditMode)
            {
                var allFields_aInEdit = new List<SFLayoutFieldInfo>();
                foreach (var fi in FieldInfoList)
                {
                    if (fi != null && fi.SectionIndex == section && fi.RowIndex == row)
                    {
                        if (!(fi.SubComponents?.Count > 0))
                        {
                            allFields_aInEdit.Add(fi);
                        }
                    }
                }
                return allFields_aInEdit.OrderBy(f => f.ItemIndex).ToList();
            }
            return FieldInfoList.Where(fi => fi != null && fi.SectionIndex == section && fi.RowIndex == row && fi?.ParentFieldName == null).OrderBy(f => f.ItemIndex).ToList();
        }

        /// <summary>
        /// The result is the highest row index plus one, not the count of distinct rows. Fields in
        /// rows 0 and 2 give 3, and a section with no fields gives 0.
        /// </summary>
        public int numberOfRowsInSection(int section)
        {
            var allFields = fieldsForSection(section);
            var rowArray = (from fi in allFields select fi.RowIndex).ToList();

            if (rowArray.Count > 0)
            {
                return ((from r in rowArray select r).Max() + 1);
            }

            return 0;
        }

        public int numberOfColumnsInSection(int sectionIndex, SFLayoutMode forMode)
        {
            // Edit and the zero enum value read the edit sections. Other modes read the detail
            // sections. An out-of-range index throws, while a null layout or null section falls
            // back to one column.
            LayoutSection sectionArray = (forMode == SFLayoutMode.LayoutModeEdit || (int)forMode == 0 /* unknown */) ? _layoutObject?.editLayoutSections[sectionIndex] : _layoutObject?.detailLayoutSections[sectionIndex];
            int retNum = sectionArray?.columns ?? 1;
            return retNum;
        }


        /// <summary>
        /// Non-dependent fields return their picklist values unfiltered. Dependent fields keep only
        /// the values whose base64 validFor bitset has the bit for the controller's current value
        /// set. The controller is found by name in FieldInfoList, so only the current mode's fields
        /// are searched.
        /// </summary>
        public List<IDictionary<string, string>> GetValidPicklistItemsForFieldInfo(SFLayoutFieldInfo field, string controllerFieldValue)
        {

            List<IDictionary<string, string>> pvArray = new List<IDictionary<string, string>>();
            if (field.IsDependentPicklist == true && string.IsNullOrEmpty(field.ControllerName) == false)
            {
                // get controller field info
                List<SFLayoutFieldInfo> controllerFields = FieldInfoList.Where(fi => fi.Name == field.ControllerName).ToList();                
                // If the controller field is not present, the result is the empty list created
                // above.
                if (controllerFields.Count > 0)
                {
                    SFLayoutFieldInfo controllerFieldInfo = controllerFields[0];

                    // get controller index
                    int controllerIndex = -1;
                    // For a picklist controller, the bit index is the position of the controller
                    // value among its picklist values. With values [A, B, C] and value "B", the
                    // index is 1. An empty or unmatched value leaves the index at -1.
                    if (controllerFieldInfo.Type == "picklist")
                    {
                        List<IDictionary<string, string>> controllerPicklistValues = controllerFieldInfo.PicklistValues;
                        if (string.IsNullOrEmpty(controllerFieldValue) == false)
                        {
                            int index = 0;
                            foreach (IDictionary<string, string> pv in controllerPicklistValues)
                            {
                                if (pv["value"] == controllerFieldValue)
                                {
                                    controllerIndex = index;
                                    break;
                                }

                                index++;
                            }
                        }
                    }
                    else if (controllerFieldInfo.Type == "boolean")
                    {
                        // A boolean controller maps false to bit 0 and true to bit 1. Any other
                        // controller type leaves -1, which returns an empty list.
                        bool bCVal = BoolUtil.ToBoolean(controllerFieldValue);
                        controllerIndex = Convert.ToInt32(bCVal);
                    }


                    var pvArrayFiltered = new List<IDictionary<string, string>>();
                    if (controllerIndex != -1)
                    {
                        var pvArrayAll = field.PicklistValues;
                        foreach (IDictionary<string, string> pv in pvArrayAll)
                        {
                            string validFors;
                            // Values without a validFor entry are never included for a dependent
                            // field.
                            if (pv.TryGetValue("validFor", out validFors) && string.IsNullOrEmpty(validFors) == false)
                            {
                                byte[] baValidFors = Convert.FromBase64String(validFors);
                                Bitset bsActive = new Bitset(baValidFors);
                                if (controllerFieldInfo.Type == "picklist")
                                {
                                    // For picklist controllers, the index is checked against the
                                    // bitset size before the bit is tested.
                                    if (controllerIndex < bsActive.size() && bsActive.testBit(controllerIndex) == true)
                                    {
                                        string valu = pv["value"];
                                        pvArrayFiltered.Add(pv);
                                    }
                                }
                                else if (controllerFieldInfo.Type == "boolean")
                                {
                                    if (bsActive.testBit(controllerIndex) == true)
                                    {
                                        pvArrayFiltered.Add(pv);
                                    }
                                }
                            }
                        }
                    }

                    pvArray = pvArrayFiltered;
                }
            }
            else
            {
                pvArray = field.PicklistValues;
            }

            return pvArray;
        }

        public HashSet<string> LayoutRequiredFields()
        {
            var rfHash = new HashSet<string>();
            // Collects the names of required fields, leaving out entries that have sub-components.
            // The set drops duplicate names, so the sort does not affect the result.
            List<SFLayoutFieldInfo> requiredFields = FieldInfoList.Where(fi => fi.Required && (fi.SubComponents?.Count ?? 0) == 0).OrderBy(f => f.RowIndex).ToList();

            foreach (SFLayoutFieldInfo fi in requiredFields)
            {
                rfHash.Add(fi.Name);
            }

            return rfHash;
        }

        public List<QuickActionListItem> QuickActions()
        {
            // A missing quick action list yields an empty result. Names starting with "FeedItem."
            // are dropped, and only actions of type "Create" or "Update" are kept.
            QuickActionListItem[] quickActionArray = _layoutObject?.quickActionList?.quickActionListItems ?? new QuickActionListItem[0];
            var filteredQuickActionArray = quickActionArray.Where(qali => qali.quickActionName.StartsWith("FeedItem.") == false && (qali.type == "Create" || qali.type == "Update")).ToList();
            return filteredQuickActionArray;
        }
    }
}
