/*
 * Describes one list row: an id, a settable index, a data count and its column values as an
 * observable collection.
 */
namespace xpulsar.ListViewPerformance
{
    public interface IListPresentationObject : IBindable 
    {
        int DataCount { get; }

        string Id { get; }

        int Index {get; set;}

        IExtendedObservableCollection<IListColumnPresentationObject> Items { get; }
    }
}
