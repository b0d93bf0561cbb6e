/*
 * Represents one list row by its id, turning each field pair into a column labeled by the header
 * at the same position.
 */
using System.Collections.Generic;
using System.Linq;

namespace xpulsar.ListViewPerformance
{
    public class ListPresentationObject : Bindable, IListPresentationObject
    {
        public IExtendedObservableCollection<IListColumnPresentationObject> Items { get; } = new ExtendedObservableCollection<IListColumnPresentationObject>();

        public ListPresentationObject(string sobjectType, string id, List<KeyValuePair<string, string>> pairs, IList<string> headers)
        {
            Id = id;
            // Headers must have at least as many entries as there are pairs, because pair i reads
            // headers[i].
            Items.AddRange(pairs.Select((p, i) => new ListColumnPresentationObject(sobjectType, p, headers[i])));
        } 
        
        public int DataCount => Items.Count;
        public string Id { get; }
        public int Index { get; set; }
    }
}
