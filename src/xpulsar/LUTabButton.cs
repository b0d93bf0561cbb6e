/*
 * A tab button view that stacks a circular image frame above a text label, both filled from a
 * TabItem. The constructor builds the frame, label and layout, attaches a tap recognizer, and
 * registers that recognizer's unsubscription with the disposal pool. UpdateViews reads the tab's
 * foreground image metadata and fills the frame with either a file image or a standard icon glyph,
 * then sizes the frame into a circle. Taps go through a debounced lock before the Clicked event is
 * raised. AddActivityOverlay swaps the frame content for a spinner until the next UpdateViews call
 * replaces it.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar
{
    class LUTabButton: ContentView, xpulsar.Util.LUDisposable, ILockout
    {
        /// <summary>
        /// Side length for the frame, image, icon and spinner; half of it (80 / 2 = 40) becomes the
        /// frame's corner radius, so the frame renders as a circle.
        /// </summary>
        const double IMAGE_SIZE = 80;
        // the our view that the rest of the class handles access to
        StackLayout LayoutGrid { get; set; }
        // the ImageView to display the tabs graphic
        public Frame ImageFrame { get; set; }
        // the optional text for the bottom of the tab bar
        CustomRenderedControls.LULabel TabLabel { get; set; }
        // The data for this tab
        TabItem TabInfo { get; set; }

        /// <summary>
        /// Milliseconds handed to AcquireLockDebounce on each tap; the constructor sets it to 2000.
        /// </summary>
        public int DebounceMillis { get; set; }

        public LUTabButton(TabItem tabItem)
        {
            DebounceMillis = 2000;

            ImageFrame = CreateImageFrame();
            TabLabel = CreateTabLabel();
            LayoutGrid = CreateLayoutGrid();

            // The image is added first so it sits above the label in the vertical stack.
            LayoutGrid.Children.Add(ImageFrame);
            LayoutGrid.Children.Add(TabLabel);

            Content = LayoutGrid;

            // TabInfo is set only after the frame and label exist, so the UpdateViews call at the
            // end has both to fill.
            TabInfo = tabItem;

            var recognizer = new TapGestureRecognizer();
            recognizer.Tapped += Button_Clicked;
            LayoutGrid.GestureRecognizers.Add(recognizer);
            // Detaching Button_Clicked from the recognizer is deferred to disposal through the
            // pool.
            this.AddDisposable(
                () =>
                {
                    recognizer.Tapped -= Button_Clicked;
                });

            // With a null tabItem this returns at once, leaving an empty frame and empty label.
            this.UpdateViews();
        }

        /// <summary>
        /// The spinner is the same size as the image and fully replaces the frame content; nothing
        /// here removes it, and the next UpdateImageView overwrites it.
        /// </summary>
        public void AddActivityOverlay()
        {
            var tbusy = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                MinimumHeightRequest = IMAGE_SIZE,
                HeightRequest = IMAGE_SIZE,
                MinimumWidthRequest = IMAGE_SIZE,
                WidthRequest = IMAGE_SIZE,
                BackgroundColor = Color.DimGray,
                Color = Color.White
            };

            tbusy.IsVisible = true;
            tbusy.IsRunning = true;

            ImageFrame.Content = tbusy;
        }

        public void UpdateViews()
        {
            if (TabInfo == null)
            {
                return;
            }
            this.UpdateImageView();
            TabLabel.Text = TabInfo.labelText;
        }

        // Update the tab image using data from savedTab
        void UpdateImageView()
        {
            if (TabInfo == null)
            {
                return;
            }

            // A non-null path selects a file image, and a null path selects the icon named by
            // standardIcon; backgroundColor paints the frame and, for images, the circle fill.
            var imagePath = TabInfo.GetTabForegroundImageMeta(out Color backgroundColor, out var labelText, out var standardIcon);

            View imageView = null;
            if (imagePath != null)
            {
                var imageCircle = GetImageViewFromPath(imagePath);
                imageCircle.FillColor = backgroundColor;
                imageView = imageCircle;
            }
            else
            {
                // Only the font family, glyph text and color are taken from the styled label; they
                // are copied into a plain Label whose font size equals IMAGE_SIZE.
                CustomRenderedControls.LULabel iconInfo = UIHelpers.PulsarStyle.StandardIcon(standardIcon, IMAGE_SIZE);
                var iconLabel = new Label
                {
                    FontFamily = iconInfo.FontFamily,
                    FontSize = IMAGE_SIZE,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = iconInfo.Text,
                    TextColor = iconInfo.TextColor,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                imageView = iconLabel;
                imageView.VerticalOptions = LayoutOptions.Center;
                imageView.HorizontalOptions = LayoutOptions.Center;
            }

            // Update labelText if there is a value in tabMeta
            if (labelText.Length > 0)
            {
                // A non-empty label from the metadata replaces the label text; labelText is read
                // through Length directly, so a null value would throw.
                TabLabel.Text = labelText;
            }

            ImageFrame.Content = imageView;
            ImageFrame.MinimumHeightRequest = IMAGE_SIZE;
            ImageFrame.HeightRequest = IMAGE_SIZE;
            ImageFrame.MinimumWidthRequest = IMAGE_SIZE;
            ImageFrame.WidthRequest = IMAGE_SIZE;
            ImageFrame.CornerRadius = (float)IMAGE_SIZE / 2.0f;
            ImageFrame.BackgroundColor = backgroundColor;
        }

        ImageCircle GetImageViewFromPath(string imagePath)
        {
            return new ImageCircle
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                MinimumHeightRequest = IMAGE_SIZE,
                HeightRequest = IMAGE_SIZE,
                MinimumWidthRequest = IMAGE_SIZE,
                WidthRequest = IMAGE_SIZE,
                Source = ImageSource.FromFile(imagePath)
            };
        }

        // button events
        public event EventHandler Clicked;
        void Button_Clicked(object sender, EventArgs e)
        {
            // Clicked is raised only inside the callback passed to AcquireLockDebounce with
            // DebounceMillis, carrying this view as sender and the original event args.
            this.AcquireLockDebounce(
                DebounceMillis,
                () =>
                {
                    Clicked?.Invoke(this, e);
                });
        }

        // Create the tappable layout grid
        StackLayout CreateLayoutGrid()
        {
            var layout = new StackLayout();
            layout.Padding = new Thickness(0, 0, 0, 0);
            layout.VerticalOptions = LayoutOptions.FillAndExpand;
            layout.HorizontalOptions = LayoutOptions.FillAndExpand;
            layout.Orientation = StackOrientation.Vertical;
            return layout;
        }

        CustomRenderedControls.LULabel CreateTabLabel()
        {
            var labelColor = UIHelpers.PulsarStyle.HomePageLabelColor;
            // A label color stored in settings overrides the style's default home page label color
            // when it can be extracted.
            if (Setting.Instance.extractColorFromSetting(Setting.kPulsarSettingHomeLabelColor, out Color tmpC))
            {
                labelColor = tmpC;
            }

            // Text starts empty; UpdateViews fills it from TabInfo.
            return new CustomRenderedControls.LULabel
            {
                Text = "",
                TextColor = labelColor,
                FontSize = UIHelpers.PulsarStyle.HomePageLabelFontSize,
                FontFamily = UIHelpers.PulsarStyle.HomePageLabelFontFamily,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }

        Frame CreateImageFrame()
        {
            Frame imageFrame = new Frame();
            imageFrame.Padding = 0;
            imageFrame.Margin = 0;
            imageFrame.HeightRequest = IMAGE_SIZE;
            imageFrame.WidthRequest = IMAGE_SIZE;
            imageFrame.MinimumHeightRequest = IMAGE_SIZE;
            imageFrame.MinimumWidthRequest = IMAGE_SIZE;
            imageFrame.HorizontalOptions = LayoutOptions.Center;
            imageFrame.VerticalOptions = LayoutOptions.Center;
            // Stays transparent until UpdateImageView applies the tab's background color.
            imageFrame.BackgroundColor = Color.Transparent;
            return imageFrame;
        }

        #region L_Disposable
        public void Dispose()
        {
            this.Dispose(true);
        }

        public void ManagedDispose()
        {
        }

        /// <summary>
        /// These three members hold the state the LUDisposable interface requires; this class only
        /// declares them.
        /// </summary>
        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public Util.LUDisposePool Pool { get; set; }
        #endregion
    }
}
