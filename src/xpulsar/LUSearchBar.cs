/*
 * Puts a customised search bar and an icon button side by side in one horizontal row, and passes
 * the row's text, enabled state, search command and text-changed event through to the inner search
 * bar. The button runs the bar's search command, so tapping it submits the search. Event and
 * command hookups are passed to AddDisposable along with teardown actions, and the row registers
 * itself with the parent disposable given to its constructor.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar
{
    public class SuggestionSelectedEventArgs : EventArgs
    {
        public string SuggestionText { get; set; }

    }
    public class LUSearchBarLayout : StackLayout, LUDisposable
    {
        #region custom properties
        /// <summary>
        /// These only pass through to the inner bar's Android styling settings; the row stores none
        /// of them.
        /// </summary>
        public Color AndroidFrameBackgroundColor
        {
            get
            {
                return SearchBar.AndroidFrameBackgroundColor;
            }
            set
            {
                SearchBar.AndroidFrameBackgroundColor = value;
            }
        }
        public Color AndroidMagnifyingGlassColor
        {
            get
            {
                return SearchBar.AndroidMagnifyingGlassColor;
            }
            set
            {
                SearchBar.AndroidMagnifyingGlassColor = value;
            }
        }
        public bool AndroidHideDefaultMagnifyingIcon
        {
            get
            {
                return SearchBar.AndroidHideDefaultMagnifyingIcon;
            }
            set
            {
                SearchBar.AndroidHideDefaultMagnifyingIcon = value;
            }
        }
        #endregion

        #region input events
        public string Text
        {
            get
            {
                return this.SearchBar.Text;
            }
            set
            {
                this.SearchBar.Text = value;
            }
        }

        /// <summary>
        /// Hides StackLayout's own TextChanged so subscribers attach directly to the inner bar;
        /// each add also queues an unsubscribe through AddDisposable.
        /// </summary>
        public new event EventHandler<TextChangedEventArgs> TextChanged
        {
            add
            {
                this.SearchBar.TextChanged += value;
                this.AddDisposable(() =>
                {
                    this.SearchBar.TextChanged -= value;
                });
            }
            remove
            {
                this.SearchBar.TextChanged -= value;
            }
        }
        #endregion

        /// <summary>
        /// Hides the layout's IsEnabled so setting it enables or disables both the text entry and
        /// the search button together, while reading it reports only the bar's state.
        /// </summary>
        public new bool IsEnabled
        {
            get
            {
                return this.SearchBar.IsEnabled;
            }
            set
            {
                this.SearchBar.IsEnabled = value;
                this.AndroidSearchButton.IsEnabled = value;
            }
        }

        public new ICommand SearchCommand
        {
            get
            {
                return this.SearchBar.SearchCommand;
            }
            set
            {
                this.SearchBar.SearchCommand = value;
                // Removing the handler before adding it stops repeated sets from stacking
                // handlers, so one tap runs the command once.
                this.AndroidSearchButton.Clicked -= AndroidSearchButton_Clicked;
                this.AndroidSearchButton.Clicked += AndroidSearchButton_Clicked;
                // Each set queues a teardown that detaches the button and clears the bar's
                // command.
                this.AddDisposable(() =>
                {
                    this.AndroidSearchButton.Clicked -= AndroidSearchButton_Clicked;
                    this.SearchBar.SearchCommand = null;
                });
            }
        }

        private void AndroidSearchButton_Clicked(object sender, EventArgs e)
        {
            // The command is read at tap time, so a later change to the bar's command is picked
            // up; if there is no command, the tap does nothing.
            this.SearchBar.SearchCommand?.Execute(null);
        }

        public LUSearchBar SearchBar { get; }
        public LUButton AndroidSearchButton { get; }

        public LUSearchBarLayout(LUDisposable parentDisposable)
        {
            this.Orientation = StackOrientation.Horizontal;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.Padding = 0;

            this.SearchBar = new LUSearchBar()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            this.AndroidSearchButton = new LUButton(LightningUtilityIcon.UtilitySearch)
            {
                ParentDisposable = this,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                AutomationId = "Button_PerformSearch"
            };
            if (Device.Idiom == TargetIdiom.Phone)
            {
                // Phones take the toolbar button padding from shared settings; other idioms keep
                // the button's default padding.
                this.AndroidSearchButton.Padding = Setting.Instance.toolbarButtonPaddingPhone;
            }

            // The button is added before the bar, so it sits at the left of the horizontal row.
            this.Children.Add(this.AndroidSearchButton);
            this.Children.Add(this.SearchBar);
            parentDisposable.AddDisposable(this);
        }
        public void Dispose()
        {
            ((LUDisposable)this).Dispose(true);
        }
        public void ManagedDispose()
        {

        }
        public bool IsDisposed { get; set; } = false;
        public int RetainCount { get; set; } = 0;
        public LUDisposePool Pool { get; set; }

    }

    /// <summary>
    /// Search bar with Android styling settings and a suggestion-selected event; the constructor
    /// sets the frame colour and font from shared settings and makes the magnifying glass white.
    /// </summary>
    public class LUSearchBar : SearchBar
    {
        public Color AndroidFrameBackgroundColor { get; set; }
        public Color AndroidMagnifyingGlassColor { get; set; }
        public bool AndroidHideDefaultMagnifyingIcon { get; set; }
        public bool AndroidShouldIconifySearchBar { get; set; }
        public int AndroidMaxWidth { get; set; }

        public LUSearchBar()
        {
            this.AndroidFrameBackgroundColor = Setting.Instance.PulsarBlueColor;
            this.AndroidMagnifyingGlassColor = Color.White;
            this.FontFamily = Setting.Instance.FontFamilyRegular;
        }

        public event SuggestionSelectedEventHandler SuggestionSelected;
        /// <summary>
        /// Raises SuggestionSelected with this bar as the sender; with no subscribers it does
        /// nothing.
        /// </summary>
        public virtual void OnSuggestionSelected(SuggestionSelectedEventArgs e)
        {
            if (this.SuggestionSelected != null)
            {
                this.SuggestionSelected(this, e);
            }

        }

    }
}
