/*
 * Shows a live barcode scanner with labels for the last scan's format and text, and hands the
 * scanned text to ScanButtonCallback. The constructor takes the scanner service and
 * per-object-type settings (requested symbologies, whether to skip the Next button) and subscribes
 * to scan results; OnAppearing builds the layout and then starts scanning. Each result updates the
 * static CurrentScanCode and CurrentFormat and the labels, stops the scanner and enables Next, or
 * with the skip setting acts as though Next were pressed. Next pops the page and calls the
 * callback; Scan Again restarts the scanner, and leaving the page stops it.
 */
using System;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

using xpulsar.CustomRenderedControls;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.Util;

namespace xpulsar
{
    public class BarcodeScannerPage : LUContentPage
    {
        private string _nextButtonText;
        private ScanModel _result;

        private LUButton _okButton;
        private LULabel _formatValue;
        private LULabel _codeValue;

        private IBarcodeScannerControl _scanner;

        /// <summary>
        /// When true no Next button is built and a scan result completes the page by itself.
        /// </summary>
        private bool _skipNextButton;
        /// <summary>
        /// Set by _okButton_Clicked so that, in skip mode, a later scan result does not emulate the
        /// Next press a second time.
        /// </summary>
        private bool _scanComplete;

        /// <summary>
        /// A null nextButtonText falls back to the localized Next text; the scan-result
        /// subscription is removed through AddDisposable.
        /// </summary>
        public BarcodeScannerPage(Action<string> scanCallback, string objectType, string nextButtonText = null) : base(true, true)
        {
            if (nextButtonText == null)
            {
                // Normally this overload comes from the runtime, not from baked-in Field Sales app
                nextButtonText = global::Resources.AppResources.Next;
            }
            ScanButtonCallback = scanCallback;
            _nextButtonText = nextButtonText;

            _scanner = DependencyService.Get<IBarcodeScannerControl>();

            var symbologies = Setting.Instance.GetBarcodeFormatsForObject(objectType);
            _scanner.RequestedSymbologies = symbologies;
            _skipNextButton = Setting.Instance.GetBarcodeScannerSkipNextButton(objectType);
            _scanComplete = false;
            _scanner.OnScanResult += OnScanResult;
            this.AddDisposable(() => {
                _scanner.OnScanResult -= OnScanResult;
            });

        }

        /// <summary>
        /// Static, so the latest scan is shared by all instances and outlives the page;
        /// _okButton_Clicked hands this value, not _result, to the callback.
        /// </summary>
        public static string CurrentScanCode { get; private set; }
        public static BarcodeFormat CurrentFormat { get; private set; }
        public Action<string> ScanButtonCallback { get; set; }

        /// <summary>
        /// DrawLayout must finish before the scanner starts, because OnScanResult writes into the
        /// labels that DrawLayout creates.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await DrawLayout();
            await StartScanner();
        }

        /// <summary>
        /// Returns the scanner's own Start task so OnAppearing can await it.
        /// </summary>
        private Task StartScanner()
        {
           
            Task startTask = Task.FromResult(0);

            startTask = _scanner.Start();

            return startTask;
        }

        protected void OnScanResult(object sender, ScanModel model)
        {
            // The whole update runs inside AcquireLock, so the result fields, labels and skip
            // check are handled together for each scan.
            this.AcquireLock(() =>
            {
                _result = model;
                ErrorUtil.LUAssert(_result != null);

                CurrentScanCode = _result.Text;
                CurrentFormat = _result.Format;
                _formatValue.Text = _result.Format.ToString();
                _codeValue.Text = _result.Text;
                // _okButton is null in skip mode, since DrawLayout builds it only when the Next
                // button is shown.
                if (_okButton != null)
                {
                    _okButton.IsEnabled = true;
                }
                _scanner.Stop();
             
                // If we're flying solo, make this page go away now.
                if (_skipNextButton && !_scanComplete)
                {
                    // Emulate "Next" button press event
                    _okButton_Clicked(this, null);
                }
            });
        }

        protected async override Task DrawLayout()
        {
            await base.DrawLayout();

            StackLayout mainLayout = new StackLayout();

            LULabel formatDescrip = new LULabel()
            {
                Text = global::Resources.AppResources.BarcodeScannerPage_DrawLayout_Format,
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Setting.Instance.toolbarFontSize
            };

            LULabel formatColon = new LULabel()
            {
                Text = ":",
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Setting.Instance.toolbarFontSize
            };

            _formatValue = new LULabel()
            {
                Text = global::Resources.AppResources.Scan_NothingYet,
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Setting.Instance.toolbarFontSize
            };

            StackLayout formatLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    formatDescrip,
                    formatColon,
                    _formatValue
                }
            };

            mainLayout.Children.Add(formatLayout);

            LULabel codeDescrip = new LULabel()
            {
                Text = global::Resources.AppResources.Code,
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Setting.Instance.toolbarFontSize
            };

            LULabel codeColon = new LULabel()
            {
                Text = ":",
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Setting.Instance.toolbarFontSize
            };

            _codeValue = new LULabel()
            {
                Text = global::Resources.AppResources.Scan_NothingYet,
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Setting.Instance.toolbarFontSize
            };

            StackLayout codeLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    codeDescrip,
                    codeColon,
                    _codeValue
                }
            };

            mainLayout.Children.Add(codeLayout);

            // Main page based on the old MTScanViewController version.
            if (!_skipNextButton)
            {
                // Starts disabled; the first scan result enables it.
                _okButton = new LUButton()
                {
                    ParentDisposable = this,
                    Text = _nextButtonText,
                    AutomationId = "Button_Accept",
                    FontSize = Setting.Instance.toolbarFontSize,
                    BackgroundColor = Setting.Instance.PulsarBlueColor,
                    HorizontalOptions = LayoutOptions.Center,
                    IsEnabled = false
                };
                _okButton.Clicked += _okButton_Clicked;
                this.AddDisposable(() => {
                    _okButton.Clicked -= _okButton_Clicked;
                });
            }

            StackLayout buttonLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            if (!_skipNextButton)
            {
                buttonLayout.Children.Add(_okButton);
            }

            LUButton againButton = new LUButton()
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.ScanAgain,
                FontSize = Setting.Instance.toolbarFontSize,
                BackgroundColor = Setting.Instance.PulsarBlueColor
            };

            // Restart the scanner.
            EventHandler againButton_Clicked = async (object sender, EventArgs args) =>
            {
                await _scanner.Stop();
                await _scanner.Start();
            };
            // Removing before adding keeps the handler attached only once.
            againButton.Clicked -= againButton_Clicked;
            againButton.Clicked += againButton_Clicked;
            this.AddDisposable(() => {
                againButton.Clicked -= againButton_Clicked;
            });

            buttonLayout.Children.Add(againButton);

            mainLayout.Children.Add(buttonLayout);

            MainLayout.Children.Add(mainLayout);
        }

        /// <summary>
        /// Sets _scanComplete first so a scan result arriving meanwhile does not trigger this again
        /// in skip mode. The pop is queued on the main thread without animation. After the callback
        /// runs, Next is disabled so another press needs a new scan; with no callback the button
        /// stays enabled.
        /// </summary>
        private void _okButton_Clicked(object sender, EventArgs e)
        {
            // For Xamarin, button presses are asynchronous; messes up orderly processing, so:
            _scanComplete = true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Is it safe without animation? Retain old behavior.
                await LUNavigation.PopAsync(false);
            });

            if (ScanButtonCallback != null)
            {
                ScanButtonCallback(CurrentScanCode);

                // But in case the same page serves multiple scan targets...
                if (_okButton != null)
                {
                    _okButton.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Stops the scanner through AttemptDeviceAction with the camera permission before the base
        /// handler runs.
        /// </summary>
        protected async override void OnDisappearing()
        {
            // Not sure about this, but my guess is more attempts to stop a session off after we've shut it down would be bad news.
            await AppUtil.AttemptDeviceAction(Permission.Camera,
                async () =>
                {
                    await _scanner.Stop();
                });
            base.OnDisappearing();
        }
    }
}
