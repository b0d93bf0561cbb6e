/*
 * Shows the app's log file, or the settings file while the switch is on, as HTML-encoded text in a
 * WebView. It also offers buttons to refresh, email the logs, change the log level and reset the
 * log. Every path that changes the display goes through RefreshLogsAsync: it shows a busy popup,
 * reads the chosen file on a worker thread through RefreshLogsTask, and swaps in a new page built
 * by HtmlLogs. Refresh and delete run inside the page's AcquireLockAsync wrapper. Each event
 * handler attached here is paired with a removal registered through AddDisposable. The content is
 * reloaded every time the page appears.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;
using xpulsar.UIHelpers;

namespace xpulsar
{
    //===========================================
    //
    // View for viewing, sharing and deleting logs.
    // Also has a toggle to view the settings file instead of the logs.
    //
    //===========================================
    /// <summary>
    /// Logs page.
    /// </summary>
    public class LogsPage : LUContentPage, ILockout
    {
        #region UI ELEMENTS
        /// <summary>
        /// Never edited in place; each refresh assigns a whole new HtmlWebViewSource to its Source.
        /// </summary>
        WebView _webView;
        /// <summary>
        /// Set as a side effect of SettingsLogToggle in the constructor, so it exists before
        /// OnAppearing; RefreshLogsTask reads IsToggled to choose between the settings file and the
        /// log file.
        /// </summary>
        Switch _settingsSwitch;
        #endregion

        //---------- CONSTRUCTOR ----------//
        #region CONSTRUCTOR
        public LogsPage() : base(showTopToolbar: true)
        {
            // The page is built with showTopToolbar, so the title is also pushed to that toolbar
            // through UpdatePageTitle.
            Title = global::Resources.AppResources.PulsarLogs;
            UpdatePageTitle(Title);

            // Create log management buttons.
            var menuGrid = new Grid()
            {
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                RowDefinitions = { new RowDefinition { Height = new GridLength(7, GridUnitType.Star) } },
                ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition {Width = new GridLength(1.2, GridUnitType.Star) },
                },
                Margin = new Thickness(5, 10, 5, 10)
            };

            // Columns hold Refresh, Email, Log Level, the settings toggle and Delete; the last
            // gets 1.2 of 5.2 star units (about 23% of the width), the others about 19% each.
            menuGrid.Children.Add(LogsPageButton(global::Resources.AppResources.Refresh, RefreshButton_Clicked) , 0, 0);
            menuGrid.Children.Add(LogsPageButton(global::Resources.AppResources.EmailLogs, EmailButton_Clicked), 1, 0);

            // Set Log Level
            menuGrid.Children.Add(LogsPageButton(global::Resources.AppResources.LogLevel, SetLogLevel_Clicked), 2, 0);
            // Besides returning the view, this call creates and stores _settingsSwitch.
            menuGrid.Children.Add(SettingsLogToggle(), 3, 0);
            menuGrid.Children.Add(LogsPageButton(global::Resources.AppResources.DeleteLogs, ZeroLogsButton_Clicked, isDestructive: true), 4, 0);

            // The placeholder text is shown until the first refresh replaces the source.
            _webView = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = HtmlLogs("Loading Logs...")
            };

            // The menu grid stacks above the WebView, which fills the remaining height.
            MainLayout.BackgroundColor = Setting.Instance.MainBackgroundColor;
            MainLayout.Children.Add(menuGrid);
            MainLayout.Children.Add(_webView);
        }

        /// <summary>
        /// Builds the Settings label and switch on a blue strip; flipping the switch reloads the
        /// view with the other file.
        /// </summary>
        private View SettingsLogToggle()
        {
            _settingsSwitch = new Switch { HorizontalOptions = LayoutOptions.Center };
            // Detaching before attaching keeps a single subscription even if this runs twice on
            // the same switch.
            _settingsSwitch.Toggled -= Settings_Toggled;
            _settingsSwitch.Toggled += Settings_Toggled;
            // The matching detach runs when the page is disposed.
            this.AddDisposable(() =>
            {
                _settingsSwitch.Toggled -= Settings_Toggled;
            });
            return new ContentView()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = PulsarStyle.PulsarBlueColor,
                    Padding = new Thickness(5, 2, 5, 2),
                    Children =
                     {
                        new LULabel()
                        {
                            Text  = global::Resources.AppResources.Settings,
                            TextColor = Color.White,
                            HorizontalOptions = LayoutOptions.Center
                        },
                        _settingsSwitch
                    }
                }
            };
        }

        /// <summary>
        /// Builds an outlined, transparent button; isDestructive swaps the link colour for the
        /// destructive colour on both text and border, and ParentDisposable ties the button to this
        /// page's disposal.
        /// </summary>
        private LUButton LogsPageButton(string buttonTitle, Action<object, EventArgs> buttonAction, bool isDestructive = false)
        {
            LUButton button = new LUButton
            {
                ParentDisposable = this,
                Text = buttonTitle,
                TextColor = isDestructive ? Setting.Instance.colorForDestructiveAction : Setting.Instance.colorForLinks,
                BorderColor = isDestructive ? Setting.Instance.colorForDestructiveAction : Setting.Instance.colorForLinks,
                BorderWidth = 1,
                CornerRadius = Setting.Instance.buttonBorderRadius,
                BackgroundColor = Color.Transparent
            };

            // Kept in a local so the exact same delegate instance can be detached later; a fresh
            // lambda written at the -= would not match the one added.
            EventHandler button_Clicked = (s, e) => buttonAction(s, e);

            button.Clicked -= button_Clicked;
            button.Clicked += button_Clicked;
            this.AddDisposable(() =>
            {
                button.Clicked -= button_Clicked;
            });

            return button;
        }
        #endregion
        /// <summary>
        /// HtmlEncode makes characters such as &lt; and &amp; in log lines show literally instead
        /// of being parsed as markup, the pre element keeps line breaks, and scrollIntoView(false)
        /// brings the bottom of the text into view. The 25px bottom margin leaves space under the
        /// last line.
        /// </summary>
        private HtmlWebViewSource HtmlLogs(string logs)
        {
            return new HtmlWebViewSource()
            {
                Html = @"
                    <head>
                        <style> 
                            body { 
                                font-size: 10px;
                                margin: 0 0 25px 0;
                            }
                        </style>
                    </head>
                    <body>
                        <pre id='logs'>" + WebUtility.HtmlEncode(logs) + @"</pre>
                        <script>
                            document.getElementById('logs').scrollIntoView(false);
                        </script>
                    </body>"
            };
        }

        //---------- CALLBACKS ----------//
        #region CALLBACKS
        /// <summary>
        /// Refreshs the logs button clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        async void RefreshButton_Clicked(object sender, EventArgs e)
        {
            // Runs under the same lock wrapper as the delete action.
            await this.AcquireLockAsync(async () =>
            {
                await RefreshLogsAsync();
            });
        }

        /// <summary>
        /// Email logs.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        void EmailButton_Clicked(object sender, EventArgs e)
        {
            ErrorUtil.EMAIL_LOGS_ACTION(true);
        }

        void SetLogLevel_Clicked(object sender, EventArgs e)
        {
            LogLevelUtil.CHANGE_LOG_LEVEL_ACTION(true);
        }

        void Settings_Toggled(object sender, EventArgs e)
        {
            // The toggle handler is synchronous, so the refresh task is started and discarded
            // rather than awaited.
            _ = RefreshLogsAsync();
        }

        /// <summary>
        /// 'Deletes' the logs.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        async void ZeroLogsButton_Clicked(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                // The logger is reset only after the user confirms.
                var doDelete = await ErrorUtil.ShowConfirmAsync(global::Resources.AppResources.DeleteLogs, global::Resources.AppResources.LogsPage_ZeroLogsButton_Clicked_This_action_will_delete_the_current_log_history);
                if (doDelete)
                {
                    // resetLogger runs on a worker thread to keep the UI responsive; the refresh
                    // that follows shows the log as it is after the reset.
                    await Task.Run(() =>
                    {
                        Garnovia.sftool.resetLogger();
                    });
                    await RefreshLogsAsync();
                }
            });
        }
        #endregion

        /// <summary>
        /// Reloads on every appearance, so coming back to the page shows current content.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await RefreshLogsAsync();
        }

        /// <summary>
        /// The order is popup shown, file read off the UI thread, Source replaced, then popup
        /// hidden, so the popup covers the whole reload.
        /// </summary>
        async Task RefreshLogsAsync()
        {
            await ActivityPopup.Show(global::Resources.AppResources.LogsPage_RefreshLogsAsync_Refreshing____Please_Wait);
            var logs = await RefreshLogsTask();
            _webView.Source = HtmlLogs(logs);
            await ActivityPopup.Hide();
            log.Debug("Logs refreshed from the UI.");
        }

        /// <summary>
        /// The file is opened with CreateFileAsync and OpenIfExists, which opens an existing file
        /// or creates an empty one; the text read from it is returned, and "" when no file object
        /// comes back.
        /// </summary>
        async Task<string> RefreshLogsTask()
        {
            return await Task.Run(async () =>
            {
                var isSettingsSwitchToggled = _settingsSwitch.IsToggled;
                var logFilePath = isSettingsSwitchToggled ? Garnovia.sftool.getSettingsFileName() : Garnovia.sftool.getLogFileName();
                // Only the file name is kept and then looked up in the application support
                // directory; for a path ending in app.log, app.log is opened in that folder.
                var filename = System.IO.Path.GetFileName(logFilePath);
                var logs = "";
                var folder = await FileUtil.GetApplicationSupportDirectory();
                var file = await folder.CreateFileAsync(filename, CollisionOption.OpenIfExists);
                if (file != null)
                {
                    logs = await file.ReadAllTextAsync();
                }
                return logs;
            });
        }
    }
}
