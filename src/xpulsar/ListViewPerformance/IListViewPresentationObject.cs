namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// A list view as the selector shows it, with an Id used as the list view key.
    /// </summary>
    public interface IListViewPresentationObject : IBindable
    {
        /// <summary>
        /// Gets the listview identifier.
        /// </summary>
        /// <value>The identifier.</value>
        string Id { get; }
        /// <summary>
        /// Gets the Listview name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }
    }
}
