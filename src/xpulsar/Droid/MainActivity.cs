using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace xpulsar.Droid
{
    /// <summary>
    /// The app's one activity: starts Xamarin.Forms and the App, and holds what the shared code
    /// needs from Android (the activity and application contexts, the location service and the
    /// result of the login web page).
    /// </summary>
    [Activity(MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Request code of the login web page started by LoginPage.InitiateLoginFlow.
        /// </summary>
        const int LoginRequestCode = 42;

        /// <summary>
        /// Set first in OnCreate, so services and pages can use them from then on.
        /// </summary>
        public static MainActivity ActivityContext { get; private set; }
        public static Context AppContext { get; private set; }
        public static Android.App.Application AndroidApplication { get; private set; }

        public event EventHandler<ServiceConnectedEventArgs> LocationServiceConnected;
        public event EventHandler<ServiceConnectedEventArgs> LocationServiceDisconnected;

        /// <summary>
        /// Set while the activity is bound to the LocationUpdatesService.
        /// </summary>
        public LocationUpdatesServiceConnection LocServiceConnection { get; private set; }

        private ConnectivityChangeReceiver connectivityReceiver;

        protected override void OnCreate(Bundle bundle)
        {
            ActivityContext = this;
            AppContext = ApplicationContext;
            AndroidApplication = (Android.App.Application)ApplicationContext;

            base.OnCreate(bundle);

            GeneratedInfo.GENERATED_BUNDLE_VERSION = PackageManager.GetPackageInfo(PackageName, 0).VersionName;

            Forms.Init(this, bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);

            DependencyService.Register<IPDFService, PDFService>();

            // Connectivity is known only from the receiver's broadcasts; until the first one the
            // app counts as offline.
            connectivityReceiver = new ConnectivityChangeReceiver();
            RegisterReceiver(connectivityReceiver, new IntentFilter(ConnectivityManager.ConnectivityAction));

            var container = new DroidContainerDependencyModulesProvider().RegisterModules().Build();
            IoCHelper.Container = container;

            LoadApplication(new App(container));

            PulsarFCMessagingService.InitializePushMessages(this);
            HandlePushNotificationClick(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Intent = intent;
            HandlePushNotificationClick(intent);
        }

        /// <summary>
        /// A tapped push notification opens the activity with the notification's data as extras
        /// ("sid" is the record it is about).
        /// </summary>
        void HandlePushNotificationClick(Intent intent)
        {
            var extras = intent?.Extras;
            if (extras != null && extras.GetBoolean(PulsarFCMessagingService.IS_PUSH_NOTIFICATION, false))
            {
                PushMessaging.HandlePushNotificationClick(extras.GetString("sid"), null);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The login web page's response: the client finishes the login and raises
            // AuthenticationComplete.
            if (requestCode == LoginRequestCode)
            {
                Salesforce.SalesforceClient.CompleteLogin(requestCode, resultCode, data);
            }
        }

        protected override void OnDestroy()
        {
            StopLocationService();
            if (connectivityReceiver != null)
            {
                UnregisterReceiver(connectivityReceiver);
                connectivityReceiver = null;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Starts (or restarts with new values) the location updates and binds to the service;
        /// LocationServiceConnected is raised once it is bound.
        /// </summary>
        public void StartLocationService(uint secondsBetweenUpdate, float minimumDistanceChange)
        {
            var intent = new Intent(this, typeof(LocationUpdatesService));
            intent.PutExtra(LocationUpdatesService.ExtraSecondsBetweenUpdate, (int)secondsBetweenUpdate);
            intent.PutExtra(LocationUpdatesService.ExtraMinimumDistanceChange, minimumDistanceChange);
            StartService(intent);

            if (LocServiceConnection == null)
            {
                LocServiceConnection = new LocationUpdatesServiceConnection(this);
                BindService(new Intent(this, typeof(LocationUpdatesService)), LocServiceConnection, Bind.AutoCreate);
            }
        }

        /// <summary>
        /// Unbinds and stops the location service; does nothing when it is not running.
        /// </summary>
        public void StopLocationService()
        {
            if (LocServiceConnection != null)
            {
                UnbindService(LocServiceConnection);
                LocServiceConnection = null;
            }
            StopService(new Intent(this, typeof(LocationUpdatesService)));
        }

        internal void OnLocationServiceConnected(ServiceConnectedEventArgs args)
        {
            LocationServiceConnected?.Invoke(this, args);
        }

        internal void OnLocationServiceDisconnected(ServiceConnectedEventArgs args)
        {
            LocationServiceDisconnected?.Invoke(this, args);
        }
    }
}
