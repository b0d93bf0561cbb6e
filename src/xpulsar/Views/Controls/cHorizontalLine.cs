/*
 * Divider drawn as a box one unit high in the app's line colour, with a width request of 100.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.Views.Controls
{
    public class cHorizontalLine : BoxView
    {
        public cHorizontalLine()
        {
            Color = Cst.COLOR_LINE;
            WidthRequest = 100;
            HeightRequest = 1;
        }
    }
}
