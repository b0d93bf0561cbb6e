using System.Threading.Tasks;

namespace xpulsar.ListViewPerformance
{
	/// <summary>
	/// Runs the search typed in SearchQuery: the list is loaded again from its first page.
	/// </summary>
	public class SearchQueryCommandBuilder : AsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>, ISearchQueryCommandBuilder
	{
		protected override Task ExecuteCommandAction()
		{
			DataContext.Items.Clear();
			DataContext.LoadMoreItemsCommand.Execute(null);
			return Task.CompletedTask;
		}
	}
}
