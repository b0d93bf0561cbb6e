/*
 * Shows local notifications after a delay. ScheduleNotification makes sure the channel exists,
 * hands out the next id and posts Show to the main looper. Show builds a notification whose tap
 * reopens MainActivity and then raises NotificationReceived. A scheduled notification exists only
 * as a callback posted in this process, so it lives only as long as the process does.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using xpulsar.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.NotificationManager_Droid))]
namespace xpulsar.Droid
{
    /// <summary>
    /// Local reminders: a scheduled notification is shown on the reminder channel once its delay
    /// has passed, and opens the app when tapped. NotificationReceived is raised as it is shown.
    /// </summary>
    public class NotificationManager_Droid : INotificationManager
    {
        public static readonly string CHANNEL_ID = "pulsar_local_notification_channel";

        /// <summary>
        /// Set by Initialize, so the first ScheduleNotification creates the channel and later calls
        /// skip that step.
        /// </summary>
        bool channelInitialized;
        /// <summary>
        /// Last id handed out; the first schedule returns 1.
        /// </summary>
        int messageId;

        public event EventHandler NotificationReceived;

        public void Initialize()
        {
            // Notification channels exist only from Android O (API 26) on.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channel = new NotificationChannel(CHANNEL_ID, "Reminders", NotificationImportance.Default)
                {
                    Description = "Reminders scheduled by the app appear in this channel"
                };
                var notificationManager = (NotificationManager)MainActivity.ActivityContext.GetSystemService(Context.NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
            channelInitialized = true;
        }

        public int ScheduleNotification(string title, string message, int delayInMinutes)
        {
            if (!channelInitialized)
            {
                Initialize();
            }

            var id = ++messageId;
            // Long arithmetic keeps large delays from overflowing an int. Example: a delay of 5
            // gives 5 * 60 * 1000 = 300000 ms.
            new Handler(Looper.MainLooper).PostDelayed(() => Show(id, title, message), delayInMinutes * 60L * 1000L);
            return id;
        }

        void Show(int id, string title, string message)
        {
            var intent = new Intent(MainActivity.ActivityContext, typeof(MainActivity));
            // ClearTop closes any activities above an existing MainActivity, so the tap returns to
            // it instead of stacking a new one.
            intent.AddFlags(ActivityFlags.ClearTop);
            // The notification id doubles as the request code, so each scheduled notification gets
            // its own pending intent.
            var pendingIntent = PendingIntent.GetActivity(MainActivity.ActivityContext, id, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var notificationBuilder = new NotificationCompat.Builder(MainActivity.ActivityContext, CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.notification_icon)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(title)
                .SetContentText(message);

            NotificationManagerCompat.From(MainActivity.ActivityContext).Notify(id, notificationBuilder.Build());
            NotificationReceived?.Invoke(this, EventArgs.Empty);
        }
    }
}
