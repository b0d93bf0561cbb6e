// Stand-in for AlphaChiTech.Virtualization: a paged source that fetches pages from its provider as they are read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlphaChiTech.Virtualization
{
    public class PagedSourceItemsPacket<T>
    {
        public IEnumerable<T> Items { get; set; }
        public DateTime LoadedAt { get; set; }
    }

    /// <summary>The source of the items: read a page at an item offset, count, find an item, hear of a reset.</summary>
    public interface IPagedSourceProvider<T>
    {
        PagedSourceItemsPacket<T> GetItemsAt(int pageoffset, int count, bool usePlaceholder);
        int Count { get; }
        int IndexOf(T item);
        void OnReset(int count);
    }

    public class CountChangedEventArgs : EventArgs
    {
        public CountChangedEventArgs(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }

    internal interface IPageKeeper
    {
        void ReclaimPages();
    }

    /// <summary>
    /// Items are kept in pages of pageSize items, each filled by requests of fetchSize items when
    /// one of its items is first read. At most maximumPages pages are kept, and pages unread for
    /// coldReclaimSeconds are dropped (-1: no limit); dropped pages are fetched again when read.
    /// Items removed here are left out of the provider's items until the next reset. The page
    /// reclaimer and expiry comparer are not used: the manager reclaims pages itself.
    /// </summary>
    public class PaginationManager<T> : IPageKeeper
    {
        class Page
        {
            public List<T> Items;
            public DateTime LastUsed;
        }

        readonly IPagedSourceProvider<T> _provider;
        readonly int _fetchSize;
        readonly int _pageSize;
        readonly int _maximumPages;
        readonly int _coldReclaimSeconds;
        readonly object _lock = new object();
        readonly Dictionary<int, Page> _pages = new Dictionary<int, Page>();
        readonly List<int> _removed = new List<int>();   // provider indexes, ascending
        int _providerCount = -1;
        int _lastReportedCount = -1;

        public PaginationManager(IPagedSourceProvider<T> provider, object pageReclaimer = null, object comparer = null,
            int fetchSize = 100, int pageSize = 100, int maximumPages = 100, int coldReclaimSeconds = -1, string sectionName = "")
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
            _pageSize = pageSize > 0 ? pageSize : 100;
            _fetchSize = fetchSize > 0 ? Math.Min(fetchSize, _pageSize) : _pageSize;
            _maximumPages = maximumPages;
            _coldReclaimSeconds = coldReclaimSeconds;
            VirtualizationManager.Instance.Register(this);
        }

        public event EventHandler<CountChangedEventArgs> CountChanged;

        internal int Count
        {
            get {
                int count;
                lock (_lock) {
                    if (_providerCount < 0)
                        _providerCount = Math.Max(0, _provider.Count);
                    count = Math.Max(0, _providerCount - _removed.Count);
                }
                ReportCount(count);
                return count;
            }
        }

        internal T GetAt(int index)
        {
            lock (_lock) {
                int source = SourceIndex(index);
                int pageIndex = source / _pageSize;
                if (!_pages.TryGetValue(pageIndex, out Page page)) {
                    page = new Page { Items = Fetch(pageIndex * _pageSize) };
                    _pages[pageIndex] = page;
                }
                page.LastUsed = DateTime.UtcNow;
                int offset = source - pageIndex * _pageSize;
                return offset < page.Items.Count ? page.Items[offset] : default(T);
            }
        }

        /// <summary>The item's index here, or -1.</summary>
        internal int IndexOf(T item)
        {
            lock (_lock) {
                int source = SourceIndexOf(item);
                if (source < 0 || _removed.BinarySearch(source) >= 0)
                    return -1;
                return source - _removed.Count(r => r < source);
            }
        }

        /// <summary>Leaves the item at that index out; returns it.</summary>
        internal T RemoveAt(int index)
        {
            T item;
            lock (_lock) {
                item = GetAt(index);
                int source = SourceIndex(index);
                _removed.Insert(~_removed.BinarySearch(source), source);
            }
            ReportCount(Count);
            return item;
        }

        /// <summary>Drops every page and removal and lets the provider know; the count is read again.</summary>
        internal void Reset()
        {
            int count;
            lock (_lock) {
                _pages.Clear();
                _removed.Clear();
                _provider.OnReset(Math.Max(0, _provider.Count));
                _providerCount = Math.Max(0, _provider.Count);
                count = _providerCount;
            }
            ReportCount(count);
        }

        void IPageKeeper.ReclaimPages()
        {
            lock (_lock) {
                if (_coldReclaimSeconds > 0) {
                    var cold = DateTime.UtcNow.AddSeconds(-_coldReclaimSeconds);
                    foreach (var key in _pages.Where(p => p.Value.LastUsed < cold).Select(p => p.Key).ToList())
                        _pages.Remove(key);
                }
                if (_maximumPages > 0 && _pages.Count > _maximumPages) {
                    foreach (var key in _pages.OrderBy(p => p.Value.LastUsed).Take(_pages.Count - _maximumPages).Select(p => p.Key).ToList())
                        _pages.Remove(key);
                }
            }
        }

        List<T> Fetch(int start)
        {
            var items = new List<T>(_pageSize);
            while (items.Count < _pageSize) {
                int count = Math.Min(_fetchSize, _pageSize - items.Count);
                var packet = _provider.GetItemsAt(start + items.Count, count, false);
                int before = items.Count;
                if (packet?.Items != null)
                    items.AddRange(packet.Items.Take(count));
                if (items.Count - before < count)
                    break;
            }
            return items;
        }

        int SourceIndex(int index)
        {
            int source = index;
            foreach (int removed in _removed) {
                if (removed <= source)
                    source++;
                else
                    break;
            }
            return source;
        }

        int SourceIndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            foreach (var page in _pages) {
                int offset = page.Value.Items.FindIndex(i => comparer.Equals(i, item));
                if (offset >= 0)
                    return page.Key * _pageSize + offset;
            }
            return _provider.IndexOf(item);
        }

        void ReportCount(int count)
        {
            if (count == _lastReportedCount)
                return;
            bool first = _lastReportedCount < 0;
            _lastReportedCount = count;
            if (!first)
                VirtualizationManager.Instance.RunOnUIThread(() => CountChanged?.Invoke(this, new CountChangedEventArgs(count)));
        }
    }
}
