/*
 * Entry preset with the app's text colour, regular font family, font size 12 and a white
 * background, stretching across its row.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.Views.Controls
{
    public class cEntry : Entry
    {
        public cEntry()
        {
            BackgroundColor = Color.White;
            TextColor = Cst.COLOR_TEXT_FG;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            FontFamily = Setting.Instance.FontFamilyRegular;
            FontSize = 12;
        }
    }
}
