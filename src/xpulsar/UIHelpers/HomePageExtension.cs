/*
 * Builds the home page's bottom toolbar and the page-lifecycle, menu and navigation behaviour
 * shared by home pages, as extension methods on IHomePage. CreateBottomToolbar places a status
 * button, an optional apps button, the logo, a settings button and an optional quick-action button
 * in one grid row. Each button handler it wires is also handed to AddDisposable, so the page can
 * later detach it. OnAppearingCommon and the settings button both run CheckAccessAndMaybeLogout
 * before doing anything else. OnAppearingCommon and OnDisappearingCommon switch the session's
 * SafeToPurgeTempIdTable flag on and off. The remaining methods turn a chosen app, tab or quick
 * action into a popup, a pushed page or an action call, reading App.currentSession throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Garnovia;
using Newtonsoft.Json;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using Xamarin.Essentials;
using Xamarin.Forms;
using xpulsar.OnlineStatus;
using xpulsar.ListViewPerformance;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.Util;
using xpulsar.Views;
using xpulsar.Views.Controls;
using Resources;
using static Xamarin.Forms.Device;

namespace xpulsar.UIHelpers
{
    public static partial class HomePageExtension
    {
        /// <summary>
        /// Gives the toolbar color from the home-toolbar color setting; CreateBottomToolbar applies
        /// it as the last step, replacing the grid's initial PulsarBlueColor background.
        /// </summary>
        public static Color GetBottomToolbarColor(this IHomePage thisHomePage)
        {
            Color color = PulsarStyle.BottomToolbarBackgroundColor;
            Setting.Instance.extractColorFromSetting(
                Setting.kPulsarSettingHomeToolbarColor, out color);
            return color;
        }

        /// <summary>
        /// The status button is passed back through the out parameter, so the caller can keep it
        /// and refresh it later. OnAppearingCommon reads it back as
        /// thisHomePage.OnlineStatusButton.
        /// </summary>
        public static View CreateBottomToolbar(
            this IHomePage thisHomePage, out OnlineStatusButton statusButton)
        {
            // this sets up the position of the buttons
            View contentView = GetStatusContentView(thisHomePage, out statusButton);
            View appsButton = GetAppsButton(thisHomePage);
            View logoImage = GetLogoImage();
            View settingsButton = GetSettingsButton(thisHomePage);
            View actionButton = thisHomePage.GetLightningActionButton();

            // The column indexes used below depend on this order: 0 holds the status button, 1 the
            // apps button, 2 is the star-sized logo column that takes the remaining width, and 3
            // holds the settings button, all other columns being 50 units wide.
            Grid grid = new Grid
            {
                HeightRequest = PulsarStyle.HomePageBottomToolbarHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(50) },
                }
            };

            if (actionButton != null)
            {
                // Column 4 exists only when quick actions are enabled and field service is off,
                // which are the cases where GetLightningActionButton returns a view.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            }

            grid.Children.Add(contentView, 0, 0);

            // Column 1 keeps its 50-unit width even without an apps button, so the logo and
            // settings button stay at the same positions on standard homes.
            if (appsButton != null)
            {
                grid.Children.Add(appsButton, 1, 0);
            }

            grid.Children.Add(logoImage, 2, 0);
            grid.Children.Add(settingsButton, 3, 0);

            if (actionButton != null)
            {
                grid.Children.Add(actionButton, 4, 0);
            }

            // Overrides the PulsarBlueColor background set in the initializer.
            grid.BackgroundColor = thisHomePage.GetBottomToolbarColor();
            return grid;
        }

        static ContentView GetStatusContentView(
            IHomePage thisHomePage, out OnlineStatusButton statusButton)
        {
            // ParentDisposable links the button to the page, the same way as the toolbar buttons
            // below.
            statusButton = new OnlineStatusButton { ParentDisposable = thisHomePage };

            ContentView statusContentView = new ContentView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Content = statusButton
            };

            return statusContentView;
        }

        static LUButton GetAppsButton(IHomePage thisHomePage)
        {
            LUButton appsButton = null;

            // The flag starts true and is passed by ref, so the setting can only turn the apps
            // button off. It is built only on non-standard home pages.
            bool enableappBrowser = true;
            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingHomeToolbarEnableappBrowser, ref enableappBrowser);
            if (!thisHomePage.IsStandardHome && enableappBrowser)
            {
                appsButton = new LUButton(LightningUtilityIcon.UtilityApps)
                {
                    ParentDisposable = thisHomePage,
                    AutomationId = "Button_Apps",
                    TextColor = Setting.Instance.PulsarBlueColor,
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };

                // Removing before adding leaves exactly one subscription of the page's handler,
                // even if this code ran twice on the same button.
                appsButton.Clicked -= thisHomePage.AppButton_Clicked;
                appsButton.Clicked += thisHomePage.AppButton_Clicked;
                // The unsubscription is registered with the page, so the handler can be detached
                // along with the page's other disposables.
                thisHomePage.AddDisposable(() => {
                    appsButton.Clicked -= thisHomePage.AppButton_Clicked;
                });
            }

            return appsButton;
        }

        static LUButton GetSettingsButton(IHomePage thisHomePage)
        {
            var settingsButton = new LUButton(LightningUtilityIcon.UtilitySettings)
            {
                ParentDisposable = thisHomePage,
                AutomationId = "Button_Settings",
                TextColor = Setting.Instance.PulsarBlueColor,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            // Same single-subscription pattern as the apps button, but the handler is the local
            // function below, which captures thisHomePage.
            settingsButton.Clicked -= SettingsButton_Clicked;
            settingsButton.Clicked += SettingsButton_Clicked;
            thisHomePage.AddDisposable(() => {
                settingsButton.Clicked -= SettingsButton_Clicked;
            });

            // An async void event handler. The work runs inside the page's AcquireLockAsync. The
            // access check comes first, so a user whose access was revoked is logged out rather
            // than shown settings.
            async void SettingsButton_Clicked(object sender, EventArgs e)
            {
                await thisHomePage.AcquireLockAsync(async () =>
                {
                    // access check
                    bool loggedOut = await thisHomePage.CheckAccessAndMaybeLogout();
                    if (loggedOut) {
                        return; // nothing left to do
                    }

                    // settings
                    var vm = new SettingsPageViewModel();
                    SettingsPage settingsPage = new SettingsPage(vm);
                    await LUNavigation.PushAsync(settingsPage);
                });
            }

            return settingsButton;
        }

        static View GetLogoImage()
        {
            // When no logo image is configured, an expander view fills the star column instead, so
            // column 2 is never empty.
            View homePageToolbarImage = Setting.Instance.GetHomePageToolbarLogoImage();
            if (homePageToolbarImage == null) {
                homePageToolbarImage = ViewUtil.CreateToolbarExpanderView();
            }
            return homePageToolbarImage;
        }

        /// <summary>
        /// Returns true if there is no current session, or if the session was logged out
        /// because the user or the device no longer has access
        /// </summary>
        public static async Task<bool> CheckAccessAndMaybeLogout(this IHomePage thisHomePage)
        {
            // A missing session counts as logged out (true), so callers stop just as they would
            // after a real logout.
            var currentSession = App.currentSession;
            if (currentSession == null) {
                return true;
            }
            bool loggedOut = false;
            // Only a failed user-and-device check ends the session. For example, a false result
            // logs the session out and the method returns true, while a true result returns false
            // and leaves the session untouched.
            var accessibilityResult = await currentSession.checkUserAndDeviceAccess();
            if (!accessibilityResult)
            {
                await currentSession.LogoutSession();
                loggedOut = true;
            }
            return loggedOut;
        }

        public static async Task<bool> OnAppearingCommon(this IHomePage thisHomePage)
        {
            IUserSession currentSession = App.currentSession;
            if (currentSession == null) {
                log.Info("HomePage ignoring OnAppearing() because no session...");
                return false;
            }

            // IsLoggingOut is read under a lock on the session object, so the check sees a
            // consistent value with any code that locks the session while logging out.
            lock (currentSession) {
                if (currentSession.IsLoggingOut) {
                    log.Info("HomePage ignoring OnAppearing() because session is logging out...");
                    return false;
                }
            }

            // Any false return from this method means the page should not continue its appearing
            // work.
            bool loggedOut = await thisHomePage.CheckAccessAndMaybeLogout();
            if (loggedOut) {
                return false; // nothing left to do
            }

            // The flag is true only while a home page is showing; OnDisappearingCommon sets it
            // back to false.
            currentSession.SafeToPurgeTempIdTable = true;
            LUContentPage.ClearDeletedObjectIdSet();

            // start up the online status button
            ErrorUtil.LUAssert(
                thisHomePage.OnlineStatusButton != null, "Assertion failure");
            // The assertion above requires CreateBottomToolbar to have been used to build the
            // page's status button before the page appears.
            thisHomePage.OnlineStatusButton.refresh();

            // Only the first appearance asks for camera, storage, location and calendar
            // permissions and handles any pending deep link. FirstLaunch is cleared after the
            // permission check, so a later appearance takes the else branch instead.
            if (thisHomePage.FirstLaunch) {
                var permissions = new List<Permission>
                {
                    Permission.Camera, Permission.Storage,
                    Permission.Location, Permission.Calendar
                };
                await AppUtil.CheckAppPermissions(permissions, AppResources.AppPermissionRequestMessage);

                thisHomePage.FirstLaunch = false;

                if (App.PendingDeepLink != null) {
                    await currentSession.HandleAppUriAsync(App.PendingDeepLink);
                }
            } else {
                // The autosync task is discarded, so OnAppearingCommon returns without waiting for
                // the sync to finish.
                var _ = currentSession.AutosyncInBackgroundIfNecessary();  // don't await this intentionally
            }

            // True only when the session exists, is not logging out, kept its access, and the
            // startup steps have run.
            return true;
        }

        public static void OnDisappearingCommon(this IHomePage thisHomePage)
        {
            var currentSession = App.currentSession;
            if (currentSession != null) {
                currentSession.SafeToPurgeTempIdTable = false;
            }
        }

        public static void ShowAppsMenu(
            this IHomePage thisHomePage, Action<string, string> completion)
        {
            // define a function to hide the picklist popup view and call the completion handler
            Action<IDictionary<string, string>> selectionAction = item => {
                // Completion runs only for a dictionary that has both "label" and "value" keys.
                // The popup is hidden on the main thread in every case, including a null item.
                if (item != null && item.TryGetValue("label", out var label) && item.TryGetValue("value", out var value))
                {
                    completion(label, value);
                }
                BeginInvokeOnMainThread(() =>
                {
                    thisHomePage.HidePopup();
                });
            };

            // With exactly one app, the selection runs at once, on the calling thread, and no
            // picklist is shown. Zero or several apps go to the picklist, which is empty in the
            // zero case.
            var availableApps = thisHomePage.HomePageModel.GetAppList();
            // if there's only one option the use that directly instead of forcing
            // the user through an extra screen.
            if (availableApps.Count == 1)
            {
                var app = availableApps[0];
                selectionAction(app);
            }
            else
            {
                BeginInvokeOnMainThread(async () =>
                {
                    // The picklist page is built first and then shown, both inside a main-thread
                    // callback.
                    PicklistPage appMenuPickList = await thisHomePage.PicklistPageForAppSelection(selectionAction);
                    await thisHomePage.ShowPopUp(appMenuPickList);
                });
            }
        }

        public static Task<PicklistPage> PicklistPageForAppSelection(this IHomePage thisHomePage,
            Action<IDictionary<string, string>> selectionAction)
        {
            // define a function to return a picklist page
            PicklistPageViewModel pageFunc()
            {
                // The app list is read again when the view model is built, not taken from
                // ShowAppsMenu's earlier list.
                var appList =
                    from a in thisHomePage.HomePageModel.GetAppList()
                    select new PickListItem {
                        fields = a,
                        selectionAction = selectionAction
                    };

                // The options are shown by their "label" and handed, when chosen, to their
                // selection action. The page shows one title line, so the detail text has no place.
                PicklistPageViewModel vm = new PicklistPageViewModel {
                    ItemName = "label",
                    Items = appList.Select(option => option.fields).ToList(),
                    selectedPicklistItem = selectionAction,
                    NavTitle = AppResources.SelectApp
                };

                return vm;
            }

            // The view model is built on a thread-pool thread, but the page must be constructed on
            // the main thread. The TaskCompletionSource carries the page back, and Task.Run
            // unwraps the inner task, so the returned task completes only once the page exists.
            return Task.Run(() =>
            {
                var vm = pageFunc();
                var tcs = new TaskCompletionSource<PicklistPage>();

                // create the page on the UI thread
                BeginInvokeOnMainThread(() =>
                {
                    var page = new PicklistPage(vm, false);
                    tcs.SetResult(page);
                });

                return tcs.Task;
            });
        }

        /// <summary>
        /// Tabs are matched in order: Documents, then Calendar, then SObject types, then web links.
        /// False means no branch handled the tab; every handled tab returns true.
        /// </summary>
        public static async Task<bool> NonDocumentTabSelected(this IHomePage thisHomePage, TabItem ti)
        {
            if (ti.sobjectType == "Documents")
            {
                // content
                var contentLibrary = new ContentLibrary();
                await LUNavigation.PushAsync(contentLibrary);
            }
            else if (ti.sobjectType == "Calendar")
            {
                // calendar
                var calendar = Calendar.Instance;
                await LUNavigation.PushAsync(calendar);
            }
            else if (ti.IsSObject())
            {
                string sobjectType = ti.sobjectType;

                // With experimental features on, the newer list page is used. Otherwise the
                // classic list page gets an AutomationId built from the type, for example
                // "Page_Account" for sobjectType "Account".
                bool experimentalFeaturesEnabled = Setting.Instance.ExperimentalFeaturesEnabled;
                if (experimentalFeaturesEnabled)
                {
                    var p = await thisHomePage.HomePageModel.NewListPageForSObjectType(sobjectType);
                    await LUNavigation.PushAsync(p);
                }
                else
                {
                    var p = await thisHomePage.HomePageModel.ListPageForSObjectType(sobjectType);
                    p.MainLayout.AutomationId = "Page_" + sobjectType;
                    await LUNavigation.PushAsync(p);
                }
            }
            else if (ti.IsWebLink())
            {
                // label
                var p = await ViewUtil.PageForLabelTap(null, "url", ti.link.AbsoluteUri);
                // If PageForLabelTap gives no page, nothing is pushed, but the method still
                // returns true, so the tab counts as handled.
                if (p != null)
                {
                    if (p is WebPage wp) {
                        wp.WebPageTitle = ti.labelText;
                    }
                    await LUNavigation.PushAsync(p);
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when field service is enabled, even if quick actions are on, or when quick
        /// actions are off. CreateBottomToolbar adds column 4 only for a non-null result.
        /// </summary>
        public static View GetLightningActionButton(this IHomePage thisHomePage)
        {
            // Get information of feature ON
            bool enableFieldService = false;
            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingFieldServiceEnabled, ref enableFieldService);
            if (enableFieldService)
            {
                return null;
            }

            bool showLightningActionButton = false;
            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingQuickActionsEnabled, ref showLightningActionButton);
            if (!showLightningActionButton)
            {
                return null;
            }

            LULabel lightningAction = PulsarStyle.ActionIcon("Fallback", PulsarStyle.SObjectBottomToolbarHeight);
            lightningAction.TextColor = PulsarStyle.PulsarBlueColor;
            lightningAction.BackgroundColor = Color.Transparent;

            ContentView actionFrame = new ContentView
            {
                HeightRequest = PulsarStyle.HomePageBottomToolbarHeight,
                WidthRequest = PulsarStyle.HomePageBottomToolbarHeight,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 10, 0),
                Content = lightningAction
            };

            actionFrame.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // Each tap fetches the "Global" action list again, so the menu reflects the
                    // current list.
                    var lButtonActionList = await SFSubUtilLocator.SubUtil.GetLightningActionList("Global", null, null);
                    // A null list yields null labels and the tap does nothing. Each entry must
                    // contain a "label" key, because the indexer is used directly.
                    var lbaLabels = lButtonActionList?.Select(a => a["label"])?.ToList();
                    if (lbaLabels is null)
                    {
                        return;
                    }
                    // Dismissing the sheet gives null, and choosing the cancel text returns early;
                    // neither runs an action.
                    var choice = await App.CurrentApp.GetTopPage().DisplayActionSheet("Global", null, null, lbaLabels.ToArray());
                    if (choice is null || choice == AppResources.Cancel)
                    {
                        return;
                    }

                    // IndexOf finds the first match, so duplicate labels resolve to the first
                    // entry. For example, with labels ["New Task", "Log Call"], choosing "Log
                    // Call" gives index 1.
                    var index = lbaLabels.IndexOf(choice);
                    if (index != -1)
                    {
                        await thisHomePage.ExecuteLightningMenuAction(lButtonActionList, index);
                    }
                })
            });

            return actionFrame;
        }

        public static async Task ExecuteLightningMenuAction(this IHomePage hp,
            List<Dictionary<string, string>> lightningMenuItems, int index)
        {
            // The entry's "type" picks QuickAction, Flow or Custom; any other type does nothing. A
            // missing "type" key throws, because indexing a Dictionary with an absent key throws.
            Dictionary<string, string> quickAction = lightningMenuItems?[index];
            if (quickAction?["type"] == "QuickAction")
            {
                QuickActionUtil.ExecuteQuickAction(quickAction["value"], quickAction["contextId"], null, null);
            }
            else if (quickAction?["type"] == "Flow")
            {
                // Flow actions also pass the current session's user id, so App.currentSession and
                // its sessionDetails must be set here.
                PulsarAppUtil.ExecuteFlow(quickAction["value"], null, quickAction["label"],
                    quickAction["name"], App.currentSession.sessionDetails.UserId, quickAction["contextId"], null,
                    new StringStringDict());
            }
            else if (quickAction?["type"] == "Custom")
            {
                var actionDocId = quickAction?["documentId"];
                var actionDocLabel = quickAction?["label"];
                // The document id is turned into its 18-character form before the document lookup
                // below.
                actionDocId = SFDCUtil.convert15CharTo18CharId(actionDocId);
                string recordId = quickAction?["contextId"];
                string recordObjectType = quickAction?["objectType"];
                // The record type and id of the action's context reach the document as its
                // variables.
                Dictionary<string, string> dvars = new Dictionary<string, string>
                {
                    { "objectType", recordObjectType },
                    { "id", recordId }
                };
                // The id is passed by ref, so the lookup may replace it; the resolved id and index
                // then build the button action that opens the document.
                DocumentUtil.GetDocument18IdAndIndexAndTitle(ref actionDocId, out var docIndex, out var actionDocTitle);
                var actionButton = new DocumentButtonAction(
                    actionDocLabel,
                    actionDocId,
                    docIndex);
                var p = await DocumentUtil.GetDocument(actionButton, dvars);
                await LUNavigation.PushAsync(p);
            }
        }
    }
}
