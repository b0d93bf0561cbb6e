/*
 * Describes one bottom toolbar button: its label, command, automation id and icon, all settable
 * for binding.
 */
using System.Windows.Input;

namespace xpulsar.ListViewPerformance
{
    public interface IBottomToolbarItemPresentationObject
    {
        string Text { get; set; }
        ICommand Command { get; set; }
        string AutomationId { get; set; }
        xpulsar.Util.LightningBaseIcon Icon { get; set; }
    }
}
