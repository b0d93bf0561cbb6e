/*
 * Wraps a private Dictionary, passing every read and write through to it and raising
 * CollectionChanged after each change that succeeds. The indexer setter and both Add and Remove
 * overloads all end in Add(key, value) or Remove(key), so each change raises one event: Add,
 * Replace, Remove, or Reset for Clear. Lookups, copying and enumeration go straight to the inner
 * dictionary and raise nothing. Handlers run on the calling thread after the inner dictionary has
 * been updated, so they see the new contents.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace xpulsar.Util
{
    /// <summary>
    /// A dictionary that raises CollectionChanged for every added, replaced or removed pair.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged
    {
        /// <summary>
        /// Holds all the state, and is changed only through the members below, which keeps the
        /// events in step with the contents.
        /// </summary>
        private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public TValue this[TKey key]
        {
            get { return dictionary[key]; }
            set
            {
                TValue oldValue;
                // Replace passes the new pair as the new item and the old pair as the old item, so
                // setting "a" from 1 to 2 reports ("a", 2) and then ("a", 1). The event is raised
                // even when the value does not change.
                if (dictionary.TryGetValue(key, out oldValue))
                {
                    dictionary[key] = value;
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, oldValue)));
                }
                else
                {
                    // For a key that is missing, going through Add makes the event an Add rather
                    // than a Replace.
                    Add(key, value);
                }
            }
        }

        public ICollection<TKey> Keys => dictionary.Keys;
        public ICollection<TValue> Values => dictionary.Values;
        public int Count => dictionary.Count;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            // A duplicate or null key makes Dictionary.Add throw before the event line is reached,
            // so a failed add raises no notification.
            dictionary.Add(key, value);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            TValue value;
            // The value is read before removal so the Remove event can carry the removed pair. A
            // missing key returns false and raises no event.
            if (!dictionary.TryGetValue(key, out value))
                return false;
            dictionary.Remove(key);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                new KeyValuePair<TKey, TValue>(key, value)));
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Contains needs both the key and the value to match, so a pair whose key exists with
            // a different value is left in place and false is returned.
            return Contains(item) && Remove(item.Key);
        }

        public void Clear()
        {
            dictionary.Clear();
            // Reset is raised even when the dictionary was already empty, and it carries no items.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => dictionary.ContainsKey(key);
        public bool TryGetValue(TKey key, out TValue value) => dictionary.TryGetValue(key, out value);
        /// <summary>
        /// The cast is needed because Dictionary implements the pair-based Contains and CopyTo only
        /// explicitly.
        /// </summary>
        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item);
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => dictionary.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => dictionary.GetEnumerator();
    }
}
