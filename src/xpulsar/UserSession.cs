/*
 * Holds one signed-in user's session and drives its lifecycle: login, sync, refresh, logout.
 * PrepareSession builds a native session from stored tokens and loads the database key. It then
 * calls InitializeConfigurationSubsystem, which starts the configuration and document subsystems,
 * syncs settings and stages the home page while the Salesforce subsystem starts on a pool thread.
 * DoSync runs one sync at a time, guarded by flags under lock(this), and sends blocked records to
 * DoSyncUserInteraction. Static callbacks handed to the native subsystems share progress through
 * fields guarded by _syncStatusLock and through MessagingCenter notifications whose sender is the
 * current session.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Garnovia;
using Microsoft.AppCenter;
using NodaTime;
using Salesforce;
using Xamarin.Auth;
using Xamarin.Forms;
using xpulsar;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.OnlineStatus;
using xpulsar.UIHelpers;
using xpulsar.Util;
using xpulsar.Views.Controls;

namespace xpulsar {
    using Resources = global::Resources.AppResources;
    public class UserSession : IUserSession, LUDisposable, IDisposable {
        #region Instance Fields

        public static readonly Uri    productionRedirectUrl = new Uri("https://login.salesforce.com/services/oauth2/success");
        public static readonly Uri    sandboxRedirectUrl    = new Uri("https://test.salesforce.com/services/oauth2/success");
        public static readonly string client_secret         = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// Passed as the OAuth client identifier when PrepareSession creates a native session from
        /// the stored refresh token.
        /// </summary>
        public static readonly string client_id             = "YOUR_CLIENT_ID";

        /// <summary>
        /// Moment the schema-change page appeared; notifySchemaChange measures from it to keep that
        /// page up for at least three seconds. Its first value comes from type initialisation, so
        /// an end notification with no preceding start measures from then.
        /// </summary>
        private static NodaTime.Instant instantStart  = DateUtil.GetInstant(true);
        /// <summary>
        /// Set on the main thread when a schema change starts; the end handler pops a modal page
        /// only when this is non-null.
        /// </summary>
        private static LUContentPage    schemaChangePage = null;
        /// <summary>
        /// HUD label text saved by dbMigrationNotification when a migration starts and put back
        /// when it ends; reset to empty after each restore.
        /// </summary>
        private static string           previousNotification = string.Empty;

        /// <summary>
        /// Sync progress shared between the native callbacks (syncLog, UpdateSyncPercentDone) and
        /// UI readers (ReadSyncProgressInfo). Every read and write of these three values in this
        /// class happens under _syncStatusLock, so readers get a consistent pass, line and
        /// percentage.
        /// </summary>
        public static int               _syncPass           = 0;
        public static string            _syncStatusLastLine;
        public static double            _syncPercentDone    = 0;
        public static readonly object   _syncStatusLock     = new object();

        /// <summary>
        /// Taken around the three cache writes in GetCultureForLocale.
        /// </summary>
        private static readonly object       _cultureInfoCacheLock = new object();
        
        /// <summary>
        /// Read by DoSync on a pool thread after a successful normal sync to decide whether the
        /// translated id table is purged; volatile so a value set from another thread is visible
        /// there.
        /// </summary>
        private volatile bool  _safeToPurgeTempIdTable    = false;
        /// <summary>
        /// Set by DoSync whenever it returns SYNC_RESULT_SESSION_REFRESH_REQUIRED. The next
        /// PrepareSession reads it, starts a background sync without consulting the autosync
        /// settings, and clears it.
        /// </summary>
        private          bool  _shouldAutoSyncNextLogin   = false;
        /// <summary>
        /// True while RefreshSession runs PrepareSession. It makes InitializeConfigurationSubsystem
        /// attempt a live login, makes NeedToSyncConfsub sync configuration for a returning user,
        /// and makes IsNewUserOrRefreshing return true. The home-page retry loop also sets it for
        /// its second attempt and restores the earlier value afterwards.
        /// </summary>
        private          bool  _isRefreshingSession       = false;
        /// <summary>
        /// Makes PrepareSyncSettings run only once. SyncConfsub clears it after every configuration
        /// sync, so freshly synced settings are pushed into the Salesforce subsystem again before
        /// the next sync.
        /// </summary>
        private          bool  _syncSettingsPrepared      = false;
        /// <summary>
        /// Set by a successful SyncConfsub during login, so the first DoSync does not sync
        /// configuration a second time. The continuation of the login-time sync task in
        /// PrepareSession clears it.
        /// </summary>
        private          bool  _alreadySyncedConfSubDuringLogin = false;

        private string refreshToken;

        /// <summary>
        /// The stored account this session logs in as. getDbKey writes a new key into its
        /// properties, and LogoutSession sets it to null through sessionDetails.
        /// </summary>
        private ISalesforceUser    sessUser;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the account and client; no native session or subsystem is touched until
        /// PrepareSession.
        /// </summary>
        public UserSession(ISalesforceUser suser, SalesforceClient client)
        {
            this.sessUser = suser;
            this.Client   = client;
        }

        #endregion

        /// <summary>
        /// The finalizer and Dispose both go through LUDisposableExtension.Dispose and differ only
        /// in the flag passed: false here, true from Dispose.
        /// </summary>
        ~UserSession() { LUDisposableExtension.Dispose(this, false); }
       
        #region IDisposable
        
        public void Dispose()                { LUDisposableExtension.Dispose(this, true); }
        
        /// <summary>
        /// Flushes the attached dispose pool, if any. Subsystems are not stopped here; that happens
        /// in ShutdownSubsystems during logout and refresh.
        /// </summary>
        public virtual void ManagedDispose()
        {
            Pool?.Flush();
        }
        
        public     bool    IsDisposed        { get; set; }
        public     int     RetainCount       { get; set; }
        public     LUDisposePool Pool { get; set; }

        #endregion
        
        #region public properties

        /// <summary>
        /// Read and written only under lock(this). DoSync sets it to reject overlapping syncs and
        /// clears it in its finally block.
        /// </summary>
        private         bool     SyncInProgress {get; set;}
        /// <summary>
        /// Marks a running sync as belonging to a session that is being logged out or refreshed.
        /// While it is set, DoSync reports a success as SYNC_RESULT_STALE_SYNC and shows no
        /// prompts. Every access is under lock(this); DoSync clears it when a sync starts and again
        /// when it ends.
        /// </summary>
        private         bool     StaleSyncInProgress {get; set;}
        
        // Tests could set this global, to monitor the progressView.
        public static   LUActivityPopup LoginHUD { get; set; }
        public          Switch   ToggleDevelopmentServer       { get; set; }
        public          Switch   ToggleExperimentalFeatures    { get; set; }

        public          bool     SafeToPurgeTempIdTable {
            get { return _safeToPurgeTempIdTable; }
            set { _safeToPurgeTempIdTable = value; }
        }

        #endregion

        #region Salesforce Info

        /// <summary>
        /// Looks up the native session singleton on every read and pings the bridge. A null
        /// instance or any exception yields a newly created DummySalesforceSession, so callers
        /// never receive null. A reference held across calls does not follow a native session that
        /// appears later.
        /// </summary>
        public ISalesforceSession SfSess {
            get {
                try
                {
                    var session = NativeSalesforceSession.get_instance();
                    if (session == null)
                    {
                        return new DummySalesforceSession();
                    }
                    session.bridge_ping();
                    return session;
                }
                catch (Exception ex)
                {
                    return new DummySalesforceSession();
                }
            }
        }

        public SalesforceClient Client { get; set; }

        /// <summary>
        /// Returns the cached value when there is one. Otherwise a live native session answers
        /// directly, and that answer is not cached. Only without a native session is the stored
        /// locale read from the configuration store into the cache, even if that store is not
        /// prepared yet. ClearCaches resets the cache to null.
        /// </summary>
        public string CurrentUserLocale
        {
            get
            {
                if (_currentUserLocale != null)
                {
                    return _currentUserLocale;
                }
                
                ISalesforceSession sessionIface = SfSess;
                if (sessionIface is NativeSalesforceSession session)
                {
                    return session.getUserLocale();
                }
                
                ConfSubMaybeUnprepared.getLocalProperty(new ErrorContainer(), Setting.kUserInfoLocale, out _currentUserLocale);
                return _currentUserLocale;
            }
        }

        /// <summary>
        /// Same lookup order as CurrentUserLocale, using the stored language key; ClearCaches
        /// resets this cache too.
        /// </summary>
        public string CurrentUserLanguage
        {
            get
            {
                if (_currentUserLanguage != null)
                {
                    return _currentUserLanguage;
                }
                
                ISalesforceSession sessionIface = SfSess;
                if (sessionIface is NativeSalesforceSession session)
                {
                    return session.getUserLanguage();
                }
                
                ConfSubMaybeUnprepared.getLocalProperty(new ErrorContainer(), Setting.kUserInfoLanguage, out _currentUserLanguage);
                return _currentUserLanguage;
            }
        }
        
        /// <summary>
        /// Unlike locale and language, there is no early return from the cached field: a native
        /// session is asked first, and otherwise the stored profile id is read again on every call.
        /// </summary>
        public string CurrentUserProfileId
        {
            get
            {
                ISalesforceSession sessionIface = SfSess;
                if (sessionIface is NativeSalesforceSession session)
                {
                    return session.getUserProfileId();
                }

                ConfSubMaybeUnprepared.getLocalProperty(new ErrorContainer(), Setting.kUserProfileId, out _currentUserProfileId);

                return _currentUserProfileId;
            }
        }

        private        string _currentUserLocale;
        private        string _currentUserLanguage;
        private        string _currentUserProfileId;
        
        /// <summary>
        /// These pass straight through to SfSess, so without a native session they return whatever
        /// the dummy session returns.
        /// </summary>
        public string CurrentUserProfileName => SfSess.getUserProfileName();

        public string CurrentUserFullName => SfSess.getUserFullName();

        public string CurrentUserRoleId => SfSess.getUserRoleId();

        public string CurrentUserRoleName => SfSess.getUserRoleName();

        public string CurrentOrganizationId => SfSess.getUserOrganizationId();

        /// <summary>
        /// Filled only during InitializeConfigurationSubsystem: from the live session after an
        /// online login, or from the configuration store after an offline login.
        /// </summary>
        private         string _currencySymbol;

        public string CurrencySymbol => _currencySymbol;

        /// <summary>
        /// Same field as sessUser. LogoutSession sets it to null, and
        /// UserAndDeviceAuthorizationStatus reads it through App.currentSession.
        /// </summary>
        public ISalesforceUser sessionDetails
        {
            get { return sessUser; }
            set { sessUser = value; }
        }
        
        #endregion

        #region Subsystems

        /// <summary>
        /// Same lookup-or-dummy pattern as SfSess. PrepareSession and getResultsController test for
        /// the native type to tell whether the Salesforce subsystem really exists.
        /// </summary>
        public ISalesforceSubsystem SfSub {
            get {
                try
                {
                    var subsys = NativeSalesforceSubsystem.get_instance();
                    if (subsys == null)
                    {
                        return new DummySalesforceSubsystem();
                    }

                    subsys.bridge_ping();
                    return subsys;
                }
                catch (Exception ex)
                {
                    return new DummySalesforceSubsystem();
                }
            }
        }

        /// <summary>
        /// Hands out a dummy until the native configuration subsystem reports its cache prepared,
        /// which happens after prepareForUse succeeds. Code that must reach the subsystem before
        /// that point, such as the login steps and the locale lookups, uses ConfSubMaybeUnprepared
        /// instead.
        /// </summary>
        public IConfigurationSubsystem ConfSub {
            get {
                var confSub = ConfSubMaybeUnprepared;
                if (!confSub.isCachePrepared())
                {
                    IConfigurationSubsystem dummy = new DummyConfigurationSubsystem();
                    return dummy;
                }

                return confSub;
            }
        }

        /// <summary>
        /// Same lookup-or-dummy pattern as SfSess, with no check that the configuration cache is
        /// prepared.
        /// </summary>
        public IConfigurationSubsystem ConfSubMaybeUnprepared
        {
            get
            {
                try
                {
                    var subsys = NativeConfigurationSubsystem.get_instance();
                    if (subsys == null)
                    {
                        return new DummyConfigurationSubsystem();
                    }
                    subsys.bridge_ping();
                    return subsys;
                }
                catch (Exception ex)
                {
                    return new DummyConfigurationSubsystem();
                }
            }
        }

        /// <summary>
        /// Same lookup-or-dummy pattern as SfSess, for the document subsystem.
        /// </summary>
        public IDocumentSubsystem DocSub {
            get {
                try
                {
                    var subsys = NativeDocumentSubsystem.get_instance();
                    if (subsys == null)
                    {
                        return new DummyDocumentSubsystem();
                    }
                    subsys.bridge_ping();
                    return subsys;
                }
                catch (Exception ex)
                {
                    return new DummyDocumentSubsystem();
                }
            }
        }
        
        /// <summary>
        /// Same lookup-or-dummy pattern as SfSess, for the image subsystem.
        /// </summary>
        public IImageSubsystem ImSub {
            get
            {
                try
                {
                    var subsys = NativeImageSubsystem.get_instance();
                    if (subsys == null)
                    {
                        return new DummyImageSubsystem();
                    }
                    subsys.bridge_ping();
                    return subsys;
                }
                catch (Exception ex)
                {
                    return new DummyImageSubsystem();
                }
            }
        }

        /// <summary>
        /// Set by TryToDownloadUserImages to the files the user photos are downloaded into. They
        /// are assigned before the download runs, so they are set even if it fails.
        /// </summary>
        public string CurrentUserFullPhotoPath { get; set; }
        public string CurrentUserSmallPhotoPath { get; set; }
        #region delegates
        
        /// <summary>
        /// Delegates handed to the native subsystems through their callback objects. Holding them
        /// in instance fields keeps each delegate object reachable for as long as this session is.
        /// </summary>
        private SetupConfigurationDefaultsDelegate _setupConfigurationDefaultsCallback = Setting.Instance.setupConfigurationDefaults;
        private UserIsLicensedDelegate             _userIsLicensedCallback             = Setting.Instance.UserIsLicensed;
        
        private UseSharedBooleanResourceDelegate   _useNetworkActivityCallback = useNetwork;
        private FreeSharedBooleanResourceDelegate  _freeNetworkActivityCallback = freeNetwork;
        
        /// <summary>
        /// This pair lets native code show progress text on LoginHUD: use swaps the subtitle and
        /// returns the old one as a token, and free puts it back.
        /// </summary>
        private UseSharedBooleanResourceDelegate   _useIdlePreventionCallback = useIdlePrevention;
        private NotifyDbMigrationDelegate          _notifyDbMigrationDelegate = dbMigrationNotification;

        private FreeSharedBooleanResourceDelegate  _freeIdlePreventionCallback = freeIdlePrevention;
        private LogDelegate                        _syncLogCallback = syncLog;

        private NotifySObjectsInitializedDelegate  _notifySObjectsInitializedCallback = notifySObjectsInitialized;
        
        private NotifySyncResultDelegate           _notifySyncResultCallback = OnlineManager.NotifySyncResult;
        private GetEnabledDatastoresDelegate       _getEnabledDatastoresCallback = OnlineManager.GetEnabledDatastores;
        private NotifyDatastoresResultDelegate     _notifyDatastoresResultCallback = OnlineManager.NotifyDatastoresResult;
        
        private SyncPercentDoneDelegate            _syncPercentDoneCallback = UpdateSyncPercentDone;

        private NotifySchemaChangeDelegate         _notifySchemaChangeCallback = notifySchemaChange;
        private LogDelegate                        _schemaChangeLogCallback = schemaChangeLog;
        
        private OperationFinishedDelegate          _docOperationFinishedCallback = docOperationFinished;
        private SyncDownloadErrorDelegate          _docSyncDownloadErrorCallback = docSyncDownloadError;
        private SyncFinishedDelegate               _docSyncFinishedCallback = docSyncFinished;
        private SyncPercentDoneDelegate            _docSyncPercentDoneCallback = docUpdateSyncPercentDone;
        private UpdateBadgeDelegate                _docUpdateBadgeCallback = docUpdateBadge;
        private RepaintDelegate                    _docRepaintCallback = repaint;
        
        /// <summary>
        /// Document subsystem connectivity also requires online or offline-with-sync mode
        /// (hasConnectivity); the configuration subsystem only checks the network.
        /// </summary>
        private HaveNetworkConnectivityDelegate    _docHaveNetworkConnectivity = hasConnectivity;
        private HaveNetworkConnectivityDelegate    _confHaveNetworkConnectivity = NetworkUtil.HasConnectivity;
        
        private InvalidatePageLayoutDelegate       _invalidatePageLayoutCallback = SFLayout.invalidateLayout;
        private InvalidateAllPageLayoutsDelegate   _invalidateAllPageLayoutsCallback = SFLayout.invalidateAllLayouts;
        
        private GetFormattedFieldValueDelegate     _getFormattedFieldValueCallback = LayoutUtil.GetFormattedFieldValue;
        private GetFormattedDateValueDelegate      _getFormattedDateValueCallback = DateUtil.GetFormattedDateValue;
        private GetFormattedNumberValueDelegate    _getFormattedNumberValueCallback = NumberFormatUtil.FormatPrettyDecimalFromSalesforceString;
        private ResolveUserVariablesDelegate       _resolveUserVariablesCallback = PSL.ResolveUserVariables;
        #endregion
        #endregion

        #region public methods

        public void AddRecentListItem(string sobject, string recentId) => SfSub.setObjectViewed(sobject, recentId);

        /// <summary>
        /// A native results controller needs the native Salesforce subsystem. With only a dummy
        /// available, this logs and returns a dummy controller.
        /// </summary>
        public IResultsController getResultsController() {
            if (SfSub is NativeSalesforceSubsystem subs) {
                return new NativeResultsController(subs);
            }

            log.Error("No valid local user session!");
            return new DummyResultsController();
        }

        /// <summary>
        /// Lower-cases the username before the substring test, so the match ignores case. sessUser
        /// is null after LogoutSession, so calling this afterwards throws.
        /// </summary>
        public bool isDRAVEVIOUser() {
            string username = sessUser.Username.ToLower();
            return username.Contains("@dravevio.");
        }
        #endregion

        #region Login and Logout

        /// <summary>
        /// Builds a frontdoor link that signs the browser in with the current session id and then
        /// redirects to the given link. The session is refreshed first if it is old, and that
        /// result is not checked. TryReplace fills the server placeholder with the first label of
        /// the server host, and the whole target is percent-escaped as retURL. Example: host
        /// alpha.beta.gamma fills the placeholder with alpha.
        /// </summary>
        public string AuthenticatedUrlStringForSFDCLinkString(string linkString) {
            if (linkString == null) {
                return null;
            }

            ISalesforceSession sess = SfSess;
            ErrorContainer ec = new ErrorContainer();
            sess.loginIfSessionOld(ec);
            string serverUrl = sess.getServerUrl();
            string sessionId = sess.getSessionId();
            string escapedSessionId = Uri.EscapeDataString(sessionId);

            Uri serverUri;
            // A server URL that cannot be parsed ends the call with null.
            try {
                serverUri = new Uri(serverUrl);
            } catch (Exception ex) {
                log.Error("AuthenticatedUrlStringForSFDCLinkString: " + ex.Message);
                return null;
            }

            string host = serverUri.Host;
            string apiServer = host.Split('.')[0];
            string actionUrl = linkString.TryReplace("[SalesforceApiServer]", apiServer);
            log.Info("Http Action URL: " + actionUrl);
            actionUrl = Uri.EscapeDataString(actionUrl);
            string frontdoorUrl = "https://" + host + "/secur/frontdoor.jsp?sid=" + escapedSessionId + "&retURL=" + actionUrl;

            // A failure to set the session cookie in the web view only logs; the frontdoor URL is
            // returned either way.
            IWebViewService webViewService = DependencyService.Get<IWebViewService>(DependencyFetchTarget.GlobalInstance);
            if (!webViewService.SetSalesforceCookie()) {
                log.Warn("AuthenticatedUrlStringForSFDCLinkString: Unable to set Salesforce session cookie!");
            }

            return frontdoorUrl;
        }

        /// <summary>
        /// Returns true only after a successful online login. The out flag tells the caller whether
        /// offline login may be tried instead. It is true with no connectivity or on a generic
        /// failure. It is false when the grant or session id is rejected, and the user is then
        /// flagged for reauthentication. Example: no network gives false with the flag set.
        /// </summary>
        private bool doSFLoginIfSessionOld(out bool shouldAttemptOfflineLogin) {
            shouldAttemptOfflineLogin = false;
            ISalesforceSession sess = SfSess;
            if (NetworkUtil.HasConnectivity()) {
                log.Debug("Logging into Salesforce");
                ErrorContainer ec = new ErrorContainer();
                SfResult_t result = sess.loginIfSessionOld(ec);
                if (result == SfResult_t.SF_RESULT_LOGIN_FAILED_INVALID_GRANT || result == SfResult_t.SF_RESULT_INVALID_SESSION_ID) {
                    sessUser.RequiresReauthentication = true;
                    return false;
                }

                if (result != 0) {
                    log.Error($"sess->login failed ({result})");
                    string errorMessage;
                    // Prefers the server's error code and description when either is present;
                    // otherwise uses the container's accumulated messages.
                    if (ec.getSfErrorDescription().Length > 0 || ec.getSfError().Length > 0) {
                        errorMessage = "Salesforce Error: " + ec.getSfErrorDescription() + " (" + ec.getSfError() + ")";
                    } else {
                        errorMessage = ec.getFormattedMessages();
                    }
                    log.Error("doSfLogin: " + errorMessage);
                    shouldAttemptOfflineLogin = true;
                    return false;
                }

                log.Debug("Logged into Salesforce");
                return true;
            }

            shouldAttemptOfflineLogin = true;
            return false;
        }

        /// <summary>
        /// Stops the configuration, Salesforce, document and image subsystems in that order. The
        /// native session is stopped as well unless the caller passes false, which PrepareSession
        /// does when it is given an external session.
        /// </summary>
        private void ShutdownSubsystems(bool shouldShutdownSalesforceSession = true) {
            log.Info("Stopping all subsystems...");
            ConfSubMaybeUnprepared.shutdownNow();
            SfSub.shutdownNow();
            DocSub.shutdownNow();
            ImSub.shutdownNow();
            if (shouldShutdownSalesforceSession) {
                SfSess.shutdownNow();
            }
        }

        public bool IsLoggingOut { get; private set; }

        /// <summary>
        /// With no current session, returns an already completed task.
        /// </summary>
        public static Task LogoutCurrentSession(bool recreateLoginPage = true) {
            IUserSession session = App.currentSession;
            if (session != null) {
                return session.LogoutSession(recreateLoginPage);
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// The flag is tested and set under lock(this), so a concurrent second call returns a
        /// completed task instead of logging out twice. StaleSyncInProgress is set under the same
        /// lock, so a sync already running reports a stale result. IsLoggingOut is never reset, so
        /// an instance logs out only once, and DoSync refuses to start after this point.
        /// </summary>
        public Task LogoutSession(bool recreateLoginPage = true) {
            lock (this) {
                if (IsLoggingOut) {
                    return Task.FromResult(0);
                }
                IsLoggingOut = true;
                StaleSyncInProgress = true;
            }

            // Order of steps: listeners get the will-shutdown notification, location updates stop,
            // caches clear, the HUD hides, then the login page is shown. The finally block clears
            // App.currentSession and stops every subsystem and the native session, even when an
            // earlier step throws.
            return Task.Run(async () => {
                log.Info("Logout session...");
                LUActivityPopup popup = await ViewUtil.ShowHudIfPossible(Resources.UserSession_LogoutSession_Logout_In_Process);
                try {
                    MessagingCenter.Send<UserSession>(this, Setting.NOTIF_SESSION_WILL_SHUTDOWN);
                } catch (Exception ex) {
                    log.Error("LogoutSession: Error sending shutdown notification: " + ex.Message);
                }

                try {
                    bool locationStopped = await LocationUtil.UnregisterForLocationUpdates();
                    if (!locationStopped) {
                        log.Error("LogoutSession: Failed to stop location updates");
                    }
                    sessionDetails = null;
                    await ClearCaches();
                    if (popup != null) {
                        await popup.Hide();
                    }

                    if (recreateLoginPage) {
                        // BeginInvokeOnMainThread does not wait, so this completion source lets
                        // the pool task wait until the login page has been shown.
                        var tcs = new TaskCompletionSource<bool>();
                        Device.BeginInvokeOnMainThread(async () => {
                            await App.CurrentApp.ShowLoginPage(false);
                            tcs.SetResult(true);
                        });
                        await tcs.Task;
                    }

                    // Lockout cache and the location sync listener are cleared only after the
                    // login page is shown; if an earlier step throws, these two are skipped but
                    // the finally block still runs.
                    LockoutExtension.PurgeLockoutCache();
                    LocationUtil.DestroySyncListener();
                } finally {
                    App.currentSession = null;
                    ShutdownSubsystems(true);
                }
            });
        }

        /// <summary>
        /// Drops the layout, field, schema, network-listener, deleted-id, online-manager, calendar
        /// and user-record caches. It then deletes the attachment staging folder and resets the
        /// shared sync status and the cached locale and language. The cached profile id and
        /// currency symbol are left as they are. PrepareSession, RefreshSession, LogoutSession and
        /// the schema-change end all run it.
        /// </summary>
        public async Task ClearCaches() {
            log.Debug("Clearing Caches...");
            SFLayout.invalidateAllLayouts();
            FieldInfoCache.InvalidateAllFieldInfoCaches();
            SFObjectInfo.InvalidateAllSchemas();
            NetworkUtil.RemoveAllNetworkListeners();
            LUContentPage.ClearDeletedObjectIdSet();
            OnlineManager.ClearInstance();
            Views.Controls.Calendar.ClearInstance();
            SFObjectDataUtil.ClearUserRecordCache();
            IPulsarFolder stagingFolder = await FileUtil.GetAttachmentStagingFolder();
            await stagingFolder.DeleteAsync();
            ClearSyncStatus();
            _currentUserLocale = null;
            _currentUserLanguage = null;
            log.Debug("Caches cleared");
        }

        /// <summary>
        /// InitializeDocumentSubsystem starts this without awaiting, and login awaits it near the
        /// end of InitializeConfigurationSubsystem. A missing staging directory is skipped, but the
        /// resource and app install-date properties are cleared in every case.
        /// </summary>
        public static async Task ClearDocumentStaging() {
            IPulsarFolder stagingDir = await FileUtil.GetDocumentStagingDirectory();
            if (stagingDir != null) {
                await FileUtil.DeleteItemsInDirectoryAsync(stagingDir, null, FileUtil.FileFilterType.EQUALS);
            }
            DocumentUtil.ClearResourceInstallDateProperties();
            DocumentUtil.ClearDotPulsarAppInstallDateProperties();
        }

        /// <summary>
        /// Declining the prompt does nothing, and confirmedAction is not invoked. After
        /// confirmation, a failed delete is logged and not rethrown, and confirmedAction still runs
        /// before the HUD hides.
        /// </summary>
        public static async Task ConfirmDeleteUserAccount(ISalesforceUser user = null, Action confirmedAction = null) {
            log.Info("***Attempting to delete user " + user.Username);
            bool areYouSure = await ErrorUtil.ShowConfirmAsync(Resources.DeletingPulsarAccount,
                string.Format(Resources.LoginPage_WarnDeleteAccount, user.Username),
                Resources.Yes + " - " + Resources.DeleteUser, Resources.No + " - " + Resources.Cancel);
            if (areYouSure) {
                LUActivityPopup hud = await ViewUtil.ShowHudIfPossible(Resources.UserSession_ConfirmDeleteUserAccount_Deleting_Account___);
                try {
                    await DeleteUserAccount(user);
                } catch (Exception ex) {
                    log.Error("***Delete user " + user.Username + " FAILED! (" + ex.Message + ")");
                }

                confirmedAction?.Invoke();

                if (hud != null) {
                    await hud.Hide();
                }
            }
        }

        /// <summary>
        /// With no user given, deletes the current session's user. It logs out first, which also
        /// shows the login page. It then clears every stored app property, not only this user's,
        /// removes the account through a new SalesforceClient and deletes the user's files.
        /// UserAndDeviceAuthorizationStatus calls this for a blocked user.
        /// </summary>
        public static async Task DeleteUserAccount(ISalesforceUser user = null) {
            IUserSession session = App.currentSession;
            if (user == null) {
                if (session == null) {
                    log.Warn("No current session user to delete...");
                    return;
                }
                user = session.Client.CurrentUser;
                ErrorUtil.LUAssert(user != null);
            }

            if (session != null) {
                await session.LogoutSession(true);
            }

            App.CurrentApp.Properties.Clear();
            await App.CurrentApp.SavePropertiesAsync();

            SalesforceClient client = new SalesforceClient(null, null, null, null);
            client.Delete(user);
            await FileUtil.DeleteUserAccountFiles(user.Username, user.UserId);
        }

        /// <summary>
        /// Reopens the interactive login flow on the main thread, prefilled with the current user's
        /// server type and base server URL. RefreshSession calls it when PrepareSession reports an
        /// invalid grant and no completion callback was given.
        /// </summary>
        public void RefreshLogin(bool createNewSession = true, LUActivityPopup postLoginPopup = null) {
            Device.BeginInvokeOnMainThread(() => {
                log.Warn("RefreshLogin: failed to prepare session: INVALID GRANT");
                ILoginPageData loginPageData = new LoginPageData { CurrentUser = sessUser, IsProduction = sessUser.IsProductionServer };
                loginPageData.SetLoginServerType(sessUser.ServerType);
                loginPageData.SetLoginServer(sessUser.BaseServerUrlString);
                LoginPage loginPage = new LoginPage(loginPageData, false);
                loginPage.SetupClient(sessUser.ServerType, sessUser.BaseServerUrlString, sessUser);
                loginPage.InitiateLoginFlow(createNewSession, postLoginPopup);
            });
        }

        /// <summary>
        /// Tears the session down and prepares it again while keeping this instance and its user.
        /// The will-shutdown notification goes out on the caller's thread. A pool task then marks
        /// running syncs stale, stops location updates, shuts the subsystems down and clears
        /// caches, and PrepareSession runs from a main-thread callback. The returned task completes
        /// before that preparation finishes; only completionAction sees the outcome.
        /// </summary>
        public Task RefreshSession(Action<bool> completionAction = null, LUActivityPopup postLoginPopup = null) {
            try {
                MessagingCenter.Send<UserSession>(this, Setting.NOTIF_SESSION_WILL_SHUTDOWN);
            } catch (Exception ex) {
                log.Error("RefreshSession: Error sending shutdown notification: " + ex.Message);
            }

            return Task.Run(async () => {
                lock (this) {
                    StaleSyncInProgress = true;
                }

                log.Info("Refreshing session...");
                bool locationStopped = await LocationUtil.UnregisterForLocationUpdates();
                if (!locationStopped) {
                    log.Error("LogoutSession: Failed to stop location updates");
                }

                ShutdownSubsystems(true);
                await ClearCaches();

                Device.BeginInvokeOnMainThread(async () => {
                    LUActivityPopup activityPopup = null;
                    // The refresh shows progress on the top content page's activity popup,
                    // creating one if that page has none; other page types get no popup.
                    if (App.CurrentApp.GetTopPage() is LUContentPage contentPage) {
                        if (contentPage.ActivityPopup == null) {
                            contentPage.ActivityPopup = new LUActivityPopup(contentPage, contentPage.AbLayout);
                        }
                        activityPopup = contentPage.ActivityPopup;
                    }

                    // Without a completion callback, the refresh pushes the home page itself and
                    // answers an invalid grant by reopening the login flow. With a callback, both
                    // are left to the caller, which only receives false.
                    bool success = await Task.Run(async () => {
                        log.Info("RefreshSession: before prepare session");
                        // LoginHUD is the static that native callbacks such as useIdlePrevention
                        // and dbMigrationNotification write progress into; it is set only while
                        // PrepareSession runs.
                        LoginHUD = activityPopup;
                        _isRefreshingSession = true;
                        SyncResult_t result = await PrepareSession(activityPopup, completionAction == null);
                        _isRefreshingSession = false;
                        LoginHUD = null;

                        // A blocked user is logged out entirely, and the login page is recreated.
                        if (result == SyncResult_t.SYNC_RESULT_PULSAR_USER_BLOCKED) {
                            await LogoutSession(true);
                            return false;
                        }

                        if (result == SyncResult_t.SYNC_RESULT_INVALID_GRANT && completionAction == null) {
                            RefreshLogin(true, postLoginPopup);
                            return false;
                        }

                        if (result != SyncResult_t.SYNC_RESULT_SUCCESS) {
                            log.Error("RefreshSession: failed to prepare session");
                            return false;
                        }

                        return true;
                    });

                    if (activityPopup != null) {
                        await activityPopup.Hide();
                    }

                    completionAction?.Invoke(success);
                });
            });
        }

        /// <summary>
        /// Reads the flag under the same lock that DoSync uses to set and clear it.
        /// </summary>
        public bool GetDoSyncRunning() {
            lock (this) {
                return SyncInProgress;
            }
        }

        #endregion

        #region Session Preparation

        /// <summary>
        /// Passes no external session, so PrepareSession creates a new native session and shuts the
        /// existing one down first.
        /// </summary>
        public async Task<SyncResult_t> PrepareSession(LUActivityPopup loginHUD = null, bool shouldPushHomePage = true) {
            using (ErrorUtil.MethodTraceScope()) {
                return await PrepareSession(null, loginHUD, shouldPushHomePage);
            }
        }

        /// <summary>
        /// Login sequence. It returns success only after a stored refresh token is found and a
        /// native session is created and configured. The database key must load, the configuration,
        /// document and Salesforce subsystems must initialise, sync info must be read and, if
        /// requested, the home page must be built. An earlier failure returns its code without
        /// undoing the steps already done. Cache clearing starts first and is awaited only after
        /// the session tokens are set.
        /// </summary>
        public async Task<SyncResult_t> PrepareSession(ISalesforceSession externalSess, LUActivityPopup loginHUD = null, bool shouldPushHomePage = true) {
            Task clearCachesTask = ClearCaches();
            AppCenter.SetUserId(sessUser.Username);

            // The build and device info property is written here and saved without awaiting. Once
            // the subsystems are ready it is rewritten with session info appended.
            IDictionary<string, object> localPropsNoSesh = App.CurrentApp.Properties;
            string buildAndDeviceInfo = log.GetBuildInfo() + log.GetDeviceInfo();
            if (localPropsNoSesh.ContainsKey(App.XamPropBuildAndDeviceInfo)) {
                localPropsNoSesh[App.XamPropBuildAndDeviceInfo] = buildAndDeviceInfo;
            } else {
                localPropsNoSesh.Add(App.XamPropBuildAndDeviceInfo, buildAndDeviceInfo);
            }
            App.CurrentApp.SavePropertiesAsync();

            string hudText = loginHUD != null ? loginHUD.SubtitleMessage : string.Empty;
            log.Info($"PrepareSession Task is running on thread {Environment.CurrentManagedThreadId}");
            if (loginHUD != null) {
                loginHUD.TitleMessage = sessionDetails.Username;
            }

            // Stores into the refreshToken field. A user with no stored refresh token cannot log
            // in at all, not even offline.
            if (!sessUser.Properties.TryGetValue("refresh_token", out refreshToken)) {
                log.Error("UserSession: No refresh token found");
                return SyncResult_t.SYNC_RESULT_ERROR;
            }

            bool shutdownSalesforceSession = externalSess == null;
            ShutdownSubsystems(shutdownSalesforceSession);

            // Community servers are handed to the native layer as Custom. For both, the stored
            // base server URL must be non-empty, or login stops just below.
            ServerType_t serverType = sessUser.ServerType == ServerType_t.Community
                ? ServerType_t.Custom
                : sessUser.ServerType;

            // An external session is used as given; otherwise a native session is created from the
            // refresh token and client id. In either case it must be a NativeSalesforceSession, or
            // login stops.
            ISalesforceSession sess = externalSess ?? NativeSalesforceSession.create_instance(refreshToken, client_id, 1, (int)serverType);
            if (!(sess is NativeSalesforceSession nativeSess)) {
                log.Error("Failed to create a native SalesforceSession.  This is very bad.");
                return SyncResult_t.SYNC_RESULT_ERROR;
            }

            if (sessUser.ServerType == ServerType_t.Custom || sessUser.ServerType == ServerType_t.Community) {
                if (string.IsNullOrEmpty(sessUser.BaseServerUrlString)) {
                    log.Error("PrepareSession: custom or community login server is set, but base server url is empty");
                    return SyncResult_t.SYNC_RESULT_ERROR;
                }
                sess.setCustomLoginServerURL(sessUser.BaseServerUrlString);
            }

            // A missing access token only logs; the session still receives an empty access token
            // together with the refresh token.
            if (!sessUser.Properties.TryGetValue("access_token", out string accessToken)) {
                log.Error("PrepareSession: No access token found for the user, but a refreshToken exists");
                accessToken = "";
            }
            sess.setSessionTokens(accessToken, refreshToken);
            log.Info("Created SalesforceSession");

            ErrorContainer ec = new ErrorContainer();
            await clearCachesTask;

            // Whether the user is new is decided before getDbKey runs, because getDbKey creates
            // and stores a key for a user who has none.
            bool isNewUser = !sessUser.Properties.TryGetValue("dbkey", out _);
            // Null means no key is available, for example when the user declined to replace a key
            // file left on disk (see getDbKey).
            string dbkey = await getDbKey();
            if (dbkey == null) {
                log.Error("Failed to create a DB key.  Are you running Windows?");
                return SyncResult_t.SYNC_RESULT_ERROR;
            }
            // The same key is set as both the current and the previous key.
            sess.setDbkey(dbkey);
            sess.setDbkeyPrevious(dbkey);
            log.Info("Encryption keys loaded");

            // Database names derive from the username: this one, plus config- and docs- prefixed
            // variants built by the subsystem initialisers. Example: user1 gives user1.db,
            // config-user1.db and docs-user1.db.
            string dbname = sessUser.Username + ".db";
            log.Debug("dbname: " + dbname);

            log.Debug("Initializing Content Staging Directory");
            ContentUtil.InitContentStagingDirectory();

            // Brings up the configuration and document subsystems and starts the Salesforce
            // subsystem; a non-success result returns as is.
            SyncResult_t syncResult = await InitializeConfigurationSubsystem(nativeSess, ec, dbname, loginHUD, isNewUser);
            if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                return syncResult;
            }

            // ConfSub returns a dummy until prepareForUse has succeeded, and SfSub returns a dummy
            // until the native subsystem exists, so both casts succeed only after full
            // initialisation.
            NativeConfigurationSubsystem confsub = ConfSub as NativeConfigurationSubsystem;
            NativeSalesforceSubsystem sfsub = SfSub as NativeSalesforceSubsystem;
            if (confsub == null || sfsub == null) {
                log.Error("Dould not initialize ConfigurationSubsystem or SalesforceSubsystem, cannot continue login...");
                return SyncResult_t.SYNC_RESULT_ERROR;
            }
            log.Info("SalesforceSession, ConfigurationSubsystem, DocumentSubsystem configured and ready...");

            // Image subsystem setup runs on a pool thread without being awaited; login goes on
            // without waiting for it.
            Task.Run(() => InitializeImageSubsystem(nativeSess, sfsub, confsub));

            // Home page construction starts now and is awaited only at the end, so it overlaps the
            // sync-info read and the feature setup below.
            Task<Page> homePageTask = shouldPushHomePage ? HomePageHelper.GetHomeScreen(loginHUD) : Task.FromResult<Page>(null);

            string buildInfo = (string)localPropsNoSesh[App.XamPropBuildAndDeviceInfo];
            localPropsNoSesh[App.XamPropBuildAndDeviceInfo] = buildInfo + log.GetSessionInfo();
            await App.CurrentApp.SavePropertiesAsync();

            log.Debug("Getting sync info");
            int syncGeneration = 0;
            int syncPass = 0;
            bool syncDone = true;
            SyncState_t syncState = SyncState_t.SYNC_STATE_UNKNOWN;
            SyncArgs syncArgs = new SyncArgs();
            syncArgs.initializeForNormalSync();
            // A non-zero result is cast straight to SyncResult_t, so callers see the native error
            // code.
            int result = sfsub.getSyncInfo(ec, syncArgs, out string syncStartDate, out string syncEndDate, ref syncGeneration, ref syncPass, ref syncDone, ref syncState);
            if (result != 0) {
                log.Error($"getSyncInfo failed {result}");
                return (SyncResult_t)result;
            }

            // User photos download in the background; TryToDownloadUserImages itself decides
            // whether there is anything to do.
            Task.Run(async () => await TryToDownloadUserImages());

            OnlineManager onlineManager = OnlineManager.Instance;
            // Before the first completed sync (generation below 1), the initial force-offline
            // setting, when present, decides whether online mode starts enabled. The permanent
            // offline-with-sync mode then switches online mode off regardless of generation.
            if (syncGeneration < 1) {
                bool initialForceOffline = false;
                if (confsub.getBoolSetting(Setting.kPulsarSettingInitialForceOfflineEnabled, ref initialForceOffline)) {
                    bool onlineEnabled = !initialForceOffline;
                    log.Info($"Setting OnlineManager value of onlineEnabled to ({onlineEnabled}) from Initial Force Offline Setting");
                    onlineManager.OnlineEnabled = onlineEnabled;
                }
            }

            if (onlineManager.OfflineModeWithSync) {
                log.Info("Setting OnlineManager value of onlineEnabled to (false) from Force Offline Permanently Setting");
                onlineManager.OnlineEnabled = false;
            }

            // Each autosync value comes from a primary key and, only when that key is absent, from
            // an alternate key. A missing initial-autosync setting defaults to enabled.
            bool autosyncEnabled = false;
            bool haveAutosyncSetting = confsub.getBoolSetting(Setting.kPulsarSettingAutoSyncEnabled, ref autosyncEnabled);
            haveAutosyncSetting = haveAutosyncSetting || confsub.getBoolSetting(Setting.kPulsarSettingEnableAutoSync, ref autosyncEnabled);

            bool initialAutosyncEnabled = false;
            bool haveInitialAutosyncSetting = confsub.getBoolSetting(Setting.kPulsarSettingInitialAutoSyncEnabled, ref initialAutosyncEnabled);
            haveInitialAutosyncSetting = haveInitialAutosyncSetting || confsub.getBoolSetting(Setting.kPulsarSettingEnableInitialAutoSync, ref initialAutosyncEnabled);
            if (!haveInitialAutosyncSetting) {
                initialAutosyncEnabled = true;
                haveInitialAutosyncSetting = true;
            }

            // On a first sync the initial autosync value applies to this session only. Once a sync
            // generation exists, the regular autosync setting is applied when present.
            if (syncGeneration < 1) {
                if (haveInitialAutosyncSetting) {
                    log.Info($"Setting OnlineManager value of autosyncEnabled to ({initialAutosyncEnabled}) from config (initial)");
                    onlineManager.InitialAutosyncEnabledThisSession = initialAutosyncEnabled;
                } else if (haveAutosyncSetting) {
                    log.Info($"Setting OnlineManager value of autosyncEnabled to ({autosyncEnabled}) from config");
                    onlineManager.AutosyncEnabled = autosyncEnabled;
                }
            } else if (haveAutosyncSetting) {
                log.Info($"Setting OnlineManager value of autosyncEnabled to ({autosyncEnabled}) from config");
                onlineManager.AutosyncEnabled = autosyncEnabled;
            }

            // Search, quick actions and field service are set up only when at least one sync
            // generation exists. A failure in any of them is logged and login continues.
            if (syncGeneration > 0) {
                if (loginHUD != null) {
                    loginHUD.SubtitleMessage = Resources.UserSession_PrepareSession_Initializing_search_indexes___;
                }
                log.Debug("Initializing search indexes");
                result = sfsub.initializeSearchEngine(ec);
                if (result != 0) {
                    log.Error("FTS Search indexes failed to initialize");
                }

                // Field service and quick-action flags are set from configuration before the
                // enabled checks below read them.
                ConfigureFieldServiceAndQuickActionSync(confsub, sfsub);

                if (sfsub.getQuickActionsEnabled()) {
                    if (loginHUD != null) {
                        loginHUD.SubtitleMessage = Resources.UserSession_PrepareSession_Initializing_Quick_Actions___;
                    }
                    log.Debug("Initializing quick actions");
                    result = sfsub.initializeQuickActions(ec);
                    if (result != 0) {
                        log.Error("Quick Actions failed to initialize...");
                    }
                }

                if (sfsub.getFieldServiceEnabled()) {
                    if (loginHUD != null) {
                        loginHUD.SubtitleMessage = Resources.UserSession_PrepareSession_Initializing_Field_Service___;
                    }
                    log.Debug("Initializing field service");
                    result = sfsub.initializeFieldService(ec);
                    if (result != 0) {
                        log.Error("Field Service failed to initialize...");
                    }
                }

                // Restores the HUD subtitle that was captured at the start of PrepareSession.
                if (loginHUD != null) {
                    loginHUD.SubtitleMessage = hudText;
                }
            }

            // Records the current UTC time as the session refresh date. DoSync compares the
            // one-time refresh setting's date against it to decide whether a forced session
            // refresh is due.
            string sessionRefreshDate = DateUtil.getSalesforceDateTimeGMTFromDate(DateTime.UtcNow);
            sfsub.setSessionRefreshDate(sessionRefreshDate);

            // A refresh that DoSync requested syncs at once, subject only to
            // SyncInBackgroundIfPossible's own checks. Otherwise autosync runs when sync is
            // possible and either autosync is enabled or this is a first sync with initial
            // autosync on. Example: generation 0 with the initial setting absent defaults to
            // enabled, so the first login autosyncs.
            Task syncTask = Task.FromResult(false);
            if (_shouldAutoSyncNextLogin) {
                syncTask = SyncInBackgroundIfPossible(syncArgs, confsub, sfsub);
                _shouldAutoSyncNextLogin = false;
            } else if (WouldSync(false, true)) {
                if (onlineManager.AutosyncEnabled || syncGeneration < 1 && onlineManager.InitialAutosyncEnabledThisSession) {
                    syncTask = AutosyncInBackgroundIfNecessary(sfsub);
                }
            }

            // After the login-time sync, or at once if none started, the flag is cleared so later
            // DoSync calls sync configuration again. Sync settings are then applied unless DoSync
            // already did so.
            syncTask.ContinueWith(t1 => {
                _alreadySyncedConfSubDuringLogin = false;
                PrepareSyncSettings(confsub, sfsub);
            });

            log.Debug("Initializing Calendar");
            CalendarUtil.Initialize();

            // A database that has synced and is not in the middle of a sync counts as having had a
            // successful last sync.
            if (syncGeneration > 0 && syncState == SyncState_t.SYNC_STATE_NOT_IN_PROGRESS) {
                OnlineManager.Instance.LastSyncResult = true;
            }

            log.Debug("Setting up Location Util");
            await LocationUtil.SetupSyncListener();

            // Registered login actions run once all subsystems are ready and before the home page
            // replaces the root.
            App.LoginActions.ForEach(action => action.Invoke());

            log.Info("PrepareSession succeeded...");

            // A null home page fails the login after every other step succeeded; the subsystems
            // are left running.
            if (shouldPushHomePage) {
                Page homePage = await homePageTask;
                if (homePage == null) {
                    log.Error("Could not actually load home page, likely due to a network issue at this point, cannot login!");
                    return SyncResult_t.SYNC_RESULT_ERROR;
                }
                App.CurrentApp.SetRootPage(homePage);
            }

            return SyncResult_t.SYNC_RESULT_SUCCESS;
        }

        /// <summary>
        /// Copies server settings into the app's local properties under lower-cased keys. These are
        /// the login background image attachments (the platform-specific key first, then the
        /// generic one) and the always-send-crashes flag. Each image key is removed first and added
        /// back only when the setting has a non-blank attachment, so a setting removed on the
        /// server also disappears locally. When the crash flag exists, properties are saved and App
        /// Center is started before the final save.
        /// </summary>
        private async Task SaveServerSettingsToLocalProps() {
            IDictionary<string, object> localProps = App.CurrentApp.Properties;
            List<string> imageSettings = new List<string>();
            imageSettings.Add((App.IsAndroid() ? Setting.kPulsarSettingLoginBackgroundImageAndroid : Setting.kPulsarSettingLoginBackgroundImageWindows).ToLower());
            imageSettings.Add(Setting.kPulsarSettingLoginBackgroundImage.ToLower());

            foreach (string settingName in imageSettings) {
                localProps.Remove(settingName);
                string attachment = null;
                if (Setting.Instance.GetAttachmentForSetting(settingName, ref attachment) && !string.IsNullOrWhiteSpace(attachment)) {
                    localProps.Add(settingName, attachment);
                }
            }

            string crashesKey = App.XamPropAlwaysSendCrashes;
            bool alwaysSendCrashes = false;
            if (Setting.Instance.GetBoolSetting(crashesKey, ref alwaysSendCrashes)) {
                localProps.Remove(crashesKey);
                localProps.Add(crashesKey, alwaysSendCrashes);
                await App.CurrentApp.SavePropertiesAsync();
                App.CurrentApp.AppCenterStart();
            }

            await App.CurrentApp.SavePropertiesAsync();
        }

        /// <summary>
        /// Both connectivity and the force-token-validation setting are required; an absent setting
        /// leaves the flag false.
        /// </summary>
        private bool ShouldVerifySalesforceCredentials() {
            bool forceValidation = false;
            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingForceTokenValidationEveryLogin, ref forceValidation);
            return NetworkUtil.HasConnectivity() & forceValidation;
        }

        /// <summary>
        /// Sends the bundle and OS version once per account. A local flag records success and stops
        /// later sends. The send runs on a pool thread without being awaited, and a failure leaves
        /// the flag unset, so the next login tries again.
        /// </summary>
        private void SendUserInfo() {
            ErrorContainer ec = new ErrorContainer();
            if (NetworkUtil.HasConnectivity()) {
                bool userInfoSent = false;
                Setting.Instance.GetLocalBoolProperty(Setting.kPulsarLocalPropertyUserInfoSent, ref userInfoSent);
                if (!userInfoSent) {
                    log.Debug("Sending User Info");
                    Task.Run(() => {
                        SfResult_t result = SfSess.doSendUserInfo(ec, GeneratedInfo.GENERATED_BUNDLE_VERSION, DeviceUtil.OSDisplayVersion());
                        if (result == 0) {
                            Setting.Instance.SetLocalBoolProperty(Setting.kPulsarLocalPropertyUserInfoSent, true);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Order of checks: no network skips, and configuration that has never synced successfully
        /// must sync. Explicit offline mode then skips. Otherwise a returning user syncs
        /// configuration at login only during a session refresh.
        /// </summary>
        private bool NeedToSyncConfsub(bool hasSyncedBefore) {
            if (!NetworkUtil.HasConnectivity()) {
                log.Info("No Network Connection, skipping configuration subsystem sync");
                return false;
            }
            if (!hasSyncedBefore) {
                log.Info("Need to perform initial configuration subsystem sync");
                return true;
            }
            if (IsWorkingOffline()) {
                log.Info("Explicitly working offline, skipping configuration subsystem sync");
                return false;
            }
            return _isRefreshingSession;
        }

        /// <summary>
        /// Offline means neither online mode nor offline-with-sync is enabled; offline-with-sync
        /// counts as online here.
        /// </summary>
        private bool IsWorkingOffline() {
            OnlineManager onlineManager = OnlineManager.Instance;
            bool online = onlineManager.OnlineEnabled || onlineManager.OfflineModeWithSync;
            return !online;
        }

        /// <summary>
        /// Runs one configuration sync. An interrupted or cancelled sync only logs. On success it
        /// marks the login-time sync as done, stores the initial-sync-succeeded property and reads
        /// it back into confsubInitiallySynced. Every outcome clears _syncSettingsPrepared, so
        /// PrepareSyncSettings runs again before the next sync.
        /// </summary>
        private SyncResult_t SyncConfsub(IConfigurationSubsystem confsub, ErrorContainer ec, ref bool confsubInitiallySynced) {
            log.Debug("Starting configuration subsystem sync");
            SyncResult_t syncResult = confsub.sync(ec);
            if (syncResult == SyncResult_t.SYNC_RESULT_INTERRUPTED || syncResult == SyncResult_t.SYNC_RESULT_CANCELLED) {
                log.Info($"Configuration subsystem sync was interrupted/cancelled ({(int)syncResult})");
            } else if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                log.Error($"Configuration subsystem sync failed ({(int)syncResult})");
            } else {
                log.Debug("Configuration subsystem sync completed");
                ErrorUtil.LUAssert(syncResult == SyncResult_t.SYNC_RESULT_SUCCESS);
                _alreadySyncedConfSubDuringLogin = true;
                bool ok = confsub.setLocalBoolProperty(ec, Setting.kSettingConfSubInitialSyncSucceeded, true) == 0;
                ErrorUtil.LUAssert(ok);
                ok = confsub.getLocalBoolProperty(ec, Setting.kSettingConfSubInitialSyncSucceeded, ref confsubInitiallySynced) == 0;
                ErrorUtil.LUAssert(ok);
            }
            _syncSettingsPrepared = false;
            return syncResult;
        }

        /// <summary>
        /// Uses ConfSub, which is a dummy until the configuration subsystem is prepared, and
        /// discards the initially-synced result.
        /// </summary>
        public SyncResult_t SyncConfsub() {
            bool confsubInitiallySynced = false;
            return SyncConfsub(ConfSub, new ErrorContainer(), ref confsubInitiallySynced);
        }

        /// <summary>
        /// Creates and initialises the configuration subsystem, then logs in online (new user or
        /// refresh) or offline from stored user info. It starts the document subsystem and loops at
        /// most twice to sync configuration and stage the home page. The Salesforce subsystem task
        /// starts once configuration is prepared and is awaited only after the authorization
        /// checks. A tab sync may finish the sequence.
        /// </summary>
        private async Task<SyncResult_t> InitializeConfigurationSubsystem(NativeSalesforceSession sess, ErrorContainer ec, string dbname, LUActivityPopup loginHUD, bool isNewUser) {
            using (ErrorUtil.MethodTraceScope()) {
                string configUserName = "config-" + sessUser.Username;
                string configDbName = "config-" + dbname;

                NativeConfigurationSubsystem confsub = NativeConfigurationSubsystem.create_instance(sess);
                if (confsub == null) {
                    log.Error("Failed to create ConfigurationSubsystem.  This is very bad.");
                    return SyncResult_t.SYNC_RESULT_ERROR;
                }
                log.Info("Created ConfigurationSubsystem");

                log.Debug("Initializing Configuration subsystem");
                ConfigurationSubsystemCallbacks callbacks = new ConfigurationSubsystemCallbacks();
                callbacks.setSetupConfigurationDefaultsFunc(_setupConfigurationDefaultsCallback);
                callbacks.setUseIdlePreventionFunc(_useIdlePreventionCallback);
                callbacks.setFreeIdlePreventionFunc(_freeIdlePreventionCallback);
                callbacks.setUseNetworkFunc(_useNetworkActivityCallback);
                callbacks.setFreeNetworkFunc(_freeNetworkActivityCallback);
                callbacks.setHaveNetworkConnectivityFunc(_confHaveNetworkConnectivity);
                confsub.initCallbacks(callbacks);

                if (loginHUD != null) {
                    loginHUD.SubtitleMessage = Resources.UserSession_PrepareSession_Initializing_configuration_database___;
                }

                int result = confsub.init(ec, configDbName, configUserName);
                if (result != 0) {
                    log.Error($"Configuration subsystem failed to initialize ({result})");
                    return (SyncResult_t)result;
                }

                // Returning users default to offline login. New users and refreshes try online
                // first, and doSFLoginIfSessionOld then decides whether falling back to offline is
                // allowed. Example: a refresh with no network gets false with fallback allowed, so
                // the stored values below are used.
                bool useOfflineLogin = !isNewUser;
                if (isNewUser || _isRefreshingSession) {
                    if (doSFLoginIfSessionOld(out useOfflineLogin)) {
                        // An online login that ends up with a different username than the stored
                        // account stops login.
                        if (sessUser.Username != null && sessUser.Username != sess.getUsername()) {
                            log.Error("Security: username does not match! Try again!");
                            return SyncResult_t.SYNC_RESULT_ERROR;
                        }
                        // Milliseconds from the session are divided by 1000 to give epoch seconds.
                        sessUser.LastLoginEpochSeconds = sess.getSessionIdAcquiredAtMillis() / 1000L;
                        _currentUserLocale = sess.getUserLocale();
                        _currencySymbol = sess.getSingleCurrencyOrgSymbol();
                        _currentUserLanguage = sess.getUserLanguage();
                        _currentUserProfileId = sess.getUserProfileId();
                    } else if (!useOfflineLogin) {
                        if (sessUser.RequiresReauthentication) {
                            return SyncResult_t.SYNC_RESULT_INVALID_GRANT;
                        }
                        return SyncResult_t.SYNC_RESULT_ERROR;
                    }
                }

                // Offline login rebuilds the user info from values saved by an earlier online
                // login. An online login saves those values instead, so every successful online
                // login updates what a later offline login uses.
                if (useOfflineLogin) {
                    confsub.getLocalProperty(ec, Setting.kUserInfoServerUrl, out string serverUrl);
                    confsub.getLocalProperty(ec, Setting.kUserInfoServerName, out string serverName);
                    confsub.getLocalProperty(ec, Setting.kUserInfoLocale, out _currentUserLocale);
                    confsub.getLocalProperty(ec, Setting.kUserInfoCurrencySymbol, out _currencySymbol);
                    confsub.getLocalProperty(ec, Setting.kUserInfoLanguage, out _currentUserLanguage);
                    confsub.getLocalProperty(ec, Setting.kUserProfileId, out _currentUserProfileId);

                    SalesforceUserInfo userInfo = new SalesforceUserInfo();
                    userInfo.userId = sessUser.UserId;
                    userInfo.username = sessUser.Username;
                    userInfo.userFullName = sessUser.DisplayName;
                    userInfo.userLocale = _currentUserLocale;
                    userInfo.userLanguage = _currentUserLanguage;
                    userInfo.profileId = _currentUserProfileId;
                    userInfo.serverUrl = serverUrl;
                    userInfo.serverName = serverName;

                    SfResult_t loginResult = sess.offlineLogin(ec, userInfo);
                    if (loginResult != 0) {
                        log.Error($"sess->offlineLogin failed ({loginResult}");
                        log.Error("doSfLogin: " + ec.getFormattedMessages());
                        return SyncResult_t.SYNC_RESULT_ERROR;
                    }
                } else {
                    string serverUrl = sess.getServerUrl();
                    ErrorUtil.LUAssert(!string.IsNullOrEmpty(serverUrl));
                    confsub.setLocalProperty(ec, Setting.kUserInfoServerUrl, serverUrl);
                    string serverName = sess.getServerName();
                    ErrorUtil.LUAssert(!string.IsNullOrEmpty(serverName));
                    confsub.setLocalProperty(ec, Setting.kUserInfoServerName, serverName);
                    confsub.setLocalProperty(ec, Setting.kUserInfoLocale, _currentUserLocale);
                    confsub.setLocalProperty(ec, Setting.kUserInfoCurrencySymbol, _currencySymbol);
                    confsub.setLocalProperty(ec, Setting.kUserInfoLanguage, _currentUserLanguage);
                    confsub.setLocalProperty(ec, Setting.kUserProfileId, _currentUserProfileId);
                }

                // Configuration defaults are set up before the document subsystem starts and
                // before any configuration sync.
                Setting.Instance.setupConfigurationDefaults(confsub);

                SyncResult_t syncResult = SyncResult_t.SYNC_RESULT_SUCCESS;
                // The tuple carries the result, the document subsystem and the staging-clear task;
                // that task is awaited near the end of this method.
                Tuple<SyncResult_t, NativeDocumentSubsystem, Task> docsubTuple = await InitializeDocumentSubsystem(sess, ec, dbname, loginHUD);
                syncResult = docsubTuple.Item1;
                if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                    return syncResult;
                }
                NativeDocumentSubsystem docsub = docsubTuple.Item2;
                ErrorUtil.LUAssert(docsub != null);

                Task<SyncResult_t> sfsubTask = null;
                bool confsubInitiallySynced = false;
                confsub.getLocalBoolProperty(ec, Setting.kSettingConfSubInitialSyncSucceeded, ref confsubInitiallySynced);

                // At most two attempts. Each may sync configuration, then prepares it for use and
                // stages the home page. If staging fails after a sync in the same attempt, the
                // home page is treated as misconfigured and login fails. If staging fails with no
                // sync, the second attempt forces one by setting _isRefreshingSession, and the
                // earlier value is restored after the loop.
                bool okay = false;
                bool wasRefreshing = _isRefreshingSession;
                for (int attempt = 0; attempt < 2; attempt++) {
                    bool syncedBothSubsystems = false;
                    if (NeedToSyncConfsub(confsubInitiallySynced)) {
                        syncedBothSubsystems = true;
                        // Configuration sync runs on a pool thread. Meanwhile document sync is
                        // released and awaited, so both have finished before the configuration
                        // result is checked.
                        Task<SyncResult_t> confsubSyncTask = Task.Run(() => SyncConfsub(confsub, ec, ref confsubInitiallySynced));
                        docsub.setSuppressDocSync(false);
                        await new DocSyncAwaiter(null).Task;
                        syncResult = await confsubSyncTask;
                    }

                    // A configuration that has never synced successfully blocks login with an
                    // alert. A nominally successful result is turned into
                    // SYNC_RESULT_PULSAR_USER_BLOCKED; RefreshSession logs out on that code.
                    if (!confsubInitiallySynced) {
                        await ErrorUtil.ShowAlert(Resources.Error, Resources.ErrorInitialConfSubSync, null, "", null);
                        log.Error($"ConfSub was never successfully synced ({syncResult}), aborting login...");
                        if (syncResult == SyncResult_t.SYNC_RESULT_SUCCESS) {
                            syncResult = SyncResult_t.SYNC_RESULT_PULSAR_USER_BLOCKED;
                        }
                    }

                    if (syncResult == SyncResult_t.SYNC_RESULT_SUCCESS) {
                        // A successful prepareForUse is what makes ConfSub stop returning a dummy.
                        // A failure is also reported as user blocked.
                        result = confsub.prepareForUse(ec);
                        if (result != 0) {
                            log.Error($"ConfigurationSubsystem: prepareForUse failed ({result})");
                            syncResult = SyncResult_t.SYNC_RESULT_PULSAR_USER_BLOCKED;
                        }

                        if (result == 0) {
                            Setting.Instance.InitTestUser();
                            Setting.Instance.UpdateLoggingLevel();
                            if (confsub.getSetting("pulsar.~auto.profile.info", out string profileJson)) {
                                sess.setProfileJson(profileJson);
                                log.Info("SalesforceSession configured with auto-generated profile information");
                            } else {
                                log.Warn("Did not find auto-generated profile information for the org");
                            }

                            // The Salesforce subsystem task is started only once, even when the
                            // loop runs twice.
                            if (sfsubTask == null) {
                                sfsubTask = InitializeSalesforceSubsystem(sess, ec, dbname, confsub, loginHUD);
                            }
                        }
                    }

                    if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                        return syncResult;
                    }

                    // Staging the home page is what decides whether another attempt is worthwhile.
                    bool staged = await HomePageHelper.StageHomePage(loginHUD);
                    if (staged) {
                        okay = true;
                        break;
                    }

                    if (syncedBothSubsystems) {
                        log.Warn("Web home page appears to be mis-configured");
                        okay = false;
                        break;
                    }

                    // Forces NeedToSyncConfsub to return true on the second attempt, so settings
                    // and documents are fetched again.
                    _isRefreshingSession = true;
                    log.Warn("Did not find a web home page to load, refreshing settings and documents");
                }
                _isRefreshingSession = wasRefreshing;

                if (!okay) {
                    log.Error("Did not find a web home page to load, cannot login!");
                    return SyncResult_t.SYNC_RESULT_ERROR;
                }

                // Document sync is suppressed again; it is released only while a configuration
                // sync runs inside the loop.
                docsub.setSuppressDocSync(true);

                // Even after an offline login, a setting can force an online token check. If that
                // check fails, the user is flagged for reauthentication and login returns an
                // invalid grant.
                if (ShouldVerifySalesforceCredentials()) {
                    if (!doSFLoginIfSessionOld(out _)) {
                        sessUser.RequiresReauthentication = true;
                        return SyncResult_t.SYNC_RESULT_INVALID_GRANT;
                    }
                }

                // Started without being awaited; local properties are updated while login
                // continues.
                SaveServerSettingsToLocalProps();

                // Offline time limit, blocked user, required upgrade and device block are all
                // checked before the Salesforce subsystem result is awaited. Any of them ends
                // login with its own code.
                syncResult = await UserAndDeviceAuthorizationStatus(true);
                if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                    return syncResult;
                }

                SendUserInfo();

                await docsubTuple.Item3;

                ErrorUtil.LUAssert(sfsubTask != null);
                syncResult = await sfsubTask;

                // A tab sync failure is reported only when the Salesforce subsystem initialised
                // successfully; otherwise the earlier error is kept.
                SyncResult_t tabsResult = await TryToSyncTabs(ec, confsub, loginHUD);
                syncResult = syncResult != SyncResult_t.SYNC_RESULT_SUCCESS ? syncResult : tabsResult;
                return syncResult;
            }
        }

        /// <summary>
        /// Runs on a pool thread. It creates the native subsystem, wires its callbacks, enables
        /// list views and passes the entity map parsed from the CDL setting. It then initialises
        /// the main database with the sorted sync-object list. A non-zero init code is cast to
        /// SyncResult_t.
        /// </summary>
        private Task<SyncResult_t> InitializeSalesforceSubsystem(NativeSalesforceSession sess, ErrorContainer ec, string dbname, IConfigurationSubsystem confsub, LUActivityPopup loginHUD) {
            return Task.Run(() => {
                NativeSalesforceSubsystem sfsub = NativeSalesforceSubsystem.create_instance(sess);
                if (sfsub == null) {
                    log.Error("Failed to create SalesforceSubsystem.  This is very bad.");
                    return SyncResult_t.SYNC_RESULT_ERROR;
                }
                log.Info("Created SalesforceSubsystem");

                SalesforceSubsystemCallbacks callbacks = new SalesforceSubsystemCallbacks();
                callbacks.setInvalidateAllPageLayouts(_invalidateAllPageLayoutsCallback);
                callbacks.setInvalidatePageLayout(_invalidatePageLayoutCallback);
                callbacks.setSyncLogFunc(_syncLogCallback);
                callbacks.setUseNetworkFunc(_useNetworkActivityCallback);
                callbacks.setFreeNetworkFunc(_freeNetworkActivityCallback);
                callbacks.setUseIdlePreventionFunc(_useIdlePreventionCallback);
                callbacks.setFreeIdlePreventionFunc(_freeIdlePreventionCallback);
                callbacks.setNotifySchemaChangeFunc(_notifySchemaChangeCallback);
                callbacks.setSchemaChangeLogFunc(_schemaChangeLogCallback);
                callbacks.setNotifyDbMigrationFunc(_notifyDbMigrationDelegate);
                callbacks.setNotifySObjectsInitializedFunc(_notifySObjectsInitializedCallback);
                callbacks.setNotifySyncResultFunc(_notifySyncResultCallback);
                callbacks.setGetEnabledDatastoresFunc(_getEnabledDatastoresCallback);
                callbacks.setNotifyDatastoresResultFunc(_notifyDatastoresResultCallback);
                callbacks.setSyncPercentDoneFunc(_syncPercentDoneCallback);
                callbacks.setGetFormattedFieldValueFunc(_getFormattedFieldValueCallback);
                callbacks.setGetFormattedDateValueFunc(_getFormattedDateValueCallback);
                callbacks.setGetFormattedNumberValueFunc(_getFormattedNumberValueCallback);
                callbacks.setResolveUserVariablesFunc(_resolveUserVariablesCallback);
                sfsub.initCallbacks(callbacks);

                log.Debug("Configuring Salesforce Subsystem for sync");
                sfsub.setListViewsEnabled(true);

                StringList syncObjects = new StringList();
                // The setting is parsed with ':' between key and value. An empty parse still
                // passes an empty map to the subsystem.
                if (confsub.getSetting(Setting.kPulsarSettingSyncCDLAllowedObjects, out string cdlAllowedObjects)) {
                    StringUtil.ParseStringToDictWithOptions(cdlAllowedObjects, out Dictionary<string, string> cdlDict, true, false, null, ':', true, false, true);
                    StringStringDict entityMap = new StringStringDict();
                    if (cdlDict.Count > 0) {
                        foreach (KeyValuePair<string, string> entry in cdlDict) {
                            entityMap[entry.Key] = entry.Value;
                        }
                    }
                    sfsub.setCDLAllowedEntityMap(entityMap);
                }

                // The list is filled from the sync-object setting and then sorted again before
                // init receives it.
                SFSubUtilLocator.SubUtil.ParseSyncObjectSetting(ref syncObjects);
                syncObjects = SFSubUtilLocator.SubUtil.SortObjectListWithHacks(syncObjects);

                if (loginHUD != null) {
                    loginHUD.SubtitleMessage = Resources.UserSession_PrepareSession_Initializing_main_database___;
                }

                log.Debug("Initializing Salesforce Subsystem");
                int result = sfsub.init(ec, dbname, syncObjects);
                if (result != 0) {
                    log.Error("Salesforce subsystem failed to initialize");
                    return (SyncResult_t)result;
                }
                log.Debug("Finished initializing Salesforce Subsystem");
                return SyncResult_t.SYNC_RESULT_SUCCESS;
            });
        }

        /// <summary>
        /// Field service, when its setting exists, switches quick actions on or off along with it.
        /// The quick-actions setting applies only while field service is off. Example: field
        /// service true and quick actions false leaves both enabled; field service absent and quick
        /// actions true enables quick actions only.
        /// </summary>
        private void ConfigureFieldServiceAndQuickActionSync(IConfigurationSubsystem confsub, ISalesforceSubsystem sfsub) {
            bool fieldServiceEnabled = false;
            bool haveSetting = confsub.getBoolSetting(Setting.kPulsarSettingFieldServiceEnabled, ref fieldServiceEnabled);
            if (haveSetting) {
                sfsub.setFieldServiceEnabled(fieldServiceEnabled);
                sfsub.setQuickActionsEnabled(fieldServiceEnabled);
            }

            bool quickActionsEnabled = false;
            haveSetting = confsub.getBoolSetting(Setting.kPulsarSettingQuickActionsEnabled, ref quickActionsEnabled);
            if (haveSetting && !fieldServiceEnabled) {
                sfsub.setQuickActionsEnabled(quickActionsEnabled);
            }
        }

        /// <summary>
        /// Runs on a pool thread. Document staging starts clearing without being awaited, and that
        /// task is returned in the tuple. Document sync is suppressed right after init and stays
        /// suppressed until InitializeConfigurationSubsystem releases it around a configuration
        /// sync.
        /// </summary>
        private Task<Tuple<SyncResult_t, NativeDocumentSubsystem, Task>> InitializeDocumentSubsystem(NativeSalesforceSession sess, ErrorContainer ec, string dbname, LUActivityPopup loginHUD) {
            return Task.Run(() => {
                Task clearStagingTask = ClearDocumentStaging();
                log.Debug("Initializing document subsystem");
                NativeDocumentSubsystem docsub = NativeDocumentSubsystem.create_instance(sess);

                DocumentSubsystemCallbacks callbacks = new DocumentSubsystemCallbacks();
                callbacks.setUseNetworkFunc(_useNetworkActivityCallback);
                callbacks.setFreeNetworkFunc(_freeNetworkActivityCallback);
                callbacks.setUseIdlePreventionFunc(_useIdlePreventionCallback);
                callbacks.setFreeIdlePreventionFunc(_freeIdlePreventionCallback);
                callbacks.setSyncPercentDoneFunc(_docSyncPercentDoneCallback);
                callbacks.setOperationFinishedFunc(_docOperationFinishedCallback);
                callbacks.setSyncDownloadErrorFunc(_docSyncDownloadErrorCallback);
                callbacks.setSyncFinishedFunc(_docSyncFinishedCallback);
                callbacks.setUpdateBadgeFunc(_docUpdateBadgeCallback);
                callbacks.setRepaintFunc(_docRepaintCallback);
                callbacks.setHaveNetworkConnectivityFunc(_docHaveNetworkConnectivity);
                docsub.initCallbacks(callbacks);

                if (loginHUD != null) {
                    loginHUD.SubtitleMessage = Resources.UserSession_PrepareSession_Initializing_documents_database___;
                }

                // Database and user names get a docs- prefix. On failure, the tuple carries the
                // native code and null for both the subsystem and the staging task.
                int result = docsub.init(ec, "docs-" + dbname, "docs-" + sessUser.Username);
                if (result != 0) {
                    log.Error("Document subsystem failed to initialize");
                    return new Tuple<SyncResult_t, NativeDocumentSubsystem, Task>((SyncResult_t)result, null, null);
                }

                docsub.setSuppressDocSync(true);
                return new Tuple<SyncResult_t, NativeDocumentSubsystem, Task>(SyncResult_t.SYNC_RESULT_SUCCESS, docsub, clearStagingTask);
            });
        }

        /// <summary>
        /// Runs from PrepareSession without being awaited. The image formula field map is also
        /// given to the Salesforce subsystem as its rich-text field map. Image URLs are parsed with
        /// ',' between entries and ':' between key and value. An empty setting or an empty parse
        /// leaves the maps untouched.
        /// </summary>
        private void InitializeImageSubsystem(NativeSalesforceSession sess, ISalesforceSubsystem sfsub, IConfigurationSubsystem confsub) {
            ErrorUtil.LUAssert(sess != null && sfsub != null && confsub != null);
            log.Debug("Initializing image subsystem");
            NativeImageSubsystem imsub = NativeImageSubsystem.create_instance(sess);
            imsub.init(sess.getUsername());

            ImageSubsystemCallbacks callbacks = new ImageSubsystemCallbacks();
            callbacks.setUseIdlePreventionFunc(_useIdlePreventionCallback);
            callbacks.setFreeIdlePreventionFunc(_freeIdlePreventionCallback);
            callbacks.setUseNetworkFunc(_useNetworkActivityCallback);
            callbacks.setFreeNetworkFunc(_freeNetworkActivityCallback);
            callbacks.setSyncLogFunc(_syncLogCallback);
            callbacks.setSyncPercentDoneFunc(_syncPercentDoneCallback);
            imsub.initCallbacks(callbacks);

            confsub.getSetting(Setting.kPulsarSettingImageFormulaFields, out string imageFormulaFields);
            if (!string.IsNullOrEmpty(imageFormulaFields)) {
                StringUtil.ParseStringToStringStringListDict(imageFormulaFields, out StringStringListDict fieldMap);
                if (fieldMap.Count > 0) {
                    imsub.setObjectFieldMap(fieldMap);
                    sfsub.setObjectRichTextFieldMap(fieldMap);
                }
            }

            confsub.getSetting(Setting.kPulsarSettingImageURLs, out string imageUrls);
            if (!string.IsNullOrEmpty(imageUrls)) {
                StringStringDict urlMap = new StringStringDict();
                StringUtil.ParseStringToDictWithOptions(imageUrls, out Dictionary<string, string> urlDict, true, false, ",", ':', true, false, false);
                if (urlDict.Count > 0) {
                    foreach (KeyValuePair<string, string> entry in urlDict) {
                        urlMap[entry.Key] = entry.Value;
                    }
                }
                if (urlMap.Count > 0) {
                    imsub.setImageURLMap(urlMap);
                }
            }

            log.Debug("Image subsystem finished initializing");
        }

        /// <summary>
        /// Acts only with network connectivity, and only for a user who has not completed a sync or
        /// during a refresh. Both photo URLs must be non-blank. The photo paths are assigned before
        /// the download, so they point at the target files even if it fails. Exceptions are logged
        /// and not rethrown.
        /// </summary>
        private async Task TryToDownloadUserImages() {
            if (NetworkUtil.HasConnectivity() && IsNewUserOrRefreshing()) {
                try {
                    log.Debug("Downloading user images");
                    SfResult_t result = SfSess.doGetUserPhotoUrls(new ErrorContainer(), out string smallUserPhotoUrl, out string fullUserPhotoUrl);
                    if (result != 0) {
                        log.Error($"doGetUserPhotoUrls failed ({result})");
                        return;
                    }

                    if (!string.IsNullOrWhiteSpace(smallUserPhotoUrl) && !string.IsNullOrWhiteSpace(fullUserPhotoUrl)) {
                        IPulsarFolder photoDir = await FileUtil.GetUserPhotoDirectory();
                        string photoPath = photoDir?.path;
                        if (photoPath != null) {
                            CurrentUserFullPhotoPath = photoPath + FileUtil.PATH_SEP + "FullPhoto.png";
                            CurrentUserSmallPhotoPath = photoPath + FileUtil.PATH_SEP + "SmallPhoto.png";

                            StringStringDict photoMap = new StringStringDict();
                            photoMap.Add(CurrentUserFullPhotoPath, fullUserPhotoUrl);
                            photoMap.Add(CurrentUserSmallPhotoPath, smallUserPhotoUrl);

                            int downloadCount = 0;
                            ImResult_t imResult = ImSub.downloadImages(new ErrorContainer(), photoMap, ref downloadCount);
                            if (imResult != 0) {
                                log.Error($"user photo download failed ({imResult})");
                            }
                            log.Debug("Finished downloading user images");
                        }
                    }
                } catch (Exception ex) {
                    log.Error("user photo download failed (" + ex.Message + ")");
                }
            }
        }

        /// <summary>
        /// During a refresh this is true. Otherwise it is true unless the sync info reports at
        /// least one successful run. Example: syncSuccessRuns 0, or no sync info at all, gives
        /// true; 3 gives false.
        /// </summary>
        private bool IsNewUserOrRefreshing() {
            SalesforceSyncInfo syncInfo = SFSubUtilLocator.SubUtil.GetSyncInfo();
            ErrorUtil.LUAssert(syncInfo != null);
            if (!_isRefreshingSession) {
                return !(syncInfo?.syncSuccessRuns >= 1);
            }
            return true;
        }

        /// <summary>
        /// Runs on a pool thread. It returns success without syncing when ShouldSyncTabs says no,
        /// and turns an exception into SYNC_RESULT_ERROR.
        /// </summary>
        private Task<SyncResult_t> TryToSyncTabs(ErrorContainer ec, IConfigurationSubsystem confsub, LUActivityPopup loginHUD) {
            return Task.Run(() => {
                using (ErrorUtil.MethodTraceScope()) {
                    ErrorUtil.LUAssert(confsub != null);
                    SyncResult_t syncResult = SyncResult_t.SYNC_RESULT_SUCCESS;
                    if (!ShouldSyncTabs()) {
                        return syncResult;
                    }

                    try {
                        if (loginHUD != null) {
                            loginHUD.SubtitleMessage = Resources.UserSession_PrepareSession_Updating_Tabs___;
                        }
                        log.Debug("Describing Tabs");
                        syncResult = confsub.doSyncDescribeTabs(ec);
                        if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                            log.Error($"doSyncDescribeTabs failed ({syncResult})");
                        }
                    } catch (Exception ex) {
                        log.Error("doSyncDescribeTabs failed (" + ex.Message + ")");
                        syncResult = SyncResult_t.SYNC_RESULT_ERROR;
                    }
                    return syncResult;
                }
            });
        }

        /// <summary>
        /// Uses hasConnectivity, which also requires online or offline-with-sync mode, then limits
        /// the tab sync to new users and refreshes.
        /// </summary>
        private bool ShouldSyncTabs() {
            if (!hasConnectivity()) {
                log.Info("No Network Connection or explicitly working offline, skipping initial tab sync");
                return false;
            }
            if (IsNewUserOrRefreshing()) {
                return true;
            }
            log.Info("Skipping tab sync for returning user");
            return false;
        }

        #endregion

        #region Sync

        /// <summary>
        /// CanAutoSync checks the session, the autosync flags, the cellular policy and the time
        /// since the last sync. WouldSync(true) then checks the modes, connectivity and app state.
        /// When CanAutoSync says no, the already completed task is returned.
        /// </summary>
        public Task AutosyncInBackgroundIfNecessary(ISalesforceSubsystem sfsub = null) {
            Task syncTask = Task.FromResult(false);
            IConfigurationSubsystem confsub = ConfSub;
            if (sfsub == null) {
                sfsub = SfSub;
            }

            if (CanAutoSync()) {
                log.Info("Considering sfsub autosync");
                if (!WouldSync(true, true)) {
                    log.Info("Skipping sfsub autosync");
                    return Task.FromResult(0);
                }
                log.Info("Starting sfsub autosync");
                SyncArgs syncArgs = new SyncArgs();
                syncArgs.initializeForNormalSync();
                syncTask = SyncInBackgroundIfPossible(syncArgs, confsub, sfsub);
            }
            return syncTask;
        }

        /// <summary>
        /// Starts a sync unless the app is offline, WouldSync says no, or the native sync thread is
        /// already running. On the home page a HUD is shown, and DoSync hides it later. A blocked
        /// user is logged out. A required session refresh shows a HUD and runs RefreshSession,
        /// whose PrepareSession then performs the sync requested through _shouldAutoSyncNextLogin.
        /// </summary>
        public async Task SyncInBackgroundIfPossible(SyncArgs syncArgs, IConfigurationSubsystem confsub = null, ISalesforceSubsystem sfsub = null) {
            if (!hasConnectivity()) {
                return;
            }
            if (!WouldSync(false, true)) {
                return;
            }
            if (sfsub == null) {
                sfsub = SfSub;
            }

            if (!sfsub.getSyncThreadRunning()) {
                Page topPage = App.CurrentApp.GetTopPage();
                if (topPage is HomePage) {
                    await ViewUtil.ShowHudIfPossible(Resources.UserSession_SyncInBackgroundIfPossible_Refreshing_settings_for_sync__please_wait___);
                }

                // Sync status is reset on the pool thread just before DoSync, so progress readers
                // start from zero.
                SyncResult_t syncResult = await Task.Run(() => {
                    ClearSyncStatus();
                    return DoSync(syncArgs, null, confsub, sfsub);
                });

                if (syncResult == SyncResult_t.SYNC_RESULT_PULSAR_USER_BLOCKED) {
                    await LogoutSession(true);
                }

                if (syncResult == SyncResult_t.SYNC_RESULT_SESSION_REFRESH_REQUIRED) {
                    await ViewUtil.ShowHudIfPossible(Resources.OnlineStatusPage_SyncButton_Clicked_Refreshing_Session___);
                    await RefreshSession(null, null);
                }
            }
        }

        /// <summary>
        /// Copies sync-related configuration into the Salesforce subsystem. An absent setting
        /// leaves the subsystem's current value, because every setter call is guarded by the
        /// setting being found. It runs once until SyncConfsub clears _syncSettingsPrepared. DoSync
        /// calls it before each sync, and PrepareSession after the login-time sync.
        /// </summary>
        private void PrepareSyncSettings(IConfigurationSubsystem confsub, ISalesforceSubsystem sfsub) {
            ErrorUtil.LUAssert(confsub != null && sfsub != null);
            if (_syncSettingsPrepared) {
                return;
            }

            log.Debug("Configuring Salesforce Subsystem for sync");

            // The primary owner-id filter key is read first; the alternate key is read only when
            // the primary is absent.
            bool filterByOwnerId = false;
            if (!confsub.getBoolSetting(Setting.kPulsarSettingSyncFilterOwnerIdEnabled, ref filterByOwnerId)) {
                confsub.getBoolSetting(Setting.kPulsarSettingEnableSyncFilterOwnerId, ref filterByOwnerId);
            }
            sfsub.setSoqlFilterByOwnerId(filterByOwnerId);

            int maxWaves = 0;
            bool haveSetting = confsub.getIntSetting(Setting.kPulsarSettingSyncMaxWaves, ref maxWaves);
            if (haveSetting) {
                sfsub.setMaxWaves(maxWaves);
            }

            bool sharedActivitiesEnabled = false;
            haveSetting = confsub.getBoolSetting(Setting.kPulsarSettingSharedActivitiesEnabled, ref sharedActivitiesEnabled);
            if (haveSetting) {
                sfsub.setSharedActivitiesSettingEnabled(sharedActivitiesEnabled);
            }

            int activityWaveMax = 0;
            haveSetting = confsub.getIntSetting(Setting.kPulsarSettingActivitySyncMaxWaves, ref activityWaveMax);
            if (haveSetting) {
                sfsub.setSyncActivityWaveMax(activityWaveMax);
            }

            bool analyzeEnabled = false;
            haveSetting = confsub.getBoolSetting(Setting.kPulsarSettingSyncAnalyzeEnabled, ref analyzeEnabled);
            if (haveSetting) {
                sfsub.setSyncAnalyzeEnabled(analyzeEnabled);
            }

            // The initial 10 is never passed on by itself: the setter is called only when the
            // setting exists.
            int analyzeFrequency = 10;
            haveSetting = confsub.getIntSetting(Setting.kPulsarSettingSyncAnalyzeFrequency, ref analyzeFrequency);
            if (haveSetting) {
                sfsub.setSyncAnalyzeFrequency(analyzeFrequency);
            }

            haveSetting = confsub.getSetting(Setting.kPulsarSettingSyncRecordReachabilityObjects, out string reachabilitySetting);
            if (haveSetting) {
                StringUtil.ParseStringToList(reachabilitySetting, out List<string> reachabilityObjects, true, false, ",;");
                sfsub.setReachabilityObjectVector(new StringList(reachabilityObjects));
            }

            int reachabilityFrequency = 0;
            haveSetting = confsub.getIntSetting(Setting.kPulsarSettingSyncRecordReachabilityFrequency, ref reachabilityFrequency);
            if (haveSetting) {
                sfsub.setSyncRecordReachabilityFrequency(reachabilityFrequency);
            }

            double reachabilityIntervalDays = 0;
            haveSetting = confsub.getDoubleSetting(Setting.kPulsarSettingSyncRecordReachabilityIntervalDays, ref reachabilityIntervalDays);
            if (haveSetting) {
                sfsub.setSyncRecordReachabilityIntervalDays(reachabilityIntervalDays);
            }

            int reachabilityMaxRecords = 0;
            haveSetting = confsub.getIntSetting(Setting.kPulsarSettingSyncRecordReachabilityMaxRecordsInMemory, ref reachabilityMaxRecords);
            if (haveSetting) {
                sfsub.setSyncRecordReachabilityMaxRecordsInMemory(reachabilityMaxRecords);
            }

            SFSubUtilLocator.SubUtil.SetInitialFilterLimits();

            // Empty strings for these two object lists are not passed to the subsystem.
            haveSetting = confsub.getSetting(Setting.kPulsarSettingSyncObjectsNotFilteredByOwnerId, out string notFilteredObjects);
            if (haveSetting && notFilteredObjects.Length > 0) {
                sfsub.setShouldIgnoreUserIdFilterObjectMap(notFilteredObjects);
            }

            haveSetting = confsub.getSetting(Setting.kPulsarSettingSyncBase64DownloadEnabledObjects, out string base64Objects);
            if (haveSetting && base64Objects.Length > 0) {
                sfsub.setBase64DownloadObjectMap(base64Objects);
            }

            bool inactiveLayouts = false;
            haveSetting = confsub.getBoolSetting(Setting.kPulsarSettingSyncInactiveLayouts, ref inactiveLayouts);
            if (haveSetting) {
                sfsub.setInactiveLayoutsEnabled(inactiveLayouts);
            }

            ConfigureFieldServiceAndQuickActionSync(confsub, sfsub);

            bool syncExistingFiles = false;
            haveSetting = confsub.getBoolSetting(Setting.kPulsarSettingSyncExistingFiles, ref syncExistingFiles);
            if (haveSetting) {
                sfsub.setSyncExistingFilesEnabled(syncExistingFiles);
            }

            bool cdDirectSync = false;
            haveSetting = confsub.getBoolSetting(Setting.kPulsarSettingSyncCDDirectSyncEnabled, ref cdDirectSync);
            if (haveSetting) {
                sfsub.setCDDirectSyncEnabled(cdDirectSync);
            }

            StringList syncObjects = new StringList();
            haveSetting = confsub.getSetting(Setting.kPulsarSettingSyncCDLAllowedObjects, out string cdlAllowedObjects);
            if (haveSetting) {
                StringUtil.ParseStringToDictWithOptions(cdlAllowedObjects, out Dictionary<string, string> cdlDict, true, false, null, ':', true, false, true);
                StringStringDict entityMap = new StringStringDict();
                if (cdlDict.Count > 0) {
                    foreach (KeyValuePair<string, string> entry in cdlDict) {
                        entityMap[entry.Key] = entry.Value;
                    }
                }
                sfsub.setCDLAllowedEntityMap(entityMap);
            }

            // The sync-object list rebuilt here drives the conflict policies, sync fields and
            // per-object filters that follow. The global policy is set to let the user decide
            // before the per-object policies are applied.
            SFSubUtilLocator.SubUtil.ParseSyncObjectSetting(ref syncObjects);
            syncObjects = SFSubUtilLocator.SubUtil.SortObjectListWithHacks(syncObjects);
            SFSubUtilLocator.SubUtil.SetSyncListViewDisabledObjectTypeList(Setting.Instance.GetSyncListViewDisabledObjectTypeList());
            SFSubUtilLocator.SubUtil.UpdateGlobalSyncConflictResolvePolicy(SyncConflictResolvePolicy_t.SYNC_CONFLICT_RESOLVE_USER_DECIDES);
            SFSubUtilLocator.SubUtil.UpdateIndividualSyncConflictPoliciesForObjects(syncObjects);
            SFSubUtilLocator.SubUtil.UpdateSyncFieldsForObjects(syncObjects);
            SFSubUtilLocator.SubUtil.SetServerDeletesShouldCascadeLocalDeletes();
            SFSubUtilLocator.SubUtil.UpdateSyncObjectsLastModifiedDate();

            haveSetting = confsub.getSetting(Setting.kPulsarSettingObjectSyncMaxWaves, out string objectWaveMax);
            if (haveSetting) {
                sfsub.setSyncObjectWaveMaxMap(objectWaveMax);
            }

            // Per-object filters are cleared and rebuilt. Each non-empty filter has its user
            // variables resolved before it is stored.
            sfsub.clearSObjectSyncFilterMap();
            foreach (string sobjectType in syncObjects) {
                string filter = Setting.Instance.GetSyncFilterForSObjectType(sobjectType);
                if (!string.IsNullOrEmpty(filter)) {
                    filter = PSL.ResolveUserVariables(filter, false, out _);
                    sfsub.setSObjectSyncFilterMap(sobjectType, filter);
                }
            }

            _syncSettingsPrepared = true;
        }

        /// <summary>
        /// Runs after a successful full sync in DoSync. A failed cookie set or a failed image sync
        /// only logs.
        /// </summary>
        private void DoImageSync() {
            log.Info("Entering DoImageSync");
            IWebViewService webViewService = DependencyService.Get<IWebViewService>(DependencyFetchTarget.GlobalInstance);
            if (!webViewService.SetSalesforceCookie()) {
                log.Warn("DoImageSync: Unable to set Salesforce session cookie!");
            }

            ImageSyncStats stats = new ImageSyncStats();
            ErrorContainer ec = new ErrorContainer();
            ImResult_t result = ImSub.sync(ec, stats);
            if (result != 0) {
                log.Error($"ImSub->sync failed ({result})");
            }
            log.Info("Leaving DoImageSync");
        }

        /// <summary>
        /// Runs one sync on a pool thread. The sync-started notification goes out at once on the
        /// caller's thread, even when the sync is then refused. A second call, or any call after
        /// logout began, returns SYNC_RESULT_IN_PROGRESS. On every exit the finally block sends
        /// sync-done, clears both sync flags and turns off initial autosync for the session.
        /// </summary>
        public Task<SyncResult_t> DoSync(SyncArgs sa, ErrorContainer ec = null, IConfigurationSubsystem confsub = null, ISalesforceSubsystem sfsub = null) {
            MessagingCenter.Send<UserSession>(this, Setting.NOTIF_SYNC_STARTED);

            return Task.Run(async () => {
                lock (this) {
                    if (SyncInProgress || IsLoggingOut) {
                        log.Warn("Sync already in progress, or session shutting down, ignoring call to sync");
                        return SyncResult_t.SYNC_RESULT_IN_PROGRESS;
                    }
                    SyncInProgress = true;
                    StaleSyncInProgress = false;
                }

                if (confsub == null) {
                    confsub = ConfSub;
                }
                if (sfsub == null) {
                    sfsub = SfSub;
                }

                OnlineManager om = OnlineManager.Instance;
                SyncResult_t syncResult = SyncResult_t.SYNC_RESULT_SUCCESS;
                try {
                    PrepareSyncSettings(confsub, sfsub);

                    log.Info($"doSyncAsync Task is running on thread {Environment.CurrentManagedThreadId}");
                    DocSub.reloadInBackground();

                    if (ec == null) {
                        ec = new ErrorContainer();
                    }

                    log.Info("------------------------------------------------------------");
                    log.Info("Entering sfshim doSync");
                    log.Info(log.GetBuildInfo());
                    log.Info($"Online mode: {om.OnlineEnabled}");
                    log.Info($"Offline mode: {om.OfflineEnabled}");
                    log.Info($"Online temporarily disabled: {om.OnlineTemporarilyDisabled}");
                    log.Info($"Owner Id filter enabled: {om.FilterByOwnerIdEnabled}");

                    bool firstSync = false;
                    DbResult_t dbResult = DbResult_t.DB_RESULT_OK;
                    int syncGeneration = -1;
                    // The first-sync flag and generation come from the native sync info. Mini and
                    // single-object syncs are refused until a normal sync has produced a
                    // generation.
                    GetSyncGenerationStatus(ec, sa, sfsub, ref firstSync, ref dbResult, ref syncGeneration);
                    if (!FirstSyncIsNormal(syncGeneration, sa)) {
                        return SyncResult_t.SYNC_RESULT_ERROR;
                    }

                    // The configuration sync before a normal sync is skipped once when login has
                    // already synced configuration.
                    if (_alreadySyncedConfSubDuringLogin) {
                        log.Info("Avoiding resyncing ConfigurationSubsystem since previously synced...");
                    } else if (sa.isNormalSync()) {
                        syncResult = confsub.sync(ec);
                        if (syncResult == SyncResult_t.SYNC_RESULT_INTERRUPTED || syncResult == SyncResult_t.SYNC_RESULT_CANCELLED) {
                            log.Info($"Configuration subsystem sync was interrupted/cancelled ({(int)syncResult})");
                        } else if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                            log.Error($"Configuration subsystem sync failed ({(int)syncResult})");
                        }

                        // Unless another sync was in progress, prepareForUse runs even after a
                        // failed configuration sync. Only an invalid grant stops here; other
                        // failures go on into the Salesforce sync, whose result replaces this one.
                        if (syncResult != SyncResult_t.SYNC_RESULT_IN_PROGRESS) {
                            dbResult = (DbResult_t)confsub.prepareForUse(ec);
                            if (dbResult == DbResult_t.DB_RESULT_OK) {
                                Setting.Instance.InitTestUser();
                            } else {
                                log.Error($"ConfigurationSubsystem prepareForUse failed ({dbResult})");
                            }

                            if (syncResult == SyncResult_t.SYNC_RESULT_INVALID_GRANT) {
                                log.Info("Configuration subsystem sync: invalid grant detected");
                                return syncResult;
                            }
                        }
                    }

                    // Authorization is checked again, with user interaction, before every sync.
                    // Any failure is reported as user blocked, which SyncInBackgroundIfPossible
                    // answers with a logout.
                    bool hasAccess = await checkUserAndDeviceAccess(true);
                    if (!hasAccess) {
                        return SyncResult_t.SYNC_RESULT_PULSAR_USER_BLOCKED;
                    }

                    Page topPage = App.CurrentApp.GetTopPage();
                    if (topPage is HomePage) {
                        await ViewUtil.HideHudIfPossible();
                    }

                    // For normal syncs past the second generation, a session refresh is forced
                    // when no session refresh date is stored. It is also forced when the one-time
                    // refresh date is later than the session refresh date. Example: a one-time
                    // date set after the last login returns SYNC_RESULT_SESSION_REFRESH_REQUIRED
                    // and turns metadata sync back on. Otherwise reachability is scheduled for
                    // this sync.
                    if (sa.isNormalSync() && syncGeneration > 1) {
                        bool oneTimeRefreshEnabled = false;
                        confsub.getBoolSetting(Setting.kPulsarSettingSyncOneTimeSessionRefreshEnabled, ref oneTimeRefreshEnabled);
                        if (oneTimeRefreshEnabled) {
                            string oneTimeRefreshDate = null;
                            string sessionRefreshDate = null;
                            confsub.getSettingDate(Setting.kPulsarSettingSyncOneTimeSessionRefreshEnabled, out oneTimeRefreshDate);
                            sfsub.getSessionRefreshDate(out sessionRefreshDate);
                            bool noSessionRefreshDate = string.IsNullOrEmpty(sessionRefreshDate);
                            bool noOneTimeRefreshDate = string.IsNullOrEmpty(oneTimeRefreshDate);
                            if (noSessionRefreshDate || !noOneTimeRefreshDate && !noSessionRefreshDate && DateUtil.IsLeftDateLaterThanRightDate(oneTimeRefreshDate, sessionRefreshDate)) {
                                SFSubUtilLocator.SubUtil.SetMetadataSyncEnabled(true);
                                _shouldAutoSyncNextLogin = true;
                                syncResult = SyncResult_t.SYNC_RESULT_SESSION_REFRESH_REQUIRED;
                                return syncResult;
                            }
                        }
                        SFSubUtilLocator.SubUtil.SetReachabilityOnNextSync();
                    }

                    // Changed relationship-sync or CDL setting dates force a session refresh,
                    // except on a first sync. A failed date update returns its database code as
                    // the sync result.
                    if (sa.isNormalSync()) {
                        bool relSyncChanged = false;
                        bool cdlChanged = false;
                        bool haveDate = confsub.getSettingDate(Setting.kPulsarSettingSyncRelationshipDirectives, out string settingDate);
                        if (haveDate) {
                            dbResult = (DbResult_t)sfsub.setRelSyncMainSettingDate(settingDate, ref relSyncChanged);
                            if (dbResult != DbResult_t.DB_RESULT_OK) {
                                log.Error($"setRelSyncMainSettingDate failed ({dbResult})");
                                return (SyncResult_t)dbResult;
                            }
                        }

                        haveDate = confsub.getSettingDate(Setting.kPulsarSettingSyncCDLAllowedObjects, out settingDate);
                        if (haveDate) {
                            dbResult = (DbResult_t)sfsub.setRelSyncCDLSettingDate(settingDate, ref cdlChanged);
                            if (dbResult != DbResult_t.DB_RESULT_OK) {
                                log.Error($"setRelSyncCDLSettingDate failed ({dbResult})");
                                return (SyncResult_t)dbResult;
                            }
                        }

                        if ((relSyncChanged | cdlChanged) && !firstSync) {
                            log.Info($"forcing a one time session refresh due to update of relationship sync setting ({relSyncChanged}) or cdl objects setting ({cdlChanged})");
                            _shouldAutoSyncNextLogin = true;
                            syncResult = SyncResult_t.SYNC_RESULT_SESSION_REFRESH_REQUIRED;
                            return syncResult;
                        }
                    }

                    syncResult = sfsub.sync(ec, sa);

                    // A logout or refresh that started during the sync turns a success into
                    // SYNC_RESULT_STALE_SYNC; failures keep their own code.
                    lock (this) {
                        if (StaleSyncInProgress) {
                            syncResult = syncResult != SyncResult_t.SYNC_RESULT_SUCCESS ? syncResult : SyncResult_t.SYNC_RESULT_STALE_SYNC;
                        }
                    }

                    if (sa.isNormalSync()) {
                        if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                            log.Error($"SalesforceSubsystem sync failed ({(int)syncResult})");
                            // A complete-resync result is shown to the user. After the alert, a
                            // pool thread deletes the local database and, if that worked, starts a
                            // fresh sync with the same arguments. The result is returned without
                            // waiting for the delete.
                            if (syncResult == SyncResult_t.SYNC_RESULT_COMPLETE_RESYNC_REQUIRED) {
                                string title = "Resync Required";
                                string message = "A complete resync is required to keep your local data consistent with Salesforce.";
                                log.Info("purging database and resyncing");
                                await ErrorUtil.ShowAlertAsync(title, message, Resources.OK, null, ignored => {
                                    Task.Run(() => {
                                        ErrorContainer deleteEc = new ErrorContainer();
                                        DbResult_t deleteResult = (DbResult_t)sfsub.deleteSalesforceDb(deleteEc);
                                        deleteResult = ErrorUtil.handleDbResult(deleteResult, deleteEc, false, null);
                                        if (deleteResult == DbResult_t.DB_RESULT_OK) {
                                            SyncInBackgroundIfPossible(sa, null, null);
                                        }
                                    });
                                });
                                return syncResult;
                            }

                            // An invalid session id is reported as an invalid grant, so callers
                            // only need to handle one code.
                            if (syncResult == SyncResult_t.SYNC_RESULT_INVALID_SESSION_ID || syncResult == SyncResult_t.SYNC_RESULT_INVALID_GRANT) {
                                log.Info("Salesforce subsystem sync: invalid grant detected");
                                return SyncResult_t.SYNC_RESULT_INVALID_GRANT;
                            }
                        }

                        // After a successful normal sync, the forced-sync flag is cleared and,
                        // when allowed, the translated id table is purged; a purge failure only
                        // logs.
                        if (syncResult == SyncResult_t.SYNC_RESULT_SUCCESS) {
                            sfsub.setForcedSyncFlag(false);
                            if (SafeToPurgeTempIdTable) {
                                dbResult = (DbResult_t)sfsub.purgeTranslatedIdTable(ec);
                                if (dbResult != DbResult_t.DB_RESULT_OK) {
                                    log.Error($"purgeTranslatedIdTable failed ({dbResult})");
                                } else {
                                    log.Info("purgeTranslatedIdTable succeeded");
                                }
                            }
                        }
                    } else {
                        // Mini and single-object syncs return here. A failure shows an alert
                        // suggesting a full sync. The result mapping, prompts, document and image
                        // syncs and the after-sync trigger below apply only to normal syncs.
                        string syncKind = sa.isMiniSync() ? "mini" : "single object";
                        if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                            log.Info($"{syncKind} sync failed ({syncResult})");
                            await ErrorUtil.ShowAlert(Resources.Error, "Pull to refresh encountered an issue.  Please try to run a full sync instead.", null, "", null);
                        } else {
                            log.Info(syncKind + " sync completed successfully");
                        }
                        return syncResult;
                    }

                    // handleSyncResult may change the result and supplies the status text that
                    // syncLog stores as the shared status line.
                    syncResult = ErrorUtil.handleSyncResult(syncResult, ec, out string statusMessage, out ErrorUtil.SyncStatus_t syncStatus);
                    syncLog(log.LOG_INFO, statusMessage);

                    // Prompts are skipped for stale syncs, success, interruption and a sync
                    // already in progress. Otherwise they run on the main thread and are not
                    // awaited.
                    bool shouldInteract;
                    lock (this) {
                        shouldInteract = !StaleSyncInProgress
                            && syncResult != SyncResult_t.SYNC_RESULT_SUCCESS
                            && syncResult != SyncResult_t.SYNC_RESULT_INTERRUPTED
                            && syncResult != SyncResult_t.SYNC_RESULT_IN_PROGRESS;
                    }

                    if (shouldInteract) {
                        Device.BeginInvokeOnMainThread(async () => {
                            await DoSyncUserInteraction(syncResult, statusMessage, firstSync, syncStatus, false);
                        });
                    }

                    log.Info("Leaving sfshim doSync");
                    log.Info("------------------------------------------------------------");

                    // Base64 documents sync after a success unless the device is on mobile data
                    // with cellular base64 sync disabled. Its result replaces the sync result, so
                    // a document failure also skips the image sync.
                    if (syncResult == SyncResult_t.SYNC_RESULT_SUCCESS) {
                        if (!NetworkUtil.HasConnectivityViaMobile() || Setting.Instance.cellularBase64SyncEnabled()) {
                            syncResult = sfsub.syncBase64Documents(ec);
                        }
                    }

                    if (syncResult == SyncResult_t.SYNC_RESULT_SUCCESS) {
                        DoImageSync();
                    }

                    // An after-sync trigger script, when configured, runs against a blank
                    // create-mode detail view model with online mode temporarily forced on. Its
                    // outcome is only logged.
                    string afterSyncPSLString = Setting.Instance?.GetAfterSyncTriggerPSL();
                    if (!string.IsNullOrEmpty(afterSyncPSLString)) {
                        ObjectSplitPageViewModel splitViewModel = await ObjectSplitPageViewModel.Factory("", null, SFLayoutMode.LayoutModeCreate, null, null, false, null);
                        ObjectDetailPageViewModel detailViewModel = new ObjectDetailPageViewModel("", splitViewModel, null, SFLayoutMode.LayoutModeCreate, null, null, false, null);
                        PSL psl = new PSL(detailViewModel);
                        om.ForceOnlineTemporarily = true;
                        PSLResult pslResult = await psl.Execute(afterSyncPSLString, "", null, null, null, false);
                        om.ForceOnlineTemporarily = false;
                        log.Info("After-Sync trigger completed with success: " + BoolUtil.fromBoolean(pslResult.DidExecute));
                    }

                    return syncResult;
                } catch (Exception ex) {
                    // Any exception is asserted and reported as SYNC_RESULT_ERROR; the finally
                    // block still runs.
                    ErrorUtil.LUAssert(false, $"SYNC FAILED : {ex}");
                    return SyncResult_t.SYNC_RESULT_ERROR;
                } finally {
                    // When a session refresh is required, the will-shutdown notification is sent
                    // before sync-done.
                    if (syncResult == SyncResult_t.SYNC_RESULT_SESSION_REFRESH_REQUIRED) {
                        try {
                            MessagingCenter.Send<UserSession>(this, Setting.NOTIF_SESSION_WILL_SHUTDOWN);
                        } catch (Exception ex) {
                            log.Error("DoSync: Error sending shutdown notification: " + ex.Message);
                        }
                    }

                    try {
                        MessagingCenter.Send<UserSession>(this, Setting.NOTIF_SYNC_DONE);
                    } catch (Exception ex) {
                        log.Error("DoSync: Error sending sync done notification: " + ex.Message);
                    }

                    // Both flags are cleared together under the lock, so a new DoSync can start
                    // and no later sync is marked stale.
                    lock (this) {
                        StaleSyncInProgress = false;
                        SyncInProgress = false;
                    }

                    if (om != null) {
                        om.InitialAutosyncEnabledThisSession = false;
                    }
                }
            });
        }

        /// <summary>
        /// Fills syncGeneration and dbResult from the native sync info. firstSync is only ever set
        /// to true here, never cleared. A failed read is logged and left to the caller. DoSync
        /// starts the generation at -1, which counts as a first sync unless the read replaces it.
        /// </summary>
        public void GetSyncGenerationStatus(ErrorContainer ec, SyncArgs sa, ISalesforceSubsystem sfsub, ref bool firstSync, ref DbResult_t dbResult, ref int syncGeneration) {
            int syncPass = 0;
            bool syncDone = true;
            SyncState_t syncState = SyncState_t.SYNC_STATE_DONE;
            dbResult = (DbResult_t)sfsub.getSyncInfo(ec, sa, out string syncStartDate, out string syncEndDate, ref syncGeneration, ref syncPass, ref syncDone, ref syncState);
            if (dbResult != DbResult_t.DB_RESULT_OK) {
                log.Error($"getSyncInfo failed {dbResult}");
            }
            if (syncGeneration < 1) {
                firstSync = true;
            }
        }

        /// <summary>
        /// Example: generation 0 with a mini sync returns false; generation 0 with a normal sync,
        /// or any generation of 1 or more, returns true.
        /// </summary>
        public bool FirstSyncIsNormal(int syncGeneration, SyncArgs sa) {
            if (syncGeneration < 1 && !sa.isNormalSync()) {
                log.Error("A non regular sync was requested for the first sync.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the native subsystem which record and operation blocked the sync, works out a
        /// readable record name, and shows the matching prompt. autoShowCorrectOptions skips the
        /// first confirmation and goes straight to the options. The abandon option's cancel path
        /// uses it.
        /// </summary>
        private async Task DoSyncUserInteraction(SyncResult_t syncResult, string statusMessage, bool isFirstSync, ErrorUtil.SyncStatus_t syncStatus, bool autoShowCorrectOptions = false) {
            await Task.Run(async () => {
                log.Info("Entering DoSyncUserInteraction");
                ISalesforceSubsystem sfsub = SfSub;
                ErrorContainer ec = new ErrorContainer();
                ResolveOp_t resolveOp = ResolveOp_t.RESOLVE_OP_NONE;
                string nameValue = "";
                SObjectFieldData localValue = new SObjectFieldData();
                SObjectFieldData serverValue = new SObjectFieldData();

                DbResult_t dbResult = (DbResult_t)sfsub.getResolveInfo(ec, ref resolveOp, out string sobjectType, out string sobjectId, out string fieldName, localValue, serverValue);
                if (dbResult != DbResult_t.DB_RESULT_OK) {
                    ErrorUtil.EC_PUSH(ec, LOG_PRIORITY.ERR, $"getResolveInfo failed ({dbResult})");
                } else {
                    bool isLayoutable = false;
                    // Name lookup order: the object's name field, then Name, then Description.
                    // Failing those, the related opportunity and price book entry names are joined
                    // with ': ', and last comes the localized unknown text. Records without an id
                    // keep an empty name, and isLayoutable stays false.
                    if (!string.IsNullOrEmpty(sobjectId)) {
                        SObject sobject = sfsub.safeGetSObject(sobjectType);
                        sobject.getNameField(out string nameField);
                        isLayoutable = sobject.isLayoutable();
                        SObjectData data = new SObjectData();
                        DbResult_t readResult = (DbResult_t)sfsub.readSObjectData(ec, sobjectType, sobjectId, data);
                        if (readResult == DbResult_t.DB_RESULT_OK) {
                            data.getField(nameField, out nameValue);
                        }
                        if (string.IsNullOrEmpty(nameValue)) {
                            data.getField("Name", out nameValue);
                        }
                        if (string.IsNullOrEmpty(nameValue)) {
                            data.getField("Description", out nameValue);
                        }
                        if (string.IsNullOrEmpty(nameValue)) {
                            string opportunityId = "";
                            string opportunityName = "";
                            string pricebookEntryId = "";
                            string pricebookEntryName = "";
                            // Both related ids are read from the record before data is reused for
                            // the opportunity read below, so the price book entry lookup still has
                            // its id.
                            data.getField("OpportunityId", out opportunityId);
                            data.getField("PricebookEntryId", out pricebookEntryId);

                            if (!string.IsNullOrEmpty(opportunityId) && sfsub.haveSObject("Opportunity")) {
                                readResult = (DbResult_t)sfsub.readSObjectData(ec, "Opportunity", opportunityId, data);
                                if (readResult == DbResult_t.DB_RESULT_OK) {
                                    data.getField("Name", out opportunityName);
                                }
                                if (!string.IsNullOrEmpty(opportunityName)) {
                                    nameValue = !string.IsNullOrEmpty(nameValue) ? nameValue + ": " + opportunityName : opportunityName;
                                }
                            }

                            if (!string.IsNullOrEmpty(pricebookEntryId) && sfsub.haveSObject("PricebookEntry")) {
                                readResult = (DbResult_t)sfsub.readSObjectData(ec, "PricebookEntry", pricebookEntryId, data);
                                if (readResult == DbResult_t.DB_RESULT_OK) {
                                    data.getField("Name", out pricebookEntryName);
                                }
                                if (!string.IsNullOrEmpty(pricebookEntryName)) {
                                    nameValue = !string.IsNullOrEmpty(nameValue) ? nameValue + ": " + pricebookEntryName : pricebookEntryName;
                                }
                            }

                            if (string.IsNullOrEmpty(nameValue)) {
                                nameValue = "(" + Resources.Unknown + ")";
                            }
                        }
                    }

                    log.Info("Starting resolve (" + sftool.resolveOpString(resolveOp) + ", " + sobjectType + ", " + sobjectId + ", " + nameValue + ", " + fieldName + ")");

                    // No resolve operation means a plain failure or interruption. A plain
                    // interruption gets a simple alert; an interruption with logs, and any other
                    // failure, also offers to email logs.
                    if (resolveOp == ResolveOp_t.RESOLVE_OP_NONE) {
                        if (syncStatus == ErrorUtil.SyncStatus_t.SYNC_STATUS_INTERRUPTED) {
                            await ErrorUtil.ShowAlert(Resources.SyncInterrupted, statusMessage, null, "", null);
                        } else if (syncStatus == ErrorUtil.SyncStatus_t.SYNC_STATUS_INTERRUPTED_WITH_LOGS) {
                            await ErrorUtil.ShowAlertWithEmailLogs(Resources.SyncInterrupted, statusMessage);
                        } else {
                            await ErrorUtil.ShowAlertWithEmailLogs(Resources.SyncFailed, statusMessage);
                        }
                    } else if (resolveOp == ResolveOp_t.RESOLVE_OP_CUSTOM_FIELDS) {
                        // Too many custom fields: after confirmation the user can retry, ignore
                        // the object's custom fields, or email logs.
                        string title = Resources.SyncTooManyFields;
                        bool correct = false;
                        if (!autoShowCorrectOptions) {
                            correct = await ErrorUtil.ShowConfirmAsync(title, string.Format(Resources.TooManyCustomFieldsLong, sobjectType), Resources.Correct, Resources.Cancel);
                        }
                        if (autoShowCorrectOptions | correct) {
                            List<ActionSheetItem> actionItems = new List<ActionSheetItem> {
                                CreateResyncActionSheetItem(),
                                CreateIgnoreCustomFieldsActionSheetItem(ec, isFirstSync, sobjectType, sobjectId, fieldName),
                                CreateEmailLogsActionSheetItem()
                            };
                            await ErrorUtil.ShowActionSheet(string.Format(Resources.TooManyCustomFields, title, sobjectType), actionItems, null, false);
                        }
                    } else if (resolveOp == ResolveOp_t.RESOLVE_OP_CREATE) {
                        await CrudConflictMessaging(resolveOp, sobjectId, sobjectType, isLayoutable, nameValue, statusMessage, autoShowCorrectOptions, fieldName, syncResult, isFirstSync, syncStatus);
                    } else if (resolveOp == ResolveOp_t.RESOLVE_OP_UPDATE) {
                        // A field-level update conflict (SYNC_RESULT_RESOLVE_ITEM) lets the user
                        // pick the local or the server value. The choice is written back through
                        // resolve, then a new sync starts. Other update failures go through the
                        // record-level messages.
                        if (syncResult == SyncResult_t.SYNC_RESULT_RESOLVE_ITEM) {
                            SFObjectInfo.GetSFObjectInfo(sobjectType, out SFObjectInfo objectInfo);
                            string localFormatted = LayoutUtil.formattedValueForField(fieldName, localValue.value, objectInfo, null, null, null);
                            string title = Resources.FieldUpdateConflict;
                            string message = string.Format(Resources.FieldUpdateConflictLong, nameValue, sobjectType, localFormatted, fieldName);
                            bool correct = await ErrorUtil.ShowConfirmAsync(title, message, Resources.Correct, Resources.Cancel);
                            if (correct) {
                                title = Resources.ChooseLocalOrServer + ": \"" + nameValue + "\" (" + sobjectType + ", " + fieldName + ")";
                                string serverFormatted = LayoutUtil.formattedValueForField(fieldName, serverValue.value, objectInfo, null, null, null);
                                message = Resources.LocalValue + ":\n" + localFormatted + "\n\n" + Resources.ServerValue + ":\n" + serverFormatted;

                                ResolveAction_t resolveAction = ResolveAction_t.RESOLVE_ACTION_UPDATE_FIELD_VALUE;
                                SObjectFieldData newValue = new SObjectFieldData();
                                bool useLocalValue = await ErrorUtil.ShowConfirmAsync(title, message, Resources.LocalValue, Resources.ServerValue);
                                if (useLocalValue) {
                                    newValue.setField(localValue.value);
                                } else {
                                    newValue.setField(serverValue.value);
                                }

                                SyncResult_t resolveResult = sfsub.resolve(ec, resolveAction, sobjectType, sobjectId, fieldName, newValue);
                                if (resolveResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                                    ErrorUtil.EC_PUSH(ec, LOG_PRIORITY.ERR, $"resolve failed ({resolveResult})");
                                    await ErrorUtil.ShowAlertWithEmailLogs(Resources.ResolveFailed, ec.getAlertMessage());
                                    return;
                                }

                                SyncArgs syncArgs = new SyncArgs();
                                syncArgs.initializeForNormalSync();
                                SyncInBackgroundIfPossible(syncArgs, null, null);
                            }
                        } else {
                            await CrudConflictMessaging(resolveOp, sobjectId, sobjectType, isLayoutable, nameValue, statusMessage, autoShowCorrectOptions, fieldName, syncResult, isFirstSync, syncStatus);
                        }
                    } else if (resolveOp == ResolveOp_t.RESOLVE_OP_LOCAL_DELETE) {
                        await CrudConflictMessaging(resolveOp, sobjectId, sobjectType, isLayoutable, nameValue, statusMessage, autoShowCorrectOptions, fieldName, syncResult, isFirstSync, syncStatus);
                    } else if (resolveOp == ResolveOp_t.RESOLVE_OP_CONVERT) {
                        await CrudConflictMessaging(resolveOp, sobjectId, sobjectType, isLayoutable, nameValue, statusMessage, autoShowCorrectOptions, fieldName, syncResult, isFirstSync, syncStatus);
                    } else {
                        log.Error($"Unknown resolveOp ({resolveOp})");
                    }
                }

                log.Info("Leaving DoSyncUserInteraction");
            });
        }

        /// <summary>
        /// Builds the message for a record the server refused to create, update, delete or convert.
        /// Layoutable records get a Correct button and a go-to-record option; others point the user
        /// to an administrator and show an Options button. Each list also offers abandon and email
        /// logs.
        /// </summary>
        private async Task CrudConflictMessaging(ResolveOp_t resolveOp, string sobjectId, string sobjectType, bool isLayoutable, string nameValue, string statusMessage, bool showCorrectOptions, string fieldName, SyncResult_t syncResult, bool isFirstSync, ErrorUtil.SyncStatus_t syncStatus) {
            string operation = "(" + Resources.Unknown + ")";
            switch (resolveOp) {
                case ResolveOp_t.RESOLVE_OP_CREATE:
                    operation = Resources.Created;
                    break;
                case ResolveOp_t.RESOLVE_OP_UPDATE:
                    operation = Resources.Updated;
                    break;
                case ResolveOp_t.RESOLVE_OP_LOCAL_DELETE:
                    operation = Resources.Deleted;
                    break;
                case ResolveOp_t.RESOLVE_OP_CONVERT:
                    operation = Resources.Converted;
                    break;
            }

            string refusedMessage = string.Format(Resources.Resolve_SalesforceRefused, operation, sobjectType, nameValue, statusMessage);
            string message = isLayoutable
                ? refusedMessage + "\n\n" + Resources.PleaseCorrectSyncAgain
                : refusedMessage + "\n\n" + Resources.SFAdminPlzHlp;
            string cruddedTitle = isLayoutable
                ? string.Format(Resources.FixOfflineRecord, operation)
                : string.Format(Resources.OfflineRecordError, operation);
            string confirmButton = isLayoutable ? Resources.Correct : Resources.Options + "...";

            if (!showCorrectOptions) {
                showCorrectOptions = await ErrorUtil.ShowConfirmAsync(cruddedTitle, message, confirmButton, Resources.Cancel);
            }

            if (showCorrectOptions) {
                // Capacity three covers go-to-record, abandon and email logs.
                List<ActionSheetItem> actionItems = new List<ActionSheetItem>(3);
                if (isLayoutable) {
                    actionItems.Add(CreateGoToRecordActionSheetItem(sobjectType, sobjectId));
                }
                actionItems.Add(CreateAbandonActionSheetItem(new ErrorContainer(), resolveOp, sobjectType, sobjectId, fieldName, statusMessage, syncResult, isFirstSync, syncStatus));
                actionItems.Add(CreateEmailLogsActionSheetItem());
                await ErrorUtil.ShowActionSheet(cruddedTitle + "\n(" + sobjectType + ": " + nameValue + ": \"" + statusMessage + "\")", actionItems, null, false);
            }
        }

        private ActionSheetItem CreateEmailLogsActionSheetItem() {
            return new ActionSheetItem {
                title = Resources.EmailLogs,
                action = () => {
                    ErrorUtil.EMAIL_LOGS_ACTION.Invoke(true);
                }
            };
        }

        private ActionSheetItem CreateGoToRecordActionSheetItem(string sobjectType, string sobjectId) {
            return new ActionSheetItem {
                title = Resources.GoToRecord,
                action = () => {
                    Device.BeginInvokeOnMainThread(async () => {
                        try {
                            await ViewUtil.PushDetailPageForObject(sobjectId, sobjectType, null, false, SFLayoutMode.LayoutModeEdit, null, null);
                        } catch (Exception ex) {
                            log.Error("Go to record action failed : " + ex.Message);
                        }
                    });
                }
            };
        }

        /// <summary>
        /// The title depends on whether this is the first sync. The action ignores the object's
        /// custom fields through resolve and then starts a new sync. The ErrorContainer passed in
        /// is captured and reused when the action runs.
        /// </summary>
        private ActionSheetItem CreateIgnoreCustomFieldsActionSheetItem(ErrorContainer ec, bool isFirstSync, string sobjectType, string sobjectId, string fieldName) {
            ISalesforceSubsystem sfsub = SfSub;
            ActionSheetItem item = default(ActionSheetItem);
            if (isFirstSync) {
                item.title = string.Format(Resources.SyncStandardFieldsOnly, sobjectType);
            } else {
                item.title = string.Format(Resources.LocallyDrop, sobjectType);
            }

            item.action = () => {
                ResolveAction_t resolveAction = ResolveAction_t.RESOLVE_ACTION_IGNORE_CUSTOM_FIELDS;
                SObjectFieldData fieldData = new SObjectFieldData();
                SyncResult_t resolveResult = sfsub.resolve(ec, resolveAction, sobjectType, sobjectId, fieldName, fieldData);
                if (resolveResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                    ErrorUtil.EC_PUSH(ec, LOG_PRIORITY.ERR, $"resolve failed ({resolveResult})");
                    ErrorUtil.ShowAlertWithEmailLogs(Resources.ResolveFailed, ec.getAlertMessage());
                    return;
                }

                SyncArgs syncArgs = new SyncArgs();
                syncArgs.initializeForNormalSync();
                SyncInBackgroundIfPossible(syncArgs, null, null);
            };
            return item;
        }

        private ActionSheetItem CreateResyncActionSheetItem() {
            return new ActionSheetItem {
                title = Resources.TryAgain,
                action = () => {
                    SyncArgs syncArgs = new SyncArgs();
                    syncArgs.initializeForNormalSync();
                    SyncInBackgroundIfPossible(syncArgs, null, null);
                }
            };
        }

        /// <summary>
        /// Maps the operation to its abandon texts and resolve action. An unknown operation returns
        /// a default item with no title or action. Declining the confirmation reopens
        /// DoSyncUserInteraction with the options shown directly.
        /// </summary>
        private ActionSheetItem CreateAbandonActionSheetItem(ErrorContainer ec, ResolveOp_t resolveOp, string sobjectType, string sobjectId, string fieldName, string statusMessage, SyncResult_t syncResult, bool isFirstSync, ErrorUtil.SyncStatus_t syncStatus) {
            string confirmTitle;
            string confirmMessage;
            ResolveAction_t resolveAction;
            ISalesforceSubsystem sfsub = SfSub;
            ActionSheetItem item = default(ActionSheetItem);
            string itemTitle;

            if (resolveOp == ResolveOp_t.RESOLVE_OP_CREATE) {
                itemTitle = Resources.AbandonOfflineCreate;
                confirmTitle = Resources.FixOfflineCreatedRecord;
                confirmMessage = Resources.AbandonOfflineCreateLong;
                resolveAction = ResolveAction_t.RESOLVE_ACTION_ABANDON_CREATE;
            } else if (resolveOp == ResolveOp_t.RESOLVE_OP_UPDATE) {
                itemTitle = Resources.AbandonOfflineUpdate;
                confirmTitle = Resources.FixOfflineUpdatedRecord;
                confirmMessage = Resources.AbandonOfflineUpdateLong;
                resolveAction = ResolveAction_t.RESOLVE_ACTION_ABANDON_UPDATE;
            } else if (resolveOp == ResolveOp_t.RESOLVE_OP_LOCAL_DELETE) {
                itemTitle = Resources.AbandonOfflineDelete;
                confirmTitle = Resources.FixOfflineDeletedRecord;
                confirmMessage = Resources.AbandonOfflineDeleteLong;
                resolveAction = ResolveAction_t.RESOLVE_ACTION_ABANDON_LOCAL_DELETE;
            } else if (resolveOp == ResolveOp_t.RESOLVE_OP_CONVERT) {
                itemTitle = Resources.AbandonOfflineConvertLead;
                confirmTitle = Resources.FixOfflineConvertLead;
                confirmMessage = Resources.AbandonOfflineConvertLeadLong;
                resolveAction = ResolveAction_t.RESOLVE_ACTION_ABANDON_CONVERT;
            } else {
                return item;
            }

            item.title = itemTitle;
            item.action = async () => {
                bool abandon = await ErrorUtil.ShowConfirmAsync(confirmTitle, confirmMessage, Resources.Abandon, Resources.Cancel);
                if (abandon) {
                    SObjectFieldData fieldData = new SObjectFieldData();
                    SyncResult_t resolveResult = sfsub.resolve(ec, resolveAction, sobjectType, sobjectId, fieldName, fieldData);
                    if (resolveResult != SyncResult_t.SYNC_RESULT_SUCCESS) {
                        ErrorUtil.EC_PUSH(ec, LOG_PRIORITY.ERR, $"resolve failed ({resolveResult})");
                        await ErrorUtil.ShowAlertWithEmailLogs(Resources.ResolveFailed, ec.getAlertMessage());
                        return;
                    }

                    SyncArgs syncArgs = new SyncArgs();
                    syncArgs.initializeForNormalSync();
                    SyncInBackgroundIfPossible(syncArgs, null, null);
                } else {
                    await DoSyncUserInteraction(syncResult, statusMessage, isFirstSync, syncStatus, true);
                }
            };
            return item;
        }

        /// <summary>
        /// Checks in order: for autosync, at least one autosync flag must be on; offline support
        /// must be enabled; online or offline-with-sync mode must be on; the network must be
        /// reachable. When asked, the Salesforce subsystem's app state must also be normal. Any
        /// failing check returns false.
        /// </summary>
        public static bool WouldSync(bool isAutoSync = false, bool shouldCheckSfSubState = true) {
            OnlineManager onlineManager = OnlineManager.Instance;
            if (isAutoSync && !onlineManager.AutosyncEnabled && !onlineManager.InitialAutosyncEnabledThisSession) {
                return false;
            }

            if (!onlineManager.OfflineEnabled) {
                log.Info("wouldSync: offline not enabled");
                return false;
            }

            bool online = onlineManager.OnlineEnabled || onlineManager.OfflineModeWithSync;
            if (!online) {
                log.Info("wouldSync: online not enabled");
                return false;
            }

            if (!NetworkUtil.HasConnectivity()) {
                log.Info("wouldSync: no connectivity");
                return false;
            }

            if (shouldCheckSfSubState) {
                ISalesforceSubsystem sfsub = App.currentSession.SfSub;
                if (sfsub.getAppState() != AppState_t.APP_STATE_NORMAL) {
                    log.Info($"wouldSync: App state not normal ({sfsub.getAppState()})");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// No session, or both autosync flags off, gives false, and so does mobile data when
        /// cellular autosync is disabled. With a positive interval (120 minutes unless set),
        /// autosync needs at least that many minutes since the last sync end. A failed sync-info
        /// read, an empty date, an unparsable date or an interval of zero or less allows it.
        /// Example: 90 minutes ago gives false; 150 gives true.
        /// </summary>
        public static bool CanAutoSync() {
            ISalesforceSubsystem sfsub = App.currentSession?.SfSub;
            if (sfsub == null) {
                return false;
            }

            OnlineManager onlineManager = OnlineManager.Instance;
            if (!onlineManager.AutosyncEnabled && !onlineManager.InitialAutosyncEnabledThisSession) {
                return false;
            }

            bool cellularAutoSync = Setting.Instance.cellularAutoSyncEnabled();
            if (!cellularAutoSync && NetworkUtil.HasConnectivityViaMobile()) {
                log.Info("CanAutoSync (false): auto sync not allowed while on mobile network");
                return false;
            }

            int intervalMinutes = 120;
            Setting.Instance.GetIntSetting(Setting.kPulsarSettingAutoSyncTimeIntervalMinutes, ref intervalMinutes);
            if (intervalMinutes > 0) {
                ErrorContainer ec = new ErrorContainer();
                int syncGeneration = 0;
                int syncPass = 0;
                bool syncDone = false;
                SyncState_t syncState = SyncState_t.SYNC_STATE_UNKNOWN;
                SyncArgs syncArgs = new SyncArgs();
                syncArgs.initializeForNormalSync();
                DbResult_t dbResult = (DbResult_t)sfsub.getSyncInfo(ec, syncArgs, out string syncStartDate, out string lastSyncDate, ref syncGeneration, ref syncPass, ref syncDone, ref syncState);
                if (dbResult != DbResult_t.DB_RESULT_OK) {
                    return true;
                }

                // Both times are truncated to whole minutes before subtracting.
                long nowMinutes = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMinute;
                if (lastSyncDate.Length > 0) {
                    try {
                        DateTime lastSync = DateUtil.getDateTimeFromSalesforceDateTime(lastSyncDate);
                        long lastSyncMinutes = lastSync.Ticks / TimeSpan.TicksPerMinute;
                        long minutesSinceSync = nowMinutes - lastSyncMinutes;
                        return minutesSinceSync >= intervalMinutes;
                    } catch {
                        return true;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Session Delegates

        /// <summary>
        /// Logs the message, then under the status lock keeps it as the latest status line when its
        /// level is below 7, and notifies sync-update listeners in either case. Exceptions from
        /// either step are asserted and not thrown back to the native caller.
        /// </summary>
        private static void syncLog(int Level, string message) {
            try {
                log.Log(Level, message);
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "syncLog()#1 : " + ex.Message);
            }

            lock (_syncStatusLock) {
                try {
                    if (Level < 7) {
                        _syncStatusLastLine = message;
                    }

                    MessagingCenter.Send <UserSession>(App.currentSession as UserSession, Setting.NOTIF_SYNC_UPDATE);
                } catch (Exception ex) {
                    ErrorUtil.LUAssert(false, "syncLog()#2 : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Start shows the schema-change page modally on the main thread and records when it
        /// appeared. End clears caches, waits until at least three seconds have passed since then,
        /// pops the modal and resets the schema change log. Example: ending 1.2 s after the start
        /// waits 1.8 s; ending after 5 s does not wait. The work runs in a task that is not
        /// awaited, so the native caller returns at once.
        /// </summary>
        private static void notifySchemaChange(bool isStart) {
            try {
                Task.Run(async () => {
                    if (isStart) {
                        var tcs = new TaskCompletionSource <NodaTime.Instant>();
                        Device.BeginInvokeOnMainThread(async () => {
                            schemaChangePage = (SchemaChangePage) await SchemaChangePage.Instance();
                            await schemaChangePage.RenderPage();
                            await LUNavigation.PushModalAsync(schemaChangePage);
                            tcs.SetResult(DateUtil.GetInstant());
                        });
                        var start = await tcs.Task;
                        instantStart = start;
                        log.Info("*** SCHEMA CHANGE START ***");
                        await System.Threading.Tasks.Task.Yield();
                    } else {
                        await App.currentSession?.ClearCaches();
                        NodaTime.Instant hi = DateUtil.GetInstant();
                        TimeSpan diff = hi.Minus(instantStart).ToTimeSpan();
                        TimeSpan minSpan = TimeSpan.FromSeconds(3);
                        TimeSpan wait = minSpan.Subtract(diff);
                        if (wait.TotalSeconds > 0) {
                            await Task.Delay((int)wait.TotalMilliseconds);
                        }

                        log.Info("*** SCHEMA CHANGE END ***");

                        
                        if(schemaChangePage != null) {
                            var tcs = new TaskCompletionSource<bool>();
                            Device.BeginInvokeOnMainThread(async () => {
                                try {
                                    await LUNavigation.PopModalAsync();
                                } catch(Exception ex) {
                                    log.Warn("notifySchemaChange() exception : " + ex.Message);
                                }
                                tcs.SetResult(true);
                            });

                            await tcs.Task;
                            App.CurrentApp.ResetSchemaChangeLog();
                        }

                    }
                });
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "notifySchemaChange() : " + ex.Message);
            }
        }

        /// <summary>
        /// Adds each native schema-change message to the app's schema change log and writes it to
        /// the log file.
        /// </summary>
        private static void schemaChangeLog(int level, string message) {
            try {
                App.CurrentApp.UpdateSchemaChangeLog(message);
                log.Info(message + "");
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "schemaChangeLog() : " + ex.Message);
            }
        }

        /// <summary>
        /// Called by the Salesforce subsystem once its objects are initialised. It parses list
        /// layout fields for the current session when that session is a UserSession.
        /// </summary>
        private static void notifySObjectsInitialized()
        {
            try
            {
                (App.currentSession as UserSession)?.parseFieldAndFilterSettings();
            }
            catch (Exception ex)
            {
                ErrorUtil.LUAssert(false, "notifySObjectsInitialized() : " + ex.Message);
            }
        }

        private void parseFieldAndFilterSettings() {
            SFDCUtil.parseListLayoutFields(SfSub, ConfSub);
        }
        
        /// <summary>
        /// Resets pass, status line and percentage together under the status lock;
        /// SyncInBackgroundIfPossible and ClearCaches call it.
        /// </summary>
        public static void ClearSyncStatus() {
            lock (_syncStatusLock) {
                _syncPass = 0;
                _syncStatusLastLine = "";
                _syncPercentDone = 0;
            }
        }

        /// <summary>
        /// Returns all three values from one locked snapshot, so pass, line and percentage match
        /// each other.
        /// </summary>
        public static void ReadSyncProgressInfo(ref int passNumber, ref string syncStatusLine, ref double percentDone) {
            lock (_syncStatusLock) {
                passNumber = _syncPass;
                syncStatusLine = _syncStatusLastLine;
                percentDone = _syncPercentDone;
            }
        }
        
        /// <summary>
        /// Records pass and percentage and notifies listeners, all while holding the status lock.
        /// </summary>
        public static void UpdateSyncPercentDone(int pass, double pct) {
            lock (_syncStatusLock) {
                try {
                    _syncPass = pass;
                    _syncPercentDone = pct;
                    MessagingCenter.Send<UserSession>(App.currentSession as UserSession, Setting.NOTIF_SYNC_UPDATE);
                } catch (Exception ex) {
                    ErrorUtil.LUAssert(false, "UpdateSyncPercentDone() : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the stored key, or creates one for a user without it. A key file for this
        /// username already on disk means the user must confirm and then choose an option.
        /// Refreshing accounts or sending logs returns null. Deleting the account's files lets a
        /// new key be generated. A new key is stored on the user and saved through Client.
        /// </summary>
        public async Task<string> getDbKey() {
            ISalesforceUser sess = sessUser;
            ErrorUtil.LUAssert(sess != null);
            if(!sess.Properties.TryGetValue("dbkey", out string dbkey)) {
                IPulsarFolder garnoviaDir = await FileUtil.GetApplicationGarnoviaDirectory();
                ErrorUtil.LUAssert(garnoviaDir != null);
                var dbkeyPath = garnoviaDir.path + FileUtil.PATH_SEP + sess.Username + ".db.crypt.2";
                var dbKeyFile = await FileUtil.GetFileFromPathAsync(dbkeyPath);
                if (dbKeyFile != null) {
                    bool patchTheKey = await ErrorUtil.ShowConfirmAsync(Resources.Error_DBKeyMismatch, Resources.Error_DBKeyMismatchMessage, Resources.Error_DBKeyMismatchAction, Resources.Cancel);
                    if (!patchTheKey) {
                        return null;
                    }

                    // Completed by whichever action-sheet button runs; it carries true only after
                    // the delete path.
                    var tcs = new TaskCompletionSource<bool>(false);
                    var actionBtns = new List<ActionSheetItem> {
                        new ActionSheetItem {
                            title = Resources.RefreshAccounts,
                            action = async () => {
                                var sfclient = Client;
                                if (sfclient != null) {
                                    await sfclient.LoadUsers();
                                }
                                tcs.SetResult(false);
                            }
                        },
                        new ActionSheetItem {
                            title = Resources.SendAppLogs,
                            action = () => {
                                ErrorUtil.EMAIL_LOGS_ACTION.Invoke(true);
                                tcs.SetResult(false);
                            }
                        },
                        new ActionSheetItem {
                            title = Resources.DeleteAccountAndContinue,
                            action = async () => {
                                bool areYouSure = await ErrorUtil.ShowConfirmAsync(Resources.DeletingPulsarAccount,
                                    string.Format(Resources.LoginPage_WarnDeleteAccount, sess.Username),
                                    Resources.Yes + " - " + Resources.DeleteUser, Resources.No + " - " + Resources.Cancel);
                                if (!areYouSure) {
                                    tcs.SetResult(false);
                                    return;
                                }
                                LUActivityPopup hud = await ViewUtil.ShowHudIfPossible(Resources.UserSession_ConfirmDeleteUserAccount_Deleting_Account___);
                                try {
                                    await FileUtil.DeleteUserAccountFiles(sess.Username, sess.UserId);
                                } catch (Exception ex) {
                                    log.Error("***Delete user data " + sess.Username + " FAILED! (" + ex.Message + ")");
                                }
                                tcs.SetResult(true);
                                if (hud != null) {
                                    await hud.Hide();
                                }
                            }
                        }
                    };
                    await ErrorUtil.ShowActionSheet(Resources.Options, actionBtns);
                    bool resetFile = await tcs.Task;
                    if (!resetFile) {
                        return null;
                    }
                }
                // A blank generated key throws instead of returning.
                dbkey = CryptoUtil.generateKey();
                if (string.IsNullOrWhiteSpace(dbkey)) {
                    log.Error("Generated DB key does not appear to be valid!");
                    throw new SystemException("Generated DB key does not appear to be valid!");
                }
                log.Warn("**NEW DATABASE ENCRYPTION KEY CREATED**");
                sess.Properties["dbkey"] = dbkey;
                sessUser = sess; // hmm, cheezy
                Client.Save(sess);
            }

            return dbkey;
        }

        /// <summary>
        /// Acts only while LoginHUD is set, which is during PrepareSession. Start saves the current
        /// label and shows the migration warning; end puts the saved label back.
        /// </summary>
        private static void dbMigrationNotification(bool isStart) {
            try {
                var hud = LoginHUD;
                if (hud == null) {
                    return;
                }
                
                if (isStart) {
                    previousNotification = hud.LabelText;
                    hud.LabelText = Resources.UserSession_dbMigrationNotification_Database_migration_in_progress__please_do_not_close_app_;
                } else {
                    hud.LabelText = previousNotification;
                    previousNotification = String.Empty;
                }
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "dbMigrationNotification() : " + ex.Message);
            }
        }

        private static string useIdlePrevention(string useCase) {
            string token = "";
            try {
                var hud = LoginHUD;
                if (hud != null && !String.IsNullOrEmpty(useCase)) {
                    token = hud.SubtitleMessage;
                    if(useCase.StartsWith("HUD://")) {
                        useCase = useCase.Substring(6);
                    }
                    hud.SubtitleMessage = useCase;
                }
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "useIdlePrevention() : " + ex.Message);
            }
            return token;
        }

        private static bool freeIdlePrevention(string token) {
            try {
                var hud = LoginHUD;
                if (hud != null && !String.IsNullOrEmpty(token)) {
                    hud.SubtitleMessage = token;
                }
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "freeIdlePrevention() : " + ex.Message);
            }

            return true;
        }

        private static string useNetwork(string useCase) {
            return "";
        }

        private static bool freeNetwork(string token) {
            return true;
        }

        /// <summary>
        /// True only with network connectivity and either online mode or offline-with-sync; a null
        /// OnlineManager counts as not connected.
        /// </summary>
        public static bool hasConnectivity() {
            try {
                return NetworkUtil.HasConnectivity() &&
                    (OnlineManager.Instance?.OnlineEnabled == true
                    || OnlineManager.Instance?.OfflineModeWithSync == true);
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "hasConnectivity() : " + ex.Message);
                return false;
            }
        }

        private static void docSyncDownloadError(SyncResult_t syncResult) {
            try {
                MessagingCenter.Send<UserSession>(App.currentSession as UserSession, Setting.NOTIF_DOC_DOWNLOAD_ERROR);
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "docSyncDownloadError() : " + ex.Message);
            }
        }

        /// <summary>
        /// The notification name is the download-finished name with the document index appended, so
        /// listeners subscribe per document. Example: index 3 gives that name followed by 3.
        /// </summary>
        private static void docOperationFinished(int docidx, SyncResult_t syncResult) {
            try {
                if (syncResult != 0) {
                    log.Error($"docsub->operationFinished failed ({syncResult})");
                }

                string notif = $"{Setting.NOTIF_DOC_DOWNLOAD_FINISHED}{docidx}";

                MessagingCenter.Send<UserSession>(App.currentSession as UserSession, notif);
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "docOperationFinished() : " + ex.Message);
            }
        }

        private static void docUpdateSyncPercentDone(int docidx, double percentDone) {
            try {
                string notif = $"{Setting.NOTIF_DOC_DOWNLOAD_UPDATE}{docidx}";
                // Same per-document naming as docOperationFinished, with the percentage as the
                // message argument.
                MessagingCenter.Send<UserSession, double>(App.currentSession as UserSession, notif ?? "", percentDone);
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "docUpdateSyncPercentDone() : " + ex.Message);
            }
        }

        private static void docSyncFinished(SyncResult_t syncResult) {
            try {
                MessagingCenter.Send<UserSession>(App.currentSession as UserSession, Setting.NOTIF_DOC_SYNC_FINISHED);
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "docSyncFinished() : " + ex.Message);
            }
        }

        public static bool DocsBadgeValueIsHidden { get; private set; }
        public static String DocsBadgeValue { get; private set; }

        /// <summary>
        /// Both badge values are stored before listeners are notified, so a listener reading
        /// DocsBadgeValue sees the new state.
        /// </summary>
        private static void docUpdateBadge(bool isHidden, String badgeValue) {
            try {
                DocsBadgeValueIsHidden = isHidden;
                DocsBadgeValue = badgeValue;
                MessagingCenter.Send<UserSession>(App.currentSession as UserSession, Setting.NOTIF_DOC_BADGE_UPDATE);
            } catch (Exception ex) {
                ErrorUtil.LUAssert(false, "docUpdateBadge() " + ex.Message);
            }
        }

        private static void repaint() {
        }
        
        #endregion Session Delegates
        
        /// <summary>
        /// A way of caching the most-used Culture (aka Display) settings that work on both platforms
        /// Arbitrarily parameterized to cache by locale rather than by user.
        /// </summary>
        private Dictionary<string, CultureInfo> CultureInfoCache => _cultureInfoCache ?? (_cultureInfoCache = new Dictionary<string, CultureInfo>());
        /// <summary>
        /// Created on first use through CultureInfoCache.
        /// </summary>
        private Dictionary<string, CultureInfo> _cultureInfoCache;

        /// <summary>
        /// Looks up the CultureInfo for a locale using the CultureInfoCache, otherwise creates
        /// the culture for that locale and caches it
        /// </summary>
        /// <param name="locale">a locale string as returned by Salesforce, e.g. en-US, de-CH, etc</param>
        public CultureInfo GetCultureForLocale(string locale = null)
        {
            // Falls back to the current user's locale when none is given.
            string           locOriginal = locale ?? CurrentUserLocale;
            CultureInfo      culture;
            
            if (!CultureInfoCache.TryGetValue(locOriginal, out culture))
            {
                // Locales come from SF as en_US and .Net wants it as en-US
                string locDotNet = locOriginal.TryReplace('_', '-');

                // if locale doesn't exist for android, attempt to parse out country code
                string locale2 = locDotNet;
                // Two tries: the full name, then its first two characters as a language. Example:
                // de_CH becomes de-CH; if that culture is not found, de is tried. If both fail, a
                // clone of the current culture is used.
                for (int i = 0; i < 2; i ++)
                {
                    try
                    {
                        culture = new CultureInfo(locale2);
                    }
                    catch (CultureNotFoundException)
                    {
                        var language     = locale2.Substring(0, 2);
                        log.Warn($"Locale {locale2} cannot be parsed into CultureInfo. Retrying using the default for language {language} ");
                        locale2 = language;
                        continue;
                    }

                    break;
                }

                if(culture == null) {
                    culture = (CultureInfo) CultureInfoUtil.CurrentCulture.Clone();
                    ErrorUtil.LUAssert(culture != null);
                    log.Warn($"Locale {locOriginal} not found, defaulting to {culture}");
                }


                // stash it
                lock(_cultureInfoCacheLock) {
                    // The result is cached under the last name tried, the original name and the
                    // hyphenated name, so any of them is found next time. Example: a de fallback
                    // for de_CH is cached under de, de_CH and de-CH.
                    CultureInfoCache[locale2]        = culture;
                    CultureInfoCache[locOriginal]    = culture;
                    CultureInfoCache[locDotNet]      = culture;
                }
            }

            return culture;
        }

        public async Task<bool> checkUserAndDeviceAccess(bool withUserInteraction = true) {
            var status = await UserAndDeviceAuthorizationStatus(withUserInteraction);
            return (status == SyncResult_t.SYNC_RESULT_SUCCESS);
        }

        private async Task<SyncResult_t> UserAndDeviceAuthorizationStatus(bool withUserInteraction = true) {
            ISalesforceUser     suser   = App.currentSession?.sessionDetails;

            // Checks in order: the offline time limit, a blocked user, a required upgrade and a
            // device block; the first failing check decides the result. An exceeded offline limit
            // clears both tokens, flags reauthentication and saves the user, so the next login
            // must be interactive.
            if(AppUtil.OfflineTimeLimitDaysExceeded(suser, true)) {
                suser.Properties["refresh_token"] = "";
                suser.Properties["access_token"] = "";
                suser.RequiresReauthentication  = true;
                Client.Save(suser);
                return SyncResult_t.SYNC_RESULT_SESSION_OFFLINE_TIME_LIMIT;
            }
            // A blocked user's account is deleted, which also logs out and clears all app
            // properties.
            bool userIsBlocked = await AppUtil.pulsarUserIsBlocked(withUserInteraction);
            if(userIsBlocked) {
                await UserSession.DeleteUserAccount(null);
                return SyncResult_t.SYNC_RESULT_PULSAR_USER_BLOCKED;
            }
            
            bool appNeedsUpgrade = await AppUtil.pulsarAppNeedsUpgrade();
            if(appNeedsUpgrade) {
                return SyncResult_t.SYNC_RESULT_PULSAR_UPGRADE_NEEDED;
            }
            
            bool appDeviceBlocked = await AppUtil.pulsarAppBlockedOnDevice(withUserInteraction);
            if (appDeviceBlocked) {
                return SyncResult_t.SYNC_RESULT_PULSAR_DEVICE_BLOCKED;
            }
            
            return SyncResult_t.SYNC_RESULT_SUCCESS;
        }
        
        
        public IDispatchToHomeAppHandler DispatchToHomeAppHandler { get; set; }

        public async Task HandleAppUriAsync(Uri uri)
        {
            log.Info("handling uri activation request: " + uri?.AbsoluteUri);
            await DeepLinkUtil.HandleUrl(uri);
            // Cleared once the handler completes.
            App.PendingDeepLink = null;
        }
    }
}
