namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// The command builders of the object list screen; each is bound to its view model through
    /// RegisterDataContext before its command is built.
    /// </summary>
    public interface IInitializeNewObjectListViewModelCommandBuilder : IAsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>
    {
    }

    public interface ILoadMoreItemsForObjectListCommandBuilder : IAsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>
    {
    }

    public interface ILoadObjectListHeadersCommandBuilder : IAsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>
    {
    }

    public interface ISearchQueryCommandBuilder : IAsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>
    {
    }

    public interface IPinListCommandBuilder : IAsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>
    {
    }

    public interface IObjectListHeaderSelectedCommandBuilder : IAsyncGuardedDataContextCommandBuilder<INewObjectListViewModel, IHeaderPresentationObject>
    {
    }

    public interface IObjectListItemSelectedCommandBuilder : IAsyncGuardedDataContextCommandBuilder<INewObjectListViewModel, IListPresentationObject>
    {
    }
}
