// Stand-in for the support and Google libraries: AndroidX.Core, Google.Android.Material.Snackbar, Android.Gms (Common, Tasks) and Firebase (Iid, Messaging: a push is typed on the console), plain.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using StandIn;

namespace AndroidX.Core.App
{
    /// <summary>Permission requests: the stand-in phone grants every permission the app asks for.</summary>
    public static class ActivityCompat
    {
        /// <summary>
        /// Always false in this stub; on Android it depends on the user's earlier answers to the
        /// request.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) =>
            activity.RequestPermissions(permissions, requestCode);
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId) { _notification.ChannelId = channelId; }

            /// <summary>
            /// These setters ignore their arguments in this stub; only the channel, title, text and
            /// content intent reach the built notification.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetColorized(bool colorize) => this;
            public Builder SetColor(int argb) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetPriority(int pri) => this;
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Notification Build() => _notification;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly NotificationManager _manager;

        NotificationManagerCompat(NotificationManager manager) { _manager = manager; }

        public static NotificationManagerCompat From(Context context) =>
            new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));

        public void Notify(int id, Notification notification) => _manager.Notify(id, notification);
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// Always Granted in this stub, whether or not the app asked; Android reports what the user
        /// actually allowed.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
    }

    /// <summary>Content URIs for the app's files: content://authority followed by the file's absolute path.</summary>
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + string.Join("/", file.AbsolutePath.Split('/').Select(Uri.EscapeDataString)));
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>A snackbar prints its text (and its action's label) on the console.</summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        readonly string _text;
        string _action;

        Snackbar(string text) { _text = text; }

        public static Snackbar Make(global::Android.Views.View view, string text, int duration) => new Snackbar(text);

        public Snackbar SetAction(string text, Action<global::Android.Views.View> clickHandler)
        {
            // The click handler is dropped, so the action can never run in this stub.
            _action = text;
            return this;
        }

        public void Show() => StandInConsole.WriteLine("[snackbar] " + _text + (_action != null ? " [" + _action + "]" : ""));
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    /// <summary>The stand-in phone has Google Play services.</summary>
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener : Android.Runtime.IJavaObject
    {
        void OnComplete(Task task);
    }

    public class Task : Java.Lang.Object
    {
        public Task(bool isSuccessful, Java.Lang.Object result)
        {
            IsSuccessful = isSuccessful;
            Result = result;
        }

        public bool IsSuccessful { get; }
        public Java.Lang.Object Result { get; }
    }
}

namespace Firebase.Iid
{
    /// <summary>The app's push token: one made on the phone for the life of the process (no push server is reached).</summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token { get; } = Guid.NewGuid().ToString("N");
    }
}

namespace Firebase.Messaging
{
    /// <summary>
    /// The app's messaging service. A push typed on the console ("push" and a JSON object of
    /// strings: the message's data) is handed to it on the main thread; the service is made for
    /// the first push, and is then given the phone's token as new.
    /// </summary>
    public class FirebaseMessagingService : Service
    {
        static FirebaseMessagingService _service;

        public virtual void OnNewToken(string token) { }
        public virtual void OnMessageReceived(RemoteMessage message) { }

        internal static void Deliver(string json)
        {
            Dictionary<string, string> data;
            try {
                data = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(json);
            } catch (System.Text.Json.JsonException) {
                data = null;
            }
            if (data == null) {
                StandInConsole.WriteLine("(a push is a JSON object of strings, e.g. push {\"title\":\"Hello\",\"body\":\"Text\"})");
                return;
            }
            if (_service == null) {
                var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(FirebaseMessagingService));
                if (type == null) {
                    StandInConsole.WriteLine("(the app has no messaging service)");
                    return;
                }
                _service = (FirebaseMessagingService)Activator.CreateInstance(type);
                _service.OnCreate();
                _service.OnNewToken(Firebase.Iid.FirebaseInstanceId.Instance.Token);
            }
            _service.OnMessageReceived(new RemoteMessage("standin", data));
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification _notification;

        public RemoteMessage(string from, IDictionary<string, string> data, Notification notification = null)
        {
            From = from;
            Data = data;
            _notification = notification;
        }

        public string From { get; }
        public IDictionary<string, string> Data { get; }
        public Notification GetNotification() => _notification;

        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }
}
