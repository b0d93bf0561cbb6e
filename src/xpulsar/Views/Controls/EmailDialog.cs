/*
 * Builds the body of an email-composition dialog on top of DialogContentView. It sets the dialog
 * title, then stacks three labeled single-line entry rows for To, Cc/Bcc and Subject, each
 * followed by a horizontal line. Below them is a multi-line editor prefilled with a "Sent by"
 * footer. It also makes the right-hand button visible and binds it to a command that shows a
 * loader, waits two seconds and hides it again.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;

namespace xpulsar.Views.Controls
{
    public class EmailDialog : DialogContentView
    {
        public EmailDialog(string title, AttachmentModel attch = null)
        {
            TitleLabel.Text = title;

            var topStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10)
            };

            RightButton.Clicked = new Command(async () =>
            {
                await Popup.ShowLoader("Doing something");
                await Task.Delay(2000);
                Popup.HideLoader();
            });
            RightButton.IsVisible = true;

            // Each row is a horizontal StackLayout that pairs a label with a fixed width of 65 and
            // an entry, so the three entries line up at the same horizontal offset.
            topStack.Children.Add(new StackLayout
            {
                Children =
                {
                    new LULabel {Text = global::Resources.AppResources.EmailDialog_EmailDialog_To_, WidthRequest = 65, TextColor = Cst.COLOR_TEXT_FG, VerticalTextAlignment = TextAlignment.Center},
                    new cEntry()
                },
                Orientation = StackOrientation.Horizontal
            });

            topStack.Children.Add(new cHorizontalLine());

            topStack.Children.Add(new StackLayout
            {
                Children =
                {
                    new LULabel {Text = global::Resources.AppResources.EmailDialog_EmailDialog_Cc_Bcc_, WidthRequest = 65, TextColor = Cst.COLOR_TEXT_FG, VerticalTextAlignment = TextAlignment.Center},
                    new cEntry()
                },
                Orientation = StackOrientation.Horizontal
            });

            topStack.Children.Add(new cHorizontalLine());

            topStack.Children.Add(new StackLayout
            {
                Children =
                {
                    new LULabel {Text = global::Resources.AppResources.EmailDialog_EmailDialog_Subject_, WidthRequest = 65, TextColor = Cst.COLOR_TEXT_FG, VerticalTextAlignment = TextAlignment.Center},
                    new cEntry()
                },
                Orientation = StackOrientation.Horizontal
            });

            topStack.Children.Add(new cHorizontalLine());

            #region "Footer Text"
            string emailFooter = "Pulsar for Salesforce";
            // The footer opens with three newlines so the user's message starts on a blank area
            // above the signature; string.Format places emailFooter into the resource's first
            // placeholder.
            string senderEmailWithNewLine = "\n\n\n";
            senderEmailWithNewLine += string.Format(global::Resources.AppResources.EmailDialog_EmailDialog_Sent_by__0__, emailFooter);
            senderEmailWithNewLine += "\n";
            senderEmailWithNewLine += "https://www.vendor.example";
            #endregion

            // FillAndExpand lets the editor take the vertical space left over by the fixed rows in
            // topStack.
            topStack.Children.Add(new Editor
            {
                Text = senderEmailWithNewLine,
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            });


            Content = topStack;
        }

      
    }
}
