namespace xpulsar.ListViews.SearchStrategies
{
    /// <summary>
    /// Search goes to the server.
    /// </summary>
    public class OnlineSearchStrategy : ISearchStrategy
    {
        public string SearchPlaceholderText => Resources.AppResources.SearchRecords;

        public bool UsingOnlineSearch => true;
    }
}
