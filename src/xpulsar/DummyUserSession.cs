/*
 * Placeholder IUserSession that stands in when there is no real session. Apart from the
 * IsDisposed, RetainCount and Pool auto-properties, getters return empty strings, false, or a
 * newly built placeholder object on every read; IsLoggingOut returns true, and setters discard
 * their value. Methods do no work: void methods return at once, task-returning methods hand back
 * completed tasks, sync and session preparation report SYNC_RESULT_FAILED, and access checks
 * return false. Because each read builds a new object, state set on a returned subsystem, switch
 * or client is not seen by the next read.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Garnovia;
using Salesforce;
using Xamarin.Auth;
using Xamarin.Forms;
using xpulsar.Navigation;
using xpulsar.Util;

namespace xpulsar {
    public class DummyUserSession : IUserSession {
        /// <summary>
        /// These three are auto-properties and keep assigned values, unlike every other settable
        /// property here.
        /// </summary>
        public bool IsDisposed { get; set; }

        public int RetainCount { get; set; }

        public LUDisposePool Pool { get; set; }

        public void Dispose() { }

        public void ManagedDispose() { }

        /// <summary>
        /// Each read builds a new Switch, so toggling the returned control changes nothing held by
        /// the session.
        /// </summary>
        public Switch ToggleDevelopmentServer {
            get { return new Switch(); }
            set { }
        }

        public Switch ToggleExperimentalFeatures {
            get {
                return new Switch();
            }
            set { }
        }

        public bool SafeToPurgeTempIdTable {
            get { return false; }
            set { }
        }

            public ISalesforceSession SfSess {
                get { return new DummySalesforceSession(); }
            }

            public SalesforceClient Client {
                // Builds a new SalesforceClient on every read from the key, secret and redirect
                // URL held by LoginPage and the app's main-thread task scheduler.
                get { return new SalesforceClient(LoginPage.Key, LoginPage.Secret, LoginPage.redirectUrl, App.MainThreadTaskScheduler); }
                set { }
            }

            public string CurrentUserLocale {
                get {
                    return  string.Empty;
                }
            }

            public string CurrentUserLanguage {
                get {
                    return string.Empty;
                }
            }

            public string CurrentUserProfileId {
                get {
                    return  string.Empty;
                }
            }

            public string CurrentUserProfileName {
                get {
                    return string.Empty;
                }
            }

            public string CurrentUserFullName {
                get {
                    return string.Empty;
                }
            }

            public string CurrentUserRoleId {
                get {
                    return string.Empty;
                }
            }

            public string CurrentUserRoleName {
                get {
                    return string.Empty;
                }
            }

            public string CurrentOrganizationId {
                get {
                    return string.Empty;
                }
            }

            public string CurrencySymbol {
                get {
                    return string.Empty;
                }
            }

            /// <summary>
            /// SfSub, ConfSub, ConfSubMaybeUnprepared, DocSub and ImSub each build a fresh dummy
            /// subsystem, so they are never null.
            /// </summary>
            public ISalesforceSubsystem SfSub {
                get {
                    return new DummySalesforceSubsystem();
                }
            }

            public IConfigurationSubsystem ConfSub {
                get {
                    return new DummyConfigurationSubsystem();
                }
            }

            public IConfigurationSubsystem ConfSubMaybeUnprepared {
                get {
                    return new DummyConfigurationSubsystem();
                }
            }

            public IDocumentSubsystem DocSub {
                get {
                    return new DummyDocumentSubsystem();
                }
            }

            public IImageSubsystem ImSub {
                get {
                    return new DummyImageSubsystem();
                }
            }

            public string CurrentUserFullPhotoPath {
                get {
                    return  string.Empty;
                }
                set { }
            }

        public string CurrentUserSmallPhotoPath {
                get {
                    return  string.Empty;
                }
                set { }
            }

            /// <summary>
            /// Returns a new DummySalesforceUser, with empty identity fields and
            /// RequiresReauthentication set to true.
            /// </summary>
            public ISalesforceUser sessionDetails {
                get {
                    return new DummySalesforceUser();
                }
                set { }
            }

            /// <summary>
            /// Returns true, unlike the other boolean members.
            /// </summary>
            public bool IsLoggingOut {
                get {
                   return true;
                }
            }

            public IDispatchToHomeAppHandler DispatchToHomeAppHandler { get { return new DummyDispatchToHomeAppHandler(); } set { } }

            public void AddRecentListItem(string sobject, string recentId) { }

            public IResultsController getResultsController() {
                return new DummyResultsController();
            }

            public string AuthenticatedUrlStringForSFDCLinkString(string linkString) {
                return string.Empty;
            }

        /// <summary>
        /// Task.FromResult(0) serves as an already completed Task for the non-generic signatures;
        /// the same idiom recurs below.
        /// </summary>
        public  Task LogoutSession(bool recreateLoginPage = true) {
                return Task.FromResult(0);
            }

            public void RefreshLogin(bool createNewSession = true, LUActivityPopup postLoginPopup = null) { }

            public Task RefreshSession(Action<bool> completionAction = null, LUActivityPopup postLoginPopup = null) {
                return Task.FromResult(0);
            }

            public bool GetDoSyncRunning() {
                return false;
            }

            /// <summary>
            /// Both PrepareSession overloads, DoSync and SyncConfsub report SYNC_RESULT_FAILED
            /// without attempting anything, so callers see a failed sync rather than success.
            /// </summary>
            public  Task<SyncResult_t> PrepareSession(LUActivityPopup loginHUD = null, bool shouldPushHomePage = true) {
                return Task.FromResult(SyncResult_t.SYNC_RESULT_FAILED);
            }

            public  Task<SyncResult_t> PrepareSession(ISalesforceSession externalSess, LUActivityPopup loginHUD = null, bool shouldPushHomePage = true) {
                return Task.FromResult(SyncResult_t.SYNC_RESULT_FAILED);
            }

            public  Task AutosyncInBackgroundIfNecessary(ISalesforceSubsystem sfsub = null) {
                return Task.FromResult(0);
            }

            public  Task SyncInBackgroundIfPossible(SyncArgs syncArgs, IConfigurationSubsystem confsub = null, ISalesforceSubsystem sfsub = null) {
                return Task.FromResult(0);
            }

            public Task<SyncResult_t> DoSync(SyncArgs sa, ErrorContainer ec = null, IConfigurationSubsystem confsub = null, ISalesforceSubsystem sfsub = null) {
                return Task.FromResult<SyncResult_t>(SyncResult_t.SYNC_RESULT_FAILED);
            }

            public SyncResult_t SyncConfsub() {
                return SyncResult_t.SYNC_RESULT_FAILED;
            }


            /// <summary>
            /// Completes with an empty string rather than a key.
            /// </summary>
            public  Task<string> getDbKey() {
                return Task.FromResult<string>(string.Empty);
            }

            /// <summary>
            /// Ignores locale and returns the invariant culture, so numbers and dates format
            /// culture-neutrally.
            /// </summary>
            public CultureInfo GetCultureForLocale(string locale = null) {
                return CultureInfo.InvariantCulture;
            }

          
            /// <summary>
            /// Access is refused (false) whether or not user interaction is allowed.
            /// </summary>
            public  Task<bool> checkUserAndDeviceAccess(bool withUserInteraction = true) {
                return Task.FromResult<bool>(false);
            }

            public  Task HandleAppUriAsync(Uri uri) {
                return Task.FromResult(0);
            }

            public bool isDRAVEVIOUser() {
                return false;
            }

            public  Task ClearCaches() {
                return Task.FromResult(0);
            }

    }
}
