/*
 * Adds the next batch of records to an object list view model and refreshes its total record
 * count. ExecuteCommandAction starts the count query, then awaits the item load. The count query
 * is built from the view model's list view, search, headers, filters and where clause and run
 * through the subsystem adapter on the thread pool. Its RECORD_COUNT value is parsed into
 * ItemsCount. Items come from the shared load action, registered with the same data context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garnovia;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    public class LoadMoreItemsForObjectListCommandBuilder: AsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>, ILoadMoreItemsForObjectListCommandBuilder
    {
        /// <summary>
        /// Column read from the first result row; its value must parse as an integer or int.Parse
        /// throws.
        /// </summary>
        private const string CountString = "RECORD_COUNT";

        private readonly IObjectListQueryFactory _objectListQueryFactory;

        private readonly ISalesforceSubsystemAdapter _salesforceSubsystemAdapter;

        private readonly IObjectListPresentationDataService _objectListPresentationDataService;

        private readonly ILoadItemsForObjectListAction _loadItemsForObjectListAction;

        public LoadMoreItemsForObjectListCommandBuilder(
            IObjectListQueryFactory objectListQueryFactory, 
            ISalesforceSubsystemAdapter salesforceSubsystemAdapter,
            IObjectListPresentationDataService objectListPresentationDataService,
            ILoadItemsForObjectListAction loadItemsForObjectListAction)
        {
            _objectListQueryFactory = objectListQueryFactory;
            _salesforceSubsystemAdapter = salesforceSubsystemAdapter;
            _objectListPresentationDataService = objectListPresentationDataService;
            _loadItemsForObjectListAction = loadItemsForObjectListAction;
        }

        public override void RegisterDataContext(INewObjectListViewModel dataContext)
        {
            base.RegisterDataContext(dataContext);
            // The load action gets the same view model, so both read and update one list state.
            _loadItemsForObjectListAction.RegisterDataContext(dataContext);
        }

        protected override async Task ExecuteCommandAction()
        {
            LoadCount();
            await LoadDataIfNotExists();
        }

        private async Task LoadCount()
        {
            var countQuery = _objectListQueryFactory.BuildCountQuery(DataContext.Parameter,
                DataContext.SelectedListView.Id, 
                DataContext.ListViewKeyForObtainingFieldsInfo, 
                DataContext.Items.Count,
                DataContext.SearchQuery,
                DataContext.Headers.ToList(), 
                DataContext.Filters.ToList(),
                DataContext.WhereClause);
            
            var resultObj = await MakeQuery(countQuery);

            if (resultObj != null)
            {
                // Only the first row is used, even if the query returns more.
                var resultDic = resultObj.FirstOrDefault().toDictionary();
                var totalCountStr = resultDic[CountString];

                DataContext.ItemsCount = int.Parse(totalCountStr);
            }
        }

        private async Task LoadDataIfNotExists()
        {
            // The current count is passed on; with 50 items loaded, the action receives 50, and
            // what it returns is appended to Items rather than replacing them.
            var items = await _loadItemsForObjectListAction.ExecuteGuarded(DataContext.Items.Count);

            DataContext.Items.AddRange(items);
        }

        private Task<SObjectDataList> MakeQuery(string query)
        {
            // Task.Run unwraps the inner Task the lambda returns, so callers await an
            // SObjectDataList directly while readSqlList runs on the thread pool.
            return Task.Run(() =>
            {
                var error = new ErrorContainer();

                var result = new SObjectDataList();

                // readSqlList fills result in place and reports its status through the returned
                // int.
                var val = _salesforceSubsystemAdapter.readSqlList(error, query, result);

                // Any result other than DB_RESULT_OK yields null and the contents of the
                // ErrorContainer are dropped, so callers treat null as "no data".
                switch (val)
                {
                    case (int)DbResult_t.DB_RESULT_OK:
                        return Task.FromResult(result);
                    default:
                        return Task.FromResult<SObjectDataList>(null);
                }
            });
        }
    }
}
