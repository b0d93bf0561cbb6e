/*
 * Builds and runs a settings screen. DrawLayout creates every button, then lays out a general grid
 * and, when IsAdvancedSettingsVisible is set, a second grid of maintenance and diagnostic actions,
 * all inside a scroll view. OnAppearing and the advanced toggle both call DrawLayout, so the
 * layout is rebuilt rather than patched. Every button gets its Clicked handler through
 * CreateSettingsButton, which registers the handler's removal with the page's disposables.
 * Handlers push another page, show an alert, or run session and database work inside
 * AcquireLockAsync. The development-server and experimental switches are stored on
 * App.currentSession, so their state outlives any single page instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.CustomRenderedControls;
using Xamarin.Forms;
using Xamarin.Essentials;
using xpulsar.Util;
using Newtonsoft.Json;
using Microsoft.AppCenter.Crashes;
using Salesforce;
using NodaTime;
using xpulsar.Bluetooth.Views;
using Resources;
using Garnovia;
using System.Linq;
using System.Text;
using Xamarin.Auth;
using xpulsar.Navigation;
using xpulsar.UIHelpers;

namespace xpulsar
{
    /// <summary>
    /// Implements ILockout so the click handlers can call this.AcquireLockAsync. The session,
    /// database and navigation work those handlers do runs inside the delegate passed to that call.
    /// </summary>
    public class SettingsPage : LUContentPage, ILockout
    {
        /// <summary>
        /// Used only by EmailSchemaButton_Clicked, which asks it for the picklist page of objects
        /// whose schema and layouts can be emailed.
        /// </summary>
        private ISettingsPageViewModel _viewModel;

        public SettingsPage(ISettingsPageViewModel vm)
            : base()
        {
            _viewModel = vm;

            Title = AppResources.Settings;
            UpdatePageTitle(Title);
            AutomationId = "Page_Settings";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so returning from a pushed page rebuilds the buttons. It
            // also re-reads the settings that decide whether the crash button, development-server
            // switch and experimental switch exist.
            await DrawLayout();
        }

        protected override async Task DrawLayout()
        {
            // The base layout is prepared first because the finished scroll view is added to
            // MainLayout at the end.
            await base.DrawLayout();

            LUButton aboutPulsarButton, logsButton, switchOrAddUserButton, eulaButton,
                thirdPartyLicensesButton, goToAppSettingsButton, emailSchemaAndLayoutButton,
                queryLocalDatabaseButton, querySalesforceSOQLButton, refreshSettingsButton,
                discardLocalChangesButton, fixDirtyRecordsButton, resyncContentLibrariesButton,
                changeLogLevelButton, advancedSettingsButton, testBluetoothDeviceButton, logoutSessionButton,
                crashPulsarButton, deleteLocalAttachments;
            // Starts null because CreateDevelopmentServerButton returns null unless the setting is
            // on and the user is listed. The advanced grid places it only when it is non-null.
            View developmentServerButton = null;

            // Typed as View rather than LUButton because these are a label stack and wrapped
            // switches, not buttons. experimentalFeaturesSwitch may be null.
            View settingsSectionTitle, advancedSectionTitle, experimentalFeaturesSwitch;

            aboutPulsarButton               = CreateSettingsButton(AppResources.AboutPulsar, AboutButton_Clicked);
            logsButton                      = CreateSettingsButton(AppResources.Logs, LogsButton_Clicked);
            switchOrAddUserButton           = CreateSettingsButton(AppResources.SwitchAddUser, SwitchOrAddUserButton_Clicked);
            switchOrAddUserButton.AutomationId = "Button_SwitchAddUser";
            eulaButton                      = CreateSettingsButton(AppResources.SettingsPage_DrawLayout_EULA, EulaButton_Clicked);
            eulaButton.AutomationId         = "Button_EULA";
            thirdPartyLicensesButton        = CreateSettingsButton(AppResources.ThirdPartyLicenses, ThirdPartyLicensesButton_Clicked);
            thirdPartyLicensesButton.AutomationId = "Button_Licenses";
            goToAppSettingsButton           = CreateSettingsButton(AppResources.GoToAppSettings, GoToAppSettingsButton_Clicked);
            emailSchemaAndLayoutButton      = CreateSettingsButton(AppResources.EmailObjectSchemaAndLayout, EmailSchemaButton_Clicked);
            queryLocalDatabaseButton        = CreateSettingsButton(AppResources.QueryLocalDatabase, SqliteQueryButton_Clicked);
            querySalesforceSOQLButton       = CreateSettingsButton(AppResources.QuerySalesforce_SOQL, SoqlQueryButton_Clicked);
            refreshSettingsButton           = CreateSettingsButton(AppResources.RefreshSettings, RefreshSettingsButton_Clicked);
            
            discardLocalChangesButton           = CreateSettingsButton(AppResources.DeleteLocalChanges, DiscardLocalChanges_Clicked, isDestructive: true);
            discardLocalChangesButton.AutomationId = "Button_DiscardUnsyncedChanges";
            
            // The positional true is the isDestructive argument, so this button gets the
            // destructive border colour like the named-argument calls around it.
            fixDirtyRecordsButton           = CreateSettingsButton(AppResources.FixDirtyRecords, FixDirtyRecords_Clicked, true);
            fixDirtyRecordsButton.AutomationId = "Button_FixDirtyRecords";

            resyncContentLibrariesButton    = CreateSettingsButton(AppResources.ResyncContentLibraries, ResyncContentLibraries_Clicked, isDestructive: true);
            resyncContentLibrariesButton.AutomationId = "Button_DeleteLocalDocuments";

            changeLogLevelButton            = CreateSettingsButton(AppResources.LogLevel, ChangeLogLevelButton_Clicked);
            advancedSettingsButton          = CreateSettingsButton(AppResources.AdvancedSettings, AdvancedSettings_Clicked);
            advancedSettingsButton.AutomationId = "Button_AdvancedSettings";
            testBluetoothDeviceButton       = CreateSettingsButton(AppResources.BluetoothDeviceTest, TestBluetoothButton_Clicked, isDestructive: true);
            logoutSessionButton             = CreateSettingsButton(AppResources.Logout, PulsarLogoutSession_Clicked);
            // Null unless the internal crash-button setting is true. Placement in the advanced
            // grid checks for that.
            crashPulsarButton               = CreateCrashButton();
            developmentServerButton         = CreateDevelopmentServerButton();

            deleteLocalAttachments          = CreateSettingsButton(AppResources.DeleteLocalAttachments, PulsarDeleteAttachments_Clicked, isDestructive: true);
            deleteLocalAttachments.AutomationId = "Button_DeleteAttachments";

            settingsSectionTitle            = CreateSettingSectionTitleView(AppResources.General);
            advancedSectionTitle            = CreateSettingSectionTitleView(AppResources.AdvancedSettings);
            // Null when there is no current session or the experimental setting does not apply.
            experimentalFeaturesSwitch      = MaybeCreateExperimentalFeaturesSwitch();

            StackLayout containingStackView = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                Spacing = 20
            };

            containingStackView.Children.Add(settingsSectionTitle);

            // With advanced settings shown, the general grid gets 5 equal star rows, matching rows
            // 0 to 4 that the buttons fill. When hidden it gets 13, so the nine buttons sit in the
            // first five of thirteen equal-height rows. The extra empty rows make each filled row
            // shorter.
            int buttonGridRowCount = IsAdvancedSettingsVisible ? 5 : 13;

            Grid settingsGrid = CreateButtonGrid(buttonGridRowCount, 2);

            // Grid.Children.Add takes (view, column, row). Column 0 is the left list and column 1
            // the right, so (1, 4) puts the advanced-settings toggle in the fifth row of the right
            // column.
            settingsGrid.Children.Add(aboutPulsarButton,             0, 0);
            settingsGrid.Children.Add(goToAppSettingsButton,         0, 1);
            settingsGrid.Children.Add(logsButton,                    0, 2);
            settingsGrid.Children.Add(eulaButton,                    0, 3);
            settingsGrid.Children.Add(switchOrAddUserButton,         1, 0);
            settingsGrid.Children.Add(refreshSettingsButton,         1, 1);
            settingsGrid.Children.Add(changeLogLevelButton,          1, 2);
            settingsGrid.Children.Add(thirdPartyLicensesButton,      1, 3);
            settingsGrid.Children.Add(advancedSettingsButton,        1, 4);
            containingStackView.Children.Add(settingsGrid);

            ScrollView parentScrollView;

            // The advanced section and its grid are added only while the toggle is on. The
            // advanced buttons are still created above on every draw, visible or not.
            if (IsAdvancedSettingsVisible == true)
            {
                containingStackView.Children.Add(advancedSectionTitle);

                // Six rows: rows 0 to 4 hold the fixed buttons, and row 5 is for the optional
                // development-server view on the left and the experimental switch on the right.
                // Right-column row 4 holds the crash button when it exists and stays empty
                // otherwise.
                Grid settingsGrid2 = CreateButtonGrid(6, 2);

                settingsGrid2.Children.Add(logoutSessionButton,              0, 0);
                settingsGrid2.Children.Add(querySalesforceSOQLButton,        0, 1);
                settingsGrid2.Children.Add(discardLocalChangesButton,        0, 2);
                settingsGrid2.Children.Add(resyncContentLibrariesButton,     0, 3);
                settingsGrid2.Children.Add(deleteLocalAttachments,           0, 4);
                if (developmentServerButton != null)
                    settingsGrid2.Children.Add(developmentServerButton, 0, 5);

                settingsGrid2.Children.Add(queryLocalDatabaseButton,              1, 0);
                settingsGrid2.Children.Add(emailSchemaAndLayoutButton,        1, 1);
                settingsGrid2.Children.Add(fixDirtyRecordsButton,        1, 2);
                settingsGrid2.Children.Add(testBluetoothDeviceButton,        1, 3);
                if (experimentalFeaturesSwitch != null)
                {
                    settingsGrid2.Children.Add(experimentalFeaturesSwitch, 1, 5);
                }
                if (crashPulsarButton != null)
                {
                    settingsGrid2.Children.Add(crashPulsarButton, 1, 4);
                }
                containingStackView.Children.Add(settingsGrid2);
            }

            // The whole stack scrolls as one, so a tall advanced grid stays reachable on small
            // screens.
            parentScrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                Content = containingStackView,
                AutomationId = "ScrollView_Settings"
            };
            MainLayout.Children.Add(parentScrollView);
        }

        private async void AdvancedSettings_Clicked(object sender, EventArgs e)
        {
            // Flips the flag and redraws. DrawLayout reads IsAdvancedSettingsVisible both for the
            // general grid's row count and to decide whether the advanced grid is added.
            IsAdvancedSettingsVisible = !IsAdvancedSettingsVisible;
            await DrawLayout();
        }

        public bool IsAdvancedSettingsVisible { get; set; }

        private async void ChangeLogLevelButton_Clicked(object sender, EventArgs e)
        {
            await LogLevelUtil.ShowChangeLogLevelActionSheet();
        }

        private async void RefreshSettingsButton_Clicked(object sender, EventArgs e)
        {
            string alertTitle, alertText;
            // Asks NetworkUtil whether a settings refresh may run now. On refusal it supplies the
            // alert title and text, which are shown before returning without taking the lock.
            bool networkSafeToProceed = NetworkUtil.ShouldProceedWithNetworkDependentOp(NetworkUtil.NetworkDependentOp_t.RefreshSettings, out alertTitle, out alertText);
            if (networkSafeToProceed == false)
            {
                await DisplayAlert(alertTitle, alertText, AppResources.OK);
                return;
            }

            await this.AcquireLockAsync(async delegate
            {
                // Metadata sync is enabled before the refresh starts, so the session refresh below
                // runs with metadata sync on.
                SFSubUtilLocator.SubUtil.SetMetadataSyncEnabled(true);

                await ActivityPopup.Show(AppResources.OnlineStatusPage_SyncButton_Clicked_Refreshing_Session___);

                // RefreshSession receives the ActivityPopup shown just above.
                await App.currentSession.RefreshSession(null, ActivityPopup);

            });
        }

        /// <summary>
        /// Builds an evenly divided grid with 10-unit padding and spacing. rows and columns only
        /// set the number of star definitions; cells are filled by the caller.
        /// </summary>
        private Grid CreateButtonGrid(int rows, int columns)
        {
            var grid = new Grid()
            {
                Padding = new Thickness(10),
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 10,
                ColumnSpacing = 10,
                RowDefinitions = new RowDefinitionCollection(),
                ColumnDefinitions = new ColumnDefinitionCollection()
            };

            for (int i = 0; i < rows; i++)
            {
                // Every row uses the same star weight of 50, so the weights only matter relative
                // to each other. For example, 5 rows each get one fifth of the height and 13 rows
                // each get one thirteenth.
                grid.RowDefinitions.Add(
                    new RowDefinition { Height = new GridLength(50, GridUnitType.Star) }
                    );
            }

            for (int i = 0; i < columns; i++)
            {
                grid.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                );
            }

            return grid;
        }

        private LUButton CreateCrashButton()
        {
            bool showCrashButton = false;
            // showCrashButton starts false, so the button is omitted unless GetBoolSetting sets it
            // to true.
            Setting.Instance.GetBoolSetting("pulsar.internal.showCrashButton", ref showCrashButton);
            if (showCrashButton == true)
            {
                return CreateSettingsButton(AppResources.SettingsPage_DrawLayout_Crash_Pulsar, PulsarCrashButton_Clicked, isDestructive: true);
            }

            return null;
        }

        private View CreateDevelopmentServerButton()
        {
            var session = App.currentSession;
            var confSub = session.ConfSub;

            bool wantsDevelopmentServer = false;
            // When the feature setting is off, the session's switch is cleared as well, so a later
            // re-enable creates a fresh switch.
            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingDevelopmentServerEnabled, ref wantsDevelopmentServer);
            if (wantsDevelopmentServer == false)
            {
                session.ToggleDevelopmentServer = null;
                return null;
            }

            var username = session.sessionDetails?.Username;
            // Without a signed-in username there is nothing to match against the allowed-user
            // lists, so no view is shown.
            if (username == null)
                return null;

            bool allowed = false;
            // Every setting whose key starts with this prefix holds a list of usernames. Each
            // value is parsed into a set, and the user is allowed if any one set contains the
            // exact username.
            var allSettings = confSub.getSettingsPrefixed("pulsar.developer.users");
            foreach (var settingsValue in allSettings)
            {
                HashSet<string> allowedUsers = null;
                StringUtil.ParseStringToSet(settingsValue, out allowedUsers);
                if (allowedUsers.Contains(username) == true)
                {
                    allowed = true;
                    break;
                }
            }
            if (allowed == false)
                return null;

            // The switch is created once and kept on the session. Later redraws and new settings
            // pages wrap the same instance, so its toggled state persists.
            if (session.ToggleDevelopmentServer == null)
            {
                session.ToggleDevelopmentServer = new Switch() { HorizontalOptions = LayoutOptions.Center };
            }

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
                        new LULabel
                        {
                            Text = "ENABLE DEVELOPMENT SERVER",
                            TextColor = Color.White,
                            HorizontalOptions = LayoutOptions.Center
                        },
                        session.ToggleDevelopmentServer
                    }
                }
            };
        }

        private View MaybeCreateExperimentalFeaturesSwitch()
        {
            var session = App.currentSession;
            if (session == null)
            {
                return null;
            }

            bool applicable;
            // Returns the setting's current value and, through applicable, whether the feature
            // applies at all. When it does not apply, no switch is drawn.
            var enabled = Setting.Instance.ExperimentalFeaturesEnabledBySetting(out applicable);
            if (!applicable)
            {
                return null;
            }

            // The setting value seeds IsToggled only when the switch is first created. After that
            // the switch kept on the session keeps whatever the user toggled.
            if (session.ToggleExperimentalFeatures == null)
            {
                session.ToggleExperimentalFeatures = new Switch()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    IsToggled = enabled
                };
            }

            return new ContentView()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = PulsarStyle.PulsarBlueColor,
                    Padding = new Thickness(5, 2, 5, 2),
                    Margin = new Thickness(5, 2, 5, 2),
                    Children =
                    {
                        new LULabel
                        {
                            Text = "ENABLE EXPERIMENTAL LISTVIEWS",
                            TextColor = Color.White,
                            HorizontalOptions = LayoutOptions.Center
                        },
                        session.ToggleExperimentalFeatures
                    }
                }
            };
        }

        /// <summary>
        /// Creates a uniformly styled button and wires buttonAction to its Clicked event.
        /// isDestructive only changes the border colour.
        /// </summary>
        private LUButton CreateSettingsButton(string buttonTitle, Action<object, EventArgs> buttonAction, bool isDestructive = false)
        {
            var settingsButton = new LUButton()
            {
                ParentDisposable = this,
                Text = buttonTitle,
                TextColor = Setting.Instance.MainTextColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 44,
                BorderColor = isDestructive == true ? Setting.Instance.colorForDestructiveAction : Color.LightGray,
                BorderWidth = 1,
                CornerRadius = Setting.Instance.buttonBorderRadius,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(5, 2, 5, 2)
            };
            // The wrapper lambda is kept in a local so the exact same delegate instance can be
            // unsubscribed later. Removing a different lambda with the same body would not detach
            // it.
            EventHandler settingsButton_Clicked = (s, e) => { buttonAction(s, e); };
            settingsButton.Clicked -= settingsButton_Clicked;
            settingsButton.Clicked += settingsButton_Clicked;
            // Registers the unsubscription with the page's disposables. That ties the button's
            // handler lifetime to the page that set ParentDisposable on it.
            this.AddDisposable(() =>
            {
                settingsButton.Clicked -= settingsButton_Clicked;
            });

            return settingsButton;
        }

        /// <summary>
        /// Returns a padded stack with a centred, word-wrapped label. It is used for both the
        /// General and Advanced Settings headings.
        /// </summary>
        private View CreateSettingSectionTitleView(string sectionTitle)
        {
            LULabel titleLabel;
            StackLayout titleView;
            titleLabel = new LULabel
            {
                Text = sectionTitle,
                FontSize = Setting.Instance.sectionHeaderFontSize,
                BackgroundColor = Color.Transparent,
                TextColor = Setting.Instance.MainTextColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap
            };

            titleView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                Padding = new Thickness(10),
                Children =
                    {
                        titleLabel
                    }
            };

            return titleView;
        }

        private async void EulaButton_Clicked(object sender, EventArgs e)
        {
            var page = new EULAPage();
            await LUNavigation.PushAsync(page);
        }

        private async void TestBluetoothButton_Clicked(object sender, EventArgs e)
        {
            var page = new BluetoothDeviceSelection();
            await LUNavigation.PushAsync(page);
        }

        private async void AboutButton_Clicked(Object sender, EventArgs e)
        {
            // Shows the build information from the logger in a plain alert.
            var buildInfo = log.GetBuildInfo();
            await ErrorUtil.ShowAlertAsync(AppResources.AboutPulsar, buildInfo);
        }

        private async void ThirdPartyLicensesButton_Clicked(Object sender, EventArgs e)
        {
            var page = new ThirdPartyLicensesPage();
            await LUNavigation.PushAsync(page);
        }

        private async void GoToAppSettingsButton_Clicked(Object sender, EventArgs e)
        {
            // Opens the operating system's settings screen for this app through
            // Xamarin.Essentials. The app itself does not navigate.
            AppInfo.ShowSettingsUI();
        }

        private async void SwitchOrAddUserButton_Clicked(Object sender, EventArgs e)
        {
            // Logging out with the login page recreated lets the user pick or add another account
            // on the login screen.
            await this.AcquireLockAsync(async delegate
            {
                await ActivityPopup.Show(AppResources.SettingsPage_SwitchOrAddUserButton_Clicked_Logging_out_of_session___);

                await App.currentSession.LogoutSession(recreateLoginPage: true);

                await ActivityPopup.Hide();
            });
        }

        private async void PulsarLogoutSession_Clicked(Object sender, EventArgs e)
        {
            // Unlike Switch/Add User, this first invalidates the stored credentials, so the
            // account must sign in again instead of resuming with saved tokens.
            await this.AcquireLockAsync(async delegate
            {
                await ActivityPopup.Show(AppResources.SettingsPage_SwitchOrAddUserButton_Clicked_Logging_out_of_session___);

                log.Info("Resetting user credentials before session logout...");

                ISalesforceUser user = App.currentSession.sessionDetails;
                Dictionary<string, string> properties = user.Properties;
                try
                {
                    // Blank token values, together with RequiresReauthentication, mark the saved
                    // user as needing a fresh login. The SalesforceClient instance exists only to
                    // persist the changed user.
                    properties[ "access_token" ] = "";
                    properties[ "refresh_token" ] = "";
                    properties[ "issued_at" ] = "";
                    user.RequiresReauthentication = true;

                    var cli = new SalesforceClient(null, null, null);
                    cli.Save(user);
                }
                catch (Exception x)
                {
                    // Any exception while clearing or saving, such as one from a missing property
                    // map, is only logged. The logout below still runs.
                    log.Warn($"{x}");
                }

                await App.currentSession.LogoutSession(recreateLoginPage: true);

                await ActivityPopup.Hide();
            });
        }

        private async void LogsButton_Clicked(object sender, EventArgs e)
        {
            var logsPage = new LogsPage();
            await LUNavigation.PushAsync(logsPage);
        }

        private async void SqliteQueryButton_Clicked(Object sender, EventArgs e)
        {
            // The push happens inside the lock, so the query page is not opened while another
            // locked operation on this page is running.
            await this.AcquireLockAsync(async delegate
            {
                var sqlitePage = new SqliteQueryPage();
                await LUNavigation.PushAsync(sqlitePage);
            });
        }

        private async void SoqlQueryButton_Clicked(Object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async delegate
            {
                var soqlPage = new SOQLQueryPage();
                await LUNavigation.PushAsync(soqlPage);
            });
        }

        private async void PulsarCrashButton_Clicked(Object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async delegate
            {
                var crashTestsPage = new CrashTestsPage();
                await LUNavigation.PushAsync(crashTestsPage);
            });
        }

        private async void PulsarDeleteAttachments_Clicked(Object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async delegate
            {
                // Sets the Body field == null
                string sql = "UPDATE attachment SET Body = null, GarnoviaDownloadNeeded = 'TRUE'";
                var sfSub = App.currentSession.SfSub;
                sfSub.appendSqlCommandToString(sql, out string x);

                IPulsarFolder attachmentStagingFolder = await FileUtil.GetAttachmentStagingFolder();
                // Deleting the staging folder removes attachment files held outside the database
                // as well as the cleared Body column.
                await attachmentStagingFolder.DeleteAsync();
                
                await ErrorUtil.ShowAlert("", AppResources.DeletedAllLocalAttachments);
            });
        }

        private async void DiscardLocalChanges_Clicked(Object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async delegate
            {
                // The database work runs on a background thread through Task.Run, and the lock is
                // held until it finishes.
                await Task.Run(async () =>
                {
                    ErrorContainer ec = new ErrorContainer();
                    ISalesforceSubsystem sfsub = App.currentSession.SfSub;
                    // The subsystem returns a numeric code, which is cast to DbResult_t.
                    // handleDbResult receives the error container and may return a different
                    // result, and only that result is checked.
                    DbResult_t szresult = (DbResult_t)sfsub.discardDirtyObjects(ec);
                    szresult = ErrorUtil.handleDbResult(szresult, ec);

                    // Success is confirmed with an alert. On any other result nothing more is
                    // shown here.
                    if (szresult == DbResult_t.DB_RESULT_OK)
                    {
                        await ErrorUtil.ShowAlert("", AppResources.SettingsPage_DiscardLocalChanges_Clicked_Local_changes_discarded__resume_sync_if_it_was_in_progress);
                    }
                    return;
                });
            });
        }

        private async void FixDirtyRecords_Clicked(Object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async delegate
            {
                await Task.Run(async () =>
                {
                    ErrorContainer ec = new ErrorContainer();
                    ISalesforceSubsystem sfsub = App.currentSession.SfSub;
                    // Same pattern as discarding changes, but calls fixDirtyObjects on the locally
                    // changed records instead of discarding them.
                    DbResult_t szresult = (DbResult_t)sfsub.fixDirtyObjects(ec);
                    szresult = ErrorUtil.handleDbResult(szresult, ec);

                    if (szresult == DbResult_t.DB_RESULT_OK)
                    {
                        await ErrorUtil.ShowAlert("", AppResources.SettingsPage_FixDirtyRecords_Clicked_dirty_records_fixed_resume_sync_if_it_was_in_progress);
                    }
                    return;
                });
            });
        }
        
        private async void ResyncContentLibraries_Clicked(Object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async delegate
            {
                await Task.Run(async () =>
                {
                    ErrorContainer ec = new ErrorContainer();
                    IDocumentSubsystem docSub = App.currentSession.DocSub;

                    // When WouldSync returns false, the libraries are left alone and only an error
                    // alert is shown.
                    if (!UserSession.WouldSync())
                    {
                        await ErrorUtil.ShowAlert(AppResources.Error, AppResources.SettingsPage_Error_CannotResyncContentLibraries);
                    }
                    else
                    {
                        // Unsubscribes every content library. The success alert depends only on
                        // this result, while the staging clear and background reload below run
                        // whatever the result.
                        DbResult_t szresult = (DbResult_t)docSub.unsubscribeAll(ec);
                        szresult = ErrorUtil.handleDbResult(szresult, ec);

                        if (szresult == DbResult_t.DB_RESULT_OK)
                        {
                            await ErrorUtil.ShowAlert("", AppResources.SettingsPage_DeleteLocalDocuments_Clicked_Deleted_all_local_content_library_documents);
                        }

                        // Clear the staging area
                        await UserSession.ClearDocumentStaging();

                        // Starts a background reload so the document subsystem can repopulate
                        // after the unsubscribe.
                        App.currentSession.DocSub.reloadInBackground();
                    }

                    return;
                });
            });
        }

        private async void EmailSchemaButton_Clicked(object sender, EventArgs e)
        {
            // The view model builds a picklist page from two callbacks. The first runs with the
            // chosen item and does the export; the second runs on cancel. Both end by hiding the
            // popup shown at the bottom.
            var page = await _viewModel.PicklistPageForAvailableObjects(async delegate (IDictionary<string, string> item)
            {
                string mailLabel = "";
                string objname;
                // The chosen item must carry an objectType entry naming the object. Without it
                // only the generic cannot-send alert is shown.
                if (item.TryGetValue("objectType", out objname) == true)
                {
                    ErrorContainer ec = new ErrorContainer();

                    ISalesforceSubsystem sfsub = App.currentSession.SfSub;
                    List<string> attachments = new List<string>();

                    string jsonString;
                    // Fetches the object's record type information as JSON. A failure shows an
                    // alert but does not return, so the steps below still run.
                    DbResult_t szresult = (DbResult_t)sfsub.getDescribeLayoutRecordTypeInfo(ec, objname, out jsonString);
                    if (szresult != DbResult_t.DB_RESULT_OK)
                    {
                        log.Error($"failed to get record type info ({objname}): {szresult}");
                        await App.CurrentApp.GetTopPage().DisplayAlert(AppResources.CouldNotAttachLayout, string.Format(AppResources.CannotSendLayout, objname), AppResources.OK);
                    }

                    IPulsarFile tmpFile;
                    byte[] toBytes;
                    // The layout file is built only when record type JSON came back. The schema
                    // step further down runs either way.
                    if (jsonString.Length > 0)
                    {
                        List<RecordType> availableRecordTypeList = new List<RecordType>();
                        RecordTypeInfo rtinfo = JsonConvert.DeserializeObject<RecordTypeInfo>(jsonString);
                        if (rtinfo == null)
                        {
                            log.Error($"JSON deserialization error, record type info: {jsonString}");
                            await App.CurrentApp.GetTopPage().DisplayAlert(AppResources.CouldNotAttachLayout, string.Format(AppResources.CannotSendLayout, objname), AppResources.OK);
                        }
                        else if (rtinfo.recordTypeSelectorRequired == true)
                        {
                            for (int ix=0; ix<rtinfo.recordTypeAvailable.Length; ix++)
                            {
                                if (rtinfo.recordTypeAvailable[ix] == true)
                                {
                                    string szrt = rtinfo.recordTypeNames[ix];
                                    string szri = rtinfo.recordTypeIds[ix];

                                    RecordType rt = new RecordType();
                                    rt.RecordTypeName = szrt;
                                    rt.RecordTypeId = szri;

                                    availableRecordTypeList.Add(rt);
                                }
                            }
                        }
                        else if (rtinfo.defaultRecordTypeId.Length > 0)
                        {
                            RecordType rt = new RecordType();
                            rt.RecordTypeName = "Master";
                            rt.RecordTypeId = rtinfo.defaultRecordTypeId;

                            availableRecordTypeList.Add(rt);
                        }
                        else
                        {
                            log.Error($"EmailSchemaButton, unexpected state for {objname} (has RT info, but no default type");
                            await App.CurrentApp.GetTopPage().DisplayAlert(AppResources.CouldNotAttachLayout, string.Format(AppResources.CannotSendLayout, objname), AppResources.OK);
                        }

                        if (availableRecordTypeList.Count > 0)
                        {
                            // Builds one JSON object keyed by record type name, for example
                            // {"Master" : {...}} or {"Sales" : {...},"Support" : {...}}. The
                            // separator becomes a comma only after a layout is appended, so a
                            // failed entry adds no stray comma.
                            string layoutBody = "{";
                            string seperator = "";
                            foreach (var rt in availableRecordTypeList)
                            {
                                layoutBody += seperator;

                                string szlayout;
                                szresult = (DbResult_t)sfsub.getDescribeLayout(ec, objname, rt.RecordTypeId, out szlayout);
                                // A record-not-found result skips handleDbResult. It is still not
                                // OK, so the record type is logged and left out.
                                if (szresult != DbResult_t.DB_RESULT_RECORD_NOT_FOUND)
                                {
                                    szresult = ErrorUtil.handleDbResult(szresult, ec);
                                }

                                if (szresult != DbResult_t.DB_RESULT_OK)
                                {
                                    log.Error($"EmailSchemaButton, no layout for recordType {rt.RecordTypeId}.");
                                }
                                else
                                {
                                    layoutBody += "\"" + rt.RecordTypeName + "\" : " + szlayout;
                                    seperator = ",";
                                }
                            }
                            layoutBody += "}";

                            // Files go into a tmpcache folder under base storage. OpenIfExists
                            // reuses the folder, and the same name reuses the file on later
                            // exports.
                            IPulsarFolder tmpCacheFolder = await FileUtil.FS.BaseStorageFolder.CreateFolderAsync("tmpcache", CollisionOption.OpenIfExists);
                            if (tmpCacheFolder != null)
                            {
                                string fileName = objname + "_layouts.txt";

                                tmpFile = await tmpCacheFolder.CreateFileAsync(fileName, CollisionOption.OpenIfExists);

                                toBytes = Encoding.UTF8.GetBytes(layoutBody);
                                using (var stream = await tmpFile.OpenAsync())
                                {
                                    stream.Write(toBytes, 0, toBytes.Length);
                                }

                                attachments.Add(tmpFile.path);
                                // mailLabel collects tags for what was attached, so the subject
                                // can read like "[Layout][Schema] Account".
                                mailLabel += "[Layout]";
                            }
                        }
                    }

                    string schema;
                    // The schema lookup treats record-not-found like the layout lookup:
                    // handleDbResult is skipped and only the failure alert follows.
                    szresult = (DbResult_t)sfsub.getDescribe(ec, objname, out schema);
                    if (szresult != DbResult_t.DB_RESULT_RECORD_NOT_FOUND)
                    {
                        szresult = ErrorUtil.handleDbResult(szresult, ec);
                    }

                    if (szresult != DbResult_t.DB_RESULT_OK)
                    {
                        log.Error($"EmailSchemaButton, no schema for object {objname}.");
                        await App.CurrentApp.GetTopPage().DisplayAlert(AppResources.CouldNotAttachSchema, string.Format(AppResources.CannotSendSchema, objname), AppResources.OK);
                    }
                    else
                    {
                        var baseStore = FileUtil.FS.BaseStorageFolder;
                        IPulsarFolder tmpCacheFolder = await baseStore.CreateFolderAsync("tmpcache", CollisionOption.OpenIfExists);
                        if (tmpCacheFolder != null)
                        {
                            string fileName = objname + "_schema.txt";
                            tmpFile = await tmpCacheFolder.CreateFileAsync(fileName, CollisionOption.OpenIfExists);

                            toBytes = Encoding.UTF8.GetBytes(schema);
                            using (var stream = await tmpFile.OpenAsync())
                            {
                                stream.Write(toBytes, 0, toBytes.Length);
                            }

                            attachments.Add(tmpFile.path);
                            mailLabel += "[Schema]";
                        }

                        // Prepare email content
                        mailLabel += " " + objname;

                        // The email is sent only when the schema was found. A layout file written
                        // earlier is included only then, and the attachments are packed as
                        // files.zip.
                        await ErrorUtil.EMAIL_FILES_ACTION(mailLabel, attachments, "files.zip");
                    }
                }
                else
                {
                    await App.CurrentApp.GetTopPage().DisplayAlert(AppResources.CouldNotSend, AppResources.UnexpectedError + "! " + AppResources.CannotSendLayoutSchema, AppResources.OK);
                }

                // Remove popup
                HidePopup();
            }, delegate ()
            {
                // Remove popup
                HidePopup();
            });

            // Shows the picklist built above. The callbacks hide it again after a selection or a
            // cancel.
            await this.ShowPopup(page);
        }
    }
}
