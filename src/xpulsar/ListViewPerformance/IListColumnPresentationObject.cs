namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// RawValue holds the stored value and PresentationValue holds the formatted text for display.
    /// </summary>
    public interface IListColumnPresentationObject : IBindable
    {
        /// <summary>
        /// Gets the listviewcolumn identifier.
        /// </summary>
        /// <value>The identifier.</value>
        string Id { get; }
        /// <summary>
        /// Gets the listviewcolumn value.
        /// </summary>
        /// <value>The raw value.</value>
        string RawValue { get; }
        /// <summary>
        /// Gets the listviewcolumn presentation value.
        /// </summary>
        /// <value>The presentation value.</value>
        string PresentationValue { get; }
        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        string Header { get; }
    }
}
