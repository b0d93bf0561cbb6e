/*
 * Builds and drives a grid editor in which each row is its own object detail view model paired
 * with a layout helper. It is used either to create several records of one object type at once or
 * to edit several existing ones. The constructor resolves a record type from the first
 * default-value dictionary or from ObjectRecordTypeInfo. When the user must pick a record type, it
 * stops before building rows, and RecordTypeNameSelected later runs InitializeLayout.
 * InitializeLayout creates the rows, then reads column, title and status fields from settings
 * keyed by object type and record type. The save methods validate and save rows, then switch them
 * to display mode, and a static helper turns per-type multi-select settings into a parameter
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garnovia;
using NodaTime;
using Salesforce;
using xpulsar.Models;
using Resources;
using xpulsar.Util;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace xpulsar
{
    /// <summary>
    /// Rows live in two lists, _objectVMList and LayoutInstanceList, which are appended together
    /// and share one row index that every per-row method uses.
    /// </summary>
    public class MultiEditPageViewModel : IMultiEditPageViewModel, IRecordTypeObject
    {
        /// <summary>
        /// Created only in the constructor, when no record type came from the defaults and the mode
        /// is not Edit; the record type selector methods below read it.
        /// </summary>
        private ObjectRecordTypeInfo _objectRecordTypeInfo;
        /// <summary>
        /// Comes from the defaults, from ObjectRecordTypeInfo, or from the master id fallback in
        /// InitializeLayout; it keys every settings lookup and is written into each create row's
        /// defaults.
        /// </summary>
        private string _recordTypeId;
        private Action _cancelAction;
        public string SObjectType { get; private set; }
        public IObjectDetailPageViewModel ParentPVM { get; private set; }
        public Action CancelAction
        {
            get => _cancelAction;
            // The setter stores a wrapper, not the given action: the wrapper awaits the
            // MultiCreateBeforeDismiss validation and runs the caller's action only when that
            // returns true. Because the wrapper is an async lambda stored as an Action, invoking
            // CancelAction returns at its first await and the dismissal happens afterwards.
            private set => _cancelAction = async () =>
                {
                    var shouldDismissNotPrevented = await ObjectValidator.Validate(ValidationAction.MultiCreateBeforeDismiss);
                    if (shouldDismissNotPrevented)
                    {
                        value();
                    }
                };
        }

        private Validator _validator = null;
        /// <summary>
        /// Created on first access and bound to this view model; later reads return the same
        /// instance.
        /// </summary>
        public Validator ObjectValidator
        {
            get
            {
                if(_validator == null)
                {
                    _validator = new Validator(this);
                }
                return _validator;
            }
        }

        private LUContentPage _contentPage;
        /// <summary>
        /// Setting the page pushes it to every row already built; rows added later copy the current
        /// value in CreateObjectViewModelAndLayoutInstance, so the page can be set before or after
        /// rows exist.
        /// </summary>
        public LUContentPage ContentPage
        {
            get => _contentPage;
            set
            {
                _contentPage = value;
                foreach (var lu in LayoutInstanceList)
                {
                    lu.ContentPage = value;
                }
            }
        }

        private Func<LUContentPage, bool, bool, Task> _showPopupAction;
        /// <summary>
        /// Same propagation as ContentPage: existing layout helpers get the new delegate at once,
        /// and new rows copy whatever value is stored when they are created.
        /// </summary>
        public Func<LUContentPage, bool, bool, Task> ShowPopupAction
        {
            get => _showPopupAction;
            set
            {
                _showPopupAction = value;
                foreach (var lu in LayoutInstanceList)
                {
                    lu.ShowPopupAction = value;
                }
            }
        }

        private Action _hidePopupAction;
        /// <summary>
        /// Propagated to all rows like ShowPopupAction.
        /// </summary>
        public Action HidePopupAction
        {
            get => _hidePopupAction;
            set
            {
                _hidePopupAction = value;
                foreach (var lu in LayoutInstanceList)
                {
                    lu.HidePopupAction = value;
                }
            }
        }

        private Action<object, EventArgs> _displayModeAction;
        /// <summary>
        /// Propagated to all rows like ShowPopupAction.
        /// </summary>
        public Action<object, EventArgs> DisplayModeAction
        {
            get => _displayModeAction;
            set
            {
                _displayModeAction = value;
                foreach (var lu in LayoutInstanceList)
                {
                    lu.DisplayModeAction = value;
                }
            }
        }

        public string NavTitle { get; private set; }
        /// <summary>
        /// Stays false while a record type choice is pending, and becomes true only at the end of
        /// InitializeLayout.
        /// </summary>
        public bool IsLayoutInitialized { get; private set; }
        private SFObjectInfo _objectInfo;
        /// <summary>
        /// InitializeLayout sets this to the planned row count, and each successful row creation
        /// resets it to the real list size. For example, with 3 planned rows where the second
        /// fails, it ends at 2.
        /// </summary>
        public int NumberOfRows { get; private set; }
        /// <summary>
        /// Never null after construction, because a null argument becomes an empty list.
        /// </summary>
        private List<IDictionary<string, string>> _defaultValueDictList;
        /// <summary>
        /// Stays null until the first row is created successfully, then grows in step with
        /// LayoutInstanceList.
        /// </summary>
        private List<IObjectDetailPageViewModel> _objectVMList;
        public List<IObjectDetailPageViewModel> ObjectVMList { get => _objectVMList; }
        /// <summary>
        /// Column field names from settings; GetControl and ColumnHeader treat a column index as a
        /// position in this list.
        /// </summary>
        public List<string> FieldList { get; private set; }
        public List<LayoutUtil> LayoutInstanceList { get; private set; }
        public bool ShowAddNewButton { get; private set; }
        /// <summary>
        /// Each pair holds the label as its Key and the display value as its Value; the list stays
        /// unset when there is no parent or no title fields are configured.
        /// </summary>
        public List<KeyValuePair<string, string>> TitleLabelAndValueList { get; private set; }
        public List<KeyValuePair<string, string>> StatusLabelAndValueList { get; private set; }
        private SObject _schema;
        private MultiCreateMode_t _multiCreateMode;

        public MultiEditPageViewModel(string sobjectType, Action cancelAction, MultiCreateMode_t multiCreateMode, List<IDictionary<string, string>> defaultValueDictList, IObjectDetailPageViewModel parentPVM)
        {
            SObjectType = sobjectType;
            CancelAction = cancelAction;
            _multiCreateMode = multiCreateMode;
            _defaultValueDictList = defaultValueDictList ?? new List<IDictionary<string, string>>();
            ParentPVM = parentPVM;

            // Only the create mode without multi-select offers the add button, which matches
            // AddNewRow refusing every other mode.
            ShowAddNewButton = multiCreateMode == MultiCreateMode_t.CreateNoMultiSelect;
            IsLayoutInitialized = false;
            LayoutInstanceList = new List<LayoutUtil>();
            // Kept for ColumnHeader, which resolves column labels against this object's schema.
            _schema = App.currentSession.SfSub.safeGetSObject(sobjectType);

            // A missing object description is logged and leaves an empty title; construction still
            // goes on to the record type and layout steps.
            if (!SFObjectInfo.GetSFObjectInfo(SObjectType, out _objectInfo))
            {
                log.Error("MultiEditVM has no schema info (" + SObjectType + ")!");
                NavTitle = "";
            }
            else
            {
                NavTitle = _objectInfo.Label();

            }

            // try to get record type id
            var shouldContinueLayout = true;
            // The first default-value dictionary supplies the record type for every row; with no
            // entries there is no preset record type.
            IDictionary<string, string> defaultValueDict = _defaultValueDictList.Count > 0 ? _defaultValueDictList[0] : null;
            // A RecordTypeId in the first default dictionary wins, and no record type lookup
            // follows.
            if (defaultValueDict != null && defaultValueDict.ContainsKey("RecordTypeId"))
            {
                _recordTypeId = defaultValueDict["RecordTypeId"];
            }

            // Edit rows work on existing records, so the record type lookup runs only for the
            // create modes.
            if (string.IsNullOrEmpty(_recordTypeId) && _multiCreateMode != MultiCreateMode_t.Edit)
            {
                _objectRecordTypeInfo = new ObjectRecordTypeInfo(SObjectType, false);
                // The out value fills _recordTypeId with a default or single available type. The
                // call returns true only when no id resolved and there are types to choose from,
                // and in that case layout is deferred until RecordTypeNameSelected.
                shouldContinueLayout = !_objectRecordTypeInfo.IsRecordTypeSelectionRequired(out _recordTypeId);
            }

            // continue only if record type selector is not necessary
            if (shouldContinueLayout)
            {
                InitializeLayout();
            }
        }

        private void InitializeLayout()
        {
            // With no record type resolved, for example in Edit mode without one in the defaults,
            // the master id is used for the settings lookups.
            if (string.IsNullOrWhiteSpace(_recordTypeId))
            {
                _recordTypeId = LayoutUtil.MASTER_RECORDTYPE_ID;
            }

            if (_multiCreateMode == MultiCreateMode_t.CreateNoMultiSelect)
            {
                // A configured count of 0 becomes 1 row, while 5 gives 5 rows.
                var initialRowCount = Setting.Instance.GetMultiCreateInitialRowCount(SObjectType, _recordTypeId);
                NumberOfRows = initialRowCount < 1 ? 1 : initialRowCount; // could get 0 from settings, don't allow
            }
            else
            {
                // Multi-select and Edit build one row per default dictionary, so an empty list
                // gives zero rows.
                NumberOfRows = _defaultValueDictList.Count;
            }

            var rowCount = NumberOfRows;
            for (var i = 0; i < rowCount; ++i)
            {
                // create an instance of object detail view model for each row
                var defaultValueDict = _multiCreateMode == MultiCreateMode_t.CreateNoMultiSelect ? (_defaultValueDictList.Count > 0 ? _defaultValueDictList[0] : null) : _defaultValueDictList[i];
                // In CreateNoMultiSelect every row receives the same first dictionary instance,
                // while in the other modes row i uses dictionary i.
                if (defaultValueDict == null)
                {
                    defaultValueDict = new Dictionary<string, string>();
                }
                SFLayoutMode mode;
                // Edit rows keep their dictionaries unchanged; every create mode writes the
                // resolved record type into the dictionary itself, so the caller's dictionary is
                // modified.
                switch (_multiCreateMode)
                {
                    case MultiCreateMode_t.Edit:
                        mode = SFLayoutMode.LayoutModeEdit;
                        break;
                    default:
                        mode = SFLayoutMode.LayoutModeCreate;
                        defaultValueDict["RecordTypeId"] = _recordTypeId;
                        break;
                }
                // A row whose layout fails to initialize is logged and skipped, so row indexes no
                // longer line up with _defaultValueDictList after a failure.
                var success = CreateObjectViewModelAndLayoutInstance(mode, defaultValueDict);
                if (!success)
                {
                    log.Error("MultiEditPVM: initializeLayout: failed to create an object view model and layout instance");
                }
            }
            
            // Column fields depend on the record type, which is why this runs only after
            // _recordTypeId is final.
            FieldList = Setting.Instance.GetMultiCreateListFields(SObjectType, _recordTypeId);

            // process Title label & value pair
            var titleFieldList = Setting.Instance.GetMultiCreateTitleFields(SObjectType, _recordTypeId);
            // Title values come from the parent record, not from the rows being edited.
            if (ParentPVM != null && titleFieldList != null && titleFieldList.Count > 0)
            {
                TitleLabelAndValueList = new List<KeyValuePair<string, string>>();
                var odvm = ParentPVM;
                var od = odvm.SObjectData;
                var sf = App.currentSession.SfSub.safeGetSObject(odvm.SObjectType);
                // The first row's layout is passed for formatting, so this step needs at least one
                // row created.
                var layout = _objectVMList[0].Layout;
                for (var i = 0; i < titleFieldList.Count; ++i)
                {
                    var fieldName = titleFieldList[i];
                    string formattedValue;
                    bool pickListValueRestricted;
                    // Resolves a possibly dotted field path on the parent's record, producing a
                    // display value and a formatted value; a pair is kept only when both are
                    // non-null.
                    var value = LayoutUtil.ValueForRelationshipChain(fieldName, sf, od, false, true, layout,
                        out formattedValue, out pickListValueRestricted);
                    if (formattedValue != null && value != null)
                    {
                        var pair = new KeyValuePair<string, string>(formattedValue, value);
                        TitleLabelAndValueList.Add(pair);
                    }
                }
            }

            // Status fields are filled before the initialized flag is set, so a reader that sees
            // the flag also has the status list.
            RefreshStatusFields();
            IsLayoutInitialized = true;
        }

        /// <summary>
        /// Rebuilds StatusLabelAndValueList from scratch on each call with the parent's in-memory
        /// values, so callers can run it again after the parent changes; with no parent or no
        /// configured fields, the previous list is kept.
        /// </summary>
        public void RefreshStatusFields()
        {
            var statusFieldList = Setting.Instance.GetMultiCreateStatusFields(SObjectType, _recordTypeId);
            if (ParentPVM != null && statusFieldList != null && statusFieldList.Count > 0)
            {
                StatusLabelAndValueList = new List<KeyValuePair<string, string>>();
                for (var i = 0; i < statusFieldList.Count; ++i)
                {
                    var fieldName = statusFieldList[i];
                    // Examples with parent type Account: "Status" is used as is, "Account.Status"
                    // becomes "Status", "Contact.Status" is skipped, and "A.B.C" is skipped.
                    var split = fieldName.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length > 2)
                    {
                        // we don't support relationship chains beyond 1 level deep
                        continue;
                    }
                    if (split.Length == 2)
                    {
                        // status field was specified using object name and relationship name. Verify object name matches parent, remove from fieldName.
                        if (split[0] != ParentPVM.SObjectType)
                        {
                            continue;
                        }
                        fieldName = split[1];
                    }
                    // The label comes from the parent's field info; fields the parent layout does
                    // not know have no label and are dropped.
                    var value = ParentPVM.FormattedValueForFieldInMemory(fieldName);
                    string formattedValue = null;
                    var layoutFieldInfo = ParentPVM.FieldInfoForName(fieldName);
                    if (layoutFieldInfo != null)
                    {
                        formattedValue = layoutFieldInfo.Label;
                    }
                    if (formattedValue != null && value != null)
                    {
                        var pair = new KeyValuePair<string, string>(formattedValue, value);
                        StatusLabelAndValueList.Add(pair);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one cell: the control for column columnIndex of row rowIndex, wrapped in a
        /// vertical stack. Neither index is range-checked, so both must be valid for FieldList and
        /// the row lists.
        /// </summary>
        public async Task<View> GetControl(int rowIndex, int columnIndex)
        {
            string fieldName = FieldList[columnIndex];
            var layougtInstance = LayoutInstanceList[rowIndex];
            var objectVM = _objectVMList[rowIndex];
            var controlLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Setting.Instance.MainBackgroundColor
            };
            var layoutFieldInfo = objectVM.FieldInfoForName(fieldName);
            if (layoutFieldInfo == null)
            {
                // A column field missing from this row's layout still gets a control, built from a
                // field info that has only the name.
                layoutFieldInfo = new SFLayoutFieldInfo(fieldName);
            }
            // The label argument is empty, so the cell shows only the input control, which is
            // editable or not according to the row's updateable flag and layout mode.
            await layougtInstance.AddControlForField(layoutFieldInfo, controlLayout, "", objectVM.IsUpdateable, objectVM.LayoutMode);
            // hack for accesing the row index from the stack layout
            controlLayout.StyleId = $"{rowIndex}";
            if( controlLayout.Children.Count > 0 )
            {
                // hack for setting column width: (ContentPage.Width-150 (for delete button etc)) / FieldList.Count
                var fieldDisplayControl = controlLayout.Children[0];
                // Example: a page width of 1050 with 3 columns gives (1050 - 150) / 3 = 300 per
                // control. ContentPage must be set before cells are built.
                fieldDisplayControl.WidthRequest = (ContentPage.Width-150) / FieldList.Count; // pinch width out to make sure that visible columns align under column headers
            }
            return controlLayout;
        }

        /// <summary>
        /// Adds one blank create row and returns false in any other mode. It copies the first
        /// default dictionary, so the new row does not share that instance, and it needs at least
        /// one entry in _defaultValueDictList.
        /// </summary>
        public bool AddNewRow()
        {
            if (_multiCreateMode != MultiCreateMode_t.CreateNoMultiSelect) return false;
            var defaultValueDict = new Dictionary<string, string>(_defaultValueDictList[0]) { ["RecordTypeId"] = _recordTypeId };
            var layoutMode = SFLayoutMode.LayoutModeCreate;
            var success = CreateObjectViewModelAndLayoutInstance(layoutMode, defaultValueDict);
            return success;
        }

        /// <summary>
        /// Appends to both row lists only when the new view model's layout initialized, which keeps
        /// them index-aligned. On failure nothing is added and false is returned.
        /// </summary>
        private bool CreateObjectViewModelAndLayoutInstance(SFLayoutMode layoutMode, IDictionary<string, string> defaultValueDict)
        {
            // Each row gets a fresh view model with forced refresh and no error or cancel
            // callbacks, so failures inside a row surface only through its return values.
            var objectVM = new ObjectDetailPageViewModel(SObjectType, mode: layoutMode, errorAction: null, defaultValueDict: defaultValueDict, cancelAction: null, forceRefresh: true, sub: null);
            if (objectVM.LayoutInitialized())
            {
                if (_objectVMList == null)
                {
                    _objectVMList = new List<IObjectDetailPageViewModel>();
                }
                _objectVMList.Add(objectVM);
                // The new helper copies the currently stored page and popup delegates, so the
                // property setters above need not be called again for it.
                var layoutInstance = new LayoutUtil(objectVM, objectVM.Layout)
                {
                    ContentPage = ContentPage,
                    DisplayModeAction = DisplayModeAction,
                    HidePopupAction = HidePopupAction,
                    ShowPopupAction = ShowPopupAction
                };
                LayoutInstanceList.Add(layoutInstance);
                NumberOfRows = _objectVMList.Count;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the schema label for the column's field path; an out-of-range index is logged
        /// and yields an empty string.
        /// </summary>
        public string ColumnHeader(int columnIndex)
        {
            if (columnIndex >= 0 && columnIndex < FieldList.Count)
            {
                var columnName = FieldList[columnIndex];
                var label = LayoutUtil.FieldLabelForRelationshipChain(columnName, _schema);
                return label;
            }
            log.Error($"MultiEditPVM: unable to retrieve column header ({columnIndex})");
            return "";
        }

        /// <summary>
        /// Besides answering, this overwrites _recordTypeId with the info object's current id.
        /// </summary>
        public bool RecordTypeSelectorRequired()
        {
            return _objectRecordTypeInfo.IsRecordTypeSelectionRequired(out _recordTypeId);
        }

        public List<string> GetAvailableRecordTypeNames()
        {
            return _objectRecordTypeInfo.GetAvailableRecordTypeNames();
        }

        public List<RecordType> GetAvailableRecordTypes()
        {
            return _objectRecordTypeInfo.GetAvailableRecordTypes();
        }

        /// <summary>
        /// On a successful pick, the rows are built synchronously before the already-completed task
        /// is returned.
        /// </summary>
        public Task<bool> RecordTypeNameSelected(string selectedName)
        {
            var success = _objectRecordTypeInfo.RecordTypeNameSelected(selectedName, out _recordTypeId);
            if (success)
            {
                InitializeLayout();
            }
            return Task.FromResult(success);
        }

        /// <summary>
        /// Delegates to the row's own validation. An out-of-range index fails with an alert message
        /// formatted from the index, the row count and a fixed name.
        /// </summary>
        public bool ObjectDidPassValidation( int rowIndex, out string failureTitle, out string failureMessage )
        {
            if (rowIndex >= 0 && rowIndex < _objectVMList.Count)
            {
                var odvm = _objectVMList[rowIndex];
                return odvm.ObjectDidPassValidation(out failureTitle, out failureMessage);
            }
            failureTitle = AppResources.MultiEditPageViewModel_ObjectDidPassValidation_Save_Failed;
            var sn = "Obdelin";
            failureMessage = string.Format(AppResources.MultiEditPageViewModel_ObjectDidPassValidation_Fail_Alert_Message, rowIndex, _objectVMList.Count, sn);
            return false;
        }

        /// <summary>
        /// First collects every row not in display mode, then validates and saves them in order. A
        /// failing row stays editable while the loop goes on to the next row, and the result is
        /// true only if every pending row saved and switched to display. With nothing pending, it
        /// returns true at once.
        /// </summary>
        public async Task<bool> SaveAllButtonPressed(LUActivityPopup activityPopup = null, Func<int,Task> reloadRowAction = null)
        {
            var pendingSaveIndexList = new List<int>();
            for(var idx = 0; idx < _objectVMList.Count; idx++)
            {
                var odvm = _objectVMList[idx];
                if (odvm.LayoutMode != SFLayoutMode.LayoutModeDisplay) // i.e. activate inline editing
                {
                    pendingSaveIndexList.Add(idx);
                }
            }
            if (pendingSaveIndexList.Count > 0)
            {
                var saveAllSuccess = true;
                for (int savedIdx = 0; savedIdx < pendingSaveIndexList.Count; savedIdx++)
                {
                    if (activityPopup != null)
                    {
                        var savingText = AppResources.AttachmentDialog_Save_Saving___;
                        // The count includes the current row: with 4 pending rows the popup shows
                        // 4, 3, 2 and finally 1.
                        var objectsSavedText = string.Format(AppResources.MultiEditPageViewModel_SaveAllButtonPressed_Objects_remaining___0_, pendingSaveIndexList.Count - savedIdx); // savedIdx is 0-based
                        var labelText = $"{savingText}\n{objectsSavedText}";
                        activityPopup.LabelText = labelText;
                    }
                    var vmIndex = pendingSaveIndexList[savedIdx];
                    var odvm = _objectVMList[vmIndex];
                    // Validation messages are discarded here, and a row that fails validation is
                    // not sent for saving at all.
                    if (!odvm.ObjectDidPassValidation(out var _, out var _))
                    {
                        saveAllSuccess = false;
                    }
                    else if (!await odvm.SaveButtonPressedAsync(true)) // let this take care of handling api errors etc
                    {
                        // keep track of a failure so we don't leave edit mode for this row, otherwise if we already saved this row, assume we display it
                        saveAllSuccess = false;
                    }
                    else
                    {
                        // After a save, the row's cached images are cleared and the new record Id
                        // is written into the row's memory before the switch to display mode.
                        var layoutInstance = LayoutInstanceList[vmIndex];
                        layoutInstance.ClearImageCache();
                        await odvm.SaveFieldInMemory("Id", odvm.SObjectId);
                        if (!odvm.ToggleToDisplayMode())
                        {
                            saveAllSuccess = false;
                        }
                        else if( reloadRowAction != null )
                        {
                            // The caller's reload gets the list index of the saved row, not its
                            // position among the pending rows.
                            await reloadRowAction(vmIndex);
                        }
                    }
                }
                return saveAllSuccess;
            }
            return true;
        }

        /// <summary>
        /// Saves a single row through its own save method, then applies the same after-save steps
        /// as SaveAllButtonPressed. It returns false for a bad index or a failed save, and
        /// otherwise the result of the switch to display mode.
        /// </summary>
        public async Task<bool> SaveButtonPressed(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < _objectVMList.Count)
            {
                var odvm = _objectVMList[rowIndex];
                var odvmSaveSuccess = await odvm.SaveButtonPressedAsync();
                if (odvmSaveSuccess)
                {
                    // successfully updated, so convert back to non-editable containers
                    var layoutInstance = LayoutInstanceList[rowIndex];
                    layoutInstance.ClearImageCache();
                    await odvm.SaveFieldInMemory("Id", odvm.SObjectId);
                    return odvm.ToggleToDisplayMode();
                }
            }
            return false;
        }

        /// <summary>
        /// Rows in edit or create mode show a save button, while display rows and bad indexes do
        /// not.
        /// </summary>
        public bool ShouldShowSaveButton(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < _objectVMList.Count)
            {
                var odvm = _objectVMList[rowIndex];
                var modeRequchinRow = odvm.LayoutMode == SFLayoutMode.LayoutModeDisplay;
                return !modeRequchinRow;
            }
            // we're not in a consistent mode => hide
            return false;
        }

        /// <summary>
        /// Waits synchronously on the row's tap handler, then reports success only if it was not
        /// prevented and the row actually ended in edit mode.
        /// </summary>
        public bool MakeRowEditable(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < _objectVMList.Count)
            {
                var odvm = _objectVMList[rowIndex];
                var displayModeNotPrevented = odvm.OnDisplayFieldTapped().Result;
                return displayModeNotPrevented && odvm.LayoutMode == SFLayoutMode.LayoutModeEdit;
            }
            return false;
        }

        /// <summary>
        /// Reads the setting "pulsar.&lt;child type&gt;.multiselect" and turns it into parameters
        /// for a multi-select picker: source object type, filter clause, default values and field
        /// mapping. It returns true only when the setting is present, the source type exists and
        /// some mapping targets Id; multiSelectParameters is always a new dictionary, left empty on
        /// false.
        /// </summary>
        public static bool MultiCreateShouldShowMultiSelect( 
            IObjectDataModel objModel, string childSObjectType, IDictionary<string, string> defaultValues,
            out Dictionary<string, object> multiSelectParameters)
        {
            multiSelectParameters = new Dictionary<string, object>();
            var multiSelectSettingName = $"pulsar.{childSObjectType}.multiselect";

            // multi select settings name is optional. if it is specified (not null), it is 
            // of the format object1,fieldval2;field1name=fieldval2name;field2name=fieldval2name, e.g. Product2,Id;Pricebook2Id=Id;
            // this is used to set the create vars for the child object.
            var multiSelectSettingValue = "";
            Setting.Instance.GetSetting(multiSelectSettingName, ref multiSelectSettingValue);
            // An absent or empty setting means multi-select is not used for this child type.
            if (multiSelectSettingValue.Length > 0)
            {
                // parse setting string, validate fields
                StringUtil.ParseStringToList(multiSelectSettingValue, out var multiSelectSettingParsed);
                var multiSelectFieldMappingDict = new Dictionary<string, string>();
                var multiSelectSourceObjectType = ""; // object from whom we are gettings picking values
                var doesContainIdMapping = false;
                for (var mapIdx = 0; mapIdx < multiSelectSettingParsed.Count; ++mapIdx)
                {
                    var mapStr = multiSelectSettingParsed[mapIdx].Trim();
                    // The first token names the source object, and an unknown object rejects the
                    // whole setting.
                    if (mapIdx == 0) // first token should just be the object name
                    {
                        multiSelectSourceObjectType = mapStr;
                        if (!SFSubUtilLocator.SubUtil.HaveSObject(multiSelectSourceObjectType))
                        {
                            log.Error($"invalid object found for multi select ({multiSelectSourceObjectType})");
                            return false;
                        }
                        continue;
                    }
                    // Every later token must be "target=source", for example "Product2Id=Id" to
                    // fill the child's Product2Id from the source's Id. A malformed token rejects
                    // the whole setting, while a field missing on either side only skips that
                    // mapping with a warning.
                    var splitMapStr = mapStr.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (splitMapStr.Length != 2)
                    {
                        log.Error($"invalid field mapping for multi select ({mapStr})");
                        return false;
                    }
                    var targetField = splitMapStr[0];
                    var mapFieldSourceName = splitMapStr[1];
                    if (!SFSubUtilLocator.SubUtil.SObjectHasField(childSObjectType, targetField))
                    {
                        log.Warn($"invalid target field for multi select; object does not contain field ({childSObjectType}: {targetField})");
                        continue;
                    }
                    if (!SFSubUtilLocator.SubUtil.SObjectHasField(multiSelectSourceObjectType, mapFieldSourceName))
                    {
                        log.Warn($"invalid source field for multi select; object does not contain field ({multiSelectSourceObjectType}: {mapFieldSourceName})");
                        continue;
                    }
                    // The Id check ignores case, so "id" and "ID" also count as an Id mapping.
                    if (mapFieldSourceName.Equals("Id", StringComparison.OrdinalIgnoreCase))
                    {
                        doesContainIdMapping = true;
                    }
                    // If two tokens name the same target field, the later one wins.
                    multiSelectFieldMappingDict[targetField] = mapFieldSourceName;
                }

                if (!doesContainIdMapping)
                {
                    log.Error($"the 'Id' field is missing from the multi select field mapping ({multiSelectSettingValue})");
                    return false;
                }

                string multiSelectWhereClause = null;
                // For these three line-item types, the filter is built from the parent record:
                // active entries in the parent's pricebook and, when the parent has a currency,
                // that currency too. A parent without a pricebook makes the method return false.
                if (childSObjectType.Equals("OpportunityLineItem") || childSObjectType.Equals("QuoteLineItem") || childSObjectType.Equals("OrderItem"))
                {
                    // NOTE: we are assuming that this is on local object data, since Pricebook2Id is not part of the create metadata.
                    var od = objModel.SObjectData;
                    od.getField(Setting.Pricebook2IdFieldName, out var currPricebookId);
                    if (string.IsNullOrEmpty(currPricebookId))
                    {
                        log.Error($"multi select flow: pricebook2Id not set on parent object ({objModel.SObjectType}, {objModel})");
                        return false;
                    }
                    // Example: a pricebook id P gives "(IsActive = 'TRUE') AND (<pricebook field>
                    // = 'P')", and a currency C appends " AND (<currency field> = 'C')".
                    multiSelectWhereClause = $"(IsActive = 'TRUE') AND ({Setting.Pricebook2IdFieldName} = '{StringUtil.SafenSQLString(currPricebookId)}')";
                    od.getField(Setting.CurrencyIsoCodeFieldName, out var currCurrencyIsoCode);
                    if (!string.IsNullOrEmpty(currCurrencyIsoCode))
                    {
                        multiSelectWhereClause += $" AND ({Setting.CurrencyIsoCodeFieldName} = '{StringUtil.SafenSQLString(currCurrencyIsoCode)}')";
                    }
                }
                else
                {
                    // optional relationship name variable field NOTE: also checking for whereClause, otherwise it's irrelevant
                    var multiSelectQueryVarsSettingName = $"pulsar.{childSObjectType}.multiselect.SOQLRelationshipVars";
                    // For other types, a filter is built only when both the variables setting and
                    // the template setting are non-empty; otherwise the where clause stays null.
                    string multiSelectQueryVars = null;
                    Setting.Instance.GetSetting(multiSelectQueryVarsSettingName, ref multiSelectQueryVars);
                    var multiSelectWhereClauseSettingName = $"pulsar.{childSObjectType}.multiselect.whereClause";
                    var multiSelectWhereClauseTemplate = "";
                    Setting.Instance.GetSetting(multiSelectWhereClauseSettingName, ref multiSelectWhereClauseTemplate);
                    if (!string.IsNullOrEmpty(multiSelectQueryVars) && !string.IsNullOrEmpty(multiSelectWhereClauseTemplate))
                    {
                        // NOTE: A multiselect where clause template can contain multiple template variables so be sure to get them all.
                        StringUtil.ParseStringToDict(multiSelectQueryVars, out var multiSelectSettingsDict);
                        var sf = objModel.ObjectInfo.Schema;
                        var od = objModel.SObjectData;
                        var multiSelectReplacementValues = new Dictionary<string, string>();
                        // 1. get native field name from intermediate relationship name
                        foreach (var pair in multiSelectSettingsDict)
                        {
                            var relationshipChain = pair.Value;
                            // Each variable's relationship path is resolved on the parent record,
                            // and a null result becomes an empty string before escaping.
                            var valueString = LayoutUtil.ValueForRelationshipChain(relationshipChain, sf, od, true);
                            if (valueString == null)
                            {
                                valueString = ""; // Handle empty values.
                            }
                            var replacementValue = StringUtil.SafenSQLString(valueString);
                            multiSelectReplacementValues[pair.Key] = replacementValue;
                        }

                        // 2. replace template with values
                        foreach (var replacementValuePair in multiSelectReplacementValues)
                        {
                            // Each key k is looked for in the template as "(k)", with the escaped
                            // value in single quotes as its substitute, so a template can use
                            // several variables.
                            var multiSelectObjectFilteringVariableName = $"({replacementValuePair.Key})";
                            var multiSelectFilteringValueSource = $"'{replacementValuePair.Value}'"; 
                            multiSelectWhereClauseTemplate = multiSelectWhereClauseTemplate.TryReplace(multiSelectObjectFilteringVariableName, multiSelectFilteringValueSource);
                        }
                        multiSelectWhereClause = multiSelectWhereClauseTemplate;
                    }
                }

                // The where clause stored here may be null when no filter applied, and the default
                // values are passed through unchanged.
                multiSelectParameters[Setting.MSP_MultiSelectObjectTypeKey] = multiSelectSourceObjectType;
                multiSelectParameters[Setting.MSP_MultiSelectWhereClauseKey] = multiSelectWhereClause;
                multiSelectParameters[Setting.MSP_DefaultValuesKey] = defaultValues;
                multiSelectParameters[Setting.MSP_FieldMappingDictKey] = multiSelectFieldMappingDict;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// One selectable record type, identified by its id and display name.
    /// </summary>
    public struct RecordType
    {
        public string RecordTypeId { get; set; }
        public string RecordTypeName { get; set; }
    }

    /// <summary>
    /// Loads the record types a user may choose for one object type, and resolves a single id when
    /// no choice is needed. The constructor does all the work, and the methods only read or update
    /// that result.
    /// </summary>
    public class ObjectRecordTypeInfo
    {
        private List<RecordType> _availableRecordTypeList;
        private string _recordTypeId;

        public ObjectRecordTypeInfo(string sobjectType, bool bypassRequiredOption = false)
        {
            _availableRecordTypeList = new List<RecordType>();

            // get record type info on this object
            var dbErrors = new ErrorContainer();
            var sfSub = App.currentSession.SfSub;
            // If the describe call fails, the list stays empty and no id is set, so
            // IsRecordTypeSelectionRequired then returns false.
            var dbResult = (DbResult_t)sfSub.getDescribeLayoutRecordTypeInfo(dbErrors, sobjectType, out var recordTypeInfoString);
            if (dbResult != DbResult_t.DB_RESULT_OK)
            {
                log.Error($"failed to get record type info ({sobjectType}): {dbResult}");
                return;
            }

            // if there is record type info, get the available types
            if (recordTypeInfoString.Length > 0)
            {
                // The describe string is JSON; a null result is logged and leaves the same empty
                // state as a failed lookup.
                var recordTypeInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RecordTypeInfo>(recordTypeInfoString);
                if (recordTypeInfo == null)
                {
                    log.Error($"JSON deserialization error, record type info: {recordTypeInfoString}");
                    return;
                }

                // put together a list of (name, value) tuples for recordtypes and their ids
                if (bypassRequiredOption || recordTypeInfo.recordTypeSelectorRequired)
                {
                    // there are certain cases where not all local record types are available (such as refitting on a converted opp/account/etc)
                    // so we load up the available record types to hone in on what is really available.
                    var availableLocalRecordTypeIdSet = new HashSet<string>();
                    var dbSelectRes = new SObjectDataList();
                    // Reads the ids of the RecordType rows stored locally for this object type.
                    // These ids narrow the described list, and an empty result disables that
                    // narrowing.
                    var soqlRT = $"Select Id FROM RecordType WHERE SobjectType = '{StringUtil.SafenSQLString(sobjectType)}'";
                    dbResult = (DbResult_t)sfSub.readSqlList(dbErrors, soqlRT, dbSelectRes);
                    if (dbResult != DbResult_t.DB_RESULT_OK)
                    {
                        log.Error($"failed to get list of local record type ids ({sobjectType}): {dbResult}");
                        return;
                    }
                    foreach (var myOD in dbSelectRes)
                    {
                        myOD.getField("Id", out var rtId);
                        if (!string.IsNullOrEmpty(rtId))
                        {
                            availableLocalRecordTypeIdSet.Add(rtId);
                        }
                    }

                    // The available flags, names and ids are parallel arrays read by the same
                    // index. A type is listed if it is flagged available, is not named Master and,
                    // when any local ids exist, its id is among them.
                    for (var idx = 0; idx < recordTypeInfo.recordTypeAvailable.Length; ++idx)
                    {
                        if (recordTypeInfo.recordTypeAvailable[idx])
                        {
                            var currName = recordTypeInfo.recordTypeNames[idx];
                            if (currName == "Master") // ignore Master
                            {
                                continue;
                            }
                            var currId = recordTypeInfo.recordTypeIds[idx];
                            if (availableLocalRecordTypeIdSet.Count <= 0 || availableLocalRecordTypeIdSet.Contains(currId))
                            {
                                var rt = new RecordType()
                                {
                                    RecordTypeName = currName,
                                    RecordTypeId = currId
                                };
                                _availableRecordTypeList.Add(rt);
                            }
                        }
                    }

                    // NOTE: this will also take care of the case where user has no access to anything but the default type (available record count will be 0)
                    // so we'll just continue laying out the page.
                    if (_availableRecordTypeList.Count == 1)
                    {
                        // A single remaining type is chosen automatically. With zero types, the id
                        // stays empty and the list is empty, so no selector is shown either way.
                        var singleAvailableType = _availableRecordTypeList[0];
                        _recordTypeId = singleAvailableType.RecordTypeId;
                    }
                }
                else if (recordTypeInfo.defaultRecordTypeId.Length > 0)
                {
                    // When no selector is required, the default type is used and the available
                    // list stays empty.
                    _recordTypeId = recordTypeInfo.defaultRecordTypeId;
                }
                else
                {
                    // In this state the id stays null and the list is empty, so callers fall back
                    // to the master id.
                    log.Error("object detail vm, unexpected state (has RT info, but no default type");
                }
            }
        }

        /// <summary>
        /// Examples: one available type gives false with that id; two types and no id give true
        /// with null; a default id gives false with the default.
        /// </summary>
        public bool IsRecordTypeSelectionRequired(out string recordTypeId)
        {
            recordTypeId = _recordTypeId;
            return string.IsNullOrEmpty(_recordTypeId) && _availableRecordTypeList.Count > 0;
        }

        public List<RecordType> GetAvailableRecordTypes()
        {
            return _availableRecordTypeList;
        }

        public List<string> GetAvailableRecordTypeNames()
        {
            var namesList = new List<string>();
            foreach (var rt in _availableRecordTypeList)
            {
                namesList.Add(rt.RecordTypeName);
            }
            return namesList;
        }

        /// <summary>
        /// The first entry with an exactly matching name sets the id. With no match, the earlier id
        /// is kept, so the call still returns true when one was already resolved, and false when
        /// none was.
        /// </summary>
        public bool RecordTypeNameSelected(string selectedName, out string recordTypeId)
        {
            for (var i = 0; i < _availableRecordTypeList.Count; ++i)
            {
                var recordTypeTuple = _availableRecordTypeList[i];
                if (recordTypeTuple.RecordTypeName == selectedName)
                {
                    _recordTypeId = recordTypeTuple.RecordTypeId;
                    break;
                }
            }
            recordTypeId = _recordTypeId;
            return !string.IsNullOrEmpty(_recordTypeId);
        }
    }
}
