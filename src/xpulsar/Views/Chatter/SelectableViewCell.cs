/*
 * A view cell that carries its own selection flag.
 */
using Xamarin.Forms;

namespace xpulsar.Views.Chatter
{
    class SelectableViewCell : ViewCell
    {
        public bool IsSelected { get; set; }
    }
}
