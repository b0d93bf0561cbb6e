using System;
using System.Json;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Util;
using Firebase.Messaging;
using AndroidX.Core.App;
using Xamarin.Auth;
using AndroidX.Core.Content;
using Android.Content.PM;
using Newtonsoft.Json;
using xpulsar.Util;
using xpulsar.Droid;
using Firebase.Iid;
using Android.Gms.Common;

namespace xpulsar
{

    /// <summary>
    /// The service name must match what the manifest registers for the FCM messaging event.
    /// </summary>
    [Service(Name = "xpulsar.PulsarFCMessagingService")]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PulsarFCMessagingService : FirebaseMessagingService
    {
        const string TAG = "PulsarFCMessagingService";

        // New: Notification Push
        public static readonly string CHANNEL_ID = "pulsar_fcm_notification_channel";
        public static readonly int NOTIFICATION_ID = 100;

        public const string IS_PUSH_NOTIFICATION = "isPushNotification";

        //
        // There are cases where FCM cannot deliver push notifications. If the user is not logged in, or if the auth token has been revoked, 
        //   or if an error occurs during FCM registration, we can defer our attempts to register for push notifications with the following global
        //   token. Note that we must be careful of a race where we report the token before it has been set here.
        //
        public static string _currentToken = null;

        public override void OnTaskRemoved(Intent rootIntent)
        {
            base.OnTaskRemoved(rootIntent);
            StopSelf();
        }

        public override void OnNewToken(string token)
        {
            _currentToken = token;
            SetupPushMessaging();
        }

        //
        // Don't depend on OnNewToken alone, they are willing to give us a push token before we've even logged in
        //   In order to avoid a race, you may need to trigger this method, both from OnNewToken and from the push.Register()
        //
        public static void SetupPushMessaging()
        {
            var token = _currentToken;

            if (String.IsNullOrEmpty(token)){
                token = FirebaseInstanceId.Instance.Token; // This can trigger an exception
            }

            if (String.IsNullOrEmpty(token))
            {
                log.Warn(TAG + ": No FCM token available for this device.. Not initialized?");
                return;
            }
            else
            {
                log.Info(TAG + ": refreshed token");
                log.Debug(TAG + ": token available");
            }

            // With no session the account is null and registration is put off until a later call.
            ISalesforceUser account = App.currentSession?.sessionDetails;
            SendRegistrationToServer(token, account);
        }

        // If a token is available this method will register with SFDC
        public static void SendRegistrationToServer(string regId, ISalesforceUser account)
        {
            // clients must logged in to be registered as the device is identified by the auth grant token
            if (account == null) {
                PushMessaging.PushLogger.w("Not logged in, will retry SFDC registration later");
                return;
            }

            // token must have a valid value
            //  NOTE: we cannot send a null token for a re-register
            if (regId != null) {

                var registrationArgs = new System.Collections.Generic.Dictionary<string, JsonValue>();
                registrationArgs.Add(PushMessaging.SERVICE_TYPE, PushMessaging.ANDROID_GCM);
                // Needs MainActivity to have set ActivityContext; otherwise this throws.
                var context = MainActivity.ActivityContext;
                registrationArgs.Add(PushMessaging.APPLICATION_BUNDLE, context.PackageName);

                // Do the registration
                PushMessaging.RegisterSFDCPushNotification(regId, registrationArgs, account);
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            if (message != null)
            {
                log.Debug(TAG + ": From: " + message.From);

                string messageBody, messageTitle, timestamp;
                var data = message.Data ?? new System.Collections.Generic.Dictionary<string, string>();

                // An "sfdc" payload replaces the whole data map with its fields; any other keys in
                // the message are dropped.
                if (data.TryGetValue("sfdc", out string sfdcData))
                {
                    var customNotification = JsonConvert.DeserializeObject<SfdcCustomNotification>(sfdcData);
                    data = customNotification?.toDictionary() ?? new System.Collections.Generic.Dictionary<string, string>();
                }

                if (!data.TryGetValue("timestamp", out timestamp))
                {
                    // Local time .. Keeping the existing behavior
                    timestamp = DateUtil.getSalesforceDateTimeGMTFromNow();
                }

                // Title lookup order: alertTitle, then title, then the notification block, then an
                // empty string; the body follows the same order.
                if (!data.TryGetValue("alertTitle", out messageTitle) && !data.TryGetValue("title", out messageTitle))
                {
                    messageTitle = message.GetNotification()?.Title ?? "";
                }
                if (!data.TryGetValue("alertBody", out messageBody) && !data.TryGetValue("body", out messageBody))
                {
                    messageBody = message.GetNotification()?.Body ?? "";
                }

                log.Debug(TAG + ": Notification Message Body: " + messageBody);

                // build a local notification
                SendNotification(messageTitle, messageBody, data);

                // Add to the inbox
                PushMessaging.AddLocalNotification(messageTitle, messageBody, timestamp, data);
            }
        }

        void SendNotification(string messageTitle, string messageBody, System.Collections.Generic.IDictionary<string, string> data)
        {
            var intent = new Intent(this, typeof(MainActivity));
            // ClearTop reuses a MainActivity already running instead of stacking a new one.
            intent.AddFlags(ActivityFlags.ClearTop);
            foreach (var key in data.Keys) {
                intent.PutExtra(key, data[key]);
            }
            intent.PutExtra(IS_PUSH_NOTIFICATION, true);

            // A fixed request code and notification id mean each new push replaces the previous
            // notification and its pending intent.
            var pendingIntent = PendingIntent.GetActivity(this, NOTIFICATION_ID, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            var notificationBuilder = new NotificationCompat.Builder(this, CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.notification_icon)
                .SetColorized(true)
                .SetColor(Resource.Color.colorPrimary)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .SetPriority((int)NotificationPriority.Max);

            if (!String.IsNullOrEmpty(messageTitle))
                notificationBuilder.SetContentTitle(messageTitle);
            if(!String.IsNullOrEmpty(messageBody))
                notificationBuilder.SetContentText(messageBody);
            var notificationManager = NotificationManagerCompat.From(this);
            notificationManager.Notify(NOTIFICATION_ID, notificationBuilder.Build());
        }

        //
        // New Custom Notifications
        //
        public static void InitializePushMessages(Context context)
        {
            // Without Play Services no channel is created, and notifications on Android O and
            // later are not shown.
            if (IsPlayServicesAvailable()) {
                CreateNotificationChannel();                
            }
        }

        static bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(MainActivity.ActivityContext);
            if (resultCode != ConnectionResult.Success)
            {
                log.Warn("Google Play Services is not available. Notifications may not be enabled.");
                return false;
            }

            return true;
        }

        static void CreateNotificationChannel()
        {
            // Notification channels exist only from Android O (API 26); on older versions the
            // builder priority is used.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channel = new NotificationChannel(CHANNEL_ID,
                    "FCM Notifications", NotificationImportance.Max)
                {
                    Description = "Firebase Cloud Messages appear in this channel"
                };

                var notificationManager = (NotificationManager)MainActivity.ActivityContext.GetSystemService(Context.NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
        }
    }

    /// <summary>
    /// Shape of the JSON inside the "sfdc" data key.
    /// </summary>
    public class SfdcCustomNotification
    {
        [System.ComponentModel.DefaultValue(0)]
        public int badge { get; set; }
        public string uid { get; set; }
        public string alert { get; set; }
        public string alertBody { get; set; }
        public string alertTitle { get; set; }
        public string nid { get; set; }
        public string sid { get; set; }
        public string notifType { get; set; }
        public string timestamp { get; set; }

        /// <summary>
        /// Null fields are stored as null values, so TryGetValue then finds the key with a null
        /// value and the title and body fallbacks are skipped.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> toDictionary()
        {
            var result = new System.Collections.Generic.Dictionary<string, string>();
            result["badge"] = $"{badge}";
            result["uid"] = uid;
            result["alert"] = alert;
            result["alertBody"] = alertBody;
            result["alertTitle"] = alertTitle;
            result["nid"] = nid;
            result["sid"] = sid;
            result["notifType"] = notifType;
            result["timestamp"] = timestamp;
            return result;
        }
    }
}
