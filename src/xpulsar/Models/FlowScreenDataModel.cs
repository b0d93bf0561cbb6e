/*
 * Holds the field values of one flow screen behind the same data-model interface used for records.
 * Factory creates the model and awaits Initialize. Initialize stores the flow name as the record
 * type under a fixed object type. It then either loads a parent record through the session's
 * subsystem or starts from an empty object, and finally writes any default values into the object
 * data. Reads and writes go through ObjectDataDict, a string dictionary rebuilt lazily from the
 * object data whenever the refresh flag is set. Writes that change a value record the field name
 * and can rerun formula fields as PSL scripts in a fixed order, while LayoutInfo supplies the
 * cache key for field layout lookups.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garnovia;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.Models
{
    public class FlowScreenDataModel : DisposableObservable, IObjectDataModel, LUDisposable
    {
        private string _flowScreenName;
        /// <summary>
        /// Field names whose formulas updateAllFormulaFields evaluates, in this order; while it is
        /// null, recalculation returns at once.
        /// </summary>
        private List<string> _formulaFieldOrder;

        Dictionary<string, string> _formulaFieldDict;
        /// <summary>
        /// Maps a formula field name to its PSL source and is created empty on first access;
        /// IsPulsarFormulaField consults it through this property.
        /// </summary>
        Dictionary<string, string> FormulaFieldDict
        {
            get
            {
                if (_formulaFieldDict == null)
                {
                    _formulaFieldDict = new Dictionary<string, string>();
                }
                return _formulaFieldDict;
            }
        }

        public bool IsValidObject { get; set; }

        SObjectData _objectData;

        public SObjectData SObjectData {
            get
            {
                return _objectData;
            }
            set
            {
                _objectData = value;
            }
        }
        public string SObjectType
        {
            get { return _sobjectType; }
        }
        public string SObjectId
        {
            get { return _sobjectId; }
            set { _sobjectId = value; }
        }
        public string RecordTypeId
        {
            get { return _recordTypeId; }
        }
        public string ParentObjectType
        {
            get { return _parentObjectType; }
        }
        public string ParentObjectId
        {
            get { return _parentObjectId; }
        }

        public ObjectRecordTypeInfo ObjectDetailRecordTypeInfo
        {
            get { throw new NotImplementedException("ObjectDetailRecordTypeInfo Not available on FlowScreenDataModel");  }
        }

        private string _sobjectType;
        private string _sobjectId;
        private string _recordTypeId;
        private string _parentObjectType;
        private string _parentObjectId;
        private IDictionary<string, string> _defaultValues;

        // Properties to track changes
        private bool _shouldRefreshDataDictFromSource;
        /// <summary>
        /// Set by SaveFieldInMemory only when a stored value really changes, and cleared only by
        /// Initialize; exposed read-only as UserMadeAChange.
        /// </summary>
        private bool _userChangedDataDict;

        public IDictionary<string, string> DefaultValues
        {
            get
            {
                if (_defaultValues == null)
                {
                    _defaultValues = new Dictionary<string, string>();
                }
                return _defaultValues;
            }
        }

        public bool UserMadeAChange
        {
            get
            {
                return _userChangedDataDict;
            }
        }

        private HashSet<string> _updatedFields;

        /// <summary>
        /// The getter creates the set lazily without raising a notification, so names added through
        /// it never fire PropertyChanged; only assigning a whole new set does.
        /// </summary>
        public HashSet<string> UpdatedFields
        {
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


        /// <summary>
        /// this member maintains a dictionary of all the fields in the sobject
        /// the unformatted value of the fields can be loaded on demand
        /// </summary>
        private Dictionary<string, string> _objectDataDict = null;
        /// <summary>
        /// Rebuilt from _objectData.toDictionary() on first read and whenever
        /// _shouldRefreshDataDictFromSource is set, then cached. Edits made by SaveFieldInMemory
        /// live only in this cached dictionary, so after LoadSObjectData sets the flag, the next
        /// read replaces them with the freshly loaded data.
        /// </summary>
        public Dictionary<string, string> ObjectDataDict
        {
            get
            {
                if (_objectDataDict == null ||
                    this._shouldRefreshDataDictFromSource)
                {

                    // Reading the dictionary before _objectData exists trips this assertion; both
                    // branches of Initialize create or load an object first.
                    ErrorUtil.LUAssert(_objectData != null, @"Assertion failure", @"C:\obdelin\pulsarforsalesforce\xpulsar\xpulsar\Models\FlowScreenDataModel.cs", @"ObjectDataDict", 156);

                    _objectDataDict = _objectData.toDictionary();

                    _shouldRefreshDataDictFromSource = false;
                }

                return _objectDataDict;
            }
        }

        private SFObjectInfo _objectInfo;
        public SFObjectInfo ObjectInfo
        {
            get { return _objectInfo; }
        }

        /// <summary>
        /// Set in Initialize: true for parentless screens, otherwise true only when ObjectInfo is
        /// present and reports updateable, since DenyModify returns false and never blocks it.
        /// </summary>
        public bool IsUpdateable { get; private set; }

        private bool DenyModify {
            get
            {
                return false;
            }
        }

        public bool IsDeleteable { get; private set; }

        public RecurrenceDetails EventRecurrenceDetails { get; set;}

        public Dictionary<string, IRelatedListDataModel> RelatedLists
        {
            get { throw new NotImplementedException(); }
        }


        /// <summary>
        /// In-memory lists of PSL validation scripts, one list per action; null scripts are ignored
        /// and duplicates are kept in insertion order.
        /// </summary>
        IDictionary<ValidationAction, IList<string>> _pslLocalValidations = new Dictionary<ValidationAction, IList<string>>();
        public void AddLocalPSLForValidationAction(ValidationAction vaction, string pslString)
        {
            if (pslString == null)
            {
                return;
            }

            IList<string> list;
            if (!_pslLocalValidations.TryGetValue(vaction, out list))
            {
                list = new List<string>();
                _pslLocalValidations[vaction] = list;
            }

            list.Add(pslString);
        }

        /// <summary>
        /// When nothing was added for the action, a new empty list is returned without being
        /// stored, so adding to it registers nothing.
        /// </summary>
        public IList<string> GetLocalPSLForValidationAction(ValidationAction vaction)
        {
            IList<string> list;
            if (!_pslLocalValidations.TryGetValue(vaction, out list))
            {
                list = new List<string>();
            }

            return list;
        }


        /// <summary>
        /// Private so instances come only from Factory, which awaits Initialize before handing the
        /// model out.
        /// </summary>
        private FlowScreenDataModel()
        {
        }

        public async static Task<FlowScreenDataModel> Factory(string flowName, string flowScreenName = null,
                                                             string contextObjectType = null, string contextObjectId = null, IDictionary<string, string> defaultValues = null)
        {
            FlowScreenDataModel fsdm = new FlowScreenDataModel();
            await fsdm.Initialize(flowName, flowScreenName, contextObjectType, contextObjectId, defaultValues);
            return fsdm;
        }

        async Task Initialize(string flowName, string flowScreenName = null, string parentObjectType = null,
                              string parentObjectId = null, IDictionary<string, string> defaultValues = null)
        {
            // _sobjectType + _recordTypeId + maybe flowScreenName constitute a key in the layout cache
            _flowScreenName = flowScreenName;

            IsValidObject = true;

            _recordTypeId = flowName;       // for the purposes of the data model, flow names act like record types
            _sobjectType = "FLOW_METADATA_SCREEN";
            _sobjectId = null;              // ALWAYS null for FlowScreenDataModel objects!

            // Forces the first ObjectDataDict read to rebuild from _objectData. In the parentless
            // branch that rebuild replaces the dictionary built from defaults, so the loop at the
            // end also writes the defaults into _objectData.
            _shouldRefreshDataDictFromSource = true;
            _userChangedDataDict = false;   // know that a change has taken place
            _defaultValues = defaultValues;

            _parentObjectType = parentObjectType;
            _parentObjectId = parentObjectId;

            // A parent type the subsystem recognises selects the record-backed path. A failed load
            // leaves IsValidObject false, which makes SaveFieldInMemory ignore every write.
            if (SFSubUtilLocator.SubUtil.HaveSObject(parentObjectType))
            {
                // this is a screen in a flow that's a child of an object, so we need to enable access to it
                bool success = await LoadSObjectData();
                if (!success)
                {
                    IsValidObject = false;
                }
                IsUpdateable = ObjectInfo != null && ObjectInfo.isUpdateable() && !(this.DenyModify);
                IsDeleteable = ObjectInfo != null && ObjectInfo.isDeleteable();
            }

            else
            {
                // this is a flow screen with no parent object, so there's no data in the ObjectData Dict to access
                _objectData = new SObjectData();
                _objectDataDict = DefaultValues.toDictionary();

                // we don't need to worry about validation or anything like that, so no need to check updatability or anything
                IsUpdateable = true;
                IsDeleteable = false;
            }
            // Runs in both branches after any load; DefaultValues yields an empty dictionary when
            // none were given, so the loop then does nothing.
            foreach (var kvp in DefaultValues)
            {
                _objectData.setField(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Uses a fresh error container with suppressAlerts left false, and reports success only
        /// for DB_RESULT_OK.
        /// </summary>
        public async Task<bool> LoadSObjectData()
        {
            ErrorContainer ec = new ErrorContainer();
            var result = await LoadSObjectData(ec) == DbResult_t.DB_RESULT_OK;
            return result;
        }

        async Task<DbResult_t> LoadSObjectData(ErrorContainer ec, bool suppressAlerts = false)
        {
            // Set before the read so the next ObjectDataDict access rebuilds from _objectData even
            // when the read fails.
            _shouldRefreshDataDictFromSource = true;
            if (ec == null)
            {
                ec = new ErrorContainer();
            }

            if (_objectData == null)
            {
                _objectData = new SObjectData();
            }

            var subsystem = App.currentSession.SfSub;
            DbResult_t result;
 
            // Reads the parent record, by the type and id saved in Initialize, into _objectData.
            // The result then passes through ErrorUtil.handleDbResult with the suppressAlerts
            // flag, and the returned value decides success.
            result = (DbResult_t)subsystem.readSObjectData(ec, ParentObjectType, _parentObjectId, _objectData);
            result = ErrorUtil.handleDbResult(result, ec, suppressAlerts);
            if (result != DbResult_t.DB_RESULT_OK)
            {
                IsValidObject = false;
                // Failure marks the model invalid and logs a missing record apart from other
                // errors; formula fields are recalculated only after a successful read.
                if (result == DbResult_t.DB_RESULT_RECORD_NOT_FOUND)
                {
                    log.Error("requested record id (" + _parentObjectId + ") does not exist in object (" + _parentObjectType + ")");
                }
                else
                {
                    log.Error(String.Format("problem requesting record id ({0}) in object ({1}): {2}", _parentObjectId, _parentObjectType, result));
                }
            } else
            {
                await updateAllFormulaFields();
            }
            return result;
        }

        /// <summary>
        /// Built anew on each read from the fixed object type, the flow name held as record type
        /// and the screen name as action. The methods below use it as the key for edit-mode field
        /// layout lookups.
        /// </summary>
        public SFLayoutInfo LayoutInfo
        {
            get
            {
                return new SFLayoutInfo
                {
                    SObjectType = _sobjectType,
                    RecordTypeId = _recordTypeId,
                    Type = LayoutType.FlowScreen,
                    ActionName = _flowScreenName
                };
            }
        }

        /// <summary>
        /// Returns "" for a field missing from the dictionary. A field whose cached layout type is
        /// numeric comes back formatted through LayoutUtil; any other field returns its stored
        /// string unchanged, so a text field holding "abc" gives "abc".
        /// </summary>
        public string RawValueForFieldInMemoryExceptNumeric(string fieldName)
        {
            string value;
            if (ObjectDataDict.TryGetValue(fieldName, out value))
            {
                SFLayoutFieldInfo fieldInfo;
                SFLayoutFieldInfo.GetFieldInfoFromCache(fieldName, LayoutInfo, SFLayoutMode.LayoutModeEdit, out fieldInfo);
                // fieldInfo is read with ?., so a missing cache entry passes a null type to
                // isNumericFieldType.
                if (SFObjectInfo.isNumericFieldType(fieldInfo?.Type))
                {
                    return LayoutUtil.formattedValueForField(fieldName, value, ObjectInfo, ObjectDataDict, null, fieldInfo);
                }
                else
                {
                    return value;
                }
            }
            return "";
        }


        /// <summary>
        /// Always formats the stored value through LayoutUtil; an absent field yields "" rather
        /// than the null that RawValueForFieldInMemory returns.
        /// </summary>
        public string FormattedValueForFieldInMemory(string fieldName)
        {
            string value;
            if (ObjectDataDict.TryGetValue(fieldName, out value))
            {
                SFLayoutFieldInfo fieldInfo;
                SFLayoutFieldInfo.GetFieldInfoFromCache(fieldName, LayoutInfo, SFLayoutMode.LayoutModeEdit, out fieldInfo);
                return LayoutUtil.formattedValueForField(fieldName, value, ObjectInfo, ObjectDataDict, null, fieldInfo);
            }

            return "";
        }


        /// <summary>
        /// Writes are dropped when the model is invalid, the name is null or empty, or the value is
        /// null; an empty string is accepted. An absent field compares as null, so storing "" into
        /// a new field counts as a change.
        /// </summary>
        public async Task SaveFieldInMemory(string fieldName, string fieldValue, bool shouldUpdateFormulaFields=true, string outputJSON = null)
        {
            if (!IsValidObject)
            {
                return;
            }
            if (fieldName == null || fieldName.Length == 0 || fieldValue == null)
            {
                return;
            }

            string initialValue = ObjectDataDict.ContainsKey(fieldName) ? ObjectDataDict[fieldName] : null;
            // Stored under a suffixed key, e.g. "Amount$outputJSON" for field Amount, even when
            // the field value itself is unchanged; this write counts toward neither UpdatedFields
            // nor UserMadeAChange.
            if (!String.IsNullOrEmpty(outputJSON))
            {
                ObjectDataDict[fieldName + "$outputJSON"] = outputJSON;
            }
            if (initialValue != fieldValue)
            {
                ObjectDataDict[fieldName] = fieldValue;
                _userChangedDataDict = true;
                UpdatedFields.Add(fieldName);

                // Recalculation runs after the dictionary already holds the new value; passing
                // false skips it for this write.
                if (shouldUpdateFormulaFields)
                {
                    await this.updateAllFormulaFields();
                }
            }
        }


        /// <summary>
        /// returns the raw value for the field name held in memory, or null if there is none
        /// </summary>
        /// <returns>string value</returns>
        /// <param name="fieldName">field name</param>
        public string RawValueForFieldInMemory(string fieldName)
        {
            if (fieldName == null || fieldName.Length == 0)
            {
                return null;
            }

            if (!ObjectDataDict.ContainsKey(fieldName))
            {
                return null;
            }

            return ObjectDataDict[fieldName];
        }


        /// <summary>
        /// Joins formatted subfield values with newlines. The separator is added only once text
        /// exists, so values "" and "B" give "B", while "A" and "" give "A\n".
        /// </summary>
        public string ValueForFieldComponents(List<SFLayoutFieldInfo> fields)
        {
            string concatValue = "";
            foreach (SFLayoutFieldInfo subFieldInfo in fields)
            {
                if (concatValue.Length > 0)
                {
                    concatValue += "\n";
                }
                concatValue += this.FormattedValueForFieldInMemory(subFieldInfo.Name);
            }

            return concatValue;
        }

        /// <summary>
        /// Runs the PSL of each field named in _formulaFieldOrder that has an entry, one at a time
        /// in list order, awaiting each before the next; names without an entry are skipped.
        /// </summary>
        private async Task updateAllFormulaFields()
        {
            if (_formulaFieldOrder == null)
            {
                return;
            }
            for (int i = 0; i < _formulaFieldOrder.Count; i++)
            {
                string fieldName = _formulaFieldOrder[i];
                if (_formulaFieldDict.ContainsKey(fieldName))
                {
                    string fieldPSL = _formulaFieldDict[fieldName];
                    // A new PSL instance bound to this model runs each formula, and the source
                    // string labels the run with the field name, e.g. "formula field (Total)".
                    PSL pslHandler = new PSL(this);
                    string pslSource = "formula field (" + fieldName + ")"; 
                    await pslHandler.Execute(fieldPSL, null, null, null, pslSource, false);
                }
            }
        }

        public bool IsPulsarFormulaField(string fieldName)
        {
            return this.FormulaFieldDict.ContainsKey(fieldName);
        }

        public Task<bool> SaveSObject(bool suppressAlerts)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both out values start null. An address whose own raw value is blank is rebuilt from its
        /// subcomponents joined with ", ", so "1 Main St" and "Springfield" give "1 Main St,
        /// Springfield". A blank first subcomponent adds no separator. The combined text goes to
        /// LayoutUtil as both the raw and the formatted value, and LayoutUtil makes the decision.
        /// </summary>
        public bool ShouldEnableLabelLink(SFLayoutFieldInfo fieldInfo, out string linkString, out string displayString)
        {
            linkString = null;
            displayString = null;
            string fieldName = fieldInfo.Name;
            string fieldType = fieldInfo.Type;
            string rawValue = RawValueForFieldInMemoryExceptNumeric(fieldName);
            string formattedValue = FormattedValueForFieldInMemory(fieldName);
            if (fieldType == "address" && String.IsNullOrWhiteSpace(rawValue))
            {
                rawValue = "";
                List<SFLayoutFieldInfo> subComponentInfos = fieldInfo.SubComponents;
                foreach (var subComponentInfo in subComponentInfos)
                {
                    if (rawValue != "")
                    {
                        rawValue += ", ";
                    }
                    rawValue += RawValueForFieldInMemoryExceptNumeric(subComponentInfo.Name);
                }
                formattedValue = rawValue;
            }
            return LayoutUtil.ShouldEnableLabelLink(fieldName, fieldType, rawValue, formattedValue, out linkString, out displayString);
        }
    }
}
