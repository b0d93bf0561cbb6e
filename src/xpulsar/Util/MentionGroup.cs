/*
 * Observable collection of Mention items labelled by a GroupName string.
 */
using System.Collections.ObjectModel;

namespace xpulsar.Util
{
    public class MentionGroup : ObservableCollection<Mention>
    {
        public string GroupName { get; set; }
    }
}
