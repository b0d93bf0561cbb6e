/*
 * An observable list contract that adds batch add, insert, remove and replace-all operations, plus
 * replacing one index and refreshing one item. It keeps the collection and property change events.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace xpulsar.ListViewPerformance
{
    public interface IExtendedObservableCollection<T> : IList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        void AddRange(IEnumerable<T> items);
        void RemoveItems(IEnumerable<T> items);
        void ReplaceWith(IEnumerable<T> items);
        void ReplaceItem(int index, T item);
        void RefreshItem(T item);
        void InsertRange(int index, IEnumerable<T> items);
    }
}
