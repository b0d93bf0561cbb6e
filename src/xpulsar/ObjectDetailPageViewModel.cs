/*
 * Holds one record for a detail page in two forms: the stored SObjectData, and a string dictionary
 * of in-memory values that every read, edit, format and save goes through. The constructor picks
 * the object type, reads the record or seeds the dictionary from defaults, and builds the layout
 * unless a record type must first be chosen. Edits touch only the dictionary until SaveSObject
 * copies it into a fresh SObjectData, creates or updates the record through the subsystem, and
 * reads it back. Save, delete and edit requests run the Validator first and the PSL trigger
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Garnovia;
using Xamarin.Forms;

using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar
{
    /// <summary>
    /// The record view and edit logic behind the detail pages: reads one record and its layout,
    /// keeps the field values in memory while they are edited, checks them, and writes, creates or
    /// deletes the record through the Salesforce subsystem.
    /// </summary>
    public class ObjectDetailPageViewModel : DisposableObservable, IObjectDetailPageViewModel
    {
        private string _sobjectType;
        private string _sobjectId;
        private string _recordTypeId;
        /// <summary>
        /// Kept equal to the layout's own mode by SetLayoutMode and InitializeLayout. Create and
        /// edit both count as editing.
        /// </summary>
        private SFLayoutMode _layoutMode;
        private SFLayout _layout;
        private SFObjectInfo _objectInfo;
        private ObjectRecordTypeInfo _objectRecordTypeInfo;
        private IDictionary<string, string> _defaultValues;
        private IObjectDetailPageViewModel _parentPVM;
        private ObjectSplitPageViewModel _splitPVM;
        private ISalesforceSubsystem _sub;
        private Action<string> _errorAction;
        private Action _cancelAction;

        /// <summary>
        /// The stored record as last read or written. _objectDataDict is the working copy of its
        /// values and is rebuilt from it whenever _shouldRefreshDataDictFromSource is set, which
        /// drops any unsaved edits in the copy.
        /// </summary>
        private SObjectData _objectData;
        private Dictionary<string, string> _objectDataDict;
        private bool _shouldRefreshDataDictFromSource;
        /// <summary>
        /// Backs UserMadeAChange. It is set by any in-memory change or given edit value, and
        /// cleared by a successful reload, a cancelled edit or a save.
        /// </summary>
        private bool _userChangedDataDict;

        // Pulsar formula fields, kept as in FlowScreenDataModel: name to PSL, run in list order.
        private Dictionary<string, string> _formulaFieldDict = new Dictionary<string, string>();
        private List<string> _formulaFieldOrder = new List<string>();

        /// <summary>
        /// Built on first access and set back to null when the record id or the record type
        /// changes, so the next access builds it again.
        /// </summary>
        private Dictionary<string, IRelatedListDataModel> _relatedLists;
        private List<string> _accountContactIdList;
        private List<string> _accountOpportunityIdList;
        /// <summary>
        /// Each of these three lists is replaced by its label-list method and indexed by the
        /// matching execute method, so an index refers to the labels last handed out.
        /// </summary>
        private List<CustomButtonAction> _customButtons;
        private List<CustomLinkAction> _customLinks;
        private List<DocumentButtonAction> _documentButtons;

        /// <summary>
        /// Extra PSL for each validation action, filled by AddLocalPSLForValidationAction. The
        /// constructor adds Event's before-save checks here.
        /// </summary>
        IDictionary<ValidationAction, IList<string>> _pslLocalValidations = new Dictionary<ValidationAction, IList<string>>();

        /// <summary>
        /// Reads the record when an id is given, otherwise starts a new one from the default values.
        /// In create mode with no record type given, the layout waits until a record type is chosen
        /// (RecordTypeNameSelected) whenever the user has several to choose from. shouldSkipSetting
        /// belongs to the split page's product chaining and is not used here.
        /// </summary>
        public ObjectDetailPageViewModel(string objectType,
                                         IObjectSplitPageViewModel splitPVM = null,
                                         string objectId = null,
                                         SFLayoutMode mode = SFLayoutMode.LayoutModeCreate,
                                         IDictionary<string, string> defaultValueDict = null,
                                         IObjectDetailPageViewModel parentPVM = null,
                                         bool shouldSkipSetting = false,
                                         SFLayout layout = null,
                                         Action<string> errorAction = null,
                                         Action cancelAction = null,
                                         bool forceRefresh = false,
                                         ISalesforceSubsystem sub = null)
        {
            // A null type becomes empty, which then fails the schema check below unless the id
            // supplies a type.
            _sobjectType = objectType ?? "";
            _sobjectId = objectId;
            _layoutMode = mode;
            _defaultValues = defaultValueDict;
            _parentPVM = parentPVM;
            _splitPVM = splitPVM as ObjectSplitPageViewModel;
            _sub = sub;
            _errorAction = errorAction;
            _cancelAction = cancelAction;
            _layout = layout;

            // No-op defaults, so these actions can be invoked without a null check.
            InitializationAction = () => { };
            ToggleMaster = () => { };
            // Starts valid. It is cleared when the schema is missing, the record cannot be read or
            // the on-create trigger fails, and most actions then refuse to run.
            IsValidObject = true;

            // The id decides the object type, so a record opened through a more general type gets
            // its own type here.
            if (!string.IsNullOrEmpty(_sobjectId))
            {
                // An id that maps to no type keeps the type given by the caller.
                var typeForId = SFObjectInfo.SObjectTypeForId(_sobjectId);
                if (!string.IsNullOrEmpty(typeForId))
                {
                    _sobjectType = typeForId;
                }
            }

            // Without schema info the view model stays usable but empty: the in-memory values are
            // a copy of the given defaults. The constructor returns before any layout, record type
            // or title work, and a given layout stays as passed.
            if (string.IsNullOrEmpty(_sobjectType) || !SFObjectInfo.GetSFObjectInfo(_sobjectType, out _objectInfo))
            {
                log.Error("ObjectDetailPageViewModel has no schema info (" + _sobjectType + ")!");
                IsValidObject = false;
                _objectData = new SObjectData();
                _objectDataDict = new Dictionary<string, string>(DefaultValues);
                NavTitle = "";
                return;
            }

            if (forceRefresh)
            {
                SFLayout.invalidateLayout(_sobjectType);
            }

            if (_sobjectType == "Event")
            {
                // Event's before-save checks are registered before anything reads or validates the
                // record.
                foreach (var psl in EventModel.GetLocalPSLForValidationAction(ValidationAction.BeforeSave))
                {
                    AddLocalPSLForValidationAction(ValidationAction.BeforeSave, psl);
                }
            }

            if (string.IsNullOrEmpty(_sobjectId))
            {
                // A new record: the default values are its first in-memory values.
                _objectData = new SObjectData();
                _objectDataDict = new Dictionary<string, string>();
                foreach (var kvp in DefaultValues)
                {
                    // Null defaults are skipped, so such a field stays absent and can later get a
                    // layout default. RecordTypeId is still looked up in the defaults, and a null
                    // there counts as no record type.
                    if (kvp.Value != null)
                    {
                        _objectDataDict[kvp.Key] = kvp.Value;
                    }
                }
                DefaultValues.TryGetValue("RecordTypeId", out _recordTypeId);
            }
            else
            {
                var ec = new ErrorContainer();
                // A failed read marks the object invalid, but construction goes on with the
                // previous or an empty SObjectData. The read also flags the dictionary for
                // rebuilding, so the ObjectDataDict access below copies the record's values.
                if (ReadSObjectData(ec, false) != DbResult_t.DB_RESULT_OK)
                {
                    IsValidObject = false;
                    _errorAction?.Invoke(string.Format(Resources.AppResources.ErrorInvalidObject, _sobjectType));
                }
                // Taken from the values just read; a record without a record type keeps null.
                ObjectDataDict.TryGetValue("RecordTypeId", out _recordTypeId);
                // A record opened to edit with values given (changes to make) shows them as changed.
                if (_layoutMode == SFLayoutMode.LayoutModeEdit)
                {
                    // The id is never overwritten. Each other given value replaces the stored one
                    // and is recorded as updated: defaults {Status: Closed, Id: X} on an edit page
                    // change Status only and make UserMadeAChange true.
                    foreach (var kvp in DefaultValues.Where(kv => kv.Value != null && kv.Key != "Id"))
                    {
                        ObjectDataDict[kvp.Key] = kvp.Value;
                        UpdatedFields.Add(kvp.Key);
                        _userChangedDataDict = true;
                    }
                }
            }

            var shouldContinueLayout = true;
            // Only a new record with no given or defaulted record type consults the record type
            // info. An edited or displayed record keeps whatever RecordTypeId it has, even none.
            if (_layoutMode == SFLayoutMode.LayoutModeCreate && string.IsNullOrEmpty(_recordTypeId))
            {
                _objectRecordTypeInfo = new ObjectRecordTypeInfo(_sobjectType, false);
                // When the user has to choose, the layout is built by RecordTypeNameSelected.
                shouldContinueLayout = !_objectRecordTypeInfo.IsRecordTypeSelectionRequired(out _recordTypeId);
                // When no choice is needed, the info may still supply a record type id, which is
                // written into the record only if the object has that field.
                if (shouldContinueLayout && !string.IsNullOrEmpty(_recordTypeId) && ObjectInfo.hasField("RecordTypeId"))
                {
                    ObjectDataDict["RecordTypeId"] = _recordTypeId;
                }
            }

            // When the user must choose, the layout stays unbuilt: LayoutInitialized is false, and
            // the field and section helpers return their empty fallbacks until
            // RecordTypeNameSelected runs.
            if (shouldContinueLayout)
            {
                InitializeLayout();
            }

            UpdatePageTitle();
        }

        /// <summary>
        /// Builds the layout for the current record type (the master one when there is none). A
        /// new record then gets the layout's default values for every field it holds no value for.
        /// </summary>
        private void InitializeLayout()
        {
            // An empty or whitespace id falls back to the master record type; RecordTypeIdOrMaster
            // treats only null or empty this way, not whitespace.
            var recordTypeId = string.IsNullOrWhiteSpace(_recordTypeId) ? LayoutUtil.MASTER_RECORDTYPE_ID : _recordTypeId;
            // A layout given to the constructor is reused and only its mode is brought in line;
            // the record type id is not applied to it.
            if (_layout == null)
            {
                _layout = new SFLayout(_sobjectType, recordTypeId, _layoutMode);
            }
            else if (_layout.LayoutMode != _layoutMode)
            {
                _layout.LayoutMode = _layoutMode;
            }

            // An unbuilt layout is only logged. No defaults are applied, and the page works from
            // the record values alone.
            if (!_layout.Initialized)
            {
                log.Warn("ObjectDetailPageViewModel: no layout for (" + _sobjectType + ", " + recordTypeId + ")");
            }

            if (_layoutMode == SFLayoutMode.LayoutModeCreate && _layout.Initialized)
            {
                // Schema default first, a picklist entry marked default over it; values already in
                // memory (given defaults) are kept.
                foreach (var fi in _layout.FieldInfoList.Where(f => f != null && !f.PlaceHolder).ToList())
                {
                    // A field already holding a value keeps it, even an empty string; only absent
                    // keys get defaults. For example, Status with picklist default Open and schema
                    // default New gets Open, unless the given defaults already set Status.
                    if (ObjectDataDict.ContainsKey(fi.Name))
                    {
                        continue;
                    }
                    var defaultValue = DefaultValueForPicklistField(fi);
                    if (string.IsNullOrEmpty(defaultValue))
                    {
                        defaultValue = fi.DefaultValue;
                    }
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        ObjectDataDict[fi.Name] = defaultValue;
                    }
                }
            }
        }

        #region Properties

        private string _navTitle;
        public string NavTitle
        {
            get { return _navTitle; }
            set
            {
                _navTitle = value;
                OnPropertyChanged("NavTitle");
            }
        }

        /// <summary>
        /// The split page's title wins when it has one; otherwise this page's own NavTitle is used.
        /// </summary>
        public string ContextNavTitle
        {
            get
            {
                var splitTitle = _splitPVM?.NavTitle;
                return string.IsNullOrEmpty(splitTitle) ? NavTitle : splitTitle;
            }
        }

        public Action ToggleMaster { get; set; }
        public Action InitializationAction { get; set; }

        public bool IsValidObject { get; set; }

        public string SObjectType
        {
            get { return _sobjectType; }
        }

        public string SObjectId
        {
            get { return _sobjectId; }
        }

        public string RecordTypeId
        {
            get { return _recordTypeId; }
        }

        /// <summary>
        /// Settings lookups for buttons and hiding use this, so a record without a record type
        /// reads the master record type's settings.
        /// </summary>
        private string RecordTypeIdOrMaster
        {
            get { return string.IsNullOrEmpty(_recordTypeId) ? LayoutUtil.MASTER_RECORDTYPE_ID : _recordTypeId; }
        }

        public string ParentObjectType
        {
            get { return _parentPVM?.SObjectType; }
        }

        public ObjectSplitPageViewModel SplitPVM
        {
            get { return _splitPVM; }
        }

        public SFObjectInfo ObjectInfo
        {
            get { return _objectInfo; }
        }

        public ObjectRecordTypeInfo ObjectDetailRecordTypeInfo
        {
            get
            {
                // Created on first use, but only for a valid object. An invalid one returns
                // whatever was created earlier, possibly null, which the record type methods treat
                // as nothing to choose.
                if (_objectRecordTypeInfo == null && IsValidObject)
                {
                    _objectRecordTypeInfo = new ObjectRecordTypeInfo(_sobjectType, false);
                }
                return _objectRecordTypeInfo;
            }
        }

        public SFLayout Layout
        {
            get { return _layout; }
        }

        public SFLayoutMode LayoutMode
        {
            get { return _layoutMode; }
        }

        public bool InEditMode
        {
            // Create mode counts as editing too; only display mode is read-only.
            get { return _layoutMode != SFLayoutMode.LayoutModeDisplay; }
        }

        public List<SFLayout.HeadingStruct> HeadingStructs
        {
            get
            {
                return _layout?.getSectionHeadings() ?? new List<SFLayout.HeadingStruct>();
            }
        }

        private string _selectedSection;
        public string SelectedSection
        {
            get { return _selectedSection; }
            set
            {
                _selectedSection = value;
                OnPropertyChanged("SelectedSection");
            }
        }

        private HashSet<string> _refreshFields;
        public HashSet<string> RefreshFields
        {
            get { return _refreshFields; }
            set
            {
                _refreshFields = value;
                OnPropertyChanged("RefreshFields");
            }
        }

        /// <summary>
        /// Raised with the names of fields whose values changed outside their own controls.
        /// </summary>
        public event RefreshFieldsHandler RefreshFieldsEvent;

        /// <summary>
        /// Creating is allowed in create mode and updating otherwise, each unless settings deny it.
        /// </summary>
        public bool IsUpdateable
        {
            get
            {
                if (ObjectInfo == null)
                {
                    return false;
                }
                if (_layoutMode == SFLayoutMode.LayoutModeCreate)
                {
                    return ObjectInfo.isCreateable() && !Setting.Instance.DenyObjectCreate(_sobjectType);
                }
                return ObjectInfo.isUpdateable() && !Setting.Instance.DenyObjectModify(_sobjectType);
            }
        }

        public bool IsDeleteable
        {
            // Only a stored record can be deleted, and no setting is consulted here, unlike the
            // update check.
            get { return ObjectInfo != null && ObjectInfo.isDeleteable() && !string.IsNullOrEmpty(_sobjectId); }
        }

        public bool EditButtonHidden
        {
            get { return Setting.Instance.ShouldHideSpecificButton(EditButtonName, _sobjectType, RecordTypeIdOrMaster); }
        }

        public readonly string EditButtonName = "pulsar.layout.hideEditButton";

        public bool BeforeDeleteValidationAlertAlreadyShown { get; set; }

        public RecurrenceDetails EventRecurrenceDetails { get; set; }

        public IDictionary<string, string> DefaultValues
        {
            get
            {
                // Created on demand, so the constructor and callers never see null, even when no
                // defaults were given.
                if (_defaultValues == null)
                {
                    _defaultValues = new Dictionary<string, string>();
                }
                return _defaultValues;
            }
        }

        public bool UserMadeAChange
        {
            get { return _userChangedDataDict; }
        }

        private HashSet<string> _updatedFields;
        public HashSet<string> UpdatedFields
        {
            // Adding to the set raises no change notice; only assigning a new set does.
            get
            {
                if (_updatedFields == null)
                {
                    _updatedFields = new HashSet<string>();
                }
                return _updatedFields;
            }
            set
            {
                _updatedFields = value;
                OnPropertyChanged("UpdatedFields");
            }
        }

        public SObjectData SObjectData
        {
            get { return _objectData; }
        }

        /// <summary>
        /// The record's field values as held in memory; rebuilt from the record after each read.
        /// </summary>
        public Dictionary<string, string> ObjectDataDict
        {
            get
            {
                // The rebuild replaces the whole dictionary, so edits held only in memory are lost
                // after any ReadSObjectData, whether it succeeded or not, because that method sets
                // the flag.
                if (_objectDataDict == null || _shouldRefreshDataDictFromSource)
                {
                    _objectDataDict = _objectData != null ? _objectData.toDictionary() : new Dictionary<string, string>();
                    _shouldRefreshDataDictFromSource = false;
                }
                return _objectDataDict;
            }
        }

        public Dictionary<string, string> OfflineUrlFieldDict
        {
            get { return Setting.Instance.GetOfflineUrlFields(_sobjectType); }
        }

        private Validator _validator;
        public Validator ObjectValidator
        {
            get
            {
                if (_validator == null)
                {
                    _validator = new Validator(this);
                }
                return _validator;
            }
        }

        private PSLTriggerHandler _objectTrigger;
        public PSLTriggerHandler ObjectTrigger
        {
            get
            {
                if (_objectTrigger == null)
                {
                    _objectTrigger = new PSLTriggerHandler(this);
                }
                return _objectTrigger;
            }
        }

        private ISalesforceSubsystem SfSub
        {
            // Evaluated on every use: without an injected subsystem, each call goes to the current
            // session's one.
            get { return _sub ?? App.currentSession.SfSub; }
        }

        /// <summary>
        /// The record's related lists from its layout, keyed by relationship name. A new record or
        /// a record without a layout has none.
        /// </summary>
        public Dictionary<string, IRelatedListDataModel> RelatedLists
        {
            get
            {
                if (_relatedLists == null)
                {
                    _relatedLists = new Dictionary<string, IRelatedListDataModel>();
                    // The dictionary is cached even when empty. Reading it before the layout
                    // exists, or for an unsaved record, gives no lists until
                    // RecordTypeNameSelected or a successful create clears the cache.
                    var relatedListInfo = LayoutInitialized() && !string.IsNullOrEmpty(_sobjectId)
                        ? RelatedListInfoFromLayout()
                        : new List<IDictionary<string, object>>();
                    foreach (var relatedList in relatedListInfo)
                    {
                        // A list that cannot be built is logged and left out while the rest still
                        // appear. A later list with the same relationship replaces an earlier one.
                        try
                        {
                            var rlpvm = new RelatedListPageViewModel(relatedList, _sobjectId, this);
                            rlpvm.SplitPVM = _splitPVM;
                            _relatedLists[rlpvm.Relationship] = rlpvm;
                        }
                        catch (Exception ex)
                        {
                            log.Warn("ObjectDetailPageViewModel: related list skipped: " + ex.Message);
                        }
                    }
                }
                return _relatedLists;
            }
        }

        private List<IDictionary<string, object>> RelatedListInfoFromLayout()
        {
            try
            {
                return _layout.getRelatedListInfo();
            }
            catch (Exception ex)
            {
                // A layout without related lists has none to read.
                log.Warn("ObjectDetailPageViewModel: no related lists in layout: " + ex.Message);
                return new List<IDictionary<string, object>>();
            }
        }

        /// <summary>
        /// For an Account, the ids of its contacts; activities on them are listed with the account's.
        /// </summary>
        public List<string> AccountContactIdList
        {
            get
            {
                // An empty result, including one from a failed read, is cached too and is read
                // again only after a create resets it.
                if (_accountContactIdList == null)
                {
                    _accountContactIdList = IdsOfRecordsForAccount("Contact");
                }
                return _accountContactIdList;
            }
        }

        /// <summary>
        /// For an Account, the ids of its opportunities.
        /// </summary>
        public List<string> AccountOpportunityIdList
        {
            get
            {
                if (_accountOpportunityIdList == null)
                {
                    _accountOpportunityIdList = IdsOfRecordsForAccount("Opportunity");
                }
                return _accountOpportunityIdList;
            }
        }

        /// <summary>
        /// The query holds no value of the record: rows are matched to this account in memory.
        /// </summary>
        private List<string> IdsOfRecordsForAccount(string objectType)
        {
            var ids = new List<string>();
            // Nothing is read unless this is a stored Account and the target object exists with an
            // AccountId field; each other case returns an empty list.
            if (_sobjectType != "Account" || string.IsNullOrEmpty(_sobjectId)
                || !SfSub.haveSObject(objectType) || !SfSub.sObjectHasField(objectType, "AccountId"))
            {
                return ids;
            }

            var ec = new ErrorContainer();
            var list = new SObjectDataList();
            // Every row with any account is read, then filtered by this record's id below: rows
            // (C1, A1) and (C2, A2) for account A1 give [C1].
            var sql = "SELECT Id, AccountId FROM [" + objectType + "] WHERE AccountId IS NOT NULL";
            var result = ErrorUtil.handleDbResult((DbResult_t)SfSub.readSqlList(ec, sql, list), ec, true);
            if (result != DbResult_t.DB_RESULT_OK)
            {
                log.Warn("ObjectDetailPageViewModel: could not read " + objectType + " ids for account (" + result + ")");
                return ids;
            }
            foreach (SObjectData row in list)
            {
                // A row is listed only when it has both a matching AccountId and a non-empty Id.
                if (row.getField("AccountId", out string accountId) && accountId == _sobjectId
                    && row.getField("Id", out string id) && !string.IsNullOrEmpty(id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        #endregion

        #region Layout

        public bool LayoutInitialized()
        {
            return _layout != null && _layout.Initialized;
        }

        /// <summary>
        /// Each of these layout helpers returns an empty list or 0, never null, while no layout
        /// exists.
        /// </summary>
        public List<SFLayoutFieldInfo> fieldsForSection(int section)
        {
            return _layout?.fieldsForSection(section) ?? new List<SFLayoutFieldInfo>();
        }

        public List<SFLayoutFieldInfo> fieldsForSectionAndRow(int section, int row)
        {
            return _layout?.fieldsForSectionAndRow(section, row) ?? new List<SFLayoutFieldInfo>();
        }

        public int numberOfRowsInSection(int section)
        {
            return _layout?.numberOfRowsInSection(section) ?? 0;
        }

        public int GetIndexOfSelectedSection()
        {
            // Gives -1 when no heading has the selected title, which includes when nothing is
            // selected or there is no layout.
            return HeadingStructs.FindIndex(h => h.headingString == SelectedSection);
        }

        /// <summary>
        /// Null when the layout does not hold the field.
        /// </summary>
        public SFLayoutFieldInfo FieldInfoForName(string fieldName)
        {
            if (fieldName == null || _layout == null)
            {
                return null;
            }
            // When a field appears more than once in the layout, the first match wins.
            return _layout.FieldInfoList.FirstOrDefault(fi => fi != null && fi.Name == fieldName);
        }

        /// <summary>
        /// A dependent picklist is filtered by its controller's value in memory. A field missing
        /// from the layout gets every value the schema lists.
        /// </summary>
        public List<IDictionary<string, string>> GetValidPicklistItemsForField(string field)
        {
            var fieldInfo = FieldInfoForName(field);
            if (fieldInfo == null)
            {
                var items = new List<IDictionary<string, string>>();
                if (ObjectInfo != null && ObjectInfo.hasField(field))
                {
                    // Values and labels pair by position, and a value past the end of the labels
                    // is its own label: values [a, b, c] with labels [A, B] give (a, A), (b, B),
                    // (c, c). A field the schema lacks gives an empty list.
                    var values = ObjectInfo.getPicklistValuesForField(field) ?? new List<string>();
                    var labels = ObjectInfo.getPicklistLabelsForField(field) ?? new List<string>();
                    for (int i = 0; i < values.Count; i++)
                    {
                        items.Add(new Dictionary<string, string>
                        {
                            { "value", values[i] },
                            { "label", i < labels.Count ? labels[i] : values[i] }
                        });
                    }
                }
                return items;
            }

            string controllerValue = null;
            if (!string.IsNullOrEmpty(fieldInfo.ControllerName))
            {
                // The controller's in-memory value, or null when it has none, so an unsaved edit
                // to the controlling field changes this list straight away.
                controllerValue = RawValueForFieldInMemory(fieldInfo.ControllerName);
            }
            return _layout.GetValidPicklistItemsForFieldInfo(fieldInfo, controllerValue) ?? new List<IDictionary<string, string>>();
        }

        /// <summary>
        /// The value of the first picklist entry marked default, or null.
        /// </summary>
        public string DefaultValueForPicklistField(SFLayoutFieldInfo fi)
        {
            var picklistValues = fi?.PicklistValues;
            if (picklistValues == null)
            {
                return null;
            }
            foreach (var entry in picklistValues)
            {
                // The flag is a string parsed by BoolUtil. An entry that is flagged but has no
                // value is skipped, and the search goes on.
                if (entry.TryGetValue("defaultValue", out string isDefault) && BoolUtil.ToBoolean(isDefault)
                    && entry.TryGetValue("value", out string value))
                {
                    return value;
                }
            }
            return null;
        }

        #endregion

        #region Record types

        public bool RecordTypeSelectorRequired()
        {
            // Reads the field directly, not the lazy property, so it is true only in create mode
            // after the constructor or an earlier read of ObjectDetailRecordTypeInfo created the
            // info.
            if (_layoutMode != SFLayoutMode.LayoutModeCreate || _objectRecordTypeInfo == null)
            {
                return false;
            }
            return _objectRecordTypeInfo.IsRecordTypeSelectionRequired(out _);
        }

        public List<string> GetAvailableRecordTypeNames()
        {
            return ObjectDetailRecordTypeInfo?.GetAvailableRecordTypeNames() ?? new List<string>();
        }

        public List<RecordType> GetAvailableRecordTypes()
        {
            return ObjectDetailRecordTypeInfo?.GetAvailableRecordTypes() ?? new List<RecordType>();
        }

        /// <summary>
        /// On success the record gets the chosen record type and its layout is built.
        /// </summary>
        public Task<bool> RecordTypeNameSelected(string selectedName)
        {
            var recordTypeInfo = ObjectDetailRecordTypeInfo;
            if (recordTypeInfo == null)
            {
                return Task.FromResult(false);
            }
            // On failure nothing changes and false is returned.
            var success = recordTypeInfo.RecordTypeNameSelected(selectedName, out string recordTypeId);
            if (success)
            {
                _recordTypeId = recordTypeId;
                if (ObjectInfo.hasField("RecordTypeId"))
                {
                    ObjectDataDict["RecordTypeId"] = recordTypeId;
                }
                // The layout and related lists are dropped even when the constructor got a layout,
                // so a fresh SFLayout is built for the chosen record type, and its create defaults
                // fill fields that are still absent.
                _layout = null;
                _relatedLists = null;
                InitializeLayout();
            }
            return Task.FromResult(success);
        }

        #endregion

        #region In-memory values

        public void AddLocalPSLForValidationAction(ValidationAction vaction, string pslString)
        {
            // A null PSL is ignored; equal strings are kept twice.
            if (pslString == null)
            {
                return;
            }
            if (!_pslLocalValidations.TryGetValue(vaction, out IList<string> list))
            {
                list = new List<string>();
                _pslLocalValidations[vaction] = list;
            }
            list.Add(pslString);
        }

        public IList<string> GetLocalPSLForValidationAction(ValidationAction vaction)
        {
            // For an action with nothing registered, a new empty list is returned without being
            // stored, so adding to it registers nothing.
            if (!_pslLocalValidations.TryGetValue(vaction, out IList<string> list))
            {
                list = new List<string>();
            }
            return list;
        }

        private SFLayoutFieldInfo FieldInfoFromCache(string fieldName)
        {
            if (_layout == null)
            {
                return null;
            }
            // Looked up by name in the cache for this layout's info and mode; null when there is
            // no layout.
            SFLayoutFieldInfo.GetFieldInfoFromCache(fieldName, _layout.LayoutInfo, _layoutMode, out SFLayoutFieldInfo fieldInfo);
            return fieldInfo;
        }

        /// <summary>
        /// Numeric fields come back formatted, every other type as stored; a missing field gives "".
        /// </summary>
        public string RawValueForFieldInMemoryExceptNumeric(string fieldName)
        {
            if (fieldName != null && ObjectDataDict.TryGetValue(fieldName, out string value))
            {
                var fieldInfo = FieldInfoFromCache(fieldName);
                // The type comes from the cached layout field info, falling back to the schema. A
                // numeric field is returned formatted and anything else raw; a key held with a
                // null value gives "".
                var fieldType = fieldInfo?.Type ?? ObjectInfo?.fieldType(fieldName);
                if (SFObjectInfo.isNumericFieldType(fieldType))
                {
                    return LayoutUtil.formattedValueForField(fieldName, value, ObjectInfo, ObjectDataDict, _layout, fieldInfo);
                }
                return value ?? "";
            }
            return "";
        }

        public string FormattedValueForFieldInMemory(string fieldName)
        {
            if (fieldName != null && ObjectDataDict.TryGetValue(fieldName, out string value))
            {
                return LayoutUtil.formattedValueForField(fieldName, value, ObjectInfo, ObjectDataDict, _layout, FieldInfoFromCache(fieldName));
            }
            return "";
        }

        /// <summary>
        /// Null when no value is held for the field.
        /// </summary>
        public string RawValueForFieldInMemory(string fieldName)
        {
            // Unlike the other getters, this keeps null apart from "": it returns null for no
            // field name, for no key, and for a key held with a null value.
            if (string.IsNullOrEmpty(fieldName) || !ObjectDataDict.ContainsKey(fieldName))
            {
                return null;
            }
            return ObjectDataDict[fieldName];
        }

        public string ValueForFieldComponents(List<SFLayoutFieldInfo> fields)
        {
            string concatValue = "";
            foreach (SFLayoutFieldInfo subFieldInfo in fields)
            {
                // The separator goes in only after some text has been collected, so empty parts at
                // the start vanish but later empty parts leave a newline: ["", "X"] gives X, while
                // ["X", ""] gives X followed by a newline.
                if (concatValue.Length > 0)
                {
                    concatValue += "\n";
                }
                concatValue += FormattedValueForFieldInMemory(subFieldInfo.Name);
            }
            return concatValue;
        }

        /// <summary>
        /// A null value is ignored; an unchanged value changes nothing.
        /// </summary>
        public async Task SaveFieldInMemory(string fieldName, string fieldValue, bool shouldUpdateDeprecatedPSLFormulaFields = true, string outputJSON = null)
        {
            if (string.IsNullOrEmpty(fieldName) || fieldValue == null)
            {
                return;
            }

            ObjectDataDict.TryGetValue(fieldName, out string initialValue);
            // The output JSON is stored even when the value itself is unchanged. SaveSObject never
            // writes it, because its key contains "$".
            if (!string.IsNullOrEmpty(outputJSON))
            {
                ObjectDataDict[fieldName + "$outputJSON"] = outputJSON;
            }
            // A value equal to the one held marks nothing and runs no formulas, e.g. saving Status
            // Open over Open.
            if (initialValue != fieldValue)
            {
                ObjectDataDict[fieldName] = fieldValue;
                _userChangedDataDict = true;
                UpdatedFields.Add(fieldName);

                if (shouldUpdateDeprecatedPSLFormulaFields)
                {
                    // Every formula runs after each single change, each through a new PSL on this
                    // view model; passing false skips them for this change.
                    await UpdateAllFormulaFields();
                }
            }
        }

        private async Task UpdateAllFormulaFields()
        {
            // Awaited one at a time in _formulaFieldOrder order; a name in the order list with no
            // PSL is skipped.
            foreach (var fieldName in _formulaFieldOrder)
            {
                if (_formulaFieldDict.TryGetValue(fieldName, out string fieldPSL))
                {
                    var pslHandler = new PSL(this);
                    await pslHandler.Execute(fieldPSL, null, null, null, "formula field (" + fieldName + ")", false);
                }
            }
        }

        public bool IsPulsarFormulaField(string fieldName)
        {
            return fieldName != null && _formulaFieldDict.ContainsKey(fieldName);
        }

        /// <summary>
        /// An address with no value of its own is linked through its parts joined with ", ".
        /// </summary>
        public bool ShouldEnableLabelLink(SFLayoutFieldInfo fieldInfo, out string linkString, out string displayString)
        {
            linkString = null;
            displayString = null;
            if (fieldInfo == null)
            {
                return false;
            }
            string fieldName = fieldInfo.Name;
            string fieldType = fieldInfo.Type;
            string rawValue = RawValueForFieldInMemoryExceptNumeric(fieldName);
            string formattedValue = FormattedValueForFieldInMemory(fieldName);
            // Only an address whose own value is blank and whose parts are known is joined, with
            // blank parts dropped: street 1 Main St, city Town and a blank state give "1 Main St,
            // Town", used as both the link and the display text.
            if (fieldType == "address" && string.IsNullOrWhiteSpace(rawValue) && fieldInfo.SubComponents != null)
            {
                rawValue = string.Join(", ", fieldInfo.SubComponents
                    .Select(sub => RawValueForFieldInMemoryExceptNumeric(sub.Name))
                    .Where(v => !string.IsNullOrWhiteSpace(v)));
                formattedValue = rawValue;
            }
            return LayoutUtil.ShouldEnableLabelLink(fieldName, fieldType, rawValue, formattedValue, out linkString, out displayString);
        }

        /// <summary>
        /// Writes the values held in memory into SObjectData, so formulas and PSL see the edits.
        /// </summary>
        public void RefreshObjectData()
        {
            // With no record yet, a new SObjectData receives the values.
            var objectData = _objectData ?? new SObjectData();
            foreach (var kvp in ObjectDataDict)
            {
                // Null values are not written, so such a field keeps whatever the record held, and
                // keys that are in the record but gone from the dictionary are not removed.
                if (kvp.Value != null)
                {
                    objectData.setField(kvp.Key, kvp.Value);
                }
            }
            _objectData = objectData;
        }

        public void SetFieldsToRefresh(HashSet<string> refreshFields)
        {
            RefreshFields = refreshFields;
            // The property may be set to null, but handlers always get a set, an empty one in
            // place of null.
            RefreshFieldsEvent?.Invoke(refreshFields ?? new HashSet<string>(), EventArgs.Empty);
        }

        /// <summary>
        /// Reads the record again (it may have changed on another page) and asks for the fields
        /// whose values differ to be redrawn.
        /// </summary>
        public async Task RefreshChangedFieldsIfNecessary()
        {
            // Skipped for an unsaved record and in edit or create mode, because the reload would
            // replace the user's in-memory edits.
            if (string.IsNullOrEmpty(_sobjectId) || InEditMode)
            {
                return;
            }
            // A copy is needed because the reload replaces the dictionary: before {Name: A, Phone:
            // 1} and after {Name: B} give changed {Name, Phone}, the removed key included.
            var before = new Dictionary<string, string>(ObjectDataDict);
            if (!await LoadSObjectData())
            {
                return;
            }
            var after = ObjectDataDict;
            var changed = new HashSet<string>();
            foreach (var kvp in after)
            {
                if (!before.TryGetValue(kvp.Key, out string oldValue) || oldValue != kvp.Value)
                {
                    changed.Add(kvp.Key);
                }
            }
            foreach (var key in before.Keys)
            {
                if (!after.ContainsKey(key))
                {
                    changed.Add(key);
                }
            }
            // When the reload found no difference, nothing is redrawn and the title is left as it
            // was.
            if (changed.Count > 0)
            {
                UpdatePageTitle();
                SetFieldsToRefresh(changed);
            }
        }

        #endregion

        #region Reading and writing the record

        private DbResult_t ReadSObjectData(ErrorContainer ec, bool suppressAlerts)
        {
            // Set before the read, so even a failed read rebuilds the dictionary from _objectData
            // on the next access.
            _shouldRefreshDataDictFromSource = true;
            var objectData = new SObjectData();
            var result = (DbResult_t)SfSub.readSObjectData(ec, _sobjectType, _sobjectId, objectData);
            result = ErrorUtil.handleDbResult(result, ec, suppressAlerts);
            if (result == DbResult_t.DB_RESULT_OK)
            {
                _objectData = objectData;
            }
            else
            {
                // On failure the previous record stays, or an empty one when there was none.
                if (_objectData == null)
                {
                    _objectData = new SObjectData();
                }
                log.Error(string.Format("problem requesting record id ({0}) in object ({1}): {2}", _sobjectId, _sobjectType, result));
            }
            return result;
        }

        /// <summary>
        /// Replaces the values held in memory by the stored record. A new record has nothing to read.
        /// </summary>
        public async Task<bool> LoadSObjectData()
        {
            if (string.IsNullOrEmpty(_sobjectId) || string.IsNullOrEmpty(_sobjectType))
            {
                return true;
            }
            var ec = new ErrorContainer();
            // The read runs off the calling thread with alerts suppressed. A failure leaves the
            // change flags as they were and returns false.
            var result = await Task.Run(() => ReadSObjectData(ec, true));
            if (result != DbResult_t.DB_RESULT_OK)
            {
                return false;
            }
            // After a successful read the held values match the store, so change tracking starts
            // over and the formulas are recomputed from the fresh values.
            _userChangedDataDict = false;
            UpdatedFields.Clear();
            await UpdateAllFormulaFields();
            return true;
        }

        /// <summary>
        /// Writes the record as held in memory: a create when it has no id yet, an update otherwise.
        /// No validation or trigger runs here. A created record's id also goes to the split page.
        /// </summary>
        public async Task<bool> SaveSObject(bool suppressAlerts)
        {
            // Both refusals return false without showing a message.
            if (!IsValidObject)
            {
                return false;
            }
            if (!SFObjectDataUtil.IsSafeToEditSObject(this))
            {
                return false;
            }

            // Everything held in memory is written except the id, the "$outputJSON" companions of
            // fields, and a record type id on an object that has no record types.
            var objectData = new SObjectData();
            foreach (var kvp in ObjectDataDict)
            {
                // Any key containing "$" is skipped, not only the "$outputJSON" ones, and so is
                // any null value.
                if (kvp.Key == "Id" || kvp.Key.Contains("$") || kvp.Value == null
                    || (kvp.Key == "RecordTypeId" && !ObjectInfo.hasField(kvp.Key)))
                {
                    continue;
                }
                objectData.setField(kvp.Key, kvp.Value);
            }
            // Recurrence details are attached only for an Event whose in-memory IsRecurrence
            // parses as true.
            if (_sobjectType == "Event" && EventRecurrenceDetails != null
                && BoolUtil.ToBoolean(RawValueForFieldInMemory("IsRecurrence") ?? ""))
            {
                EventRecurrenceDetails.AttachToSObjectData(objectData);
            }

            var ec = new ErrorContainer();
            var sfSub = SfSub;
            DbResult_t result;
            bool isCreate = string.IsNullOrEmpty(_sobjectId);
            string newId = null;
            if (isCreate)
            {
                // The created id leaves the worker through the captured newId.
                result = await Task.Run(() =>
                {
                    var r = (DbResult_t)sfSub.createSObjectData(ec, _sobjectType, objectData, out string createdId);
                    newId = createdId;
                    return r;
                });
            }
            else
            {
                var id = _sobjectId;
                result = await Task.Run(() => (DbResult_t)sfSub.updateSObjectData(ec, _sobjectType, id, objectData));
            }
            result = ErrorUtil.handleDbResult(result, ec, suppressAlerts);
            // A create reported as OK but without an id is treated as a failure too, with the same
            // log entry and error action.
            if (result != DbResult_t.DB_RESULT_OK || (isCreate && string.IsNullOrEmpty(newId)))
            {
                log.Error(string.Format("ObjectDetailPageViewModel: {0} failed ({1}, {2})", isCreate ? "create" : "update", _sobjectType, result));
                _errorAction?.Invoke(string.Format(Resources.AppResources.ErrorInvalidObject, _sobjectType));
                return false;
            }

            if (isCreate)
            {
                // The new id also goes to the split page, and the caches that were empty for the
                // unsaved record are cleared so they are built for the stored one.
                _sobjectId = newId;
                if (_splitPVM != null)
                {
                    _splitPVM.SObjectId = newId;
                }
                objectData.setField("Id", newId);
                _objectData = objectData;
                ObjectDataDict["Id"] = newId;
                _relatedLists = null;
                _accountContactIdList = null;
                _accountOpportunityIdList = null;
            }

            // The stored record may hold values set on the way in (formulas, system fields).
            if (!await LoadSObjectData())
            {
                // The write already succeeded, so even when the read-back fails the edits count as
                // saved and true is returned.
                _userChangedDataDict = false;
                UpdatedFields.Clear();
            }
            return true;
        }

        /// <summary>
        /// Runs the before-save validation, writes the record, then runs the on-save trigger.
        /// </summary>
        public async Task<bool> SaveButtonPressedAsync(bool suppressAlerts = false)
        {
            if (!IsValidObject)
            {
                return false;
            }
            // A validation failure stops everything before the write, so neither the save nor the
            // trigger runs.
            if (!await ObjectValidator.Validate(ValidationAction.BeforeSave))
            {
                return false;
            }
            if (!await SaveSObject(suppressAlerts))
            {
                return false;
            }
            // The trigger's result does not change the returned true, because the record has
            // already been written.
            await ObjectTrigger.Run(PSLTriggerAction.OnSave);
            return true;
        }

        /// <summary>
        /// Runs the before-delete validation, deletes the record, then runs the on-delete trigger.
        /// </summary>
        public async Task<bool> DeleteButtonPressedAsync()
        {
            // Reset on every attempt, before any check, so each delete starts with no alert
            // recorded as shown.
            BeforeDeleteValidationAlertAlreadyShown = false;
            if (!IsValidObject || string.IsNullOrEmpty(_sobjectId))
            {
                return false;
            }
            if (!SFObjectDataUtil.IsSafeToEditSObject(this))
            {
                return false;
            }
            if (!await ObjectValidator.Validate(ValidationAction.BeforeDelete))
            {
                return false;
            }

            var ec = new ErrorContainer();
            var sfSub = SfSub;
            var id = _sobjectId;
            // Runs off the calling thread, and its errors are handled with alerts shown.
            var result = await Task.Run(() => (DbResult_t)sfSub.deleteSObjectData(ec, _sobjectType, id));
            result = ErrorUtil.handleDbResult(result, ec, false);
            if (result != DbResult_t.DB_RESULT_OK)
            {
                log.Error(string.Format("ObjectDetailPageViewModel: delete failed ({0}, {1}): {2}", _sobjectType, id, result));
                return false;
            }

            // The id is recorded with LUContentPage before the on-delete trigger runs; the
            // trigger's result is not checked.
            LUContentPage.AddDeletedObjectId(id);
            await ObjectTrigger.Run(PSLTriggerAction.OnDelete);
            return true;
        }

        /// <summary>
        /// Leaves the page, or the record unchanged: a new record is dropped (the cancel action
        /// runs) and an edited one gets its stored values back in display mode.
        /// </summary>
        public bool CancelButtonPressed()
        {
            if (_layoutMode == SFLayoutMode.LayoutModeCreate)
            {
                // A new record is simply dropped, since nothing was written.
                _cancelAction?.Invoke();
                return true;
            }
            if (_layoutMode == SFLayoutMode.LayoutModeEdit)
            {
                var ec = new ErrorContainer();
                // The read's result is not checked: the page returns to display mode with the
                // stored values, or, if the read fails, with values rebuilt from the last record
                // held.
                ReadSObjectData(ec, true);
                _userChangedDataDict = false;
                UpdatedFields.Clear();
                SetLayoutMode(SFLayoutMode.LayoutModeDisplay);
                return true;
            }
            // Display mode has nothing to cancel.
            return false;
        }

        /// <summary>
        /// After a save: the stored record is shown in display mode. False when there is no record.
        /// </summary>
        public bool ToggleToDisplayMode()
        {
            // An unsaved new record has no id, so it stays in its mode.
            if (!IsValidObject || string.IsNullOrEmpty(_sobjectId))
            {
                return false;
            }
            if (_layoutMode != SFLayoutMode.LayoutModeDisplay)
            {
                SetLayoutMode(SFLayoutMode.LayoutModeDisplay);
            }
            UpdatePageTitle();
            return true;
        }

        /// <summary>
        /// A tap on a field in display mode asks to edit the record: allowed when the object may be
        /// updated, no sync is writing and the before-edit validation passes.
        /// </summary>
        public async Task<bool> OnDisplayFieldTapped()
        {
            if (!IsValidObject)
            {
                return false;
            }
            if (_layoutMode != SFLayoutMode.LayoutModeDisplay)
            {
                // Already editing or creating counts as success without any checks.
                return true;
            }
            // In display mode IsUpdateable applies the update rule, meaning schema permission plus
            // the settings' deny list.
            if (!IsUpdateable || !SFObjectDataUtil.IsSafeToEditSObject(this))
            {
                return false;
            }
            if (!await ObjectValidator.Validate(ValidationAction.BeforeEdit))
            {
                return false;
            }
            SetLayoutMode(SFLayoutMode.LayoutModeEdit);
            return true;
        }

        private void SetLayoutMode(SFLayoutMode mode)
        {
            // The layout's mode follows this one so fields render for the new mode; listeners are
            // notified only of LayoutMode.
            _layoutMode = mode;
            if (_layout != null)
            {
                _layout.LayoutMode = mode;
            }
            OnPropertyChanged("LayoutMode");
        }

        /// <summary>
        /// A new record is titled with the object's label, a stored one with its name.
        /// </summary>
        public void UpdatePageTitle()
        {
            // With name field Name holding Acme the title is Acme; a blank name falls back to the
            // object label.
            var label = ObjectInfo?.Label() ?? "";
            if (string.IsNullOrEmpty(_sobjectId))
            {
                NavTitle = label;
                return;
            }
            var nameField = ObjectInfo?.NameField();
            var name = string.IsNullOrEmpty(nameField) ? "" : FormattedValueForFieldInMemory(nameField);
            NavTitle = string.IsNullOrWhiteSpace(name) ? label : name;
        }

        /// <summary>
        /// Checks what can be checked without the user: the record is valid and, unless skipped,
        /// every field the layout requires holds a value. On false both strings carry the message.
        /// </summary>
        public bool ObjectDidPassValidation(out string failureTitle, out string failureMessage, bool skipLayoutRequiredFieldCheck = false)
        {
            failureTitle = null;
            failureMessage = null;
            if (!IsValidObject)
            {
                failureTitle = Resources.AppResources.Error;
                failureMessage = string.Format(Resources.AppResources.ErrorInvalidObject, _sobjectType);
                return false;
            }
            // Without a built layout there are no required fields to check, so the record passes.
            if (skipLayoutRequiredFieldCheck || !LayoutInitialized())
            {
                return true;
            }

            var missingLabels = new List<string>();
            foreach (var fieldName in _layout.LayoutRequiredFields())
            {
                var fieldInfo = FieldInfoForName(fieldName);
                // Placeholders, read-only fields and fields IsPulsarFormulaField reports are
                // exempt. A required name missing from the layout is still checked and is reported
                // by its field name.
                if (fieldInfo != null && (fieldInfo.PlaceHolder || !fieldInfo.isEditable || IsPulsarFormulaField(fieldName)))
                {
                    continue;
                }
                if (string.IsNullOrWhiteSpace(RawValueForFieldInMemory(fieldName)))
                {
                    missingLabels.Add(string.IsNullOrEmpty(fieldInfo?.Label) ? fieldName : fieldInfo.Label);
                }
            }
            if (missingLabels.Count > 0)
            {
                failureTitle = Resources.AppResources.RequiredFields;
                // All missing labels go into one message, e.g. the warning followed by "(Name,
                // Close Date)".
                failureMessage = Resources.AppResources.MissingFieldsWarning + " (" + string.Join(", ", missingLabels) + ")";
                return false;
            }
            return true;
        }

        /// <summary>
        /// The on-create trigger of a new record; when it fails the record is not valid.
        /// </summary>
        public async Task ProcessOnCreateTrigger()
        {
            if (_layoutMode != SFLayoutMode.LayoutModeCreate || !IsValidObject)
            {
                return;
            }
            // A failed trigger marks the record invalid, so saves and edits are refused from then
            // on.
            if (!await ObjectTrigger.Run(PSLTriggerAction.OnCreate))
            {
                IsValidObject = false;
            }
        }

        public bool IsObjectInSet(string setting)
        {
            return Setting.Instance.IsItemInSetting(_sobjectType, setting, out _);
        }

        #endregion

        #region Navigation

        public async Task<ObjectSplitPage> DetailPageForReferenceField(string fieldName)
        {
            // An empty or absent reference gives no page. The target type comes from the id
            // itself, not from the field's schema.
            var referenceId = RawValueForFieldInMemory(fieldName);
            if (string.IsNullOrEmpty(referenceId))
            {
                return null;
            }
            var referenceType = SFObjectInfo.SObjectTypeForId(referenceId);
            if (string.IsNullOrEmpty(referenceType))
            {
                log.Error("DetailPageForReferenceField: no object type for id " + referenceId);
                return null;
            }
            var ospvm = await ObjectSplitPageViewModel.Factory(referenceType, referenceId, SFLayoutMode.LayoutModeDisplay, null, this);
            // The view model is prepared first, and only the page itself is built through the
            // main-thread helper.
            return await Hlp.MainThreadActionAsync(() => new ObjectSplitPage(ospvm));
        }

        /// <summary>
        /// The link found for the label, or the field's own value, is opened by ViewUtil.
        /// </summary>
        public Task<Page> PageForLabelTap(SFLayoutFieldInfo fieldInfo, string linkString = "")
        {
            // A given link wins; otherwise the field's raw value is used, empty when absent.
            var value = string.IsNullOrEmpty(linkString) ? RawValueForFieldInMemory(fieldInfo.Name) ?? "" : linkString;
            return ViewUtil.PageForLabelTap(fieldInfo.Name, fieldInfo.Type ?? "", value, OfflineUrlFieldDict, _sobjectId);
        }

        #endregion

        #region Toolbar actions

        public List<string> CustomButtonLabelList()
        {
            // The list is reloaded from settings on every call, so the execute method indexes the
            // list behind the labels last shown.
            _customButtons = Setting.Instance.GetCustomButtons(_sobjectType, RecordTypeIdOrMaster) ?? new List<CustomButtonAction>();
            return _customButtons.Select(b => b.ButtonLabel).ToList();
        }

        /// <summary>
        /// Runs the button's PSL on this record.
        /// </summary>
        public async Task<PSLResult> CustomButtonExecuteAction(int selectedIndex)
        {
            if (_customButtons == null)
            {
                CustomButtonLabelList();
            }
            // Loads the list if the labels were never requested; an out-of-range index gives null
            // instead of throwing.
            if (selectedIndex < 0 || selectedIndex >= _customButtons.Count)
            {
                return null;
            }
            var button = _customButtons[selectedIndex];
            return await new PSL(this).Execute(button.ButtonAction, button.ButtonLabel, settingTag: "custom button (" + button.ButtonLabel + ")");
        }

        public List<string> CustomLinkLabelList()
        {
            _customLinks = Setting.Instance.GetCustomLinks(_sobjectType, RecordTypeIdOrMaster) ?? new List<CustomLinkAction>();
            return _customLinks.Select(l => l.LinkLabel).ToList();
        }

        /// <summary>
        /// The link with the record's merge fields filled in.
        /// </summary>
        public CustomLinkAction CustomLinkExecuteAction(int selectedIndex)
        {
            if (_customLinks == null)
            {
                CustomLinkLabelList();
            }
            if (selectedIndex < 0 || selectedIndex >= _customLinks.Count)
            {
                return null;
            }
            var link = _customLinks[selectedIndex];
            // The merge fields are filled by SFObjectDataUtil from the object type and record id,
            // and the label is kept.
            var url = SFObjectDataUtil.UrlStringWithValuesReplacedBySObject(link.LinkAction, _sobjectType, _sobjectId, true);
            return new CustomLinkAction(link.LinkLabel, url);
        }

        public List<string> DocumentButtonLabelList()
        {
            _documentButtons = Setting.Instance.GetDocumentButtonActions(_sobjectType, RecordTypeIdOrMaster) ?? new List<DocumentButtonAction>();
            return _documentButtons.Select(d => d.DocumentTitle).ToList();
        }

        public DocumentButtonAction DocumentButtonExecuteAction(int selectedIndex)
        {
            if (_documentButtons == null)
            {
                DocumentButtonLabelList();
            }
            if (selectedIndex < 0 || selectedIndex >= _documentButtons.Count)
            {
                return null;
            }
            return _documentButtons[selectedIndex];
        }

        /// <summary>
        /// The scanner for this record: the scanned code runs the object's barcode scan action
        /// (PSL, with the code as @@CurrentScanCode), then the record is read again.
        /// </summary>
        public BarcodeScannerPage GetBarcodeScannerPage()
        {
            Action<string> scanCallback = async (scannedValue) =>
            {
                // The action is read from settings at scan time, not when the page is created.
                var scanAction = Setting.Instance.BarcodeScanAction(_sobjectType);
                if (string.IsNullOrWhiteSpace(scanAction))
                {
                    log.Warn("No barcode scan action for " + _sobjectType + " (scanned " + scannedValue + ")");
                    return;
                }
                var result = await new PSL(this).Execute(scanAction, Resources.AppResources.ObjectDetailPageViewModel_GetBarcodeScannerPage_Barcode_Scan_Action);
                // Only an action that ran and did not delete the record leads to a reload, after
                // which an empty set is sent to the refresh listeners.
                if (result != null && result.DidExecute && !result.DidDeleteObject)
                {
                    await LoadSObjectData();
                    SetFieldsToRefresh(new HashSet<string>());
                }
            };
            return new BarcodeScannerPage(scanCallback, _sobjectType, Setting.Instance.BarcodeScannerNextButtonName(_sobjectType));
        }

        #endregion

        public override void ManagedDispose()
        {
            base.ManagedDispose();
            // Related lists that implement IDisposable are disposed, and the event's handlers are
            // dropped so that subscribers are no longer referenced.
            if (_relatedLists != null)
            {
                foreach (var relatedList in _relatedLists.Values)
                {
                    (relatedList as IDisposable)?.Dispose();
                }
                _relatedLists = null;
            }
            RefreshFieldsEvent = null;
        }
    }
}
