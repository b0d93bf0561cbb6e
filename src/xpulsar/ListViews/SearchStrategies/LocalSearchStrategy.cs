namespace xpulsar.ListViews.SearchStrategies
{
    /// <summary>
    /// Search runs over the locally synced records.
    /// </summary>
    public class LocalSearchStrategy : ISearchStrategy
    {
        public string SearchPlaceholderText => Resources.AppResources.SearchRecords;

        public bool UsingOnlineSearch => false;
    }
}
