/*
 * Backs a page that lists the records of one object type, with selectable list views, per-field
 * filters, local or online search, column sorting and CSV export. List view metadata is gathered
 * once into ListViewNameIds as name/id pairs. For each index, it is then built into a cached
 * dictionary of Name, Fields, Labels, Select, Where, Sort and ListId entries by
 * setupListDictionary. LoadListViewIndex composes FROM and WHERE clauses from that dictionary, the
 * chosen filters and any subclass additions, and pushes them into ResultsCXR. Search goes through
 * the current ISearchStrategy: local search filters ResultsCXR, online search fills
 * OnlineSearchDataResults, and PresentingDataSource is pointed at whichever collection is on
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Garnovia;

using Xamarin.Forms;

using xpulsar.ListViews.SearchStrategies;
using xpulsar.Services;
using xpulsar.Util;
using Resources;

namespace xpulsar
{
	public class ObjectListPageViewModel : ListPageViewModel, IObjectListPageViewModel
	{
		/// <summary>
		/// Written only by ListViewsEnabled, which asks the Salesforce subsystem again on every
		/// read; the field just keeps the last answer.
		/// </summary>
		bool _listViewsEnabled;
        string _numberOfRecordsLabelText;
        /// <summary>
        /// One label per entry of FilterInfoList, in the same order. The picklist callback in
        /// PicklistPageForFilterIndex overwrites entry i with the chosen value's name, or with the
        /// field label when the All item is picked.
        /// </summary>
        List<string> _filterLabelStrings;
        private bool _isInPortrait;
        string _searchText;
        private ISearchStrategy _searchStrategy;
        private string _errorMessage;
        /// <summary>
        /// The same instance is cleared and refilled by SearchOnline, and ExecuteOnlineSearchToggle
        /// makes it PresentingDataSource while online search is on.
        /// </summary>
        private ObservableCollection<IDictionary<string, string>> _onlineSearchDataResults;
        /// <summary>
        /// Created lazily by ExcludedFilterFields; FilterInfoList skips source fields named here.
        /// </summary>
        private HashSet<string> _excludedFilterFields;
        /// <summary>
        /// Column sort picked by tapping a header. It is one value for the whole page, not per list
        /// view, so tapping the same field again flips the direction even after another list view
        /// was loaded.
        /// </summary>
        private SortFieldInfo _customSort;

        public event EventHandler UpdateSortOrderEvent;
        /// <summary>
        /// Raises UpdateSortOrderEvent with this view model as sender. The header sort action in
        /// GetHeaderLabelDataList raises the same event directly, with the sort list as sender.
        /// </summary>
        public virtual void OnUpdateEventHandler(EventArgs e)
        {
            if (UpdateSortOrderEvent != null)
                UpdateSortOrderEvent(this, e);
        }

        public bool IsInPortrait
        {
            get { return _isInPortrait; }
            set
            {
                _isInPortrait = value;
                OnPropertyChanged(nameof(IsInPortrait));
            }
        }
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        /// <summary>
        /// Besides SearchStrategy itself, change notices go out for UsingOnlineSearch and
        /// SearchPlaceholderText, because both getters read straight from the strategy and bound
        /// views would otherwise keep stale values.
        /// </summary>
        public ISearchStrategy SearchStrategy
        {
            get { return _searchStrategy; }
            set
            {
                _searchStrategy = value;
                OnPropertyChanged(nameof(SearchStrategy));
                OnPropertyChanged(nameof(UsingOnlineSearch));
                OnPropertyChanged(nameof(SearchPlaceholderText));
            }
        }

        /// <summary>
        /// Delegates to the current strategy. The constructor assigns a LocalSearchStrategy, so a
        /// strategy exists from construction on.
        /// </summary>
        public bool UsingOnlineSearch
        {
            get
            {
                return _searchStrategy.UsingOnlineSearch;
            }
        }
        public string SearchPlaceholderText
        {
            get
            {
                return _searchStrategy.SearchPlaceholderText;
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        public ObservableCollection<IDictionary<string, string>> OnlineSearchDataResults
        {
            get { return _onlineSearchDataResults; }
            set
            {
                _onlineSearchDataResults = value;
                OnPropertyChanged(nameof(OnlineSearchDataResults));
            }
        }


        public event EventHandler NoNetworkConnectivityHandler;
        public event EventHandler DataSourceChangeHandler;

        /// <summary>
        /// Each read returns a new Command that runs ExecuteOnlineSearchToggle.
        /// </summary>
        public Command ToggleOnlineSearch
        {
            get
            {
                return new Command(() =>
                                      {
                                          ExecuteOnlineSearchToggle();
                                      });
            }
        }

        /// <summary>
        /// Index into ListViewNameIds. It is set by SetInitialListViewIfNecessary and by a
        /// successful LoadListViewIndex, and is the index ListFields, ListLabels and header sorting
        /// read from.
        /// </summary>
        public int SelectedListViewIndex { get; set; }
        /// <summary>
        /// Starts at -1 and is set only when getListViewInfo adds the Recent list view, which it
        /// places first.
        /// </summary>
        public int RecentListViewIndex { get; set; }
        /// <summary>
        /// Starts at -1 and is set only when getListViewInfo adds the Default (All) list view.
        /// </summary>
        public int DefaultListViewIndex { get; set; }
        public bool ShowDefaultListView { get; set; }

        /// <summary>
        /// Additions only matter if made before FilterInfoList is first read, because that list is
        /// built once and then cached.
        /// </summary>
        public HashSet<string> ExcludedFilterFields
        {
            get
            {
                if (_excludedFilterFields == null)
                    _excludedFilterFields = new HashSet<string>();
                return _excludedFilterFields;
            }
        }

        public ObjectListPageViewModel(string objectType) : base(objectType)
		{
			// Without object info, the title falls back to the raw type plus the not-synced text,
			// e.g. "Foo__c (" + not-synced text + ")".
			NavTitle = ObjectInfo != null ? ObjectInfo.LabelPlural() : objectType + " (" + AppResources.ObjectListPage_DrawLayout_Not_Synced + ")";
			ShowDefaultListView = false;
			RecentListViewIndex = -1;
			DefaultListViewIndex = -1;
			// The page starts out showing the local list data; search toggling later swaps this to
			// other collections.
			PresentingDataSource = ListDataSource;
			OnlineSearchDataResults = new ObservableCollection<IDictionary<string, string>>();
            // Default search approach:
            SearchStrategy = new LocalSearchStrategy();
		}

		public string InitialListviewId { get; set; }

        //////
		// UI controlled by these
		//////
		#region UIControls
        public virtual bool CreateEnabled
		{
			get
			{
                // With no object info, create is off. Otherwise the type must be createable and
                // not denied by the DenyObjectCreate setting.
                if (ObjectInfo == null)
                    return false;
				return ObjectInfo.isCreateable() && !DenyCreate;
            }
        }
        public virtual bool Layoutable
        {
            get
            {
                if (ObjectInfo == null)
                    return false;
                return ObjectInfo.isLayoutable();
            }
        }
        public virtual bool ExportEnabled
        {
			get
			{
				if (ObjectInfo == null)
					return false;
                // Export is decided per object type by the ObjectListExportEnabled setting.
                return Setting.Instance.ObjectListExportEnabled(ObjectInfo.ObjectType);
            }
        }
				
		///////
        //   hide the top level create button for a particular object type
		//   cfg setting in app config file
		//		pulsar.<tlCreateTargetObjectType>.topLevelList.hideCreateButton = true;
		// example :
		//		pulsar.Questionnaire__c.topLevelList.hideCreateButton = true;
		////////
        public virtual bool CreateButtonHidden
        {
            get
            {
                return Setting.Instance.HideTopLevelCreateButton(_sobjectType);
            }
        }

        ///////
        //   hide the top level delete button for a particular object type
        //////
        public virtual bool DeleteButtonHiddenBySetting {
			get;
        }

        ///////
        //   hide the top level create button for a particular object type when in API read-only mode
        //	 cfg setting in app config file
        //		pulsar.<tlCreateTargetObjectType>.topLevelList.api_hideCreateButton = true;
        // example :
        //		pulsar.WorkOrder.topLevelList.api_hideCreateButton = true;
        ////////
        public virtual bool ApiCreateButtonHidden
        {
            get
            {
                return Setting.Instance.ApiHideTopLevelCreateButton(_sobjectType);
            }
        }

        /// <summary>
        /// Setting-driven veto used by CreateEnabled; true here disables create even for a
        /// createable type.
        /// </summary>
        bool DenyCreate 
		{
			get
			{
                return Setting.Instance.DenyObjectCreate(_sobjectType);
            }
        }

        public virtual bool ListViewsEnabled
        {
			get
			{
				// Not cached: each read goes back to getListViewsEnabled and the Salesforce
				// subsystem.
				_listViewsEnabled = getListViewsEnabled();
				return _listViewsEnabled;
			}
		}
        /// <summary>
        /// Under online search, the passed count is ignored and the presenting collection's count
        /// is used. For example, with 12 rows presenting, the result is "12 " followed by the
        /// Records resource text.
        /// </summary>
        protected string CreateNumberOfRecordsString(int numberOfRecords)
        {
            if (UsingOnlineSearch)
                numberOfRecords = PresentingDataSource.Count;
            
            var noResLabel = $"{numberOfRecords} {AppResources.Records}";
            return noResLabel;
        }

        public string NumberOfRecordsLabelText
        {
			get
			{
				// Built lazily from the presenting collection's count when nothing has been set
				// yet. An empty string counts as unset.
				if (_numberOfRecordsLabelText == null || _numberOfRecordsLabelText.Length == 0)
				{
                    _numberOfRecordsLabelText = CreateNumberOfRecordsString(PresentingDataSource.Count);
				}
				return _numberOfRecordsLabelText;
			}
			set
			{
				// Change notices go out only when the text actually changes, so repeated identical
				// updates don't refresh the UI.
				if (!value.Equals(_numberOfRecordsLabelText))
				{
					_numberOfRecordsLabelText = value;
					OnPropertyChanged("NumberOfRecordsLabelText");
				}
            }
        }
        protected List<FilterFieldInfo> _filterInfoList;
        /// <summary>
        /// Built on first read from the subsystem's filter field list and cached; later reads
        /// return the same list even if ExcludedFilterFields changes.
        /// </summary>
        public List<FilterFieldInfo> FilterInfoList
        {
            get
            {
                if (_filterInfoList == null)
                {
                    // Exclusion applies only if ExcludedFilterFields was read at least once
                    // before, since that getter is what creates the set.
                    bool useExcludedFilterFields = _excludedFilterFields != null;
                    ISalesforceSubsystem sfSub = App.currentSession.SfSub;
                    _filterInfoList = new List<FilterFieldInfo>();
                    FilterFieldList tempFilterInfoList = sfSub.getFilterFieldList(_sobjectType);
                    _filterLabelStrings = new List<string>(tempFilterInfoList.Count);
                    for (int i = 0; i < tempFilterInfoList.Count; ++i)
                    {
                        FilterField tempFF = tempFilterInfoList[i];
                        // The skip happens before the label is added, so _filterLabelStrings stays
                        // index-aligned with _filterInfoList.
                        if (useExcludedFilterFields && _excludedFilterFields.Contains(tempFF.sourceField))
                            continue;
                        
                        FilterFieldInfo fi = new FilterFieldInfo();
                        fi.fieldName = tempFF.sourceField;
                        fi.fieldLabel = tempFF.sourceLabel;
                        _filterLabelStrings.Add(fi.fieldLabel);
                        fi.sobjectType = tempFF.sourceObject;
                        // A non-empty relationship id field makes the filter a join.
                        // buildFromClause and appendFilterWhereClause then add an aliased table
                        // for this index.
                        fi.referenceFieldName = tempFF.relationshipIdField;
                        fi.whereClause = tempFF.referenceWhereClause;
                        _filterInfoList.Add(fi);
                    }
                }
                return _filterInfoList;
            }
        }

        public List<string> FilterLabelStrings
        {
            get
            {
                // Until FilterInfoList has been read, two null placeholders are returned, so a
                // view can bind to two filter slots before the real labels exist.
                if (_filterLabelStrings == null)
                    _filterLabelStrings = new List<string> { null, null };
                return _filterLabelStrings;
            }
		}
        protected List<IDictionary<string, string>> _selectedFilterItems;

        /// <summary>
        /// Builds the picklist page for filter slot i and wires its selection to reload the current
        /// list view. It reads _filterInfoList directly, so FilterInfoList must have been read
        /// first. An index past the end yields a completed task holding a null page.
        /// </summary>
        public Task<PicklistPage> PicklistPageForFilterIndex(int i, Action completion, Action cancelAction)
        {

            if (i >= _filterInfoList.Count)
                return Task.FromResult((PicklistPage)null);

            var fi = _filterInfoList[i];

            // The view model is built off the UI thread, but the page itself must be created on
            // the main thread. The TaskCompletionSource carries it back, and Task.Run unwraps the
            // inner task, so callers get Task<PicklistPage>.
            return Task.Run(() =>
            {

                var vm = new FilterPageViewModel(fi);
                vm.NavTitle = AppResources.FilterBy + " " + fi.fieldLabel;

                vm.cancelAction = cancelAction;

                // Runs when the user picks an item or the picker ends with a null item. In both
                // cases completion is called at the end.
                vm.selectedPicklistItem = ( async (item) => {
                    if(item != null)
                    {
                        // Two slots are created to match the two-entry FilterLabelStrings default,
                        // and more are added when a later filter index is selected.
                        _selectedFilterItems = _selectedFilterItems ?? new List<IDictionary<string, string>> { null, null };
                        while (_selectedFilterItems.Count <= i)
                            _selectedFilterItems.Add(null);
                        _selectedFilterItems[i] = item;

                        // The list view is reloaded with the new filter before the filter label is
                        // updated. buildFromClause and appendFilterWhereClause read
                        // _selectedFilterItems during this call.
                        await LoadListViewIndex(SelectedListViewIndex);

                        FilterFieldInfo ffi = _filterInfoList[i];
                        ErrorUtil.LUAssert(ffi != null, "Assertion failure");
                        string key = ffi.fieldName;
                        string tempVal = string.Empty;
                        // The item's value under the field name decides the label. A missing key
                        // is logged and treated as "(Unknown)", which is not the All text, so the
                        // label comes from the ItemName key instead.
                        if (!item.TryGetValue(key, out tempVal))
                        {
                            log.Warn(string.Format("PicklistPageForFilterIndex: did not find key '{0}'", key));
                            tempVal = "(" + AppResources.Unknown + ")";
                        }
                        // Picking All restores the plain field label; appendFilterWhereClause also
                        // ignores this slot.
                        if (tempVal == PicklistPageViewModel.kPicklistItemAllText)
                        {
                            _filterLabelStrings[i] = ffi.fieldLabel;
                        }
                        else
                        {
                            string key2 = vm.ItemName;
                            string tempVal2 = string.Empty;
                            if (!item.TryGetValue(key2, out tempVal2))
                            {
                                log.Warn(string.Format("PicklistPageForFilterIndex: did not find key2 '{0}'", key2));
                                tempVal2 = "(" + AppResources.Unknown + ")";
                            }                            
                            _filterLabelStrings[i] = tempVal2;
                        }
                    }
                    // Called for both a pick and a null item, so the caller can always dismiss the
                    // picker.
                    completion();
                });

                var tcs = new TaskCompletionSource<PicklistPage>();

                Device.BeginInvokeOnMainThread(() => {
                    var p = new PicklistPage(vm, false);
                    p.HasSearchBar = true;
                    tcs.SetResult(p);
                });

                return tcs.Task;

            });
        }

        List<Tuple<string, string>> _listViewNameIds = new List<Tuple<string, string>>();
        public List<Tuple<string, string>> ListViewNameIds
        {
            get
            {
                // Built only while the list is empty. A failed or empty build is retried on the
                // next read, and a successful one is kept for the life of the view model.
                if (_listViewNameIds.Count == 0)
                {
                    if (!getListViewInfo(_sobjectType, ref _listViewNameIds))
                        log.Error(string.Format("OLPVM: ({0}): can't get list of listviews!", _sobjectType));
                }
                return _listViewNameIds;
            }
        }
        private List<string> _listViewNames = null;
        public List<string> GetListViewList()
        {
            // Names are copied once from ListViewNameIds and cached. If that list was empty at the
            // first call, the empty name list stays cached.
            if (_listViewNames == null)
            {
                var listViewNameIdList = ListViewNameIds;
                _listViewNames = new List<string>();
                foreach (var t in listViewNameIdList)
                {
                    _listViewNames.Add(t.Item1);
                }
            }
            return _listViewNames;
        }

        private Dictionary<int, Dictionary<string, List<string>>> _listViewDictList = new Dictionary<int, Dictionary<string, List<string>>>();
        /// <summary>
        /// Returns the cached dictionary for list view idx, or builds it through the second
        /// getListViewInfo overload. Reading ListViewNameIds first also runs the first overload,
        /// which sets the Recent and Default display names that the second overload needs.
        /// </summary>
        public Dictionary<string, List<string>> GetListViewDictList(int idx)
        {
            using (ErrorUtil.MethodTraceScope())
            {
                if (_listViewDictList.ContainsKey(idx))
                    return _listViewDictList[idx];

                Dictionary<string, List<string>> dict;
                var nameIdList = ListViewNameIds;
                // Out-of-range indexes, including the -1 defaults for Recent and Default, return
                // null and are not cached.
                if (idx < 0 || idx >= nameIdList.Count)
                {
                    return null;
                }

                var t = nameIdList[idx];
                var listViewName = t.Item1;
                var listViewId = t.Item2;
                if (!getListViewInfo(_sobjectType, listViewName, listViewId, out dict))
                {
                    log.Error(string.Format("OLPVM: list {0}/{1} for objectype ({2}): cannot get list of listviews!", listViewName, listViewId, _sobjectType));
                    return null;
                }
                
                // Only successful lookups are cached, so a failed one returns null and is retried
                // on the next read.
                _listViewDictList[idx] = dict;
                return dict;
            }
        }

        public override List<string> ListFields
		{
			get
			{
                // With no usable list view, an empty list is returned, so GetHeaderLabelDataList
                // and the CSV export produce no columns.
                var dict = GetListViewDictList(SelectedListViewIndex);
                if (dict == null)
                    return new List<string>();
                return dict["Fields"];
            }
        }
        public override List<string> ListLabels
		{
			get
			{
                var dict = GetListViewDictList(SelectedListViewIndex);
                if (dict == null)
                    return new List<string>();
                return dict["Labels"];
            }
		}
		#endregion // UIControls

		/////////
		// sqlutil code below
		/////////		
		public async virtual Task LoadListViewIndex(int index, Action<bool, string> callback = null)
		{
            // Loads list view index into ResultsCXR and reports through callback(success,
            // message). The message is non-null only when the count query fails. Failure cases
            // are: an out-of-range index, no dictionary, a failed count, or zero records for an
            // index other than the current one.
            using (ErrorUtil.MethodTraceScope())
            {
                if (index < 0 || index >= ListViewNameIds.Count)
                {
                    callback?.Invoke(false, null);
                    return;
                }
                var dict = GetListViewDictList(index);
                if (dict == null)
                {
                    callback?.Invoke(false, null);
                    return;
                }

                // Both entries are single-element lists built by setupListDictionary. Working
                // copies are extended here, and the cached dictionary is left unchanged.
                var selectFields = (dict["Select"])[0];
                AppendAdditionalSelectFields(ref selectFields);
                var fromClause = buildFromClause();
                var whereClause = dict["Where"][0];
                // Order of WHERE parts: list view clause, then one condition per active filter,
                // then the subclass clause wrapped in parentheses. User variables are resolved
                // inside appendFilterWhereClause, before the subclass clause is appended.
                appendFilterWhereClause(ref whereClause);
                AppendAdditionalWhereClause(ref whereClause);

                // Records are counted first. An empty result for another list view leaves the
                // previous query and SelectedListViewIndex untouched, so it never replaces the one
                // already shown; the list view already shown is loaded again, empty.
                var queryString = $"SELECT COUNT() AS RECORD_COUNT FROM {fromClause}";
                // For example, with FROM "[Foo__c]" and WHERE "(Status = 'Open')", the query is
                // "SELECT COUNT() AS RECORD_COUNT FROM [Foo__c] WHERE (Status = 'Open')". An empty
                // WHERE drops the clause.
                queryString = string.IsNullOrEmpty(whereClause) ? queryString : $"{queryString} WHERE {whereClause}";                
                ISalesforceSubsystem sfSub = App.currentSession.SfSub;
                ErrorContainer ec = new ErrorContainer();
                SObjectDataList resultDataList = new SObjectDataList();
                DbResult_t result = (DbResult_t)sfSub.readSqlList(ec, queryString, resultDataList);

                // A count query must come back OK with exactly one row; anything else is treated
                // as a query failure.
                if (result != DbResult_t.DB_RESULT_OK || resultDataList.Count != 1)
                {
                    log.Error($"LoadListViewIndex: failed to query list view count prior to loading list view ({SObjectType}, {result}, {resultDataList.Count})");

                    // "(())" is what an empty inner list view clause looks like after wrapping, so
                    // the extra log points at unsynced fields.
                    if (whereClause == "(())" )
                    {
                        log.Error($"Cannot construct 'where clause' for ListView. Necessary field(s) may not be synced.");                        
                    }
                    callback?.Invoke(false, AppResources.ListView_QueryFailure);
                    return;
                }

                SObjectData sfDataObject = resultDataList[0];
                int resultCount = 0;
                sfDataObject.getFieldInt("RECORD_COUNT", ref resultCount);

                // For example, with index 0 shown and index 2 requested with zero matches, the
                // callback gets false and nothing changes. A reload of index 0 with zero matches
                // goes on and shows an empty list.
                if (resultCount == 0 && index != SelectedListViewIndex)
                {
                    log.Info("LoadListViewIndex: Skipping loading list view (" + SObjectType + ") due to no records found");
                    callback?.Invoke(false, null);
                    return;
                }

                SelectedListViewIndex = index;
                ResultsCXR.setSelectClause(selectFields);                
                ResultsCXR.setFromClause(fromClause);

                // A null WHERE leaves ResultsCXR's previous WHERE clause in place.
                if (whereClause != null)
                    ResultsCXR.setWhereClause(whereClause);

                var sortFields = dict["Sort"];
                // Sort entries are joined with commas. For example, ["Name ASC", "CreatedDate
                // DESC"] becomes "Name ASC, CreatedDate DESC".
                var sortString = string.Join(", ", sortFields);
                ResultsCXR.setOrderByClause(sortString);

                int itemCount = 0;
                // Without a ListDataSource, itemCount stays 0 and the label reads zero records.
                if (ListDataSource != null)
                {
                    ListDataSource.ResetAsync();
                    itemCount = (int)ResultsCXR.cacheCount();

                }
                // The label is a bound property, so it is set on the main thread.
                await Hlp.MainThreadActionAsync(() =>
                {
                    NumberOfRecordsLabelText = CreateNumberOfRecordsString(itemCount);
                });
                callback?.Invoke(true, null);
            }
        }

		/// <summary>
		/// Counts local records of this type with GarnoviaViewed &gt; 0. The answer is false when
		/// rowCount comes back non-zero or the result is not exactly one row.
		/// </summary>
		public bool HasRecentRecords()
        {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            string queryString = "SELECT COUNT (1) AS Count FROM [" + _sobjectType + "] WHERE GarnoviaViewed > 0";
            ErrorContainer ec = new ErrorContainer();
            int rowCount = 0;
            SObjectDataList resultDataList = sfSub.readSqlList(ec, queryString, ref rowCount);
            if (rowCount != 0 || resultDataList.Count() != 1)
            {
                return false;
            }
            SObjectData sfDataObject = resultDataList[0];

            int count = 0;
            sfDataObject.getFieldInt("Count", ref count);
            return (count > 0);
        }

        /// <summary>
        /// Online search skips the local filter entirely. Locally, IsLoading is set before the base
        /// filter runs; AsyncResponse sets it back to false, and the catch does so when the base
        /// call throws.
        /// </summary>
        protected override async void AsyncFilterContentForSearchText(string searchText)
        {
            if (UsingOnlineSearch)
            { 
                SearchOnline();
                return;
            }

            try
            {
                IsLoading = true;
                base.AsyncFilterContentForSearchText(searchText);
            }
            catch (Exception ex)
            {
                log.Error($"Could not load device search results: {ex}");
                IsLoading = false;
            }
        }

        /// <summary>
        /// After the base class takes the new results, the page returns to showing ListDataSource.
        /// The record label is rebuilt from ResultsCXR's cached count.
        /// </summary>
        protected override void AsyncResponse(IResultsController tmpRc, int gen)
        {
            base.AsyncResponse(tmpRc, gen);
            PresentingDataSource = ListDataSource;
            IsLoading = false;
            NumberOfRecordsLabelText = CreateNumberOfRecordsString((int)ResultsCXR.cacheCount());
        }

        /// <summary>
        /// Replaces OnlineSearchDataResults with the formatted SOSL results for SearchText. It
        /// first clears the error and the results, so a rejected or failed search leaves an empty
        /// list. A failure is only logged, and then falls through to the no-results message.
        /// </summary>
        private async Task SearchOnline()
        {
            ErrorMessage = "";
            OnlineSearchDataResults.Clear();
            // Fewer than two characters, e.g. "a" or null, gives zero records and the
            // two-character error without any network call.
            if (SearchText == null || SearchText?.Length < 2)
            {
                NumberOfRecordsLabelText = CreateNumberOfRecordsString(0);
                ErrorMessage = AppResources.OnlineSearch_TwoCharactersError;
                return;
            }
            try
            { 
                IsLoading = true;
                var res = new OnlineSearchService(ResultsCXR);
                var data = await res.GetFormattedSoslResponse(SearchText);
                foreach(var r in data)
                    OnlineSearchDataResults.Add(r);
            }
            catch (Exception ex)
            {
                log.Error($"Could not load online search results: {ex}");
            }
            finally
            {
                IsLoading = false;
            }
            NumberOfRecordsLabelText = CreateNumberOfRecordsString(OnlineSearchDataResults.Count);
            if (OnlineSearchDataResults.Count == 0)
                ErrorMessage = string.Format(AppResources.NoResultsForQuery, SearchText);
            // The results collection is filled in place, so a PresentingDataSource notice is
            // raised to make bound lists refresh.
            OnPropertyChanged(nameof(PresentingDataSource));            
        }

        /// <summary>
        /// Flips between local and online search. Connectivity is checked only when switching to
        /// online; turning online search off works offline.
        /// </summary>
        public void ExecuteOnlineSearchToggle()
        {
            ErrorMessage = "";
            var noInternet = !UsingOnlineSearch && !NetworkUtil.HasConnectivity();
            if(noInternet)
            { 
                NoNetworkConnectivityHandler?.Invoke(this, new EventArgs());
                return;
            }
            if (UsingOnlineSearch)
                SearchStrategy = new LocalSearchStrategy();
            else
                SearchStrategy = new OnlineSearchStrategy();
            log.Info($"User turned Online Search {(UsingOnlineSearch ? "on" : "off")}");

            // UsingOnlineSearch now reflects the new strategy, so this branch takes the state just
            // switched to.
            if (UsingOnlineSearch)
            {
                PresentingDataSource = OnlineSearchDataResults;
                SearchOnline();
            }
            else
            {
                // A fresh empty collection is shown until the local filter's AsyncResponse puts
                // ListDataSource back.
                IList<IDictionary<string,string>> emptyData = new ObservableCollection<IDictionary<string,string>>();
                PresentingDataSource = emptyData;
                AsyncFilterContentForSearchText(SearchText);
            }
            NumberOfRecordsLabelText = CreateNumberOfRecordsString(PresentingDataSource.Count);
        }

        /// <summary>
        /// Returns to local search with no text. The empty LIKE clause is pushed to ResultsCXR, and
        /// ListDataSource is shown again.
        /// </summary>
        public void ClearSearch()
        {
            SearchStrategy = new LocalSearchStrategy();
            SearchText = "";
            ErrorMessage = null;
            InitialSearchText = "";
            ResultsCXR.setLikeClause(InitialSearchText);
            PresentingDataSource = ListDataSource;
        }

        #region sqlutil mechanics

        public bool getListViewsEnabled()
        {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            return sfSub.getListViewsEnabled();
        }


        public string GetNameField()
        {
            return getNameField(SObjectType);
        }

        /// <summary>
        /// Picks the name field in this order: custom list layout name field, schema name field,
        /// ObjectInfo.NameField(), then "Name". The result is null, with a warning, when ObjectInfo
        /// has none of them.
        /// </summary>
        protected virtual string getNameField(string objectType)
        {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            SObject schema = sfSub.safeGetSObject(objectType);
            var nameFieldFromLayout = sfSub.getCustomListLayoutNameField(objectType);
            var sfNameField = nameFieldFromLayout;
            if (sfNameField.Length == 0)
            {
                schema.getNameField(out sfNameField);
            }

            if (sfNameField.Length == 0)
            {
                sfNameField = ObjectInfo.NameField();
            }

            if (!ObjectInfo.hasField(sfNameField))
            {
                sfNameField = "Name";
            }

            if (!ObjectInfo.hasField(sfNameField))
            {
                log.Warn("ObjectInfo does not have Name Field '" + sfNameField + "' for Object Type '" + objectType + "'");
                sfNameField = null;
            }

            return sfNameField;
        }

        /// <summary>
        /// The currency column is treated as present whenever the schema has CurrencyIsoCode;
        /// getSelectString then selects it in every list view.
        /// </summary>
        protected virtual bool allowMultiCurrency(SObject schema)
        {
            return schema.hasField("CurrencyIsoCode");
        }

        protected virtual string getWhereClauseSettingValue(string objectType)
        {
            IConfigurationSubsystem confSub = App.currentSession.ConfSub;
            string outStr = "";
            // For example, for type Foo__c the key read is
            // "pulsar.Foo__c.topLevelList.whereClause". The Default (All) list view uses this
            // value as its whole WHERE clause.
            string settingStr = "pulsar." + objectType + ".topLevelList.whereClause";
            confSub.getSetting(settingStr, out outStr);
            return outStr;
        }

        protected virtual bool shouldAddDefaultListView(StringStringDict listViewIdMap)
        {
            // The Default (All) list view is added if any one holds: the server defines no list
            // views, ShowDefaultListView is set, only the default may show, or the always-enabled
            // setting is on.
            return listViewIdMap.Count == 0 || ShowDefaultListView || shouldShowOnlyDefaultListView() || Setting.Instance.IsAllRecordsListViewAlwaysEnabled();

        }

        protected virtual bool shouldShowOnlyDefaultListView(){
            var whereClause = AdditionalWhereClause();
            var hasAdditionalWhereClause = !string.IsNullOrWhiteSpace(whereClause);            
            // A non-blank subclass WHERE clause, or disabled list views, restricts the page to the
            // Default list view and drops Recent and the server list views.
            return hasAdditionalWhereClause || ListViewsEnabled == false;
        }

        string _listViewNameDefault, _listViewNameRecent;
        /// <summary>
        /// Sets the display names of the two local list views. getListViewInfo must run this before
        /// the dictionary overload uses them.
        /// </summary>
        protected virtual void setupDefaultListNames(SObject schema){
            string _labels = schema.getLabelPlural();
            _listViewNameDefault = AppResources.Default + " (" + AppResources.All + ")";
            _listViewNameRecent = AppResources.Recent + " " + _labels;
        }

        /// <summary>
        /// Appends name/id pairs to listViewInfo and returns false only when the object type is
        /// unknown. Order: Recent first, then Default, then server list views sorted
        /// case-insensitively by name. For example, with both local views and server views "b" and
        /// "A", the indexes are Recent 0, Default 1, A 2, b 3.
        /// </summary>
        protected virtual bool getListViewInfo(string objectType, ref List<Tuple<string, string>> listViewInfo)
        {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            if (!sfSub.haveSObject(objectType))
            {
                log.Error("OLPVM getListViewInfo: missing object: " + objectType);
                return false;
            }

            SObject schema = sfSub.safeGetSObject(objectType);
            setupDefaultListNames(schema);

            string nameField = getNameField(objectType);
            bool multiCurrency = allowMultiCurrency(schema);

            StringStringDict listViewIdMap = sfSub.getListViewIdMap(objectType);

            // Counts the local list views added, so Recent and Default record their indexes in
            // ListViewNameIds.
            int i = 0;
            // Only add the Recent list view if we're not loading a MLF
            if(!shouldShowOnlyDefaultListView() && Setting.Instance.IsRecentListViewEnabled())
            {
                listViewInfo.Add(new Tuple<string, string>(_listViewNameRecent, "GarnoviaLocalRecentListView"));
                RecentListViewIndex = i++;
            }

            if (shouldAddDefaultListView(listViewIdMap))
            {
                listViewInfo.Add(new Tuple<string, string>(_listViewNameDefault, "GarnoviaLocalListView"));
                DefaultListViewIndex = i++;
            }   
            if(!shouldShowOnlyDefaultListView())
            {                
                // listViewIdMap maps id to name, so each pair is stored swapped, as (name, id), to
                // match the local entries.
                foreach (var kvPair in listViewIdMap.OrderBy(p => p.Value, new CaseInsensitiveStringEqualityComparer()))
                {
                    string entryKey = kvPair.Key;
                    string entryValue = kvPair.Value;
                    listViewInfo.Add(new Tuple<string, string>(entryValue, entryKey));
                }            
            }

            // Runs after the list is complete, so an initial id outside it can be appended at the
            // end.
            if (!String.IsNullOrEmpty(InitialListviewId)) {
                SetInitialListViewIfNecessary(listViewIdMap, ref listViewInfo);
            }
            return true;
        }


        /// <summary>
        /// Builds the query dictionary for one list view. The two local ids are handled without
        /// consulting the server map. Any other id must exist in listViewIdMap, or the call logs
        /// and returns false with an empty dictionary.
        /// </summary>
        protected virtual bool getListViewInfo(string objectType, string listName, string listId, out Dictionary<string, List<string>> listDict)
        {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            listDict = new Dictionary<string, List<string>>();
            if (!sfSub.haveSObject(objectType))
            {
                log.Error("OLPVM getListViewInfo2: missing object: " + objectType);
                return false;
            }

            SObject schema = sfSub.safeGetSObject(objectType);

            string nameField = getNameField(objectType);
            bool multiCurrency = allowMultiCurrency(schema);

            StringStringDict listViewIdMap = sfSub.getListViewIdMap(objectType);

            // Recent is built like any list view; getLookupId, getListWhereClause and
            // getSortClause then give it the Default columns, GarnoviaViewed filter and
            // newest-first sort.
            if (listId == "GarnoviaLocalRecentListView")
            {
                listDict = setupListDictionary(nameField, objectType, _listViewNameRecent, "GarnoviaLocalRecentListView", multiCurrency);
                return true;
            }

            if (listId == "GarnoviaLocalListView")
            {
                listDict = setupListDictionary(nameField, objectType, _listViewNameDefault, "GarnoviaLocalListView", multiCurrency);
                // The configured setting replaces whatever WHERE clause setupListDictionary
                // produced for the default view.
                var tableWhereClause = getWhereClauseSettingValue(objectType);
                listDict["Where"] = new List<string> { tableWhereClause };
                return true;
            }

            //listViewIdMap is dictionary of listview id to listview name
            if (!listViewIdMap.ContainsKey(listId))
            {
                log.Error("OLPVM getListViewInfo: unknown list view : " + listName + "/" + listId + " for object " + objectType);
                return false;
            }

            listDict = setupListDictionary(nameField, objectType, listName, listId, multiCurrency);
            return true;
        }

        /// <summary>
        /// Selects the initial list view. If its id is already listed, that index is used. If it
        /// exists on the server but was left out, e.g. because only the default may show, it is
        /// appended and selected. Otherwise index 0 is used.
        /// </summary>
        void SetInitialListViewIfNecessary(StringStringDict listViewIdMap, ref List<Tuple<string, string>> listViewInfo) {
            int i = listViewInfo.FindIndex(x => x.Item2 == InitialListviewId);

            if (i < 0 && listViewIdMap.ContainsKey(InitialListviewId)) {
                listViewInfo.Add(new Tuple<string, string>(listViewIdMap[InitialListviewId], InitialListviewId));
                SelectedListViewIndex = listViewInfo.Count - 1;
            }
            else if (i < 0)
                { SelectedListViewIndex = 0; }
            else
                { SelectedListViewIndex = i; }
        }

        /// <summary>
        /// Recent has no column layout of its own, so it borrows the Default list view's fields and
        /// labels.
        /// </summary>
        protected virtual string getLookupId(string listId)
        {
            return listId.Equals("GarnoviaLocalRecentListView") ? "GarnoviaLocalListView" : listId;
		}
        protected virtual StringList getColumnFields(string objectType, string lookupId){
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            return sfSub.getListViewFieldList(objectType, lookupId);
        }

        protected virtual StringList getColumnLabels(string objectType, string lookupId) {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            return sfSub.getListViewFieldLabelList(objectType, lookupId);
        }
        /// <summary>
        /// Returns colFields and colLabels for the lookup id. When the layout has no fields yet,
        /// the name field and a formatted "name" label are added, so every list view has at least
        /// one column.
        /// </summary>
        protected virtual Dictionary<string, StringList> getColumnInfo(string objectType, string lookupId, string nameField)
        {
            var returnInfo = new Dictionary<string, StringList>();
            returnInfo["colFields"] = getColumnFields(objectType, lookupId);
            returnInfo["colLabels"] = getColumnLabels(objectType, lookupId);

            if (returnInfo["colFields"].Count < 1)
            {
                returnInfo["colFields"].Add(nameField);
                returnInfo["colLabels"].Add(string.Format(AppResources.RelatedListPageViewModel_getListViewInfo__0__Name, objectType));
                log.Info("getColumnInfo (" + objectType + "): No search layouts available yet");
            }

            return returnInfo;
        }

		/// <summary>
		/// Builds the SELECT list with Id first and every field qualified. For example, type
		/// Foo__c, fields [Name, Phone], multi-currency on gives "[Foo__c].[Id], [Foo__c].[Name],
		/// [Foo__c].[Phone], [Foo__c].[CurrencyIsoCode]".
		/// </summary>
		protected virtual string getSelectString(string objectType, StringList colFields, bool multiCurrency)
        {
            // A copy is used, so adding CurrencyIsoCode does not grow the column list shown as
            // headers.
            var tempList = new List<string>(colFields);
			string retStr = "[" + objectType + "].[Id]";

            //for json: Adding Currency Field in all ListViews.
            if (multiCurrency)
                tempList.Add("CurrencyIsoCode");

            foreach (string field in tempList)
            {
                retStr += ", [" + objectType + "].[" + field + "]";
            }
            return retStr;
        }

        /// <summary>
        /// Sort source in order of precedence: Recent list view, the per-type setting, the list
        /// view's own ORDER BY, then the name field case-insensitively. For example, the fallback
        /// for name field Name is "Name COLLATE NOCASE".
        /// </summary>
        protected virtual string getSortClause(string listId, string nameField)
        {
            //if it is recent list order by GarnoviaViewed DESC else order by that fields's the order specified in list view
            if (listId == "GarnoviaLocalRecentListView")
            {
                return "GarnoviaViewed DESC";
            }

            string sortClause;
            if (Setting.Instance.ListViewSortClauseForObjectType(ObjectInfo.ObjectType, out sortClause))
                return sortClause;

            string orderByString;
            var ok = SFSubUtilLocator.SubUtil.GetListOrderByClause(listId, out orderByString);
            if (ok && !string.IsNullOrEmpty(orderByString))
            {
                return orderByString;
            }
            return nameField + " COLLATE NOCASE";
        }

		/// <summary>
		/// Every entry is a list. Select, Where, Sort, Name and ListId hold one element each, and
		/// LoadListViewIndex reads Select and Where at index 0.
		/// </summary>
		protected virtual Dictionary<string, List<string>> setupListDictionary(string nameField, string objectType, string listName, string listId, bool multiCurrency)
        {
			var returnDict = new Dictionary<string, List<string>> ();
			
			string lookupId = getLookupId(listId);
            var colInfo = getColumnInfo(objectType, lookupId, nameField);
			string selectStr = getSelectString(objectType, colInfo["colFields"], multiCurrency);
			
			string whereStr = getListWhereClause(listId);
			string sortStr = getSortClause(listId, nameField);

			returnDict["Name"] = new List<string> { listName };
			returnDict["Fields"] = new List<string>(colInfo["colFields"]);
			returnDict["Labels"] = new List<string> (colInfo ["colLabels"]);
			returnDict["Select"] = new List<string> () {selectStr};
			returnDict["Where"] = new List<string> () {whereStr};
			returnDict["Sort"] = new List<string> () {sortStr};
            returnDict["ListId"] = new List<string>() { listId };

			return returnDict;
		}
        const string FILTER_JOIN_ALIAS_PREFIX = "PULSARFILTERFIELD";
        /// <summary>
        /// For example, filter index 2 gets the alias "PULSARFILTERFIELD2". buildFromClause and
        /// appendFilterWhereClause must produce the same alias for the same index.
        /// </summary>
        protected string objectAliasStringForFilterIndex(int filterIndex)
        {
            return string.Format("{0}{1}", FILTER_JOIN_ALIAS_PREFIX, filterIndex);
        }

        /// <summary>
        /// Hook for subclasses; null or empty means no extra SELECT columns.
        /// </summary>
        protected virtual List<string> AdditionalSelectFields()
        {
            return null;
        }

        /// <summary>
        /// Merges extra fields into the SELECT list through a set, so duplicates are dropped. The
        /// output is rejoined with "," in the set's enumeration order, not necessarily the original
        /// column order.
        /// </summary>
        void AppendAdditionalSelectFields(ref string currentSelectFields)
        {
            var additionalSelectFields = AdditionalSelectFields();
            if (additionalSelectFields == null || additionalSelectFields.Count == 0)
                return;

            HashSet<string> existingSelectFields;
            StringUtil.ParseStringToSet(currentSelectFields, out existingSelectFields);
            foreach(var s in additionalSelectFields){
                existingSelectFields.Add(s);
            }
            currentSelectFields = string.Join(",", existingSelectFields);
        }

        /// <summary>
        /// Adds one aliased table per selected filter that goes through a relationship field. For
        /// example, with a join filter at slot 0, "[Foo__c]" becomes "[Foo__c], [Bar__c] AS
        /// PULSARFILTERFIELD0". The matching join condition is added in appendFilterWhereClause.
        /// </summary>
        protected virtual string buildFromClause()
        {
            var fclause = "[" + _sobjectType + "]";

            if (_selectedFilterItems != null)
            {
                for (int i = 0; i < _selectedFilterItems.Count; ++i)
                {
                    if (_selectedFilterItems[i] != null)
                    {
                        var fi = _filterInfoList[i];
                        if (fi.referenceFieldName != null && fi.referenceFieldName.Length > 0)
                        {
                            string objAliasStr = objectAliasStringForFilterIndex(i);
                            fclause = fclause + ", [" + fi.sobjectType + "] AS " + objAliasStr;
                        }
                    }
                }
            }
            return "" + fclause;
        }

        /// <summary>
        /// Recent filters on GarnoviaViewed. Other list views use the server's WHERE clause after
        /// ID conversion, wrapped in parentheses, e.g. "(Status = 'Open')". An empty server clause
        /// gives "".
        /// </summary>
        protected virtual string getListWhereClause(string listId)
        {
            if (listId.Equals("GarnoviaLocalRecentListView"))
            {
                return "(GarnoviaViewed> 0)";
            }

            var sfSub = App.currentSession.SfSub;
            string pulsarWhereStr = "";
            string baseWhereStr = sfSub.getListViewWhereClause(listId);
            if (baseWhereStr.Length > 0)
            {
                SFDCUtil.convertWhereClause15To18CharIds(ref baseWhereStr);
                if (baseWhereStr.Length > 0)
                    pulsarWhereStr = pulsarWhereStr + "(" + baseWhereStr + ")";
            }
            return pulsarWhereStr;
        }

        /// <summary>
        /// Hook for subclasses. A non-blank value is ANDed into every query and also makes
        /// shouldShowOnlyDefaultListView true.
        /// </summary>
        protected virtual string AdditionalWhereClause()
        {
            return null;
        }

        protected void AppendAdditionalWhereClause(ref string currentWhereClause)
        {
            var clause = AdditionalWhereClause();
            if (string.IsNullOrWhiteSpace(clause))
                return;

            // The extra clause is joined with AND in parentheses, so an OR in it cannot escape the
            // earlier parts.
            if (currentWhereClause.Length > 0)
                currentWhereClause = currentWhereClause + " AND ";
            currentWhereClause = currentWhereClause + "(" + clause + ")";
        }

        /// <summary>
        /// Adds one parenthesized condition per selected filter slot, joined with AND. Slots set to
        /// All, or whose item lacks the field key, add nothing. User variables in the finished
        /// clause are then resolved, even when no filter was added.
        /// </summary>
        public void appendFilterWhereClause(ref string currentWhereClause)
        {
            var sfSub = App.currentSession.SfSub;
            if (_selectedFilterItems != null)
            {
                for (int i = 0; i < _selectedFilterItems.Count; ++i)
                {
                    if (_selectedFilterItems[i] != null)
                    {
                        var fi = _filterInfoList[i];
                        var fieldKey = fi.fieldName;
                        string objNameStr = fi.sobjectType;
                        string currValue = string.Empty;
                        if (_selectedFilterItems[i].TryGetValue(fieldKey, out currValue) && currValue != PicklistPageViewModel.kPicklistItemAllText)
                        {
                            if (currentWhereClause.Length > 0)
                            currentWhereClause = currentWhereClause + " AND ";
                        
                            // For a join filter, the base record's relationship field is tied to
                            // the alias's Id, and the value test then runs against the alias
                            // instead of the filter object's table.
                            if (fi.referenceFieldName != null && fi.referenceFieldName.Length > 0)
                            {
                                string objAliasStr = objectAliasStringForFilterIndex(i);
                                currentWhereClause = currentWhereClause + "([" + _sobjectType + "].[" + fi.referenceFieldName + "] == [" + objAliasStr + "].Id) AND ";
								objNameStr = objAliasStr;  // we'll replace the Object we query with this alias
                            }
                            
                            // The Nil item matches records whose field is empty.
                            if (currValue == PicklistPageViewModel.kPicklistItemNilText)
                            {
                                currentWhereClause = currentWhereClause + "([" + objNameStr + "].[" + fieldKey + "] IS NULL)";
                            }
                            else
                            {
                                // The picked value is escaped before it is inlined into the SQL
                                // string.
                                currValue = StringUtil.SafenSQLString(currValue, true, "\"`;\\/");
                                SFObjectInfo filterObjectInfo;
                                // Without object info for the filter type, "(1 = 1)" keeps the
                                // clause well formed after the AND already added, but does not
                                // filter.
                                if (!SFObjectInfo.GetSFObjectInfo(fi.sobjectType, out filterObjectInfo))
                                    currentWhereClause = currentWhereClause + "(1 = 1)";
                                else if (filterObjectInfo.fieldType(fieldKey) == "reference")
                                {
                                    string idVal;
                                    if (_selectedFilterItems[i].TryGetValue("Id", out idVal))
                                    {
                                        string bestId = sfSub.translateIdFromCache(idVal);
                                        string reverseId = sfSub.translateReverseIdFromCache(idVal);

                                        // For a reference field, the cache may hold two forms of
                                        // the picked Id. When they differ, either one matches;
                                        // when they are equal, one equality test is enough.
                                        if (reverseId == bestId)
                                        {
                                            currentWhereClause = currentWhereClause + "([" + objNameStr + "].[" + fieldKey + "] == '" + bestId + "')";
                                        }
                                        else
                                        {
                                            currentWhereClause = currentWhereClause + "([" + objNameStr + "].[" + fieldKey + "] == '" + bestId + "' OR " + "[" + objNameStr + "].[" + fieldKey + "] == '" + reverseId + "')";
                                        }
                                    }
                                    else
                                    {
                                        currentWhereClause = currentWhereClause + "(1 = 1)";
                                    }
                                }
                                else
                                {
                                    currentWhereClause = currentWhereClause + "([" + objNameStr + "].[" + fieldKey + "] == '" + currValue + "')";
                                }
                            }
                        }
                    }
                }
            }

            bool b1;
            // The second output, b1, is not used.
            currentWhereClause = PSL.ResolveUserVariables(currentWhereClause, false, out b1);
        }

        #endregion sqlutil mechanics

        #region data translations

        //////
        //
        //  returns a list of labels for each column
        //	each label has a command instance to be executed when the label is tapped by the user
        //	for pulsarapp, this sort command instance is
        //		() => ExecuteSortCommand(x);
        //
        /////        
        public List<LabelData> GetHeaderLabelDataList(LUContentPage contentPage = null)
        {
            // Builds one LabelData per column, pairing ListLabels[i] with ListFields[i], which
            // must have the same count. Typed fields get a tap action that sorts the current list
            // view by that field and reloads it.
            ErrorUtil.TraceBegin(String.Format("GetHeaderLabelDataList {0}", ListFields.Count));

            ErrorUtil.LUAssert(ListFields.Count == ListLabels.Count, "Assertion failure");

            var dataList = new List<LabelData>();
            for (int i = 0; i < ListFields.Count; i++)
            {
                string labelName = ListLabels[i];
                string fieldName = ListFields[i];
                string fieldType = ObjectInfo.fieldType(fieldName);
                Action a = null;

                // Sorting is attached when the field has a type. An untyped field gets no sort
                // action.
                if (!String.IsNullOrEmpty(fieldType))
                {
                    a = async () =>
                    {
                        var uiTitle = string.Format(AppResources.ObjectListPageViewModel_GetHeaderLabelDataList_Sorting_by__0____, labelName);
                        if (contentPage == null)
                            await ViewUtil.ShowHudIfPossible(uiTitle);
                        else
                            await ViewUtil.ShowHudIfPossible(contentPage, uiTitle);
                        await Task.Run(async () =>
                        {
                            // The index is captured at tap time, so the sort is applied to, and
                            // reloaded for, the list view that was shown when tapped.
                            var selectedListViewIdx = SelectedListViewIndex;
                            var dict = GetListViewDictList(selectedListViewIdx);
                            if (dict == null) return;
                            var sortList = dict["Sort"];
                            // The cached dictionary's Sort list is changed in place, so the new
                            // order stays with this list view index for later loads.
                            sortList.Clear();
                            // need to modify dictionary and the view in case we're already loaded...
                            if (_customSort == null)
                            {
                                _customSort = new SortFieldInfo(fieldName, true);
                            }
                            else if (_customSort.FieldName.Equals(fieldName))
                            {
                                _customSort.IsAscending = !_customSort.IsAscending;
                            }
                            else
                            {
                                _customSort.FieldName = fieldName;
                                _customSort.IsAscending = true;
                            }
                            // Tapping a new field starts ascending, and tapping the same field
                            // again toggles. For example, Amount, Amount, Name gives ASC, DESC,
                            // then Name ASC.
                            string sortStr = _customSort.IsAscending ? "ASC" : "DESC";
                            string orderBy;
                            // If the sort field is not of type number, we don't CAST the field.
                            if (!SFObjectInfo.isNumericFieldType(fieldType))
                            {
                                orderBy = _customSort.FieldName + " " + sortStr;
                            }
                            else
                            {
                                // Numeric fields are cast so they order by value. For example,
                                // "CAST(Amount AS REAL) DESC" puts 100 after 9, where text
                                // ordering would not.
                                orderBy = "CAST(" + _customSort.FieldName + " AS REAL) " + sortStr;
                            }
                            sortList.Add(orderBy);

                            dict["Sort"] = sortList;
                            if (ViewUtil.UseNewUI)
                            {
                                // Raised only in the new UI, with the sort list as sender, before
                                // the reload starts.
                                if (UpdateSortOrderEvent != null)
                                    UpdateSortOrderEvent(sortList, null);
                            }
                            await LoadListViewIndex(selectedListViewIdx);
                        });
                        await ViewUtil.HideHudIfPossible();
                    };
                }
                dataList.Add(new LabelData(fieldName, labelName, a != null, a));
            }

            ErrorUtil.TraceEnd();

            return dataList;

        }

        /// <summary>
        /// Writes the current ListDataSource as a UTF-8 CSV named
        /// "&lt;type&gt;-&lt;timestamp&gt;.csv" in the DataExport stage folder, replacing any
        /// same-named file. Returns the file path, or null if the folder or file is missing or any
        /// step throws, which is only logged.
        /// </summary>
        public virtual async Task<string> GenerateCSVDataFile()
        {
            String rtnPath = null;
            try
            {
                //Generate Header Row
                String headerRow = "";
                for (int i = 0; i < ListLabels.Count; ++i)
                {
                    if (i > 0)
                    {
                        headerRow += ",";
                    }
                    headerRow += "\"" + ListLabels[i] + "\"";
                }
                headerRow += "\n";

                var folder = await FileUtil.FS.GetStageFolder("DataExport");
                var dataFolder = folder;
                if (dataFolder != null)
                {
                    var fileName = ObjectInfo.ObjectType + "-" + DateUtil.GetTimeStamp() + ".csv";
                    var file = await dataFolder.CreateFileAsync(fileName, CollisionOption.ReplaceExisting);
                    if (file != null)
                    {
                        using (var stream = await file.OpenAsync())
                        using (var sw = new System.IO.StreamWriter(stream, System.Text.Encoding.UTF8))
                        {
                            await sw.WriteAsync(headerRow);

                            // Each record's own page layout is used when formatting, so values
                            // come out in the same display form as the list.
                            foreach (IDictionary<string, string> record in ListDataSource)
                            {
                                var row = "";
                                SFLayout layout = LayoutUtil.GetPageLayoutForRecord(record, ObjectInfo.ObjectType);
                                for (int i = 0; i < ListLabels.Count; ++i)
                                {
                                    if (i > 0)
                                    {
                                        row += ",";
                                    }
                                    var ld = new LabelData(ListFields[i], record, ObjectInfo, layout);
                                    // Embedded quotes are doubled and each value is quoted. For
                                    // example, He said "hi" is written as "He said ""hi""". A null
                                    // text becomes an empty quoted cell.
                                    var val = ld.LabelTextFamily.Text?.Replace("\"", "\"\"");
                                    row += "\"" + val + "\"";
                                }
                                row += "\n";

                                await sw.WriteAsync(row);
                            }
                        }
                        rtnPath = file.path;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error generating CSV data: " + ex.Message);
            }
            // Set only after the writer is disposed, so a returned path refers to a fully written
            // file.
            return rtnPath;
        }
        #endregion data translations
    }
}
