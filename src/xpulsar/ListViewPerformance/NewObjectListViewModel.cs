/*
 * A view model for an object list page. It holds list views, filters, headers, items and toolbar
 * items in observable collections, and hands each action to a command made by one of seven
 * injected builders. The constructor registers itself with every builder, and each command is
 * built on first read and then cached. Choosing a different list view clears the items, runs the
 * header load and then the item load, and refreshes the pinned state. Clearing a non-empty search
 * query runs the search command again, and OnInitialize runs the initialize command after the base
 * initialization.
 */
using System;
using System.Windows.Input;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    public class NewObjectListViewModel : BaseViewModel<string>, INewObjectListViewModel
    {
        #region parameters

        /// <summary>
        /// Builders kept so that each command can be created lazily the first time its property is
        /// read.
        /// </summary>
        readonly ILoadMoreItemsForObjectListCommandBuilder _loadMoreItemsForObjectListCommandBuilder;
        readonly ISearchQueryCommandBuilder _searchQueryCommandBuilder;
        readonly IObjectListHeaderSelectedCommandBuilder _objectListHeaderSelectedCommandBuilder;
        readonly IObjectListItemSelectedCommandBuilder _objectListItemSelectedCommandBuilder;
        readonly IInitializeNewObjectListViewModelCommandBuilder _initializeNewObjectListViewModelCommandBuilder;
        readonly ILoadObjectListHeadersCommandBuilder _loadObjectListHeadersCommandBuilder;
        readonly IPinListCommandBuilder _pinListCommandBuilder;

        /// <summary>
        /// Backing field for SelectedListView; a changed value in the setter triggers a reload of
        /// headers and items.
        /// </summary>
        IListViewPresentationObject _selectedListView;
        string _searchQuery;
        /// <summary>
        /// Starts at zero; the setter also raises RecordsCountText, which is derived from this
        /// value.
        /// </summary>
        int _itemsCount = 0;
        ICommand<IListPresentationObject> _itemSelectedCommand;
        ICommand<IHeaderPresentationObject> _headerSelectedCommand;
        ICommand _searchQueryCommand;

        ICommand _initializeViewModelCommand;
        ICommand _loadHeadersCommand;
        ICommand _loadMoreItemsCommand;
        ICommand _pinListCommand;

        #endregion
        #region Collections

        /// <summary>
        /// Get-only collections created once, so bindings always see the same instances while their
        /// contents change in place.
        /// </summary>
        public IExtendedObservableCollection<IListViewPresentationObject> ListViews { get; } = new ExtendedObservableCollection<IListViewPresentationObject>();
        public IExtendedObservableCollection<IFilterFieldInfoPresentationObject> Filters { get; } = new ExtendedObservableCollection<IFilterFieldInfoPresentationObject>();
        public IExtendedObservableCollection<IHeaderPresentationObject> Headers { get; } = new ExtendedObservableCollection<IHeaderPresentationObject>();
        public IExtendedObservableCollection<IListPresentationObject> Items { get; } = new ExtendedObservableCollection<IListPresentationObject>();
        public IExtendedObservableCollection<IBottomToolbarItemPresentationObject> BottomToolbarItems { get; } = new ExtendedObservableCollection<IBottomToolbarItemPresentationObject>();


        #endregion
        #region Constructors

        public NewObjectListViewModel(ILoadMoreItemsForObjectListCommandBuilder loadMoreItemsForObjectListCommandBuilder,
                                      ISearchQueryCommandBuilder searchQueryCommandBuilder,
                                      IObjectListHeaderSelectedCommandBuilder objectListHeaderSelectedCommandBuilder,
                                      IObjectListItemSelectedCommandBuilder objectListItemSelectedCommandBuilder,
                                      IInitializeNewObjectListViewModelCommandBuilder initializeNewObjectListViewModelCommandBuilder,
                                      ILoadObjectListHeadersCommandBuilder loadObjectListHeadersCommandBuilder,
                                      IPinListCommandBuilder pinListCommandBuilder,
                                      ISetting setting)
        {
            _loadMoreItemsForObjectListCommandBuilder = loadMoreItemsForObjectListCommandBuilder;
            _searchQueryCommandBuilder = searchQueryCommandBuilder;
            _objectListHeaderSelectedCommandBuilder = objectListHeaderSelectedCommandBuilder;
            _objectListItemSelectedCommandBuilder = objectListItemSelectedCommandBuilder;
            _initializeNewObjectListViewModelCommandBuilder = initializeNewObjectListViewModelCommandBuilder;
            _loadObjectListHeadersCommandBuilder = loadObjectListHeadersCommandBuilder;
            _pinListCommandBuilder = pinListCommandBuilder;

            Setting = setting;

            // Registration happens here, before any command property can be read, because each
            // builder is asked for its command only later on first access.
            _loadMoreItemsForObjectListCommandBuilder.RegisterDataContext(this);
            _searchQueryCommandBuilder.RegisterDataContext(this);
            _objectListHeaderSelectedCommandBuilder.RegisterDataContext(this);
            _objectListItemSelectedCommandBuilder.RegisterDataContext(this);
            _initializeNewObjectListViewModelCommandBuilder.RegisterDataContext(this);
            _loadObjectListHeadersCommandBuilder.RegisterDataContext(this);
            _pinListCommandBuilder.RegisterDataContext(this);
        }

        #endregion
        #region Properties

        protected ISetting Setting { get; }
        /// <summary>
        /// Lazy cache: the first read calls BuildCommand and stores the result, and later reads
        /// return that same command.
        /// </summary>
        public ICommand LoadMoreItemsCommand => _loadMoreItemsCommand ?? (_loadMoreItemsCommand = _loadMoreItemsForObjectListCommandBuilder.BuildCommand());
        public ICommand SearchQueryCommand => _searchQueryCommand ?? (_searchQueryCommand = _searchQueryCommandBuilder.BuildCommand());
        public ICommand ItemSelectedCommand => _itemSelectedCommand ?? (_itemSelectedCommand = _objectListItemSelectedCommandBuilder.BuildCommand());
        public ICommand HeaderSelectedCommand => _headerSelectedCommand ?? (_headerSelectedCommand = _objectListHeaderSelectedCommandBuilder.BuildCommand());

        public ICommand InitializeViewModelCommand => _initializeViewModelCommand ?? (_initializeViewModelCommand = _initializeNewObjectListViewModelCommandBuilder.BuildCommand());
        public ICommand LoadHeadersCommand => _loadHeadersCommand ?? (_loadHeadersCommand = _loadObjectListHeadersCommandBuilder.BuildCommand());
        public ICommand PinListCommand => _pinListCommand ?? (_pinListCommand = _pinListCommandBuilder.BuildCommand());
        /// <summary>
        /// Maps the recent list view id to the local list view id for field info lookup, and passes
        /// any other id through unchanged; SelectedListView must be set first.
        /// </summary>
        public string ListViewKeyForObtainingFieldsInfo => SelectedListView.Id == "GarnoviaLocalRecentListView" ? "GarnoviaLocalListView" : SelectedListView.Id;

        public IListViewPresentationObject SelectedListView
        {
            get => _selectedListView;
            set
            {
                // The reload runs only when SetProperty reports a changed value, so setting the
                // same list view again does nothing.
                if (SetProperty(ref _selectedListView, value))
                {
                    // Items are cleared before loading so the previous list view's rows are not
                    // kept with the new ones, and headers are loaded before items.
                    Items.Clear();
                    LoadHeadersCommand.Execute(null);
                    LoadMoreItemsCommand.Execute(null);
                    // CurrentListIsPinned depends on SelectedListView.Id, so it is raised whenever
                    // the selection changes.
                    OnPropertyChanged(nameof(CurrentListIsPinned));
                }

            }
        }

        public string SearchQuery
        {
            get => _searchQuery;
            set
            {
                // The old query is captured before SetProperty overwrites it, so the emptied-query
                // check can compare both values.
                var oldQuery = _searchQuery;
                SetProperty(ref _searchQuery, value);
                // Searches again only when a non-empty query becomes null or empty: "abc" to ""
                // runs it, "" to null does not, and "abc" to "abcd" does not.
                if (!string.IsNullOrEmpty(oldQuery) && string.IsNullOrEmpty(value))
                    SearchQueryCommand.Execute(null);
            }
        }

        public int ItemsCount
        {
            get => _itemsCount;
            set
            {
                if (SetProperty(ref _itemsCount, value))
                    OnPropertyChanged(nameof(RecordsCountText));
            }
        }
        public virtual bool ListViewsVisible => true;

        /// <summary>
        /// For example, an ItemsCount of 42 and a "Records" text of "Records" gives "42 records".
        /// </summary>
        public string RecordsCountText => $"{ItemsCount} {TextSource["Records"].ToLower()}";
        public string InitialListviewId { get; set; }

        public bool CurrentListIsPinned
        {
            get
            {
                // Compares the pinned filter stored for this Parameter with the selected id; with
                // no selection the id is null, so the result is true only if the pinned filter is
                // also null.
                var pinnedFilter = Setting.GetPinnedFilter(Parameter);
                return pinnedFilter == SelectedListView?.Id;
            }
        }

        public string WhereClause { get; set; }

        /// <summary>
        /// For example, a Parameter of "Account" gives "ListView_Main_Account".
        /// </summary>
        public string AutomationId => "ListView_Main_" + Parameter;

        #endregion

        #region Methods

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Initialization commands run only after the base class has finished its own
            // initialization.
            InitializeViewModelCommand.Execute(null);
        }

        public override void Prepare(string parameter)
        {
            base.Prepare(parameter);
            Title = parameter;
        }

        #endregion
    }
}
