/*
 * Runs the Android login screen: it lists the Salesforce accounts stored by a shared static
 * client, lets the user log in with one of them or start a new web login, and then builds or
 * reuses the app's UserSession and prepares it. OnAppearing calls RefreshUsersList, which loads
 * the accounts and schedules DrawLayout; DrawLayout rebuilds the logo, login buttons, user picker,
 * options button and version label from the current state. A button press leads either to
 * LoginExistingUser or to SetupClient followed by InitiateLoginFlow, whose activity result raises
 * the client's AuthenticationComplete event and reaches OnAuthenticationCompleted. Both paths end
 * in NavigateToHomePage. The handlers share the login choice held in _pageData (current user,
 * server type, base URL, production flag) and the page flags, and SetupClient must run before
 * InitiateLoginFlow so the authenticator is configured when the login activity starts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Auth;
using Salesforce;
using xpulsar.CustomRenderedControls;
using Xamarin.Essentials;
using xpulsar.Util;
using xpulsar.Droid;
using System.Diagnostics;
using Garnovia;
using AbsoluteLayout = Xamarin.Forms.AbsoluteLayout;
using view = Xamarin.Forms.View;

namespace xpulsar
{
    /// <summary>
    /// Login page built on LUContentPage; it uses the inherited AbLayout, ActivityPopup and popup
    /// helpers, and redraws everything from its fields on each layout pass.
    /// </summary>
    public class LoginPage : LUContentPage
    {
        /// <summary>
        /// Copied from UserSession in the static constructor and handed to every SalesforceClient
        /// built by CreateSalesforceClient.
        /// </summary>
        public static readonly string Key;
        public static readonly string Secret;
        /// <summary>
        /// Production redirect used to build the shared Client; SetupClient declares a local of the
        /// same name that hides this field and picks the production or sandbox redirect per login.
        /// </summary>
        public static readonly Uri redirectUrl;

        /// <summary>
        /// Login state shared by the buttons, the picker, the server prompt and the authentication
        /// callback: current user, login server type and base URL, and the production flag.
        /// </summary>
        private ILoginPageData _pageData;
        private LUButton _loginWithUserButton;
        /// <summary>
        /// Null until RefreshUsersList first completes; GetLoginList reads it only after
        /// _usersLoaded is true.
        /// </summary>
        private IList<ISalesforceUser> _userList;
        private bool _usersLoaded;
        /// <summary>
        /// Set by InitiateLoginFlow and read by NavigateToHomePage; when false and the current
        /// session already belongs to the same user object, that session is reused instead of
        /// building a new one.
        /// </summary>
        private bool _createNewSession;
        /// <summary>
        /// When true, DrawLayout leaves out the login buttons, the picker and the options button.
        /// It is set after a successful authentication, cleared when a login flow starts or
        /// authentication fails, and passed to the logout calls.
        /// </summary>
        private bool _autoLoggingInUser;
        /// <summary>
        /// Optional popup from the caller of InitiateLoginFlow; NavigateToHomePage shows it instead
        /// of the page's own ActivityPopup and uses a refreshing-session subtitle with it.
        /// </summary>
        private LUActivityPopup _postLoginActivityPopup;

        /// <summary>
        /// The layout containers are kept so each redraw can remove the previous instance from
        /// AbLayout before adding a new one; without this, every size change would stack another
        /// copy.
        /// </summary>
        private StackLayout _logoAndButtonsLayout;
        private StackLayout _versionLabelLayout;
        private StackLayout _optionsButtonLayout;
        private view _backgroundImage;

        /// <summary>
        /// One client shared by every LoginPage instance. Each instance subscribes its own
        /// OnAuthenticationCompleted to this client's AuthenticationComplete event.
        /// </summary>
        public static SalesforceClient Client { get; }

        /// <summary>
        /// Order matters here: Key, Secret and redirectUrl must be assigned before
        /// CreateSalesforceClient reads them, and the logging callbacks are wired first so the
        /// client's construction can already log.
        /// </summary>
        static LoginPage()
        {
            Key = UserSession.client_id;
            Secret = UserSession.client_secret;
            redirectUrl = UserSession.productionRedirectUrl;
            SalesforceClient.LogErrorCallback = log.Error;
            SalesforceClient.LogWarnCallback = log.Warn;
            SalesforceClient.LogInfoCallback = log.Info;
            AccountStore.LogErrorCallback = log.Error;
            AccountStore.LogWarnCallback = log.Warn;
            AccountStore.LogInfoCallback = log.Info;

            Client = CreateSalesforceClient();
        }

        /// <summary>
        /// Builds a client with the same credentials, the production redirect and the app's
        /// main-thread task scheduler; the static constructor uses it to create Client.
        /// </summary>
        public static SalesforceClient CreateSalesforceClient()
        {
            return new SalesforceClient(Key, Secret, redirectUrl, App.MainThreadTaskScheduler);
        }

        /// <summary>
        /// The constructor loads no accounts; that happens in OnAppearing. Passing
        /// autoLoggingInUser true hides the login controls until that flag is cleared.
        /// </summary>
        public LoginPage(ILoginPageData pageData, bool autoLoggingInUser = false) 
            : base(showTopToolbar: false)
        {
            _pageData = pageData;
            _usersLoaded = false;
            BackgroundColor = Setting.Instance.MainBackgroundColor;
            AutomationId = "Page_Login";
            _autoLoggingInUser = autoLoggingInUser;
        }

        /// <summary>
        /// Loads the account list only on the first appearance. Later refreshes come from the
        /// options menu, account deletion or NavigateToHomePage.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!_usersLoaded)
                await RefreshUsersList();
        }

        /// <summary>
        /// Every coalesced size change rebuilds the whole layout, so the page follows rotation and
        /// resizing.
        /// </summary>
        public override async Task OnSizeAllocatedCoalesced(int width, int height)
        {
            await base.OnSizeAllocatedCoalesced(width, height);
            await DrawLayout();
        }

        /// <summary>
        /// Rebuilds the page from scratch. Until the page has a positive width and height it takes
        /// the orientation branch instead of drawing.
        /// </summary>
        protected override async Task DrawLayout()
        {
            if (PageWidth <= 0 || PageHeight <= 0)
            {
                // Runs on the main thread. It flips the requested orientation to the other value,
                // sets it back, leaves it Unspecified (the value the assertion expects on the next
                // pass) and calls DrawLayout again. This repeats until both page dimensions are
                // positive.
                Device.BeginInvokeOnMainThread( async () => {
                    var currentConfig = MainActivity.ActivityContext.RequestedOrientation;
                    ErrorUtil.LUAssert(currentConfig == Android.Content.PM.ScreenOrientation.Unspecified, "Assertion failure");
                    log.Info($"LoginPage width : {App.ScreenWidth},{PageWidth} height: {App.ScreenHeight},{PageHeight} orientation: {currentConfig}");
                    MainActivity.ActivityContext.RequestedOrientation = (currentConfig == Android.Content.PM.ScreenOrientation.Portrait) ? Android.Content.PM.ScreenOrientation.Landscape : Android.Content.PM.ScreenOrientation.Portrait;
                    MainActivity.ActivityContext.RequestedOrientation = (currentConfig == Android.Content.PM.ScreenOrientation.Portrait) ? Android.Content.PM.ScreenOrientation.Portrait : Android.Content.PM.ScreenOrientation.Landscape;
                    MainActivity.ActivityContext.RequestedOrientation = Android.Content.PM.ScreenOrientation.Unspecified;
                    await DrawLayout();
                });
            }
            else
            {
                // Removes the old background image first, then looks up the image path in the app
                // properties under lower-cased keys: the platform-specific key first, then the
                // generic one.
                await base.DrawLayout();
                var backColor = Setting.Instance.MainBackgroundColor;
                if (null != _backgroundImage)
                    AbLayout.Children.Remove(_backgroundImage);
                var attr = App.IsAndroid() ? Setting.kPulsarSettingLoginBackgroundImageAndroid : Setting.kPulsarSettingLoginBackgroundImageWindows;
                string imageFile = null;
                IDictionary<string, object> props = App.CurrentApp.Properties;
                var lattr = attr.ToLower();
                // A value that is not a string becomes null through the as-cast and is treated
                // like a blank entry, so the generic key is then tried.
                if (props.ContainsKey(lattr))
                    imageFile = (props[lattr] as string);
                lattr = Setting.kPulsarSettingLoginBackgroundImage.ToLower();
                // Example: the Android key is missing or blank and the generic key holds a path,
                // so that path is used; if both are blank, no background image is added.
                if (String.IsNullOrWhiteSpace(imageFile) && props.ContainsKey(lattr))
                    imageFile = (props[lattr] as string);

                if (!String.IsNullOrWhiteSpace(imageFile))
                {
                    log.Info("Setting background image ............");
                    _backgroundImage = new Image()
                    {
                        Source = imageFile
                    };
                    // With PositionProportional, the 0,0 origin is proportional and the width and
                    // height are absolute screen sizes, so the image covers the full screen from
                    // the top-left.
                    AbLayout.Children.Add(_backgroundImage, new Rectangle(0, 0, App.ScreenWidth, App.ScreenHeight), AbsoluteLayoutFlags.PositionProportional);
                }

                // A fresh logo is created on every redraw because the old logo and buttons layout
                // is discarded below.
                var logoImage = new Image
                {
                    WidthRequest = 300,
                    HeightRequest = 115,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = ImageSource.FromFile(App.ImageDirectory + "pulsar_fullword_600x230.png"),
                    AutomationId = "Image_PulsarLogo",
                    Aspect = Aspect.AspectFit,
                };

                if (null != _logoAndButtonsLayout)
                    AbLayout.Children.Remove(_logoAndButtonsLayout);

                // The logo comes first; the login views from GetLoginList are appended under it,
                // with 8 units of spacing.
                _logoAndButtonsLayout = new StackLayout { Children = { logoImage }, VerticalOptions = LayoutOptions.CenterAndExpand, BackgroundColor=Color.Transparent, Spacing = 8 };

                if ( !_autoLoggingInUser)
                {
                    foreach (var view in GetLoginList())
                        _logoAndButtonsLayout.Children.Add(view);
                }
                
                AbsoluteLayout.SetLayoutFlags(_logoAndButtonsLayout, AbsoluteLayoutFlags.PositionProportional);
                // Proportional position 0.5, 0.4 with auto size centres the block horizontally and
                // places it a little above the vertical middle.
                AbsoluteLayout.SetLayoutBounds(_logoAndButtonsLayout, new Rectangle(0.5, 0.4f, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbLayout.Children.Add(_logoAndButtonsLayout);

                // Options button layout
                if (null != _optionsButtonLayout)
                    AbLayout.Children.Remove(_optionsButtonLayout);

                // The old options layout is always removed above. While auto-logging in it is not
                // re-added, so the options button disappears.
                if (!_autoLoggingInUser)
                    AddOptionsButtonToLayout();

                // The version label is built once and survives redraws. Example: a bundle version
                // starting with "0." produces the app version followed by "-" and the git describe
                // string; any other bundle version shows the app version alone.
                if (null == _versionLabelLayout)
                {
                    var version = _pageData.GetAppVersion();
                    if (GeneratedInfo.GENERATED_BUNDLE_VERSION.StartsWith("0."))
                        version += "-" + GeneratedInfo.GENERATED_GIT_DESCRIBE;

                    var pulsarVersionLabel = new LULabel
                    {
                        Text = version,
                        AutomationId = "Label_PulsarVersion",
                        TextColor = Setting.Instance.MainTextColor,
                        FontSize = Setting.Instance.titleFontSize
                    };
                    _versionLabelLayout = new StackLayout();
                    _versionLabelLayout.Padding = new Thickness(10);
                    _versionLabelLayout.Children.Add(pulsarVersionLabel);
                    AbsoluteLayout.SetLayoutFlags(_versionLabelLayout, AbsoluteLayoutFlags.PositionProportional);
                    // Bounds 1,1 pin the label to the bottom-right corner; the options button uses
                    // 0,1, the bottom-left.
                    AbsoluteLayout.SetLayoutBounds(_versionLabelLayout, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                    AbLayout.Children.Add(_versionLabelLayout);
                }

                // Padding is 10 while the activity popup is created and then reset to 0, so the
                // page ends with no padding.
                Padding = new Thickness(10, 10, 10, 10);
                BackgroundColor = backColor;

                // The popup is created once, inside the inherited popup content layout, and reused
                // by NavigateToHomePage.
                if (ActivityPopup == null)
                    ActivityPopup = new LUActivityPopup(this, PopupList.ContentLayout);

                Padding = new Thickness(0);
            }
        }

        /// <summary>
        /// Chooses the views under the logo. While auto-logging in it returns none; before accounts
        /// load it returns a spinner; with no accounts it returns a single sign-in button;
        /// otherwise it returns the selected-user button followed by the account picker.
        /// </summary>
        View[] GetLoginList()
        {
            view[] loginArray;

            if ( _autoLoggingInUser )
                loginArray = new view[] { };
            else if (_usersLoaded)
            {
                // The picker is built before the user count is checked, but it is only returned
                // when accounts exist.
                var pickerLayout = CreateUserPicker();

                var noUsers = _userList.Count == 0;
                if (noUsers)
                {
                    // No existing users so just show the Not Account/Login button to initiate the
                    // login flow. The Cancel button on the web server is our chance to offer the 
                    // "Community Login" and "Custom Server Login" options.
                    var loginWithSalesforceButton = CreateButton(global::Resources.AppResources.SignInWithSalesforce);
                    loginWithSalesforceButton.AutomationId = "Button_SignIn";

                    // The lambda passed to AddDisposable removes this handler again, tying the
                    // subscription to the page's disposal.
                    EventHandler loginWithSalesforceButton_Clicked = (sender, e) => OnLoginWithSalesforceButtonPressed(sender, e);
                    loginWithSalesforceButton.Clicked += loginWithSalesforceButton_Clicked;
                    this.AddDisposable(() => loginWithSalesforceButton.Clicked -= loginWithSalesforceButton_Clicked);

                    // Clearing the current user here also makes the options menu offer Refresh
                    // Accounts, because DrawLayout builds the options button after this list.
                    _pageData.CurrentUser = null;
                    loginArray = new view[] { loginWithSalesforceButton };
                }
                else
                {
                    // Users exist, create login with selected user button.
                    ISalesforceUser selectedUser = _pageData.CurrentUser ?? _userList[0];

                    // Set the initial server url and type
                    if (null == _pageData.CurrentUser)
                    {
                        // Runs only when no user is current: it defaults to the first account and
                        // copies its server type and base URL into _pageData, so a later login or
                        // server prompt starts from that account's settings.
                        _pageData.SetLoginServerType(selectedUser.ServerType);
                        _pageData.SetLoginServer(selectedUser.BaseServerUrlString);
                        _pageData.CurrentUser = selectedUser;
                    }

                    // The button text comes from the current user, which the picker replaces when
                    // another account is chosen.
                    _loginWithUserButton = CreateButton(_pageData.CurrentUser);
                    // Runs under the page lock. The server URL and type come from the current user
                    // and fall back to the values held in _pageData.
                    EventHandler _loginWithUserButton_Clicked = async (sender, e) => await this.AcquireLockAsync(async () => {
                        var currentBaseUrl = _pageData.CurrentUser?.BaseServerUrlString ?? _pageData.GetLoginBaseUrlString();
                        var currentServerType = _pageData.CurrentUser?.ServerType ?? _pageData.GetLoginServerType();
                        
                        // An account that needs reauthentication goes through a new web login that
                        // is bound to that account; any other account goes straight to session
                        // setup without the web page.
                        if ( _pageData.CurrentUser.RequiresReauthentication)
                        {
                            // This will cause login to create a new session
                            SetupClient(currentServerType, currentBaseUrl, _pageData.CurrentUser);
                            InitiateLoginFlow(true);
                        }
                        else
                            await LoginExistingUser(currentServerType, currentBaseUrl, _pageData.CurrentUser);
                    });
                    _loginWithUserButton.Clicked += _loginWithUserButton_Clicked;
                    this.AddDisposable(() => _loginWithUserButton.Clicked -= _loginWithUserButton_Clicked);
                    // Order fixes the layout: login button first, picker below it.
                    loginArray = new view[] { _loginWithUserButton, pickerLayout };
                }
            }
            else
            {
                // Shown while the account list is still loading; RefreshUsersList triggers the
                // redraw that replaces it.
                var indicator = new ActivityIndicator() { HorizontalOptions = LayoutOptions.CenterAndExpand, IsRunning = true };
                indicator.IsEnabled = true;
                indicator.IsVisible = true;
                loginArray = new view[] { indicator };
            }
            return loginArray;
        }

        /// <summary>
        /// Wraps the options button with 20 units of side padding and 10 units of outer padding,
        /// and pins it to the bottom-left corner.
        /// </summary>
        void AddOptionsButtonToLayout()
        {
            var paddedOptionsButtonLayout = new ContentView
            {
                Padding = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.Center,
            };
            paddedOptionsButtonLayout.Content = CreateOptionsButton();
            _optionsButtonLayout = new StackLayout();
            _optionsButtonLayout.Padding = new Thickness(10);
            _optionsButtonLayout.Children.Add(paddedOptionsButtonLayout);
            AbsoluteLayout.SetLayoutFlags(_optionsButtonLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(_optionsButtonLayout, new Rectangle(0, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbLayout.Children.Add(_optionsButtonLayout);
        }

        /// <summary>
        /// Modal prompt for a community or custom login server. The header row holds Cancel, a
        /// title that depends on the server type, and Login; below it sit the production checkbox,
        /// a prompt label and the URL field.
        /// </summary>
        private void PromptUserForCustomLoginServer(ServerType_t type)
        {
            var layout = new StackLayout { BackgroundColor = UIHelpers.PulsarStyle.SObjectEditBackgroundColor, Orientation = StackOrientation.Vertical, AutomationId = "Popup_ServerPrompt" };

            var contentLayout = new StackLayout { Orientation = StackOrientation.Vertical, Padding = new Thickness(20), VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

            var prompt = new LULabel { BackgroundColor = Color.Transparent, TextColor = Setting.Instance.labelTextColor, Text = global::Resources.AppResources.LoginPage_ServerPrompt, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Start };
            var entryFrame = new Frame { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Fill, HasShadow = false, BorderColor = UIHelpers.PulsarStyle.CellBorderColor, BackgroundColor = UIHelpers.PulsarStyle.MainBackgroundColor };
            var urlEntry = new LUEntry { Keyboard = Keyboard.Url, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Start, TextColor = Setting.Instance.MainTextColor, FontSize = Setting.Instance.mainFontSize, BackgroundColor = Color.White, AutomationId = "TextField_ServerHost" };
            entryFrame.Content = urlEntry;
            var sandboxLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.StartAndExpand };
            var cblabel = new LULabel { BackgroundColor = Color.Transparent, TextColor = Setting.Instance.labelTextColor, Text = global::Resources.AppResources.ProductionServer ?? "", HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center };
            // Starts selected, so IsProduction becomes true unless the user unticks the box.
            var cb = new Checkbox(isSelected: true, isEditable: true) { ParentDisposable = this, CbTextColor = Setting.Instance.MainTextColor, CbBorderColor = Setting.Instance.labelTextColor, CbFontAttributes = FontAttributes.Bold, CbFontSize = 22, AutomationId = "Checkbox_ProductionServer", HorizontalOptions = LayoutOptions.StartAndExpand };
            var buttonsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver };

            var pageTitle = new LULabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = type == ServerType_t.Community ? global::Resources.AppResources.LoginPage_CommunityServerLogin : global::Resources.AppResources.LoginPage_CustomServerLogin,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Setting.Instance.titleFontSize,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent
            };

            LUButton cancelButton = new LUButton { ParentDisposable = this, Text = global::Resources.AppResources.Cancel, AutomationId = "Button_Cancel", TextColor = Setting.Instance.colorForLinks, FontSize = Setting.Instance.titleFontSize, FontAttributes = FontAttributes.None, BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.FillAndExpand };

            // Cancel only hides the popup; _pageData keeps the server type already chosen in the
            // action sheet.
            EventHandler cancelButton_Clicked = (s, e) => HidePopup();
            cancelButton.Clicked += cancelButton_Clicked;
            this.AddDisposable(() => { cancelButton.Clicked -= cancelButton_Clicked; });

            LUButton customServerLoginButton = new LUButton { ParentDisposable = this, Text = global::Resources.AppResources.Login, AutomationId = "Button_ServerPromptLogin", TextColor = Setting.Instance.colorForLinks, FontSize = Setting.Instance.titleFontSize, FontAttributes = FontAttributes.None, BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.FillAndExpand };

            // An empty validated string means the entry was rejected; the popup then stays open
            // with no message and nothing in _pageData changes.
            EventHandler customServerLoginButton_Clicked = (s, e) =>
            {
                var validatedUrlString = LoginPageData.GetValidatedLoginUrlString(urlEntry.Text);
                if (validatedUrlString.Length > 0)
                {
                    // The server and production flag must be stored before
                    // LoginNewUserToSalesforce, because SetupClient reads them from _pageData for
                    // a new user.
                    _pageData.SetLoginServer(validatedUrlString);
                    _pageData.IsProduction = cb.IsSelected;
                    LoginNewUserToSalesforce();
                    HidePopup();
                }
            };
            customServerLoginButton.Clicked += customServerLoginButton_Clicked;
            this.AddDisposable(() => { customServerLoginButton.Clicked -= customServerLoginButton_Clicked; });

            buttonsLayout.Children.Add(cancelButton);
            buttonsLayout.Children.Add(pageTitle);
            buttonsLayout.Children.Add(customServerLoginButton);

            sandboxLayout.Children.Add(cb);
            sandboxLayout.Children.Add(cblabel);

            contentLayout.Children.Add(sandboxLayout);
            contentLayout.Children.Add(prompt);
            contentLayout.Children.Add(entryFrame);

            layout.Children.Add(buttonsLayout);
            layout.Children.Add(contentLayout);

            // Tapping outside does not close the prompt; it closes only through Cancel or a
            // successful Login.
            ShowModalPopup(layout, allowTapAwayToDismiss: false);
        }

        // Called by the Web Authenticator when the login is complete.
        async void OnAuthenticationCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            // The web authenticator's job is to get an valid, non-expired token if
            // it can (by returning authenticated == true). It handles refreshing the
            // auth token silently if needed. If no valid token can be retrieved then
            // authenticated == false.
            //
            // Once authenticated, we load that user account.

            if (e.IsAuthenticated)
            {
                if (e == null || e.Account == null)
                {
                    // Shouldn't happen?
                    log.Error($"OnAuthenticationCompleted: args or user account is null; EventArgs({e == null})");
                    return;
                }

                // Unsubscribes so this page is not called again for a later event;
                // InitiateLoginFlow subscribes again for the next login.
                Client.AuthenticationComplete -= OnAuthenticationCompleted;

                // If startup code determines that the access token needs refreshing it will
                // ask it to be refreshed when the session is prepared, in which case the
                // code will call the login ui to complete. In those cases we get here with
                // LastAuthEpochTime=0. At this later time we can consider it updated
                e.Account.LastAuthEpochSeconds = DateUtil.GetEpochSeconds();

                // Logs the previous and the new account side by side before comparing them.
                if (null != _pageData.CurrentUser)
                {
                    log.Debug($"OnAuthenticationCompleted previous user: id({_pageData.CurrentUser.UserId}), username({_pageData.CurrentUser.Username}), serverType({_pageData.CurrentUser.ServerType}), baseUrl({_pageData.CurrentUser.BaseServerUrlString})");
                    log.Debug($"OnAuthenticationCompleted current user: id({e.Account.UserId}), username({e.Account.Username}), serverType({e.Account.ServerType}), baseUrl({e.Account.BaseServerUrlString})");
                }

                // If the user is the same as the current user then this is a reauth;
                // otherwise this is a new user login
                var isNewUser = null == _pageData.CurrentUser
                                || _pageData.CurrentUser.UserId != e.Account.UserId
                                || _pageData.CurrentUser.Username != e.Account.Username;

                // Example: the current user has the same UserId and Username as the returned
                // account, so the context is "Reauth"; if either differs, or no user is current,
                // it is "NewUser".
                var context = isNewUser ? "NewUser" : "Reauth";
                log.Debug("Login succeeded for (" + e.Account.Username + ", " + e.Account.DisplayName + ", " + e.Account.UserId + ", " + context + ")");

                if (isNewUser)
                {
                    // Save pertinent info to the account 
                    e.Account.ServerType = _pageData.GetLoginServerType();
                    // Only a new account receives the server type, base URL and production flag
                    // chosen in the login UI; on reauth the account keeps its stored values.
                    e.Account.BaseServerUrlString = _pageData.GetLoginBaseUrlString();
                    e.Account.IsProductionServer = _pageData.IsProduction;
                }

                // With an unknown server type, the method only logs; it does not navigate, and the
                // page stays as it is.
                if (e.Account.ServerType == ServerType_t.Unknown)
                {
                    // If this occurs, we logged in with something other than the server
                    // type initiated the login with. Was it a password reset?
                    log.Error("server type is still unknown after authentication");
                }
                else
                {
                    // Set before navigating so a redraw during session preparation hides the login
                    // controls; the same value is passed to the logout calls in
                    // NavigateToHomePage.
                    _autoLoggingInUser = true;
                    _pageData.CurrentUser = e.Account;
                    await NavigateToHomePage(_pageData.CurrentUser, context);
                }
            }
            else
            {
                // User is not currently authenticated.
                _autoLoggingInUser = false;
                // Failure path: the handler is unsubscribed, then an existing session is logged
                // out, or the login page is shown again when there is no session.
                Client.AuthenticationComplete -= OnAuthenticationCompleted;
                var session = App.currentSession;
                if (session != null)
                {
                    // Most graceful error is to exit app, reset session data, return to Landing page and try to login again.
                    await session.LogoutSession(true);
                }
                else
                {
                    await App.CurrentApp.ShowLoginPage(false);
                }
            }
        }

        /// <summary>
        /// Builds the selected-user button with the same styling as the other login buttons.
        /// </summary>
        LUButton CreateButton(ISalesforceUser user)
        {
            // The username is for display purposes only, it is not real identifier of a user.
            var buttonText = GetUsernameForButtonDisplay(user);

            return CreateButton(buttonText);
        }

        /// <summary>
        /// Only Sandbox accounts get their server-type string in parentheses after the username;
        /// other server types show the username alone.
        /// </summary>
        String GetUsernameForButtonDisplay(ISalesforceUser user)
        {
            var buttonText = user.Username;

            if (ServerType_t.Sandbox == user.ServerType)
            {
                var typeString = LoginPageData.ServerTypeString(user.ServerType);
                buttonText = $"{buttonText} ({typeString})";
            }

            return buttonText;
        }

        /// <summary>
        /// Shared styling for the login buttons: white text on the blue setting colour, rounded
        /// corners, and fill-and-expand width.
        /// </summary>
        LUButton CreateButton(string buttonText)
        {
            var button = new LUButton
            {
                ParentDisposable = this,
                Text = buttonText,
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10
            };

            return button;
        }


        /// <summary>
        /// Builds the account picker. Each account with a non-empty username is listed with its
        /// server-type string, and a final New User item comes last.
        /// </summary>
        View CreateUserPicker()
        {
            var pickerHint = global::Resources.AppResources.LoginPage_SelectUser;
            var picker = new LUPicker
            {
                Title = pickerHint,
                ButtonColor = Setting.Instance.PulsarBlueColor,
                TextColor = Color.White,
                TextSize = Setting.Instance.titleFontSize,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "Button_SelectUser",
                CornerRadius = 10
            };

            // Users with an empty Username are left out of the picker; pickerUsers holds the
            // listed users in item order.
            var pickerUsers = new List<ISalesforceUser>();
            // pickerUsers grows in step with the picker items, and the New User item is appended
            // after the loop. Item indexes below that last item therefore match pickerUsers.
            // Example: accounts A, one with an empty name, and B give items A, B, New User, and
            // index 1 maps to B.
            for (int ndx = 0; ndx < _userList.Count; ndx++)
            {
                var user = _userList[ndx];
                if (user.Username.Length > 0)
                {
                    // The username is for display purposes only, it is not real identifier of a user.
                    var buttonText = user.Username;
                    var typeString = LoginPageData.ServerTypeString(user.ServerType);
                    buttonText = $"{buttonText} ({typeString})";

                    picker.Items.Add(buttonText);
                    pickerUsers.Add(user);
                }
            }

            // Add a last item to the picker to trigger a creating a login for a new user.
            var newUserItem = global::Resources.AppResources.LoginPage_NewUser;
            picker.Items.Add(newUserItem);

            picker.SelectedIndexChanged += (sender, e) =>
            {
                if (picker.SelectedIndex != -1)
                {
                    var index = picker.SelectedIndex;
                    var selection = picker.Items[picker.SelectedIndex];
                    // The New User item is detected by its text and starts the server-type
                    // selection, just like the sign-in button.
                    if (selection.Equals(newUserItem))
                    {
                        OnLoginWithSalesforceButtonPressed(null, null);
                    }
                    else
                    {
                        // The picker index is used as a position in pickerUsers.
                        var selectedUser = pickerUsers[index];
                        // _loginWithUserButton always exists here, because GetLoginList builds
                        // this picker and the button together in the accounts branch.
                        _loginWithUserButton.Text = GetUsernameForButtonDisplay(selectedUser);

                        var newBaseUrlString = selectedUser.BaseServerUrlString;
                        var newServerType = selectedUser.ServerType;
                        // Copies the chosen account's URL, server type and identity into
                        // _pageData, so the next press of the login button uses it.
                        _pageData.SetLoginServer(newBaseUrlString);
                        _pageData.SetLoginServerType(newServerType);
                        _pageData.CurrentUser = selectedUser;
                    }

                    
                    // Display hints like "Voice Prefs" require constant "clear options"
                    // operations. Just reset the selection. DIdn't work with text entry
                    // widgets after clearing but with this type of picker it's fine.
                    picker.SelectedIndex = -1;
                    // Resetting to no selection and placeholder text lets the same item be picked
                    // again and raise SelectedIndexChanged again.
                    picker.Text = picker.Placeholder;
                }
            };

            return picker;
        }

        /// <summary>
        /// The options-menu actions each log the choice and then invoke a shared action or platform
        /// call.
        /// </summary>
        private void SendAppLogsOption()
        {
            log.Info("***Sending logs from login page");
            // The action is invoked with true from the login page.
            ErrorUtil.EMAIL_LOGS_ACTION.Invoke(true);
        }

        private void GoToAppSettings()
        {
            log.Info("***Going to app settings from login page");

            // Opens the platform settings screen for this app through Xamarin.Essentials.
            AppInfo.ShowSettingsUI();
        }

        private void SetLogLevelOption()
        {
            log.Info("***Setting log level from login page");

            LogLevelUtil.CHANGE_LOG_LEVEL_ACTION.Invoke(true);
        }

        /// <summary>
        /// After a confirmed deletion, the callback clears the current user and reloads the list.
        /// That redraw then shows the next default account, or the sign-in button if no account
        /// remains.
        /// </summary>
        private async void DeleteSelectedAccountOption()
        {
            await UserSession.ConfirmDeleteUserAccount(_pageData.CurrentUser, async () =>
            {
                _pageData.CurrentUser = null;
                await RefreshUsersList();
            });
        }

        void RefreshAccountsOption()
        {
            // Starts the refresh without awaiting it; the returned task is discarded.
            var _ = RefreshUsersList();
        }

        /// <summary>
        /// Loads the accounts and marks them loaded, then schedules a redraw on the main thread
        /// without awaiting it. Orphan culling runs only when the list is non-null and non-empty,
        /// because the null-conditional comparison is false for null.
        /// </summary>
        private async Task RefreshUsersList()
        {
            _userList = await Client.LoadUsers();
            _usersLoaded = true;

            Device.BeginInvokeOnMainThread(async () => await DrawLayout());

            if (_userList?.Count > 0)
                await FileUtil.CheckForAndCullOrphanedAccounts(_userList);
        }

        /// <summary>
        /// async void because it is used as an action-sheet callback.
        /// </summary>
        private async void ProxySettingsOption()
        {
            await ShowPopup(new ProxySettingsPage()); ;
        }

        /// <summary>
        /// Builds the options button. The menu has four fixed entries and then either Delete
        /// Selected Account (a user is current) or Refresh Accounts (no user), decided when the
        /// layout is drawn.
        /// </summary>
        View CreateOptionsButton()
        {
            var optionsButton = new LUButton
            {
                ParentDisposable = this,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                TextColor = Color.White,
                Text = global::Resources.AppResources.Options,
                AutomationId = "Button_Options",
                CornerRadius = 10
            };

            var actionItems = new List<ActionSheetItem>();

            actionItems.Add(new ActionSheetItem { title = global::Resources.AppResources.GoToAppSettings, action = GoToAppSettings });

            actionItems.Add(new ActionSheetItem { title = global::Resources.AppResources.SendAppLogs, action = SendAppLogsOption });

            actionItems.Add(new ActionSheetItem { title = global::Resources.AppResources.LogLevel, action = SetLogLevelOption });

            actionItems.Add(new ActionSheetItem { title = global::Resources.AppResources.HTTPProxySettings, action = ProxySettingsOption });

            if (null != _pageData.CurrentUser)
            {
                actionItems.Add(new ActionSheetItem { title = global::Resources.AppResources.DeleteSelectedAccount, action = DeleteSelectedAccountOption });
            }
            else
            {
                actionItems.Add(new ActionSheetItem { title = global::Resources.AppResources.RefreshAccounts, action = RefreshAccountsOption });
            }

            // The action sheet opens under the page lock.
            optionsButton.Clicked += async (s, e) => await this.AcquireLockAsync(async () => await ErrorUtil.ShowActionSheet(global::Resources.AppResources.Options, actionItems));

            return optionsButton;
        }

        /// <summary>
        /// Asks for a server type under the page lock. Cancel or a dismissed sheet (null) does
        /// nothing. Production sets IsProduction true, Sandbox sets it false, and other types keep
        /// the previous flag.
        /// </summary>
        private async void OnLoginWithSalesforceButtonPressed(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                // Let user pick selection from choices
                var choices = _pageData.GetLoginServerTypes();
                string selection = await DisplayActionSheet(global::Resources.AppResources.LoginPage_SelectServerType, global::Resources.AppResources.Cancel, null, choices);

                if (selection != null && selection != global::Resources.AppResources.Cancel)
                {
                    _pageData.SetLoginServerTypeString(selection);
                    if (_pageData.GetLoginServerType() == ServerType_t.Production)
                    {
                        _pageData.IsProduction = true;
                    }
                    else if (_pageData.GetLoginServerType() == ServerType_t.Sandbox)
                    {
                        _pageData.IsProduction = false;
                    }

                    // Server types that need a host go through the URL prompt first; the others
                    // start the web login at once.
                    if (_pageData.ShouldPromptForLoginServer())
                        PromptUserForCustomLoginServer(_pageData.GetLoginServerType());
                    else
                        LoginNewUserToSalesforce();
                }
            });
        }

        /// <summary>
        /// For an existing account, the given server type and URL are used, with the redirect taken
        /// from that account's production flag. For a new login, both arguments are ignored and
        /// everything comes from _pageData. Example: LoginNewUserToSalesforce passes Production and
        /// null, but the type and URL actually used are those in _pageData.
        /// </summary>
        public void SetupClient(ServerType_t serverType = ServerType_t.Production, string baseServerUrlString = null, ISalesforceUser existingUser = null)
        {
            Uri redirectUrl;
            if (existingUser != null)
            {
                redirectUrl = existingUser.IsProductionServer ? UserSession.productionRedirectUrl
                : UserSession.sandboxRedirectUrl;
            }
            else
            {
                baseServerUrlString = _pageData.GetLoginBaseUrlString();
                serverType = _pageData.GetLoginServerType();
                redirectUrl = _pageData.IsProduction ? UserSession.productionRedirectUrl
                  : UserSession.sandboxRedirectUrl;
            }
            Client.SetupAuthenticator(serverType, baseServerUrlString, existingUser, redirectUrl);
        }

        /// <summary>
        /// Configures the client from _pageData and starts a web login that will create a new
        /// session.
        /// </summary>
        private void LoginNewUserToSalesforce()
        {
            SetupClient(ServerType_t.Production, null, null);
            InitiateLoginFlow(true);
        }

        /// <summary>
        /// Records how the coming login should behave, then starts the web login. Removing the
        /// handler before adding it keeps exactly one subscription from this page, even across
        /// repeated calls.
        /// </summary>
        public void InitiateLoginFlow(bool createNewSession, LUActivityPopup postLoginPopup = null)
        {
            _createNewSession = createNewSession;
            _postLoginActivityPopup = postLoginPopup;
            _autoLoggingInUser = false;

            Client.AuthenticationComplete -= OnAuthenticationCompleted;
            Client.AuthenticationComplete += OnAuthenticationCompleted;

            // The login activity is started on the main thread from the current activity, with the
            // intent the client provides.
            Device.BeginInvokeOnMainThread(async () => {
                // The main activity receives the result of the login webpage activity in its OnActivityResult,
                // which finishes processing the response and fires the OnAuthenticationCompleted event.
                //
                // See MainActivity.OnActivityResult.
                
                var intent = (Client.GetLoginInterface() as Android.Content.Intent);
                Android.App.Activity activity = MainActivity.ActivityContext;
                activity.StartActivityForResult(intent, 42);
                // Completes immediately; it only gives the async lambda an await.
                await Task.FromResult(0);
            });
        }

        /// <summary>
        /// An existing account skips the web page: the client is configured for it and session
        /// setup begins directly.
        /// </summary>
        public async Task LoginExistingUser(ServerType_t serverType, string baseServerUrlString, ISalesforceUser existingUser)
        {
            SetupClient(serverType, baseServerUrlString, existingUser: existingUser);

            await NavigateToHomePage(existingUser, "LoginExistingUser");
        }

        /// <summary>
        /// Shows a progress popup, refreshes the account list, then on a worker thread saves the
        /// login time and either reuses the current session or installs a new one and prepares it.
        /// Failures lead to logout, and the popup is hidden at the end.
        /// </summary>
        private async Task NavigateToHomePage(ISalesforceUser user, string context)
        {
            // If for any reason we can't proceed, this function has to log the user out.

            using (ErrorUtil.MethodTraceScope())
            {
                var stopWatch = Stopwatch.StartNew();

                // Caller-supplied popup first, otherwise the page's own; the title shows the
                // username.
                var resolvedPopup = _postLoginActivityPopup != null ? _postLoginActivityPopup : ActivityPopup;
                resolvedPopup.TitleMessage = user.Username;
                resolvedPopup.SubtitleMessage = _postLoginActivityPopup != null ? global::Resources.AppResources.OnlineStatusPage_SyncButton_Clicked_Refreshing_Session___ : global::Resources.AppResources.LoginPage_NavigateToHomePage_Preparing_Session;
                await resolvedPopup.Show();

                try
                {
                    log.Debug("Refreshing User List");

                    // Cause the user account icon for existing user to be updated
                    await RefreshUsersList();

                    // Runs on a worker thread. It stamps and saves the account's last login time
                    // before choosing a session.
                    await Task.Run( async () => { 
                        user.LastLoginEpochSeconds = DateUtil.GetEpochSeconds();
                        Client.Save(user);

                        // The reuse path applies only when no new session was requested and the
                        // current session's client user is the same object; for interface types,
                        // == compares references.
                        if (!_createNewSession && App.currentSession?.Client.CurrentUser == user)
                        {
                            // Reuse existing session to switch user.  If use for other cases then tokens in client must be updated along with instanceUrl.
                            App.currentSession.Client = Client;
                            App.currentSession.sessionDetails = user;

                            // We can manage to get here with tokens expired (saw it with eqa testing w/ expired login)
                            var authToken = user.Properties["access_token"];
                            // The account's stored access and refresh tokens are pushed into the
                            // existing session, whose client and details were just replaced.
                            var refreshToken = user.Properties["refresh_token"];
                            App.currentSession.SfSess.setSessionTokens(authToken, refreshToken);
                            // Leaves only the worker lambda: session preparation is skipped, while
                            // the timing log and popup hide below still run.
                            return;
                        }
                        else
                        {
                            // At this point, prepareSession will request a refresh of the access tokens if it is about 24 hours expired.
                            // It may also asks for a reauth (eg expired refresh token).
                            // New user login; tell session to throw away old db's before syncup since
                            // the dbs are shared by the user.
                            var session = new UserSession(user, Client);
                            // The new session becomes the app-wide session and the locator's
                            // implementation before paths are set up and the session is prepared.
                            App.currentSession = session;
                            UserSessionLocator.SetImplementation(session);
                            await FileUtil.SetupPaths();
                        }

                        log.Info(context + ": before prepare session");

                        // The popup is exposed as the login HUD only while PrepareSession runs,
                        // then cleared.
                        UserSession.LoginHUD = resolvedPopup;

                        var errContainer = new ErrorContainer();
                        // The result is used below as a database result and as a sync result
                        // through casts.
                        var prepSessionResult = await App.currentSession.PrepareSession(resolvedPopup);

                        ErrorUtil.LUAssert(App.currentSession != null, "session should not disappear even if unsuccessful prepared");

                        UserSession.LoginHUD = null;

                        // Logout keeps the current auto-login flag, read when the logout runs.
                        Func<Task> logoutFunc = async () => await UserSession.LogoutCurrentSession(_autoLoggingInUser);

                        // Relogin action given to the result handler: log out first, then start a
                        // fresh web login that creates a new session.
                        Action retryLogin = async () => {
                            await logoutFunc();

                            // This will cause login to create a new session
                            InitiateLoginFlow(createNewSession: true); 
                        };

                        prepSessionResult = (SyncResult_t)ErrorUtil.handleDbResult((DbResult_t)prepSessionResult, errContainer, reloginAction: retryLogin);

                        // Any result other than success after handling logs the failure and logs
                        // out.
                        if (prepSessionResult != SyncResult_t.SYNC_RESULT_SUCCESS)
                        {
                            log.Error(context + ": failed to prepare session");
                            await logoutFunc();
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Exceptions thrown inside the worker are caught here; they are logged, and
                    // the current session, if any, is logged out.
                    log.Error($"Exception: NavigateToHomePage: {ex}");

                    if (App.currentSession != null)
                    {
                        await App.currentSession.LogoutSession(_autoLoggingInUser);
                    }
                }

                // After the try/catch, the elapsed login time is logged and the popup is hidden.
                stopWatch.Stop();
                var elapsedSeconds = stopWatch.Elapsed.TotalSeconds;
                log.Debug($"Login process finished - took {elapsedSeconds} s");
                await resolvedPopup.Hide();
            }
        }
    }
}
