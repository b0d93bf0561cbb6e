using System.Collections.Generic;

namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// The parameter is the number of items already loaded, so the next page starts after them.
    /// </summary>
    public interface ILoadItemsForObjectListAction : IGuardedDataContextResultAction<INewObjectListViewModel, int, List<IListPresentationObject>>
    {
    }

    public interface ILoadItemsCountForObjectListAction : IGuardedDataContextResultAction<INewObjectListViewModel, int, int>
    {
    }
}
