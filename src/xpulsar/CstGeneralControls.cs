using System;

using Xamarin.Forms;


namespace xpulsar
{
    // a 100% wide 1px thin line
    public class cHorizontalLine : BoxView
    {
        public cHorizontalLine()
        {
            Color = Cst.COLOR_LINE;
            WidthRequest = 100; // required or can't see it - fliping xaml via .OnPlatform<> would be a better choice...
            // Height and width are in device-independent units, so the line is one unit thick, not
            // one pixel.
            HeightRequest = 1;
        }
    }

    // LINK BUTTON DERIVITIVE
    public class cLinkButton : LUButton
    {
        public int Index { get; set; }
        public string RecordId { get; set; }

        public cLinkButton()
        {

            // The colour is read on each construction, so every new button uses the current link
            // colour setting.
            TextColor = Setting.Instance.colorForLinks;
            BackgroundColor = Color.Transparent;
            HeightRequest = 44;

            // A transparent, zero-width border makes the button look like plain text.
            BorderColor = Color.Transparent;
            BorderWidth = 0;
        }
    }


}
