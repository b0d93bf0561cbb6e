/*
 * An item shown by name whose selected state can be read and set.
 */
namespace xpulsar.Views
{
    public interface IDisplayableItem
    {
        string Name { get; }
        bool IsSelected { get; set; }
    }
}
