/*
 * Describes a sortable column header whose selection and direction can change; Ascending is the
 * default direction value.
 */
namespace xpulsar.ListViewPerformance
{
    public enum SortDirection
    {
        Ascending = 0,
        Descending = 1
    }

    public interface IHeaderPresentationObject : IBindable
    {
        string Id { get; }
        string Title { get; }
        SortDirection Direction { get; set; }
        bool Selected { get; set; }
    }
}
