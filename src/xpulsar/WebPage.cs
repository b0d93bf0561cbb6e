/*
 * Shows one address in an in-app web view, with back and forward controls and a busy indicator.
 * The constructor parses the source, marks an unparseable one invalid, and marks mailto sources to
 * close themselves. OnAppearing calls DrawLayout. DrawLayout builds the toolbar before the web
 * view, because the navigation handlers use the indicator and buttons that the toolbar creates.
 * With an invalid source, an error box is shown instead of the web view and toolbar.
 */
using System;
using Xamarin.Forms;
using NodaTime;
using xpulsar.CustomRenderedControls;
using xpulsar.Navigation;
using xpulsar.Util;
using Device = Xamarin.Forms.Device;

namespace xpulsar
{
    public class WebPage : LUContentPage
    {
        private LUWebView _webView;
        private BottomToolbar _bottomToolbar;
        private ActivityIndicator _ai;
        private LULabel _backButton;
        private LULabel _forwardButton;
        /// <summary>
        /// True only for mailto sources; the page then pops itself as soon as it appears.
        /// </summary>
        private bool _autoDismiss;

        /// <summary>
        /// False when the constructor could not parse the source; DrawLayout then shows an error
        /// box instead of a web view.
        /// </summary>
        private bool _isValidUrl;

        /// <summary>
        /// Stays null when parsing fails.
        /// </summary>
        private Uri _uri;

        private string _webPageTitle;

        public string WebPageTitle
        {
            get => _webPageTitle;
            // Also pushes the new text to the visible title through UpdatePageTitle.
            set
            {
                _webPageTitle = value;
                UpdatePageTitle(value);
            }
        }

        public WebPage() : this("https://www.pulsar-vendor.example")
        {
        }

        /// <summary>
        /// A null source raises ArgumentNullException and a malformed one raises
        /// UriFormatException, which derives from FormatException. Both are caught, so the page is
        /// still built and only flagged invalid.
        /// </summary>
        public WebPage(string source) : base(true, true)
        {
            _isValidUrl = true;
            _uri = null;
            try
            {
                _uri = new Uri(source);
            }
            catch (ArgumentNullException)
            {
                log.Error("WebPage: missing url");
                _isValidUrl = false;
            }
            catch (FormatException)
            {
                log.Error("WebPage: url not in a valid format (" + source + ")");
                _isValidUrl = false;
            }

            // Checked after parsing because a mailto address is still a valid Uri. This flag
            // decides only whether the page dismisses itself.
            if (source != null && source.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                _autoDismiss = true;
                return;
            }
            _autoDismiss = false;
        }

        protected virtual void AddBottomToolbarItems(StackLayout bottomToolbar)
        {
            // Emptied first, so calling this on a toolbar that already has children leaves only
            // the four built here.
            bottomToolbar.Children.Clear();

            _backButton = new LULabel(Util.LightningUtilityIcon.UtilityBack)
            {
                TextColor = Setting.Instance.NavigationTextColor(),
                FontSize = 20.0d,
                FontAttributes = FontAttributes.None,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 60.0d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            TapGestureRecognizer backButtonRecognizer = new TapGestureRecognizer();
            // The handler reads _ai when tapped, not now, so it works even though _ai is assigned
            // further down. The spinner shows at once; OnNavigated hides it.
            backButtonRecognizer.Tapped += (sender, args) =>
            {
                _ai.IsRunning = true;
                _ai.IsVisible = true;
                _webView.GoBack();
            };
            _backButton.GestureRecognizers.Add(backButtonRecognizer);

            _forwardButton = new LULabel(Util.LightningUtilityIcon.UtilityForward)
            {
                TextColor = Setting.Instance.NavigationTextColor(),
                FontSize = 20.0d,
                FontAttributes = FontAttributes.None,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 60.0d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            TapGestureRecognizer forwardButtonRecognizer = new TapGestureRecognizer();
            forwardButtonRecognizer.Tapped += (sender, args) =>
            {
                _ai.IsRunning = true;
                _ai.IsVisible = true;
                _webView.GoForward();
            };
            _forwardButton.GestureRecognizers.Add(forwardButtonRecognizer);

            // An invisible spacer that takes the free width and pushes the activity indicator to
            // the far end.
            BoxView footerView = new BoxView
            {
                Opacity = 0.0d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            _ai = new ActivityIndicator
            {
                Color = Setting.Instance.NavigationTextColor(),
                HeightRequest = 30,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.End, 
                IsRunning = false
            };

            // The order of these children is their order on the toolbar: back, forward, spacer,
            // indicator.
            bottomToolbar.Children.Add(_backButton);
            bottomToolbar.Children.Add(_forwardButton);
            bottomToolbar.Children.Add(footerView);
            bottomToolbar.Children.Add(_ai);
        }

        /// <summary>
        /// When a load finishes, the spinner hides, and each button is enabled only if the web view
        /// has history in that direction.
        /// </summary>
        void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            _ai.IsVisible = false;
            _ai.IsRunning = false;
            _backButton.IsEnabled = _webView.CanGoBack;
            _forwardButton.IsEnabled = _webView.CanGoForward;
        }

        /// <summary>
        /// Raised before a load starts, so the spinner shows and the buttons reflect the history as
        /// it stands at that moment.
        /// </summary>
        void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            _ai.IsRunning = true;
            _ai.IsVisible = true;
            _backButton.IsEnabled = _webView.CanGoBack;
            _forwardButton.IsEnabled = _webView.CanGoForward;
        }
        
        /// <summary>
        /// DismissPage only queues the pop on the main thread, so DrawLayout still runs for a
        /// mailto page before the page is removed.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (_autoDismiss)
            {
                DismissPage();
            }
            
            await DrawLayout();
        }

        void DismissPage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LUNavigation.PopAsync(false);
            });
        }

        /// <summary>
        /// Each call creates a new toolbar and, for a valid source, a new web view, and adds them
        /// to MainLayout. The toolbar must be built first, because OnNavigating and OnNavigated
        /// dereference _ai and both buttons.
        /// </summary>
        protected async override System.Threading.Tasks.Task DrawLayout(bool startHidden = false)
        {
            await base.DrawLayout(startHidden);
            _bottomToolbar = new BottomToolbar
            {
                BackgroundColor = Setting.Instance.NavigationBarColor(),
                StyleId = "BOTTOM_TOOLBAR"
            };
            AddBottomToolbarItems(_bottomToolbar);

            if (_isValidUrl)
            {
                _webView = new LUWebView
                {
                    BackgroundColor = Setting.Instance.MainBackgroundColor,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    StyleId = "Page_WebPage"
                };
                _webView.Navigating += OnNavigating;
                _webView.Navigated += OnNavigated;
                // The web view is added before the toolbar, so it comes first among MainLayout's
                // children.
                MainLayout.Children.Add(_webView);
                MainLayout.Children.Add(_bottomToolbar);

                _webView.InitialUri = _uri;
            }
            else
            {
                // For an invalid source, only the error box is added; the toolbar is built but
                // never shown, and _webView stays null.
                MainLayout.Children.Add(ErrorUtil.AlertBox(this, global::Resources.AppResources.WebPage_DrawLayout_Invalid_Url, global::Resources.AppResources.WebPage_DrawLayout_Unfortunately__this_page_cannot_be_loaded));
            }
        }
    }
}
