/*
 * Caches field descriptions for layouts and builds those descriptions from layout items.
 * FieldInfoCache keeps one process-wide three-level dictionary: layout identity, then mode, then
 * field name. All of its access goes through one lock. SFLayoutFieldInfo's full constructor copies
 * attributes either from a sub-component or from the layout component, then registers itself in
 * that cache unless it was built in create mode. Create-mode lookups read the edit bucket, because
 * ModeCacheKey maps create to edit. Display-mode instances take Createable and Updateable from the
 * cached edit-mode entry for the same field when there is one.
 */
using System;
using System.Collections.Generic;

namespace xpulsar.Util {
    public static class FieldInfoCache {
        /// <summary>
        /// The outer key is ObjectCacheKey(layoutInfo), the middle key is ModeCacheKey(layoutMode),
        /// and the inner key is the field name. GetFieldInfoCache creates buckets lazily, and they
        /// go away only through InvalidateAllFieldInfoCaches or ClearFieldInfoCache.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Dictionary<string, SFLayoutFieldInfo>>> _fieldInfoCache = new Dictionary<string, Dictionary<string, Dictionary<string, SFLayoutFieldInfo>>>();
        /// <summary>
        /// C# lock is re-entrant on the same thread, so the public methods can hold this lock while
        /// calling GetFieldInfoCache, which takes it again.
        /// </summary>
        private static Object _lock = new Object();

        /// <summary>
        /// Goes through GetFieldInfoCache, so even a lookup that misses leaves empty buckets behind
        /// for an unseen layout and mode. Create and edit lookups hit the same bucket.
        /// </summary>
        public static bool TryGetValue(string fieldNameKey, SFLayoutInfo layoutInfo, SFLayoutMode layoutMode, out SFLayoutFieldInfo fieldInfo) {
            lock (_lock) {
                var fieldCache = GetFieldInfoCache(layoutInfo, layoutMode);
                return fieldCache.TryGetValue(fieldNameKey, out fieldInfo);
            }
        }
        /// <summary>
        /// The indexer overwrites any existing entry with the same name, so the last write for a
        /// layout, mode and name wins.
        /// </summary>
        public static void SetValue(string fieldNameKey, SFLayoutInfo layoutInfo, SFLayoutMode layoutMode, SFLayoutFieldInfo fieldInfoVal) {
            lock (_lock) {
                var fieldCache = GetFieldInfoCache(layoutInfo, layoutMode);
                fieldCache[fieldNameKey] = fieldInfoVal;
            }
        }
        /// <summary>
        /// Returns the inner dictionary's Values view rather than a copy, so later SetValue calls
        /// for the same layout and mode show up in it.
        /// </summary>
        public static ICollection<SFLayoutFieldInfo> Values(SFLayoutInfo layoutInfo, SFLayoutMode layoutMode) {
            lock (_lock) {
                var fieldCache = GetFieldInfoCache(layoutInfo, layoutMode);
                return fieldCache.Values;
            }
        }
        /// <summary>
        /// Empties LayoutCache while holding this cache's lock, then drops every layout bucket and
        /// every mode bucket.
        /// </summary>
        public static void InvalidateAllFieldInfoCaches() {
            lock (_lock) {
                LayoutCache.InvalidateAllLayoutCaches();
                _fieldInfoCache.Clear();
            }
        }
        /// <summary>
        /// Removes every mode bucket for one layout identity at once. The next lookup for that
        /// layout starts again from empty buckets.
        /// </summary>
        public static void ClearFieldInfoCache(SFLayoutInfo layoutInfo) {
            lock (_lock) {
                string objectKey = ObjectCacheKey(layoutInfo);
                _fieldInfoCache.Remove(objectKey);
            }
        }

        /// <summary>
        /// Get-or-create at both levels, so the result is never null for a layout whose key can be
        /// built.
        /// </summary>
        private static IDictionary<string, SFLayoutFieldInfo> GetFieldInfoCache(SFLayoutInfo layoutInfo, SFLayoutMode layoutMode) {
            lock (_lock) {
                string objectKey = ObjectCacheKey(layoutInfo);
                Dictionary<string, Dictionary<string, SFLayoutFieldInfo>> layoutCache;
                if (!_fieldInfoCache.TryGetValue(objectKey, out layoutCache)) {
                    layoutCache = new Dictionary<string, Dictionary<string, SFLayoutFieldInfo>>();
                    _fieldInfoCache[objectKey] = layoutCache;
                }
                string modeKey = ModeCacheKey(layoutMode);
                Dictionary<string, SFLayoutFieldInfo> fieldCache;
                if (!layoutCache.TryGetValue(modeKey, out fieldCache)) {
                    fieldCache = new Dictionary<string, SFLayoutFieldInfo>();
                    // _fieldInfoCache[objectKey] is the same dictionary as layoutCache at this
                    // point, because the block above has just stored or found it.
                    _fieldInfoCache[objectKey][modeKey] = fieldCache;
                }
                return fieldCache;
            }
        }
        private static string ObjectCacheKey(SFLayoutInfo layoutInfo) {
            // The action segment, with its leading slash, is added only when ActionName is
            // non-empty.
            string actionName = ((string.IsNullOrEmpty(layoutInfo.ActionName)) ? "" : "/" + layoutInfo.ActionName);
            // Example: SObjectType "Account", RecordTypeId "R1" and ActionName "Close" give
            // "<description>/Account/R1/Close". With no action the key is
            // "<description>/Account/R1". A null RecordTypeId concatenates as empty text.
            return layoutInfo.Type.GetDescription() + "/" + layoutInfo.SObjectType + "/" + layoutInfo.RecordTypeId + actionName;
        }
        private static string ModeCacheKey(SFLayoutMode layoutMode) {
            // Create collapses to edit, so both modes share one bucket. A defined enum value
            // formats as its member name, for example "LayoutModeEdit".
            var mode = layoutMode == SFLayoutMode.LayoutModeCreate ? SFLayoutMode.LayoutModeEdit : layoutMode;
            return string.Format("{0}", mode);
        }
    }


    /// <summary>
    /// Describes one field on a layout: its type, label, editability, picklist, reference and
    /// formula data, and its position in the layout.
    /// </summary>
    public class SFLayoutFieldInfo {
        private string _name;
        private string _type;
        private string _label;
        private string _inlineHelpText;
        private bool _placeHolder;
        private string _defaultValue;
        private bool _autoNumber;
        private bool _nameField;

        private int _tabOrder;
        private int _displayLines;


        public string Name { get { return _name; } }
        public string Type {
            get {
                // These five street names always report "string", whatever type was stored for
                // them. toDictionary reads _type directly and does not apply this override.
                if (_name == "Street" || _name == "BillingStreet" || _name == "ShippingStreet" || _name == "MailingStreet" || _name == "OtherStreet") {
                    return "string";
                }
                return _type;
            }
        }
        public string Label { get { return _label; } }
        public string InlineHelpText { get { return _inlineHelpText; } }
        public bool PlaceHolder { get { return _placeHolder; } }
        public string DefaultValue { get { return _defaultValue; } }
        public bool AutoNumber { get { return _autoNumber; } }
        public bool NameField { get { return _nameField; } }

        public int TabOrder { get { return _tabOrder; } }
        public int DisplayLines { get { return _displayLines; } }

        /// <summary>
        /// The five index properties are not set by either constructor; callers assign them.
        /// </summary>
        public int SectionIndex { get; set; }
        public int RowIndex { get; set; }
        public int ItemIndex { get; set; }
        public int ComponentIndex { get; set; }
        public int SubComponentIndex { get; set; }

        private List<SFLayoutFieldInfo> _subComponents;
        /// <summary>
        /// Neither constructor fills this; callers attach sub-component descriptions here.
        /// </summary>
        public List<SFLayoutFieldInfo> SubComponents {
            get { return _subComponents; }
            set { _subComponents = value; }
        }
        private List<IDictionary<string, string>> _picklistValues;
        public List<IDictionary<string, string>> PicklistValues { get { return _picklistValues; } }

        private string _referenceTable;
        public string ReferenceTable { get { return _referenceTable; } }

        private string[] _referenceTo;
        public string[] ReferenceTo { get { return _referenceTo; } }

        private string _parentFieldType;
        public string ParentFieldType { get { return _parentFieldType; } }

        private string _parentFieldName;
        public string ParentFieldName { get { return _parentFieldName; } }
        private string _sobjectType;
        public string SObjectType { get { return _sobjectType; } }

        private string _recordTypeId;

        private SFLayoutMode _layoutMode;
        private bool _editableForNew;
        /// <summary>
        /// In display mode, this returns the value of the edit-mode entry cached for the same name
        /// and layout. That entry's mode is edit, so the delegation goes only one step. In other
        /// modes, or when nothing is cached, it returns the flag copied at construction.
        /// </summary>
        public bool Createable {
            get {
                SFLayoutFieldInfo fieldInfo;
                if (_layoutMode == SFLayoutMode.LayoutModeDisplay && FieldInfoCache.TryGetValue(_name, LayoutInfo, SFLayoutMode.LayoutModeEdit, out fieldInfo)) {
                    return fieldInfo.Createable;
                }
                return _editableForNew;
            }
        }
        private bool _editableForUpdate;
        /// <summary>
        /// Follows the same display-to-edit delegation as Createable.
        /// </summary>
        public bool Updateable {
            get {
                SFLayoutFieldInfo fieldInfo;
                if (_layoutMode == SFLayoutMode.LayoutModeDisplay && FieldInfoCache.TryGetValue(_name, LayoutInfo, SFLayoutMode.LayoutModeEdit, out fieldInfo)) {
                    return fieldInfo.Updateable;
                }
                return _editableForUpdate;
            }
        }
        /// <summary>
        /// Create mode uses Createable; every other mode uses Updateable.
        /// </summary>
        public bool isEditable { get { return (_layoutMode == SFLayoutMode.LayoutModeCreate) ? Createable : Updateable; } }
        private bool _required;
        public bool Required { get { return _required; } }
        private bool _isDependentPicklist;
        public bool IsDependentPicklist { get { return _isDependentPicklist; } }
        private string _controllerName;
        public string ControllerName { get { return _controllerName; } }
        private string _extraTypeInfo;
        public string ExtraTypeInfo { get { return _extraTypeInfo; } }
        private bool _htmlFormatted;
        public bool HtmlFormatted { get { return _htmlFormatted; } }
        /// <summary>
        /// These get-only auto-properties can be assigned only inside the constructors. The simple
        /// constructor leaves them at their defaults.
        /// </summary>
        public bool IsCalculated { get; }
        public string CalculatedFormula { get; }
        public string DefaultValueFormula { get; }
        public bool FormulaTreatNullNumberAsZero { get; }
        private bool _isNillable;
        public bool IsNillable { get { return _isNillable; } }
        private int _length;
        public int Length { get { return _length; } }
        private int _scale;
        public int Scale { get { return _scale; } }
        private int _precision;
        public int Precision { get { return _precision; } }
        private int _digits;
        public int Digits { get { return _digits; } }

        private bool _imageSelectorAllowMultiple;
        public bool ImageSelectorAllowMultiple { get { return _imageSelectorAllowMultiple; } }
        private string _fileUploadParentId;
        public string FileUploadParentId { get { return _fileUploadParentId; } }

        private string _validationRule;
        public string ValidationRule { get { return _validationRule; } }
        private string _validationErrorMessage;
        public string ValidationErrorMessage { get { return _validationErrorMessage; } }

        public SFLayoutInfo LayoutInfo { get; set; }

        /// <summary>
        /// A null name returns false without touching the cache. Otherwise this behaves like
        /// FieldInfoCache.TryGetValue, including creating empty buckets when the lookup misses.
        /// </summary>
        public static bool GetFieldInfoFromCache(string fieldName, SFLayoutInfo layoutInfo, SFLayoutMode layoutMode, out SFLayoutFieldInfo fieldInfo) {
            fieldInfo = null;
            if (fieldName == null) { return false; }

            if (FieldInfoCache.TryGetValue(fieldName, layoutInfo, layoutMode, out fieldInfo)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds a bare description: only the name, false flags and type "string". LayoutInfo
        /// stays null and the instance is not put in the cache.
        /// </summary>
        public SFLayoutFieldInfo(string fieldName) {
            _name = fieldName;
            _editableForNew = false;
            _editableForUpdate = false;
            _autoNumber = false;
            _required = false;
            _type = "string";
        }

        /// <summary>
        /// When component is given, the instance describes that sub-component and fieldName becomes
        /// its parent name. Otherwise it describes layoutComponent, or it is a placeholder named
        /// fieldName.
        /// </summary>
        public SFLayoutFieldInfo(string fieldName, SFLayoutInfo layoutInfo, SFLayoutMode layoutMode,
            LayoutObject.LayoutItem item, LayoutObject.LayoutComponent layoutComponent, LayoutObject.Component component = null) {
            _sobjectType = layoutInfo.SObjectType;
            _recordTypeId = layoutInfo.RecordTypeId;
            LayoutInfo = layoutInfo;

            // The null-conditional makes this false when layoutComponent is null. When it is true,
            // both editable flags are forced true and required is forced false, whatever the item
            // says.
            bool isReadOnlyField = layoutComponent?.details.type == Setting.kContentSelectorField;
            _editableForNew = isReadOnlyField || item.editableForNew;
            _editableForUpdate = isReadOnlyField || item.editableForUpdate;
            _required = !isReadOnlyField && item.required;
            _placeHolder = item.placeholder;

            _picklistValues = new List<IDictionary<string, string>>();
            // In the sub-component branch, required comes from the component's nillable flag. This
            // replaces the value set from the item and from the content-selector rule above.
            if (component != null) {
                _imageSelectorAllowMultiple = component.details.imageSelectorAllowMultiple;
                _fileUploadParentId = layoutComponent.details.fileUploadParentId;
                _validationRule = layoutComponent.details.validationRule;
                _validationErrorMessage = layoutComponent.details.validationErrorMessage;

                _required = !component.details.nillable;
                _name = component.value;
                _parentFieldName = fieldName;
                // The parent type prefers layoutComponent.fieldType and falls back to its details
                // type.
                _parentFieldType = layoutComponent.fieldType ?? layoutComponent.details.type;
                _type = component.details.type;
                _autoNumber = component.details.autoNumber;
                _nameField = component.details.nameField;
                _defaultValue = component.details.defaultValue;
                _tabOrder = component.tabOrder;
                _displayLines = component.displayLines;
                _label = (component.details.label == null) ? "" : component.details.label;
                if (component.details.picklistValues != null) {
                    foreach (LayoutObject.PicklistValue picklistValue in component.details.picklistValues) {
                        _picklistValues.Add(picklistValue.toDictionary());
                    }
                }
                // ReferenceTable keeps only the first target. ReferenceTo keeps the whole array,
                // which may be null or empty.
                if (component.details.referenceTo != null && component.details.referenceTo.Length > 0) {
                    _referenceTable = component.details.referenceTo[0];
                }
                _referenceTo = component.details.referenceTo;
                _isDependentPicklist = component.details.dependentPicklist;
                _controllerName = (component.details.controllerName == null) ? "" : component.details.controllerName.ToString();
                _inlineHelpText = (component.details.inlineHelpText == null) ? "" : component.details.inlineHelpText.ToString();
                IsCalculated = component.details.calculated;
                CalculatedFormula = component.details.calculatedFormula as string;
                DefaultValueFormula = component.details.defaultValueFormula as string;
                FormulaTreatNullNumberAsZero = component.details.formulaTreatNullNumberAsZero;
                _extraTypeInfo = (component.details.extraTypeInfo == null) ? "" : component.details.extraTypeInfo.ToString();
                _htmlFormatted = component.details.htmlFormatted;
                _isNillable = component.details.nillable;
                _length = component.details.length;
                _scale = component.details.scale;
                _precision = component.details.precision;
                _digits = component.details.digits;
            } else {
                // placeholder field
                if (item.placeholder) {
                    // A placeholder keeps fieldName and the default flags. _type is left null
                    // here, so Type returns null unless the name is one of the street fields.
                    _name = fieldName;
                } else {
                    _name = layoutComponent.value;
                    _type = layoutComponent.fieldType ?? layoutComponent.details.type;
                    _imageSelectorAllowMultiple = layoutComponent.details.imageSelectorAllowMultiple;
                    _fileUploadParentId = layoutComponent.details.fileUploadParentId;
                    _validationRule = layoutComponent.details.validationRule;
                    _validationErrorMessage = layoutComponent.details.validationErrorMessage;

                    _autoNumber = layoutComponent.details.autoNumber;
                    _nameField = layoutComponent.details.nameField;
                    _defaultValue = layoutComponent.details.defaultValue;
                    _tabOrder = layoutComponent.tabOrder;
                    _displayLines = layoutComponent.displayLines;
                    // The item label is used only when the item has exactly one component, and
                    // then only if it is non-null. An item with two components gives each field
                    // its own details label.
                    _label = (item.layoutComponents.Length == 1) ? (item.label ?? layoutComponent.details.label) : layoutComponent.details.label;
                    if (layoutComponent.details.picklistValues != null) {
                        foreach (LayoutObject.PicklistValue picklistValue in layoutComponent.details.picklistValues) {
                            _picklistValues.Add(picklistValue.toDictionary());
                        }
                    }
                    if (layoutComponent.details.referenceTo != null && layoutComponent.details.referenceTo.Length > 0) {
                        _referenceTable = layoutComponent.details.referenceTo[0];
                    }
                    _referenceTo = layoutComponent.details.referenceTo;
                    _isDependentPicklist = layoutComponent.details.dependentPicklist;
                    _controllerName = (layoutComponent.details.controllerName == null) ? "" : layoutComponent.details.controllerName.ToString();
                    _inlineHelpText = (layoutComponent.details.inlineHelpText == null) ? "" : layoutComponent.details.inlineHelpText.ToString();
                    IsCalculated = layoutComponent.details.calculated;
                    CalculatedFormula = layoutComponent.details.calculatedFormula as string;
                    DefaultValueFormula = layoutComponent.details.defaultValueFormula as string;
                    FormulaTreatNullNumberAsZero = layoutComponent.details.formulaTreatNullNumberAsZero;
                    _extraTypeInfo = (layoutComponent.details.extraTypeInfo == null) ? "" : layoutComponent.details.extraTypeInfo.ToString();
                    _htmlFormatted = layoutComponent.details.htmlFormatted;
                    _isNillable = layoutComponent.details.nillable;
                    _length = layoutComponent.details.length;
                    _scale = layoutComponent.details.scale;
                    _precision = layoutComponent.details.precision;
                    _digits = layoutComponent.details.digits;
                }
            }
            // The mode is stored after the attributes are copied. Createable and Updateable read
            // it to decide whether to delegate to the cache.
            _layoutMode = layoutMode;
            // Create-mode instances are not registered. They would share the edit bucket and
            // replace the edit-mode entry that display-mode instances delegate to. Registering a
            // second instance for the same name, layout and mode replaces the first.
            if (_layoutMode != SFLayoutMode.LayoutModeCreate) {
                FieldInfoCache.SetValue(_name, LayoutInfo, _layoutMode, this);
            }
        }
        
        /// <summary>
        /// Serializes a subset of the fields as strings. Booleans go through BoolUtil.fromBoolean,
        /// null strings become "", and integers use ToString. Editability comes from the raw stored
        /// flags, not from the delegating properties.
        /// </summary>
        public Dictionary<string, string> toDictionary() {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            dict.Add("editableForNew", BoolUtil.fromBoolean(_editableForNew));
            dict.Add("editableForUpdate", BoolUtil.fromBoolean(_editableForUpdate));
            dict.Add("required", BoolUtil.fromBoolean(_required));
            dict.Add("placeHolder", BoolUtil.fromBoolean(_placeHolder));

            dict.Add("name", _name ?? "");
            dict.Add("type", _type ?? "");
            dict.Add("label", _label ?? "");
            dict.Add("parentFieldName", _parentFieldName ?? "");
            dict.Add("parentFieldType", _parentFieldType ?? "");
            dict.Add("tabOrder", _tabOrder.ToString());
            dict.Add("displayLines", _displayLines.ToString());

            return dict;
        }
    }


    /// <summary>
    /// Pairs a Xamarin.Forms view with a field name string; both are null until they are set.
    /// </summary>
    public class LayoutControlResult {
        public Xamarin.Forms.View Control { get; set; } = null;
        public string FieldTapped { get; set; } = null;
    }
}
