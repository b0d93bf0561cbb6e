using System.Collections.Generic;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using xpulsar.Util;
using AlphaChiTech.Virtualization;
using System.Text;

namespace xpulsar
{
    public class ListPageViewModel : DisposableObservable, IListPageViewModel
    {
        private int _toAsyncWorkerGeneration;
        SFObjectInfo _objectInfo;
        protected bool _initialized;
        protected string _sobjectType;
        public string SObjectType
        {
            get { return _sobjectType; }
        }

        public string NavTitle { get; set; }

        public virtual string ContextNavTitle
        {
            get { return NavTitle; }
        }
        public string InitialSearchText { get; set; }
        protected IResultsController _resultsCXR = null;
        public IResultsController ResultsCXR
        {
            get
            {
                if (_resultsCXR == null)
                {
                    _resultsCXR = App.currentSession.getResultsController();
                    if (_resultsCXR == null)
                    {
                        log.Error("ListPageViewModel has no datasource!");
                    } else if (InitialSearchText != null)
                    {
                        string likeClause = CalcLikeClause(InitialSearchText);
                        _resultsCXR.setLikeClause(likeClause);
                    }
                }
                return _resultsCXR;
            }
            set
            {
                _resultsCXR = value;
            }
        }

        public void ResetResultsUWPHACK()
        {
#if WINDOWS_UWP
            if (_resultsCXR != null)
            {
                _resultsCXR.Dispose();
                _resultsCXR = null;
            }
#endif
        }

        bool _isLoading = false;
        public bool IsReady
        {
            get { return IsLoading == false; }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (_isLoading != value)
                {
                    _isLoading = value;
                    OnPropertyChanged("IsLoading");
                    OnPropertyChanged("IsReady");
                }
            }
        }

        public virtual SFObjectInfo ObjectInfo
        {
            get
            {
                if (_objectInfo == null)
                {
                    if (SFObjectInfo.GetSFObjectInfo(_sobjectType, out _objectInfo) == false)
                    {
                        _initialized = false;
                        log.Warn("ListPageViewModel has no schema info (" + _sobjectType + ")!");
                        return null;
                    }
                    return _objectInfo;
                }
                return _objectInfo;
            }
        }
        public virtual List<string> ListFields { get; set; }
        public virtual List<string> ListLabels { get; set; }

        public bool IsMultiSelect { get; set; }
        public bool CellNeedsPageLayout
        {
            get
            {
                foreach (var dictKey in ListFields)
                {
                    string fieldType = SFDCUtil.FieldTypeForField(_sobjectType, dictKey);
                    if (fieldType == "picklist" || fieldType == "multipicklist")
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        private List<IDictionary<string, string>> _selectedItems;
        public List<IDictionary<string, string>> SelectedItems
        {
            get
            {
                if (_selectedItems == null)
                {
                    _selectedItems = new List<IDictionary<string, string>>();
                }
                return _selectedItems;
            }
            set
            {
                _selectedItems = value;
            }
        }

        private IList<IDictionary<string, string>> _presentingDataSource;

        private readonly object _toAsyncWorkerLock = new object();
        public ListPageViewModel(string sobjectType = "")
        {
            _sobjectType = sobjectType;
            _initialized = true;
            if (!(this is PicklistPageViewModel))
            {
                _presentingDataSource = ListDataSource;
            }
        }

        public void InitializeWithSelectedItems(string initialSelectedItems)
        {
            ListUtil.AddPicklistItemToSelectedList(ListDataSource, SelectedItems, IsMultiSelect, initialSelectedItems);
        }

        public virtual IList<IDictionary<string, string>> PresentingDataSource
        {
            get
            {
                return _presentingDataSource;
            }

            set
            {
                _presentingDataSource = value;
                OnPropertyChanged();
            }
        }

        protected VirtualizingObservableCollection<IDictionary<string, string>> _listDataSource;
        public virtual VirtualizingObservableCollection<IDictionary<string, string>> ListDataSource
        {
            get
            {
                if (_listDataSource == null && _initialized)
                {
                    IsLoading = true;
                    var pagedSourceProvider = new PaginationManager<IDictionary<string, string>>(
                        new ListSource(ResultsCXR),
                        null, // page reclaimer
                        null, // page expiry compatator
                        50, // Page size
                        100, // page horizon size
                        -1, // page request timeout
                        -1, // timeout remove pages greater than x size when falling away from timeout
                        ""
                    );
                    _listDataSource = new VirtualizingObservableCollection<IDictionary<string, string>>(pagedSourceProvider)
                    {
                        SupressEventErrors = true
                    };
                    IsLoading = false;
                }
                return _listDataSource;
            }
            set
            {
                _listDataSource = value;
                OnPropertyChanged();
            }
        }

        public virtual void SearchButtonPressed(string searchText)
        {
            AsyncFilterContentForSearchText(searchText);
        }

        public virtual void ClearSearchIfNecessary()
        {
            if (ResultsCXR.likeClause.Length > 0)
            {
                AsyncFilterContentForSearchText("");
            }
        }

        protected virtual string GetFTSTableName()
        {
            string tableName = string.Format("{0}_FTS", _sobjectType);
            return tableName;
        }

        protected virtual string CalcLikeClause(string searchText)
        {
            string sanitizedSearchText = StringUtil.SafenSQLStringForMatchQuery(searchText);
            string retLikeClause = "";
            if (sanitizedSearchText.Length > 0)
            {
                string tableName = GetFTSTableName();
                retLikeClause = String.Format("([{0}].rowid IN (SELECT docid FROM {1} WHERE {2} MATCH '{3}'))",
                    _sobjectType, tableName, tableName, sanitizedSearchText);
                // consider adding SearchFields to the MATCH query
                HashSet<string> searchFieldSet = Setting.Instance.GetListViewContainsSearchFieldSet(_sobjectType);
                if (searchFieldSet != null && searchFieldSet.Count > 0)
                {
                    searchFieldSet.IntersectWith(ListFields);
                    string unsanitizedSearchText = StringUtil.SafenSQLString(searchText, true, "\"`;\\/");
                    StringBuilder likeQuery = new StringBuilder();
                    foreach (string field in searchFieldSet)
                    {
                        if (likeQuery.Length == 0)
                            likeQuery.Append("(");
                        else
                            likeQuery.Append(" OR ");
                        likeQuery.AppendFormat("{0} LIKE '%{1}%'", field, unsanitizedSearchText);
                    }
                    if (likeQuery.ToString().Length > 0)
                    {
                        likeQuery.Append(")");
                        retLikeClause = String.Format("({0} OR {1})",
                            retLikeClause, likeQuery.ToString());
                    }
                }
            }
            return retLikeClause;
        }

        protected virtual async void AsyncFilterContentForSearchText(string searchText)
        {
            IResultsController tmpRc = App.currentSession.getResultsController();
            ResultsCXR.setTyping(true);
            if (tmpRc is Garnovia.NativeResultsController)
                ResultsCXR.shallowBackupTo(tmpRc as Garnovia.NativeResultsController);
            var gen = 0;
            lock (_toAsyncWorkerLock)
            {
                _toAsyncWorkerGeneration++;
                gen = _toAsyncWorkerGeneration;
            }
            await Task.Run(() =>
            {               
                AsyncWorker(searchText, ref tmpRc);
            });
            AsyncResponse(tmpRc, gen);
            await Task.Delay(500);
            PostSearch(searchText);
        }

        public event EventHandler<string> OnSearchReturnedNoResults;
        private void PostSearch(string searchText)
        {
            if (ListDataSource.Count == 0)
            {
                OnSearchReturnedNoResults?.Invoke(this, searchText);
            }
        }

        protected void AsyncWorker(string searchText, ref IResultsController tmpRc)
        {
            string likeClause = CalcLikeClause(searchText);
            tmpRc.setLikeClause(likeClause);
            tmpRc.updateData(0);
        }

        protected virtual void AsyncResponse(IResultsController tmpRc, int gen)
        {
            lock (_toAsyncWorkerLock)
            {
                if (_toAsyncWorkerGeneration != gen)
                {
                    tmpRc.Dispose();
                    return;
                }
            }
            tmpRc.setTyping(false);
            if (tmpRc is Garnovia.NativeResultsController)
                ResultsCXR.restoreAndTakeFrom(tmpRc as Garnovia.NativeResultsController);
            ListDataSource.ResetAsync();
            tmpRc.Dispose();
        }
    }

    class PicklistSource : IPagedSourceProvider<IDictionary<string, string>>
    {
        public List<IDictionary<string, string>> DataSource { get; set; }
        public PicklistSource(List<IDictionary<string, string>> datasource)
        {
            DataSource = datasource;
        }
        public PagedSourceItemsPacket<IDictionary<string, string>> GetItemsAt(int pageoffset, int count, bool usePlaceholder)
        {
            return new PagedSourceItemsPacket<IDictionary<string, string>>()
            {
                LoadedAt = DateTime.Now,
                Items = DataSource.Select(items => items).Skip(pageoffset).Take(count)
            };
        }

        public int Count
        {
            get
            {
                return DataSource.Count;
            }
        }

        public int IndexOf(IDictionary<string, string> item)
        {
            return DataSource.IndexOf(item);
        }

        public void OnReset(int count)
        {
        }
    }

    class ListSource : IPagedSourceProvider<IDictionary<string, string>>
    {
        private IResultsController DataSource { get; set; }
        public ListSource(IResultsController datasource)
        {
            DataSource = datasource;
        }

        public PagedSourceItemsPacket<IDictionary<string, string>> GetItemsAt(int pageoffset, int count, bool usePlaceholder)
        {
            return new PagedSourceItemsPacket<IDictionary<string, string>>()
            {
                LoadedAt = DateTime.Now,
                Items = DataSource.getItemsAt(pageoffset, count)
            };
        }

        public int Count
        {
            get
            {
                if (DataSource.isReady() == false)
                    return 0;
                return (int)DataSource.cacheCount();
            }
        }

        public int IndexOf(IDictionary<string, string> item)
        {
            int index = -1;
            string tmpIndex;
            if (item != null && item.Count > 0
                && item.TryGetValue("__index", out tmpIndex)
                && int.TryParse(tmpIndex, out index) == false)
            {
                log.Error("LoadDataIfNecessary: item with no index!!");
                return -1;
            }
            return index;
        }

        public void OnReset(int count)
        {
            if (DataSource.isReady())
            {
                DataSource.updateData(0);
            }
        }
    }
}
