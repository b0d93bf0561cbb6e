/*
 * Builds a dialog body made of a header row, a thin horizontal line and a content area that fills
 * the remaining space. The header holds a left button, a centered title and a right button that
 * starts hidden, all inside a light gray padded frame. Callers place their view through the
 * Content property, which sends it into the inner area instead of replacing the whole layout, and
 * wraps it in a ScrollView when UseScrollView is true, the default. Tapping the left button fades
 * out whatever PopupLayout was assigned to Popup, so Popup has to be set before the dialog is
 * shown.
 */
using System;
using xpulsar.CustomRenderedControls;
using Resources;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
    public class DialogContentView
        : ContentView
    {

        /// <summary>
        /// Inner host for the caller's view; base.Content holds the full header plus line plus host
        /// stack, so the two must not be swapped.
        /// </summary>
        ContentView _content;

        /// <summary>
        /// Assigned by the code that shows the dialog; the left button's command reads it on every
        /// tap.
        /// </summary>
        public PopupLayout Popup { get; set; }
        public LULabel TitleLabel { get; set; }
        public cLabelButton LeftButton { get; set; }
        public cLabelButton RightButton { get; set; }
        /// <summary>
        /// Read only at the moment Content is assigned, so changing it later does not rewrap a view
        /// already placed.
        /// </summary>
        public Boolean UseScrollView { get; set; }
        /// <summary>
        /// Hides ContentView.Content with `new`, so the call goes to _content only through a
        /// DialogContentView-typed reference; assigning through a plain ContentView reference
        /// replaces the whole header layout.
        /// </summary>
        public new View Content
        {
            set
            {
                if (UseScrollView)
                {

                    // The wrapper fills and expands so the scroll area takes the full space below
                    // the header line.
                    ScrollView sv = new ScrollView
                    {
                        Content = value, 
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        AutomationId = "ScrollView_DialogContent"
                        
                    };

                    _content.Content = sv;
                }
                else
                {
                    _content.Content = value;
                }
            }
        }


        public DialogContentView()
        {

            UseScrollView = true;

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            TitleLabel = new LULabel
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Both buttons take their text from the app's resource strings; subclasses may
            // overwrite it afterwards.
            LeftButton = new cLabelButton
            {
                Text = global::Resources.AppResources.Done,
                HorizontalOptions = LayoutOptions.Start
            };
            RightButton = new cLabelButton
            {
                Text = global::Resources.AppResources.Submit,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false
            };

            // The awaited fade uses PopupType.none and is the only built-in dismissal path.
            LeftButton.Clicked = new Command(async () =>
            {
                await Popup.FadeOut(PopupLayout.PopupType.none);
            });

            StackLayout title = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    LeftButton,
                    TitleLabel,
                    RightButton
                }
            };

            // Created before the outer stack so it can be added as that stack's last child.
            _content = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            StackLayout l = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children =
                {
                    new Frame
                    {
                        Content = title,
                        Padding = new Thickness(15,10),
                        BackgroundColor = Color.FromHex("f2f2f2"),
                        VerticalOptions = LayoutOptions.Start
                    },
                    new cHorizontalLine(),
                    _content
                }
            };


            // Must use base.Content: this.Content would route the stack into _content, which is a
            // child of that same stack.
            base.Content = l;

        }



    }

}
