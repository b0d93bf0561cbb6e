/*
 * Holds one feed attachment for display: its title, its record IDs, its value and whether it is
 * currently selected.
 */
using Xamarin.Forms;
using xpulsar.Views;

namespace xpulsar.Util
{
    internal class AttachmentItem : IDisplayableItem
    {
        public string Name { get; set; }
        public string SObjectId { get; set; }
        public string RecordId { get; set; }
        public string FeedEntityId { get; set; }
        public string Value { get; set; }
        public bool IsSelected { get; set; }
    }
}
