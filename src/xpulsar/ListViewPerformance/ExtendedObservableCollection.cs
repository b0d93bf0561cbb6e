using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// ObservableCollection with the bulk operations of IExtendedObservableCollection. A bulk
    /// change raises one Reset instead of one event per item.
    /// </summary>
    public class ExtendedObservableCollection<T> : ObservableCollection<T>, IExtendedObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            InsertRange(Count, items);
        }

        /// <summary>
        /// Inserting nothing raises nothing: a Reset has a list view draw its rows anew, and its
        /// last row asks for more again.
        /// </summary>
        public void InsertRange(int index, IEnumerable<T> items)
        {
            CheckReentrancy();
            int count = Count;
            foreach (var item in items.ToList())
                Items.Insert(index++, item);
            if (Count > count)
                RaiseReset();
        }

        public void RemoveItems(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items.ToList())
                Items.Remove(item);
            RaiseReset();
        }

        public void ReplaceWith(IEnumerable<T> items)
        {
            CheckReentrancy();
            var newItems = items.ToList();
            Items.Clear();
            foreach (var item in newItems)
                Items.Add(item);
            RaiseReset();
        }

        public void ReplaceItem(int index, T item)
        {
            this[index] = item;
        }

        /// <summary>
        /// Raises a Replace of the item by itself, so views bound to it redraw it.
        /// </summary>
        public void RefreshItem(T item)
        {
            var index = IndexOf(item);
            if (index < 0)
                return;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, index));
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
