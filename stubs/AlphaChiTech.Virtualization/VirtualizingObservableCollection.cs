// Stand-in for AlphaChiTech.Virtualization: an observable list whose items are read page by page from a PaginationManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;

namespace AlphaChiTech.Virtualization
{
    /// <summary>
    /// A list view reads it like any list; items are fetched when read. Items cannot be added here:
    /// they come from the provider. Change events are raised on the UI thread
    /// (VirtualizationManager.UIThreadExcecuteAction).
    /// </summary>
    public class VirtualizingObservableCollection<T> : IList<T>, IReadOnlyList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public VirtualizingObservableCollection(PaginationManager<T> provider)
        {
            Provider = provider;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public PaginationManager<T> Provider { get; set; }

        /// <summary>When set, an exception thrown by a change handler is dropped instead of passed on.</summary>
        public bool SupressEventErrors { get; set; }

        public int Count => Provider.Count;

        public T this[int index]
        {
            get {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return Provider.GetAt(index);
            }
        }

        /// <summary>Fetches everything again from the provider, then tells the listeners.</summary>
        public async Task ResetAsync()
        {
            var provider = Provider;
            await Task.Run(provider.Reset).ConfigureAwait(false);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            var item = Provider.RemoveAt(index);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public IEnumerator<T> GetEnumerator()
        {
            int count = Count;
            for (int i = 0; i < count; i++)
                yield return Provider.GetAt(i);
        }

        void Raise(NotifyCollectionChangedEventArgs args)
        {
            VirtualizationManager.Instance.RunOnUIThread(() => {
                try {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
                    CollectionChanged?.Invoke(this, args);
                } catch (Exception) when (SupressEventErrors) {
                }
            });
        }

        public int IndexOf(T item) => Provider.IndexOf(item);
        public bool Contains(T item) => IndexOf(item) >= 0;

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (var item in this)
                array[arrayIndex++] = item;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        T IList<T>.this[int index]
        {
            get => this[index];
            set => throw new NotSupportedException("The items come from the provider");
        }

        bool ICollection<T>.IsReadOnly => false;
        /// <summary>
        /// Adding, inserting, setting an item and clearing all throw in this stub, whereas the
        /// library's collection hands such edits on to an editable provider.
        /// </summary>
        void ICollection<T>.Add(T item) => throw new NotSupportedException("The items come from the provider");
        void IList<T>.Insert(int index, T item) => throw new NotSupportedException("The items come from the provider");
        void ICollection<T>.Clear() => throw new NotSupportedException("The items come from the provider");

        object IList.this[int index]
        {
            get => this[index];
            set => throw new NotSupportedException("The items come from the provider");
        }

        bool IList.IsFixedSize => false;
        bool IList.IsReadOnly => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;

        int IList.Add(object value) => throw new NotSupportedException("The items come from the provider");
        void IList.Insert(int index, object value) => throw new NotSupportedException("The items come from the provider");
        void IList.Clear() => throw new NotSupportedException("The items come from the provider");
        bool IList.Contains(object value) => value is T item && Contains(item);
        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;
        void IList.Remove(object value)
        {
            if (value is T item)
                Remove(item);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (var item in this)
                array.SetValue(item, index++);
        }
    }
}
