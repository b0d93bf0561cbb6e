/*
 * A bindable holder for one bottom toolbar entry, whose text, command, automation id and icon are
 * filled in after construction.
 */
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    public class BottomToolbarItemPresentationObject : Bindable, IBottomToolbarItemPresentationObject
    {
        public string Text { get; set; }
        public ICommand Command { get; set; }
        public string AutomationId { get; set; }
        public LightningBaseIcon Icon { get; set; }
    }
}
