using Garnovia.Logging;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Garnovia;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Diagnostics;
using xpulsar.Droid.Shared;
using xpulsar.Util;
using Device = Xamarin.Forms.Device;
using System.IO.Compression;
using Salesforce;
using Xamarin.Auth;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Distribute;
using xpulsar.DependencyServices;
using xpulsar.Navigation;
using xpulsar.Droid;

namespace xpulsar
{
    public partial class App : Xamarin.Forms.Application, ILoginManager
    {
        private readonly IContainer _container;
        public PulsarAppUtil pulsarAppUtil = new PulsarAppUtil();
        private const string LogTag = "xpulsar.Droid";

        
        public static readonly string XamPropLastUser = "pulsar.lastUser";
        public static readonly string XamPropLastServer = "pulsar.lastServer";
        public static readonly string XamPropAlwaysSendCrashes = Setting.kPulsarSettingAlwaysSendCrashes.ToLower();
        public static readonly int XamPropANRWatchdogTimeoutSecsDefault = 5;
        public static readonly string XamPropIgnoreCrashes = "pulsar.crash.ignoreCrashDumps";
        public static readonly string XamPropBuildAndDeviceInfo = "pulsar.crash.buildAndDeviceInfo";
        public static readonly string XamPropLogLevel = "pulsar.logLevel";
        public static readonly string AppTerminationNormalBeyondLoginPage = "pulsar.appTerminationNormal";

        public static App CurrentApp;

        static App()
        {
            Crashes.SendingErrorReport += SendingErrorReportHandler;
            Crashes.SentErrorReport += SentErrorReportHandler;
            Crashes.FailedToSendErrorReport += FailedToSendErrorReportHandler;
        }

        private static Uri _pendingDeepLink = null;
        public static Uri PendingDeepLink
        {
            get => _pendingDeepLink;
            set
            {
                ErrorUtil.LUAssert(currentSession != null);
                if (value != null && value == _pendingDeepLink)
                {
                    log.Warn($"Dropping identical call to set deeplink {_pendingDeepLink} ...");
                    AlertUserToLoginBeforeDeepLinkUsage(value);
                    return;
                }

                _pendingDeepLink = value;
                if (value != null && !(currentSession is DummyUserSession))
                {
                    Device.BeginInvokeOnMainThread(
                        async () => { await currentSession.HandleAppUriAsync(value); }
                    );
                }
                else
                {
                    AlertUserToLoginBeforeDeepLinkUsage(value);
                }
            }
        }

        private static void AlertUserToLoginBeforeDeepLinkUsage(Uri deepLink)
        {
            // Alert the user if we haven't signed in but assigned a deeplink.
            if (deepLink != null && currentSession is DummyUserSession)
            {
                if (CurrentApp?.GetTopPage() != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtil.ShowAlert(
                          global::Resources.AppResources.App_PendingDeepLink_Login_Required,
                    global::Resources.AppResources.App_PendingDeepLink_You_must_login_to_open_the_linked_content,
                    null, ""
                        );
                    });
                }
            }
        }
        
        public static List<Action> _loginActions = null;
        public static List<Action> LoginActions
        {
            get
            {
                if (_loginActions == null)
                {
                    _loginActions = new List<Action>();
                }
                
                return _loginActions;
            }
            
            set
            {
                _loginActions = value;
            }
        }

        
        public static int ScreenWidth { get; private set; }
        public static int ScreenHeight { get; private set; }

        static DateTime _rateLimitLog = DateTime.MinValue;

        public static IUserSession currentSession
        {
            get
            {
                IUserSession impl = UserSessionLocator.UserSession;
                if (impl != null)
                {
                    return impl;
                }

                if ((DateTime.UtcNow - _rateLimitLog).TotalSeconds >= 2)
                {
                    _rateLimitLog = DateTime.UtcNow;
                    log.Warn("Accessing dummy UserSession...");
                }

                return new DummyUserSession();
            }
            set
            {
                if (value == null)
                {
                    UserSessionLocator.ClearImplementation();
                    return;
                }

                UserSessionLocator.SetImplementation(value);
            }
        }

        public static bool IsMainThread => _mainThreadId == Environment.CurrentManagedThreadId;
        private static int _mainThreadId;
        private static TaskScheduler _mainThreadTaskScheduler;
        public static TaskScheduler MainThreadTaskScheduler => _mainThreadTaskScheduler;

        public static Uri StoreUri => new Uri($"https://play.google.com/store/apps/details?id=com.melrafen.xpulsar");

        public static bool IsAndroid()
        {
            bool answer = false;
            answer = true;
            return answer;
        }

        public static bool IsWindows()
        {
            bool answer = false;
            return answer;
        }

        public static string ImageDirectory;

        private static readonly object SchemaChangeLogLock = new object();
        private static StringBuilder SchemaChangeLog;

        public static Xamarin.Forms.TargetIdiom Idiom => Device.Idiom;
        public static DependencyServices.SupportedOrientation_t SupportedOrientation = DependencyServices.SupportedOrientation_t.Undefined;

        private string _appUserAgent;
        public string AppUserAgent
        {
            get
            {
                // Generate the app user agent value on-demand
                if (string.IsNullOrEmpty(_appUserAgent))
                {
                    _appUserAgent = GenerateAppUserAgent();
                }

                return _appUserAgent;
            }
        }

        /// <summary>
        /// Generates the user agent from the package name, package version, and platform/version number as this format;
        /// {packageName}/{version} {platform}/{platformVersion} ({manufacturer})
        /// </summary>
        private static string GenerateAppUserAgent()
        {
            DevicePlatform platform = DeviceInfo.Platform;
            Version platformVersion = DeviceInfo.Version;
            string deviceManufacturer = DeviceInfo.Manufacturer ?? "";

            string generatedBundleVersion = GeneratedInfo.GENERATED_BUNDLE_VERSION; // formatted version string from the build tool
            string userAgent = $"pulsar/{generatedBundleVersion} {platform}/{platformVersion} ({deviceManufacturer})";
            return userAgent;
        }

        public App(IContainer container)
        {
            _container = container;
            InitializeComponent();
            CurrentApp = this;
            log.loggerInit();

            _mainThreadId = Environment.CurrentManagedThreadId;
            _mainThreadTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            ImageDirectory = String.Empty;

            SchemaChangeLog = new StringBuilder();

            if (!AlphaChiTech.Virtualization.VirtualizationManager.IsInitialized)
            {
                AlphaChiTech.Virtualization.VirtualizationManager.Instance.UIThreadExcecuteAction = (Action a) => 
                {
                    Device.BeginInvokeOnMainThread(a);
                };

                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                 {
                     AlphaChiTech.Virtualization.VirtualizationManager.Instance.ProcessActions();
                     return true;
                 });
            }

            Garnovia.NativeSalesforceSession.setUserAgentString(AppUserAgent);

#if __ANDROID__
            Xamarin.Auth.WebUtilities.AppUserAgent = AppUserAgent;
#endif
            var res = new ListViewPerformance.ResxTextProvider(global::Resources.AppResources.ResourceManager);
            var binder = new ListViewPerformance.LanguageBinder(res);
            ListViewPerformance.LanguageBinderLocator.SetImplementation(binder);
            
            var orientation = DependencyService.Get<IDeviceOrientation>();
            SupportedOrientation = orientation.GetSupportedOrientations();

            pulsarAppUtil.InitializePulsarApp();
            _ = ShowLoginPage(true);
        }

        private void initializeSettings()
        {
            bool isPhone = Device.Idiom == TargetIdiom.Phone;
            Setting.Instance.labelFontSize = isPhone ? 12 : 15;
            Setting.Instance.mainFontSize = isPhone ? 15 : 18;
            Setting.Instance.ValueLabelFontSize = isPhone ? 16 : 19;
            Setting.Instance.horizontalCellFontSize = isPhone ? 12 : 15;
            Setting.Instance.horizontalHeaderFontSize = isPhone ? 14 : 17;
            Setting.Instance.titleFontSize = isPhone ? 12 : 15;
            Setting.Instance.toolbarIconSize = 35;
            Setting.Instance.toolbarFontSize = isPhone ? 17 : 20;
            Setting.Instance.sectionHeaderFontSize = isPhone ? 19 : 22;
            Setting.Instance.buttonBorderRadius = 5;

            // See if user drove app close on device, or if it was system terminated
            Preferences.Set(AppTerminationNormalBeyondLoginPage, false);
        }

        public static bool isTabletish()
        {
            return Device.Idiom == TargetIdiom.Tablet ||
                Device.Idiom == TargetIdiom.Desktop ||
                ScreenWidth > 600;
        }

        public static async Task LoadCACerts()
        {
            IFileService fs = DependencyService.Get<IFileService>();
            ErrorUtil.LUAssert(fs != null);
            IPulsarFolder baseFolder = await FileUtil.GetFolderFromPathAsync(fs.BaseStorageFolder.path);
            ErrorUtil.LUAssert(baseFolder != null);

            // Get our CACert file from assets as part of finding our way
            await fs.CopyAsset("cacert.pem", baseFolder);
            await fs.CopyAsset("GMT", baseFolder);
        }

        protected override async void OnStart()
        {
            AppCenterStart();
            await LoadCACerts();
            NetworkUtil.DetectNetwork(out var hasNet, out var isOk, out var probing);
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            log.Info("Going to sleep");

            NavigationPage mainPage = base.MainPage as NavigationPage;
            if (mainPage?.CurrentPage is LoginPage)
            {
                // Terminating from login page gracefully
            }
            else
            {
                // We've passed the login page and navigated deep into the application
                // Let's indicate app terminating normally, so we can go back to the login page the next time it launches.
                Preferences.Set(AppTerminationNormalBeyondLoginPage, true);
            }
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            log.Info("Waking up from sleep");
            Preferences.Set(AppTerminationNormalBeyondLoginPage, false);

            NetworkUtil.DetectNetwork(out var hasNet, out var isOk, out var probing);
        }

        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);
            PendingDeepLink = uri;
        }

        public static void OnSizeAllocated(int width, int height)
        {
            ScreenWidth = width;
            ScreenHeight = height;
        }

        public void ShowHomePage()
        {
        }

        public async Task ShowLoginPage(bool fromAppLoad = false)
        {
            bool lastSessionTerminatedNormallyBeyondLoginPage = Preferences.Get(AppTerminationNormalBeyondLoginPage, false);
            var hasCrashedInLastSession = await Crashes.HasCrashedInLastSessionAsync();
            initializeSettings();
            
            if (fromAppLoad && !hasCrashedInLastSession &&
                lastSessionTerminatedNormallyBeyondLoginPage
                )
            {
                await AutoLoginMostRecentUser();
            }
            else
            {
                await SetLoginPage();
                AlertUserToLoginBeforeDeepLinkUsage(_pendingDeepLink);
            }
        }

        private async Task AutoLoginMostRecentUser()
        {
            SalesforceClient client = LoginPage.CreateSalesforceClient();
            IList<ISalesforceUser> userList = await client.LoadUsers();
            if (userList.Count > 0)
            {
                ILoginPageData loginPageData = new LoginPageData();
                var page = new LoginPage(loginPageData, true);
                await SetRootPage(page);

                var sortedUsers = userList.OrderBy(a => a.LastLoginEpochSeconds);

                // Get the latest
                ISalesforceUser user = sortedUsers.Last();
                await page.LoginExistingUser(user.ServerType, user.BaseServerUrlString, user);
            }
            else
            {
                await SetLoginPage();
            }
        }
        
        private async Task SetLoginPage()
        {
            ILoginPageData loginPageData = new LoginPageData();
            var page = new LoginPage(loginPageData, false);
            await SetRootPage(page);
        }

        public async Task SetRootPage(Page page)
        {
            LUNavigationPage prevNavPage = MainPage as LUNavigationPage;
            IDisposable prevRootPage = null;

            await Hlp.MainThreadActionAsync(async () =>
            {
                // Have to call the root page setter first, so Page.Navigation gets set back to null.
                // Then we notify the disposable root page.
                if (prevNavPage != null)
                {
                    // Pop all modals/pages before trying to dispose root page
                    await LUNavigation.PopAllPages();
                    prevRootPage = prevNavPage.CurrentPage as IDisposable;
                }

                MainPage = new LUNavigationPage(page);
            });

            if (prevRootPage != null)
            {
                prevRootPage.Dispose();
            }

            // See if anything changed
            LUNavigation.MaybePushPendingDisposables();
        }

        public Page GetTopPage()
        {
            Page topPage = MainPage;

            if (topPage == null)
            {
                return topPage;
            }

            int stackCount = topPage.Navigation.NavigationStack.Count;
            if (stackCount > 1)
            {
                topPage = topPage.Navigation.NavigationStack[stackCount - 1];
            }

            int modalCount = topPage.Navigation.ModalStack.Count;
            if (modalCount > 0)
            {
                topPage = topPage.Navigation.ModalStack[modalCount - 1];
            }

            if (topPage is NavigationPage)
            {
                topPage = ((NavigationPage)topPage).CurrentPage;
            }

            return topPage;
        }
  
        public void UpdateSchemaChangeLog(String logLine)
        {
            lock (SchemaChangeLogLock)
            {
                if (logLine == null)
                {
                    return;
                }

                SchemaChangeLog.AppendLine(logLine);
            }
            // The page is awaited outside the lock: the page reads the log on the main thread
            // while it appears, and the main thread is what builds the page.
            SchemaChangePage page = SchemaChangePage.Instance().Result;
            page.RefreshChangeLog();
        }

        public string ReadSchemaChangeLog()
        {
            lock (SchemaChangeLogLock)
            {
                return SchemaChangeLog.ToString();
            }
        }

        public void ResetSchemaChangeLog()
        {
            lock (SchemaChangeLogLock)
            {
                SchemaChangeLog.Clear();
            }
        }

        public static bool InitializedCenterThisAppSession { get; private set; } = false;

        public bool ShouldDisableCrashReporting
        {
            get
            {
                IDictionary<string, object> localPropsNoSesh = Properties;
                bool ignoreCrashes = localPropsNoSesh.ContainsKey(XamPropIgnoreCrashes) && (bool)localPropsNoSesh[XamPropIgnoreCrashes];
                bool alwaysSend = localPropsNoSesh.ContainsKey(XamPropAlwaysSendCrashes) && (bool)localPropsNoSesh[XamPropAlwaysSendCrashes];
                return ignoreCrashes && !alwaysSend;
            }
        }

        public void AppCenterStart()
        {
            if (ShouldDisableCrashReporting)
            {
                log.Info($"Crash reporting is disabled...");
                Crashes.SetEnabledAsync(false).ContinueWith((Task enabled) =>
                {
                    _ = RemoveAllMinidumps();
                });
                return;
            }

            if (InitializedCenterThisAppSession)
            {
                log.Info($"Crash reporting is already enabled...");
                Crashes.SetEnabledAsync(true);
                return;
            }

            InitializedCenterThisAppSession = true;

            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;

            Crashes.ShouldProcessErrorReport = ShouldProcess;
            Crashes.ShouldAwaitUserConfirmation = ShouldAwaitUserConfirmation;
            Crashes.GetErrorAttachments = (ErrorReport errorReport) =>
            {
                return GetErrorAttachments().GetAwaiter().GetResult();
            };

            int secs = XamPropANRWatchdogTimeoutSecsDefault;

            Task.Run(async () =>
            {
                while (true)
                {
                    TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
                    Device.BeginInvokeOnMainThread(() => { Garnovia.sftool.pingANRWatchdogThread(); tcs.SetResult(true); });
                    await tcs.Task;
                    await Task.Delay(secs * 500);
                }
            });

            Garnovia.sftool.initDroidANRWatchdog(secs);

            string appSecret = "APPCENTER_APP_SECRET_PLACEHOLDER";
            AppCenter.Start(appSecret, typeof(Analytics), typeof(Crashes), typeof(Distribute));
            Crashes.SetEnabledAsync(true);
            log.Info($"Crash reporting is now enabled...");

            AppCenter.GetInstallIdAsync().ContinueWith((Task<Guid?> installId) =>
            {
                AppCenterLog.Info(LogTag, "AppCenter.InstallId=" + installId.Result.ToString());
            });

            Crashes.HasCrashedInLastSessionAsync().ContinueWith((Task<bool> hasCrashed) =>
            {
                bool crashed = hasCrashed.Result;
                log.Info($"Crashes.HasCrashedInLastSession : {crashed}");
                AppCenterLog.Info(LogTag, $"Crashes.HasCrashedInLastSession={crashed}");
                if (!hasCrashed.Result)
                {
                    _ = RunMinidumpCleanupIfNecessary();
                }
            });

            Crashes.GetLastSessionCrashReportAsync().ContinueWith(
                (Task<ErrorReport> report) =>
                {
                    string stackTrace = report.Result?.StackTrace;
                    log.Info($"Crashes.LastSessionCrashReport.StackTrace : {stackTrace}");
                    AppCenterLog.Info(LogTag, $"Crashes.LastSessionCrashReport.StackTrace={stackTrace}");
                }
            );
        }

        private static async Task RemoveAllMinidumps()
        {
            await RunMinidumpCleanupIfNecessary();
            try
            {
                string docFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                if (docFolderPath == null)
                {
                    docFolderPath = ".";
                }

                string destinationMinidumpPath = docFolderPath + "/" + CrashHandlerSetup.MinidumpPrefix + "/new";
                IPulsarFolder destination = await FileUtil.GetFolderFromPathAsync(destinationMinidumpPath);
                if (destination != null)
                {
                    List<IPulsarFile> files = await destination.GetFilesAsync();
                    foreach (IPulsarFile file in files)
                    {
                        string name = System.IO.Path.GetExtension(file.name).ToLower();
                        if (name == ".dmp")
                        {
                            await file.DeleteAsync();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                log.Error($"RemoveAllMinidumps: ${exc.Message}");
            }
        }

        private static async Task RunMinidumpCleanupIfNecessary()
        {
            try
            {
                string docFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                if (docFolderPath == null)
                {
                    docFolderPath = ".";
                }

                string destinationMinidumpPath = docFolderPath + "/" + CrashHandlerSetup.MinidumpPrefix + "/new";
                string pendingMinidumpPath = docFolderPath + "/" + CrashHandlerSetup.MinidumpPrefix + "/pending";

                IPulsarFolder destination = await FileUtil.GetFolderFromPathAsync(destinationMinidumpPath);
                if (destination == null)
                {
                    return;
                }

                IPulsarFolder pending = await FileUtil.GetFolderFromPathAsync(pendingMinidumpPath);
                if (pending == null)
                {
                    return;
                }

                List<IPulsarFile> files = await pending.GetFilesAsync();
                foreach (IPulsarFile pendingFile in files)
                {
                    string name = System.IO.Path.GetExtension(pendingFile.name).ToLower();
                    if (name == ".dmp")
                    {
                        await pendingFile.CopyAsync(destination, null, CollisionOption.ReplaceExisting);
                        await pendingFile.DeleteAsync();
                    }
                }
            }
            catch (Exception exc)
            {
                log.Error($"RunMinidumpCleanupIfNecessary: ${exc.Message}");
            }
        }

        private static void SendingErrorReportHandler(object sender, SendingErrorReportEventArgs e)
        {
            log.Info($"Sending error report...");
            AppCenterLog.Info(LogTag, "Sending error report");
            ErrorReport report = e.Report;
            if (report.StackTrace != null)
            {
                AppCenterLog.Info(LogTag, report.StackTrace.ToString());
            }
            else if (report.AndroidDetails != null)
            {
                AppCenterLog.Info(LogTag, report.AndroidDetails.ThreadName ?? UnknownThreadName);
            }
        }

        public static readonly string UnknownThreadName = "UnknownThread";

        private static void SentErrorReportHandler(object sender, SentErrorReportEventArgs e)
        {
            AppCenterLog.Info(LogTag, "Sent error report");
            ErrorReport report = e.Report;

            if (report.StackTrace != null)
            {
                AppCenterLog.Info(LogTag, report.StackTrace.ToString());
            }
            else
            {
                AppCenterLog.Info(LogTag, "No system exception was found");
            }

            if (report.AndroidDetails != null)
            {
                AppCenterLog.Info(LogTag, report.AndroidDetails.ThreadName ?? UnknownThreadName);
            }
        }

        private static void FailedToSendErrorReportHandler(object sender, FailedToSendErrorReportEventArgs e)
        {
            log.Info("Failed to send error report: " + (e.Exception as Exception)?.Message);
            AppCenterLog.Info(LogTag, "Failed to send error report");
            ErrorReport report = e.Report;

            if (report.StackTrace != null)
            {
                AppCenterLog.Info(LogTag, report.StackTrace.ToString());
            }
            else if (report.AndroidDetails != null)
            {
                AppCenterLog.Info(LogTag, report.AndroidDetails.ThreadName ?? UnknownThreadName);
            }

            if (e.Exception != null)
            {
                AppCenterLog.Info(LogTag, "There is an exception associated with the failure");
            }
        }
        private bool ShouldProcess(ErrorReport report)
        {
            AppCenterLog.Info(LogTag, "Determining whether to process error report");
            // return flag here to indicate if error report processing is wanted given error report content and logic
            return true;
        }

        // Here, we override the default behavior and afford user-driven choice whether or not to send the crash reports.
        private bool ShouldAwaitUserConfirmation()
        {
            IDictionary<string, object> localPropsNoSesh = Properties;
            if (localPropsNoSesh.ContainsKey(XamPropAlwaysSendCrashes) && (bool)localPropsNoSesh[XamPropAlwaysSendCrashes])
            {
                log.Info($"Will always send crash data...");
                return false;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(
                "Crash detected. Send crash reports?", null, null, "Send", "Always Send", "Never Send"
                    ).ContinueWith(async arg =>
                    {
                        string answer = arg.Result;
                        UserConfirmation userConfirmationSelection = UserConfirmation.DontSend;
                        if (answer == "Send")
                        {
                            userConfirmationSelection = UserConfirmation.Send;
                        }
                        else if (answer == "Always Send")
                        {
                            userConfirmationSelection = UserConfirmation.AlwaysSend;
                            localPropsNoSesh[XamPropAlwaysSendCrashes] = true;
                            await SavePropertiesAsync();
                        }
                        else if (answer == "Never Send")
                        {
                            localPropsNoSesh[XamPropIgnoreCrashes] = true;
                            await SavePropertiesAsync();
                            await Crashes.SetEnabledAsync(false);
                        }

                        log.Info($"User selected confirmation option: \"" + answer + "\"");
                        AppCenterLog.Info(LogTag, "User selected confirmation option: \"" + answer + "\"");

                        Task.Run(() =>
                        {
                            Crashes.NotifyUserConfirmation(userConfirmationSelection);
                        });
                    }
                    );
            }
            );

            return true;
        }

        private async Task<IEnumerable<ErrorAttachmentLog>> GetErrorAttachments()
        {
            IDictionary<string, object> localPropsNoSesh = Properties;
            IPulsarFolder destFolder = await FileUtil.GetApplicationGarnoviaDirectory();
            string logsZippedName = "logs.zip";
            string buildAndDeviceInfo;
            try
            {
                buildAndDeviceInfo = (localPropsNoSesh.ContainsKey(XamPropBuildAndDeviceInfo) ?
                    (string)localPropsNoSesh[XamPropBuildAndDeviceInfo] : "") ?? "";
            }
            catch (Exception)
            {
                buildAndDeviceInfo = "";
            }

            IPulsarFile zippedLogsFile = null;
            List<string> logs = await ErrorUtil.GATHER_LOGS();
            try
            {
                zippedLogsFile = await ZipUtil.ZipFilesToPath(logs, destFolder, logsZippedName);
            }
            catch (Exception e)
            {
                log.Error($"problem zipping up log files {e}");
            }

            ErrorAttachmentLog logsAttachment = null;
            if (zippedLogsFile != null)
            {
                var data = await zippedLogsFile.ReadAllDataAsync();
                logsAttachment = ErrorAttachmentLog.AttachmentWithBinary(data, logsZippedName, "application/zip");
            }

            List<ErrorAttachmentLog> attachments = new List<ErrorAttachmentLog> {
                ErrorAttachmentLog.AttachmentWithText(buildAndDeviceInfo ?? "", "Info.txt"),
            };
            if (logsAttachment != null)
            {
                attachments.Add(logsAttachment);
            }

            return attachments.ToArray();
        }
    }
}
