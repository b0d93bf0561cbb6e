/*
 * Two guarded actions that load an object list from the local Salesforce subsystem for a shared
 * INewObjectListViewModel. Both build a query from the view model's object type, selected list
 * view, search text, headers, filters and where clause plus the int parameter, run it on the
 * thread pool through readSqlList, and work on the returned rows. The count action reads a single
 * RECORD_COUNT value, while the items action starts the count and then turns the selected rows
 * into presentation objects. The items action forwards its data context to the count action, so
 * registering the items action registers both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garnovia;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
	public class LoadItemsCountForObjectListAction : GuardedDataContextResultAction<INewObjectListViewModel, int, int>, ILoadItemsCountForObjectListAction
	{
		/// <summary>
		/// Key looked up in the first returned row to read the count.
		/// </summary>
		private const string CountString = "RECORD_COUNT";

		private readonly IObjectListQueryFactory _objectListQueryFactory;
		private readonly ISalesforceSubsystemAdapter _salesforceSubsystemAdapter;
		public LoadItemsCountForObjectListAction(
			IObjectListQueryFactory objectListQueryFactory,
			ISalesforceSubsystemAdapter salesforceSubsystemAdapter)
		{
			_objectListQueryFactory = objectListQueryFactory;
			_salesforceSubsystemAdapter = salesforceSubsystemAdapter;
		}

		private Task<SObjectDataList> MakeQuery(string query)
		{
			// The subsystem read blocks, so it runs on the thread pool. The result is null when
			// the read does not return DB_RESULT_OK.
			return Task.Run(() =>
			{

				var ec = new ErrorContainer();
				var retResult = new SObjectDataList();

				var result = (DbResult_t)_salesforceSubsystemAdapter.readSqlList(ec, query, retResult);
				if (result == DbResult_t.DB_RESULT_OK)
				{
					return Task.FromResult(retResult);
				}

				return null;
			});
		}

		/// <summary>
		/// The parameter goes to BuildCountQuery unchanged. Only the first row is read, and its
		/// RECORD_COUNT text is parsed with int.Parse, so "42" yields 42. A null query result
		/// yields 0, and any exception is caught by ExecuteGuarded, which then returns the default
		/// of 0.
		/// </summary>
		protected override async Task<int> Execute(int parameter)
		{
			var query = _objectListQueryFactory.BuildCountQuery(
				DataContext.Parameter,
				DataContext.SelectedListView.Id,
				DataContext.ListViewKeyForObtainingFieldsInfo,
				parameter,
				DataContext.SearchQuery,
				DataContext.Headers.ToList(),
				DataContext.Filters.ToList(),
				DataContext.WhereClause);

			var result = await MakeQuery(query);
			if (result != null)
			{
				var presentationValuePairs = (result.FirstOrDefault()).toDictionary();
				var count = presentationValuePairs[CountString];

				return int.Parse(count);
			}

			return 0;
		}
	}


	public class LoadItemsForObjectListAction : GuardedDataContextResultAction<INewObjectListViewModel, int, List<IListPresentationObject>>, ILoadItemsForObjectListAction
	{
		private readonly IObjectListQueryFactory _objectListQueryFactory;
		private readonly ISalesforceSubsystemAdapter _salesforceSubsystemAdapter;
		private readonly IObjectListPresentationDataService _objectListPresentationDataService;
		private readonly ILoadItemsCountForObjectListAction _loadItemsCountForObjectListAction;
		public LoadItemsForObjectListAction(
			IObjectListQueryFactory objectListQueryFactory,
			ISalesforceSubsystemAdapter salesforceSubsystemAdapter,
			IObjectListPresentationDataService objectListPresentationDataService,
			ILoadItemsCountForObjectListAction loadItemsCountForObjectListAction)
		{
			_objectListQueryFactory = objectListQueryFactory;
			_salesforceSubsystemAdapter = salesforceSubsystemAdapter;
			_objectListPresentationDataService = objectListPresentationDataService;
			_loadItemsCountForObjectListAction = loadItemsCountForObjectListAction;
		}

		/// <summary>
		/// Keeps the count action pointed at the same view model, since its Execute also reads
		/// DataContext.
		/// </summary>
		public override void RegisterDataContext(INewObjectListViewModel dataContext)
		{
			base.RegisterDataContext(dataContext);
			_loadItemsCountForObjectListAction.RegisterDataContext(dataContext);
		}

		private Task<SObjectDataList> MakeQuery(string query)
		{
			return Task.Run(() =>
			{

				var ec = new ErrorContainer();
				var retResult = new SObjectDataList();

				var result = (DbResult_t)_salesforceSubsystemAdapter.readSqlList(ec, query, retResult);
				if (result == DbResult_t.DB_RESULT_OK)
				{
					return Task.FromResult(retResult);
				}

				return null;
			});
		}

		protected override async Task<List<IListPresentationObject>> Execute(int parameter)
		{
			// The count is started without being awaited, so the select query proceeds alongside
			// it.
			_loadItemsCountForObjectListAction.ExecuteGuarded(parameter);

			var sobjectType = DataContext.Parameter;
			var listViewKeyToUse = DataContext.ListViewKeyForObtainingFieldsInfo;

			// Field labels for the list view, handed to CreatePresentation as the column headers.
			var headers = _salesforceSubsystemAdapter.getListViewFieldLabelList(sobjectType, listViewKeyToUse);

			// Query building, the read and the conversion of rows into presentation objects all
			// run on the thread pool.
			var list = await Task.Run(async () =>
			{
				var query = _objectListQueryFactory.BuildSelectQuery(
					sobjectType,
					DataContext.SelectedListView.Id,
					DataContext.ListViewKeyForObtainingFieldsInfo,
					parameter,
					DataContext.SearchQuery,
					DataContext.Headers.ToList(),
					DataContext.Filters.ToList(),
					DataContext.WhereClause);

				var result = await MakeQuery(query);
				return _objectListPresentationDataService.CreatePresentation(sobjectType, DataContext.ListViewKeyForObtainingFieldsInfo, result, headers);
			});

			return list;
		}
	}
}
