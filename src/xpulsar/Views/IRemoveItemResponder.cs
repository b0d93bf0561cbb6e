/*
 * Receives callbacks when a displayed item is removed or tapped.
 */
namespace xpulsar.Views
{
    public interface IRemoveItemResponder
    {
        void ItemRemoved(IDisplayableItem item);
        void ItemTapped(IDisplayableItem item);
    }
}
