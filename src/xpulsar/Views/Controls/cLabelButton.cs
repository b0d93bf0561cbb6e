/*
 * Label that acts as a link button. Setting Clicked installs a tap handler that runs the given
 * command. RecordId, Index and Model carry record data alongside it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.Views.Controls
{
    public class cLabelButton : LULabel
    {
        public string RecordId { get; set; }
        public int Index { get; set; }
        public Object Model { get; set; }

        public Command Clicked
        {
            set
            {
                // Clearing first keeps a single tap recognizer, so assigning Clicked again
                // replaces the command instead of adding a second one.
                GestureRecognizers.Clear();
                GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = value
                });
            }
        }

        public cLabelButton() : base()
        {
            TextColor = Cst.COLOR_BTN_LINK_FG;
            VerticalOptions = LayoutOptions.Center;
            FontSize = 14;
        }
    }
}
