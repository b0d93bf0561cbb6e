/*
 * Builds and drives one flow screen from a layout JSON string. GetFlowPage parses the JSON into an
 * SFLayout, builds a section/row field cache, collects required fields and default values, creates
 * the screen's data model through FlowScreenDataModel.Factory, and wraps itself in a
 * PulsarFlowPage. The page reads rows through NumberOfRowsInSection and FieldsForSection, and
 * checks entered data with AllRequiredFieldsCompleted and RunValidationRulesWithErrorHandler,
 * which rely on the layout, required fields and model that GetFlowPage sets. Several events have
 * empty add/remove accessors and drop their subscribers. RefreshFieldsEvent is wired in the
 * constructor to rebuild the field cache.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using Newtonsoft.Json;

using xpulsar;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar.XAMLControls;

namespace PulsarFlow
{
    public partial class PulsarAppFlowViewModel : PulsarBaseViewModel, IFlowViewModel
    {   
        private SFLayout _currentScreenLayout;
        private string _layoutJSON;
        private string _flowLabel;
        private string _screenName;
        /// <summary>
        /// Names of required fields, filled by GetFlowPage from the layout; it stays null until
        /// GetFlowPage has run, and AllRequiredFieldsCompleted reads it.
        /// </summary>
        private HashSet<string> _requiredFields;

        /// <summary>
        /// Indexed as [section][row][field]; CreateFieldCache puts exactly one field in each
        /// innermost list, so a layout row with several fields becomes several cache rows.
        /// </summary>
        public List<List<List<SFLayoutFieldInfo>>> FieldCache { get; set; }

        public const string FLOW_COMPLETE_MARKER = "PULSAR_FLOW_COMPLETION_MARKER";

        // Not sure our style has a sub-page analogous to MD_Static_Resource (flow_screen), so not sure if we'll use this
        public const string SObjectType = "FLOW_METADATA_SCREEN";
        /// <summary>
        /// When true, FlowFinished skips its completion alert.
        /// </summary>
        public bool IsSubflowExecution { get; set; }
        //store these headingStructs
        //They are used to determine required indexPaths and number of rows in section since sections with recordType != record type default hide some fields
        private List<SFLayout.HeadingStruct> _headingStructs;


        /// <summary>
        /// Empty add/remove accessors discard every subscription, so handlers attached to this
        /// event (and to the other events written the same way) never run.
        /// </summary>
        public event EventHandler ShowActivityEvent
        {
            add { }
            remove { }
        }

        public event EventHandler HideActivityEvent
        {
            add { }
            remove { }
        }


        public event EventHandler NextScreenEvent;

        // We probably won't have one of these. Is that ok, though?
        public event EventHandler FlowFinishEvent
        {
            add { }
            remove { }
        }


        public event EventHandler CancelButtonEvent;

        public virtual void OnCancelButtonTapped(EventArgs args)
        {
            CancelButtonEvent?.Invoke(this, args);
        }


        public event EventHandler SaveButtonEvent
        {
            add { }
            remove { }
        }

        /// <summary>
        /// SaveButtonEvent keeps no handlers, so a save tap reaches NextScreenEvent subscribers
        /// instead; the passed args are dropped and handlers get a new EventArgs.
        /// </summary>
        public virtual void OnSaveButtonTapped(EventArgs args)
        {
            // I have no idea why we invoke the NextScreenEvent here, but it seems like the thing to do
            NextScreenEvent?.Invoke(this, new EventArgs());
        }


        // I don't think we need this, maybe? MDDetailScreen no longer implements IFlowScreenView
        public event EventHandler BackButtonEvent;
        
        public virtual void OnBackButtonTapped(EventArgs args)
        {
            BackButtonEvent?.Invoke(this, args);
        }



        public bool BackButtonEnabled { get; set; }

        public event EventHandler HomeButtonEvent
        {
            add { }
            remove { }
        }

        /// <summary>
        /// HomeButtonEvent keeps no handlers, so a home tap is delivered to BackButtonEvent
        /// subscribers with the given args.
        /// </summary>
        public virtual void OnHomeButtonTapped(EventArgs args)
        {
            BackButtonEvent?.Invoke(this, args);
        }



        public event ObjectLinkEventHandler ObjectLinkEvent
        {
            add { }
            remove { }
        }

        // ObjectLinkEvent and RTFLabelTappedEvent keep no handlers, and a flow screen has no link
        // handler, so these taps have nothing to raise.
        public virtual void OnObjectLinkEvent(string objectId, EventArgs args)
        {
        }

        public virtual void OnLinkEvent(SFLayoutFieldInfo info, string linkString, EventArgs e)
        {
        }

        public event RTFLabelTappedHandler RTFLabelTappedEvent
        {
            add { }
            remove { }
        }

        public virtual void OnRTFLabelTapped(SObjectComponentView sender, EventArgs args)
        {
        }

         
        public event RefreshFieldsHandler RefreshFieldsEvent;

        /// <summary>
        /// Handlers receive the field set as the sender argument; the RefreshFields subscription
        /// rebuilds the whole cache whatever the set contains.
        /// </summary>
        public virtual void OnRefreshFields(HashSet<string> fieldsToUpdate, EventArgs args)
        {
            RefreshFieldsEvent?.Invoke(fieldsToUpdate, args);
        }
        private void RefreshFields(HashSet<string> fieldsToRefresh, EventArgs e)
        {
            CreateFieldCache();
        }

        /// <summary>
        /// Subscribes RefreshFields to its own RefreshFieldsEvent and registers the matching
        /// unsubscribe through AddDisposable, tying the subscription to this view model's disposal.
        /// </summary>
        public PulsarAppFlowViewModel( string flowLabel, string flowLayoutJSON, string screenName) 
        {
            _flowLabel = flowLabel;
            _layoutJSON = flowLayoutJSON;
            _screenName = screenName;
            RefreshFieldsEvent += RefreshFields;
            this.AddDisposable(() => {

                RefreshFieldsEvent -= RefreshFields;

            });
        }


        /// <summary>
        /// Order matters: the layout must be parsed before CreateFieldCache, LayoutRequiredFields
        /// and LoadDefaultValues read it, and ObjectModel must exist before LayoutUtil is built
        /// over it together with the layout.
        /// </summary>
        public async Task<PulsarFlowPage> GetFlowPage(IDictionary<string, string> inputParams = null)
        {
           
            _currentScreenLayout = LayoutForFlowScreen();

            CreateFieldCache();

            _requiredFields = _currentScreenLayout.LayoutRequiredFields();
            // Layout defaults are computed first and inputParams then override them key by key.
            Dictionary<string, string> defaultValues = LoadDefaultValues(inputParams);
            //create data item
            ObjectModel = await FlowScreenDataModel.Factory(_flowLabel, _screenName, null, null, defaultValues);

            LayoutUtilInstance = new LayoutUtil(this.ObjectModel, _currentScreenLayout);

            return new PulsarFlowPage(this);
        }


        /// <summary>
        /// The alert uses ObjectTitle, which is the screen name.
        /// </summary>
        public async Task FlowFinished()
        {
            if (!IsSubflowExecution) {

                await ErrorUtil.ShowAlert(Resources.AppResources.PulsarAppFlowViewModel_FlowFinished_Flow_Completed,
                                       
                                          string.Format(Resources.AppResources.PulsarAppFlowViewModel_FlowFinished__0__Completed_, ObjectTitle),
                                          Resources.AppResources.Done);
            }
        }

        /// <summary>
        /// Builds the starting values for the data model. For each non-placeholder field a
        /// picklist's flagged default wins, otherwise the schema DefaultValue is used when not
        /// null; inbound values then overwrite by key, and null inbound values are logged and
        /// skipped. Example: Status with picklist default "Open" and schema default "New" gives
        /// "Open"; inbound {Status: "Closed"} makes it "Closed". Dictionary.Add throws
        /// ArgumentException if two non-placeholder fields share a Name.
        /// </summary>
        Dictionary<string, string> LoadDefaultValues(IDictionary<string, string> inboundDefaults = null)
        {
            Dictionary<string, string> outboundDefaults = new Dictionary<string, string>();
            var allFieldInfos = _currentScreenLayout.FieldInfoList.Where(fi => !fi.PlaceHolder).ToList();
            foreach (var fi in allFieldInfos)
            {
                string defaultValString = "";
                bool useSchemaDefault = true;
                if(fi.Type == "picklist" || fi.Type == "multipicklist")
                {
                    defaultValString = DefaultValueForPicklistField(fi, out useSchemaDefault);

                    // An empty string counts as no picklist default, leaving useSchemaDefault as
                    // the helper set it.
                    if (defaultValString != null && defaultValString.Length > 0)
                    {
                        useSchemaDefault = false;
                        outboundDefaults.Add(fi.Name, defaultValString);
                    }
                }
                // useSchemaDefault stays true for non-picklist fields and for picklists without a
                // flagged entry; it is false after a picklist default was added, so the same key
                // is not added twice.
                if(useSchemaDefault && fi.DefaultValue != null)
                {
                    outboundDefaults.Add(fi.Name, fi.DefaultValue);
                }
            }
            if (inboundDefaults != null)
            {
                foreach (var kvp in inboundDefaults)
                {
                    var fieldName = kvp.Key;
                    var fieldValue = kvp.Value;
                    if (fieldValue == null)
                    {
                        log.Error("*** default value for key " + fieldName + " is null!");
                        continue;
                    }
                    else
                    {
                        // Indexer assignment rather than Add, so inbound values replace any layout
                        // default for the same field.
                        outboundDefaults[fieldName] = fieldValue;
                    }
                }
            }
            return outboundDefaults;
        }
        
        /// <summary>
        /// Returns the "value" of the first entry whose "defaultValue" converts to true, with
        /// useSchemaDefault false; with no entries, or no flagged entry, it returns null and sets
        /// useSchemaDefault true. Convert.ToBoolean on a string accepts "true"/"false" in any case,
        /// treats null as false and throws FormatException on other text.
        /// </summary>
        private string DefaultValueForPicklistField(SFLayoutFieldInfo fi, out bool useSchemaDefault)
        {
            //get values

            var pickListValues = fi.PicklistValues;
            if (pickListValues == null || pickListValues.Count == 0)
            {
                useSchemaDefault = true;
                return null;
            }

            useSchemaDefault = false;
            foreach (var picklistEntry in pickListValues)
            {
                if (picklistEntry.ContainsKey("defaultValue") && picklistEntry.ContainsKey("value"))
                {
                    bool isDefault = Convert.ToBoolean(picklistEntry["defaultValue"]);
                    if (isDefault)
                    {
                        //we have found the default value
                        return picklistEntry["value"];
                    }
                }
            }

            // if there were entries and no default value was found, this field should use the default value from schema 
            useSchemaDefault = true;
            return null;
        }
            
        /// <summary>
        /// Returns null when the JSON is empty or deserializes to null; otherwise an SFLayout in
        /// create mode of FlowScreen type, tagged with SObjectType, the flow label and the screen
        /// name. DateParseHandling.None keeps date-like text as strings, and null JSON values are
        /// ignored.
        /// </summary>
        public SFLayout LayoutForFlowScreen() 
        {
            if (string.IsNullOrEmpty(_layoutJSON))
            {
                log.Error("Empty Flow Screen JSON!");
                return null;
            }
            log.Info("attempting to parse json string");

            // why did I make this a property of the page view model? Seems silly
            IJsonSerializer _jsonSerializer = new xpulsar.JsonSerializer() { Settings = new JsonSerializerSettings{DateParseHandling = DateParseHandling.None, NullValueHandling = NullValueHandling.Ignore}};
            var layoutObject = _jsonSerializer.Deserialize<LayoutObject>(_layoutJSON);
            if (layoutObject == null)
            {
                log.Error("JSON deserialization error");
                return null;
            }

            return new SFLayout(layoutObject, SObjectType, _flowLabel, SFLayoutMode.LayoutModeCreate, LayoutType.FlowScreen, _screenName);
        }

        //This populates the cache
        protected void CreateFieldCache()
        {
            // No layout means no cache; FieldCache keeps whatever it held before.
            if(_currentScreenLayout == null)
            {
                return;
            }

            // HeadingStructs re-reads the section headings from the layout on this access.
            var numLayoutSections = HeadingStructs.Count;

            var tmpCache = new List<List<List<SFLayoutFieldInfo>>>();

            //Iterate over each section
            for (int section = 0; section < numLayoutSections; section++)
            {
                var rowFieldList = new List<List<SFLayoutFieldInfo>>();

                //Iterate over each row
                var numRows = _currentScreenLayout.numberOfRowsInSection(section);
                for (int row = 0; row < numRows; row++)
                {
                    var rowFields = _currentScreenLayout.fieldsForSectionAndRow(section, row);
                    foreach (var fieldRowInfo in rowFields)
                    {
                        // Each field becomes its own row. Example: a section whose layout rows are
                        // [A, B] and [C] caches [[A], [B], [C]], so NumberOfRowsInSection returns
                        // 3 for it.
                        rowFieldList.Add(new List<SFLayoutFieldInfo>() { fieldRowInfo });
                    }
                }
                tmpCache.Add(rowFieldList);
            }

            // The cache is built in a local list and assigned once, so a rebuild replaces the old
            // cache in a single step.
            this.FieldCache = tmpCache;
        }
        
        /// <summary>
        /// No bounds check: an out-of-range section throws ArgumentOutOfRangeException, and a cache
        /// that was never built throws NullReferenceException.
        /// </summary>
        public Int32 NumberOfRowsInSection(int section)
        {
            return FieldCache[section].Count;
        }

        public List<SFLayoutFieldInfo> FieldsForSection(int section, int rowIndex)
        {
            return FieldCache[section][rowIndex];
        }

        /// <summary>
        /// Walks _requiredFields and stops at the first name whose value is absent or empty in
        /// ObjectModel.ObjectDataDict, reporting the field's label when exactly one layout field
        /// has that name, otherwise the raw name. Returns true with missingField set to "" when
        /// every required field has a value.
        /// </summary>
        public bool AllRequiredFieldsCompleted(out string missingField)
        {
          
            missingField = "";

            foreach(string fieldName in _requiredFields)
            {
                // Why would this ever be missing?
                bool found = ObjectModel.ObjectDataDict.TryGetValue(fieldName, out string fieldData);
                if (!found || string.IsNullOrEmpty(fieldData))
                {
                    var fieldInfos = _currentScreenLayout.FieldInfoList.Where(fi => fi.Name == fieldName).ToList();
                    missingField = fieldInfos.Count == 1 ? fieldInfos[0].Label :  fieldName;
                    log.Error("missing required field ("+_screenName+": " + fieldName + ": not found in schema");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks fields in layout order, skipping those without a rule; at the first rule that
        /// fails against the model data it passes that field's ValidationErrorMessage to
        /// errorHandler (a null handler is allowed) and returns false.
        /// </summary>
        public bool RunValidationRulesWithErrorHandler(Action<string> errorHandler)
        {
            var flowInfos = _currentScreenLayout.FieldInfoList;
            foreach (var fi in flowInfos)
            {
                if (!String.IsNullOrEmpty(fi.ValidationRule))
                {
                    //if the validation fails, use the error handler and return false
                    // (we are stopping at the first error, rather than generating a list of errors. Is that right?)
                    if (!PulsarAppUtil.RunFlowFieldValidationWithData(fi.ValidationRule, ObjectModel.ObjectDataDict))
                    {
                        errorHandler?.Invoke(fi.ValidationErrorMessage);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Recomputed on every get and stored over the previous list; with no layout it returns an
        /// empty list, so CreateFieldCache loops zero times.
        /// </summary>
        public List<SFLayout.HeadingStruct> HeadingStructs
        {
            get
            {
                _headingStructs = _currentScreenLayout?.getSectionHeadings();
                if (_headingStructs == null)
                {
                    _headingStructs = new List<SFLayout.HeadingStruct>();
                }
                return _headingStructs;
            }
        }
        
        public LayoutUtil LayoutUtilInstance
        {
            get;
            private set;
        }

        /// <summary>
        /// Flow screens always report create mode, matching the mode the layout is built with.
        /// </summary>
        public SFLayoutMode LayoutMode {
            get { return SFLayoutMode.LayoutModeCreate; }

        }

        /// <summary>
        /// The title always reads as the screen name; the setter only logs a warning and changes
        /// nothing.
        /// </summary>
        public string ObjectTitle {
            get {

                return _screenName;
            }
            set {
                log.Warn("Attempted setting the title (" + value + ") on Flow Screen " + _screenName);
            }
        }

        public IObjectDataModel ObjectModel {
            get;
            private set;
        }

        /// <summary>
        /// Always false; assignments are ignored.
        /// </summary>
        public bool ShowHomeButton { get { return false; } set { }  }

        public Action<Dictionary<string, string>> CompletionCallback {
            get;
            set;
        }
    }
}
