/*
 * Handles a header tap: marks only the tapped header as selected, comparing by reference, then
 * empties the loaded items and runs LoadMoreItemsCommand to load them again.
 */
using System.Threading.Tasks;

namespace xpulsar.ListViewPerformance
{
	public class ObjectListHeaderSelectedCommandBuilder : AsyncGuardedDataContextCommandBuilder<INewObjectListViewModel, IHeaderPresentationObject>, IObjectListHeaderSelectedCommandBuilder
	{
		protected override Task ExecuteCommandAction(IHeaderPresentationObject item)
		{
			foreach (var header in DataContext.Headers)
			{
				header.Selected = header == item;
			}

			DataContext.Items.Clear();

			DataContext.LoadMoreItemsCommand.Execute(null);
			return Task.CompletedTask;
		}
	}
}
