// Stand-in for Mono.Android's device data: Android.Net, Android.Provider, Android.Database, Android.Telephony, Android.Locations, Android.Media and Android.Text.Format (the phone is on Wi-Fi, holds no calendars, is told its position on the console, and is told there whether a dialled call is made).
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }
}

namespace Android.Net
{
    /// <summary>A URI as Android parses it: scheme, authority, path (null for an opaque URI such as "tel:123").</summary>
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public abstract string Scheme { get; }
        public abstract string Authority { get; }
        public abstract string Path { get; }
        public abstract string Query { get; }
        public abstract string Fragment { get; }

        /// <summary>
        /// Parse(null) throws ArgumentNullException here, where Mono.Android passes the null on to
        /// Java and gets a Java.Lang.NullPointerException.
        /// </summary>
        public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        sealed class StringUri : Uri
        {
            readonly string _text;
            readonly string _scheme, _authority, _path, _query, _fragment;

            public StringUri(string text)
            {
                _text = text;
                string rest = text;
                int hash = rest.IndexOf('#');
                if (hash >= 0) {
                    _fragment = System.Uri.UnescapeDataString(rest.Substring(hash + 1));
                    rest = rest.Substring(0, hash);
                }
                int colon = rest.IndexOf(':');
                int firstSep = rest.IndexOfAny(new[] { '/', '?' });
                if (colon > 0 && (firstSep < 0 || colon < firstSep)) {
                    _scheme = rest.Substring(0, colon);
                    rest = rest.Substring(colon + 1);
                    if (!rest.StartsWith("/", StringComparison.Ordinal))
                        return; // opaque: no authority, path or query
                }
                int q = rest.IndexOf('?');
                if (q >= 0) {
                    _query = System.Uri.UnescapeDataString(rest.Substring(q + 1));
                    rest = rest.Substring(0, q);
                }
                if (rest.StartsWith("//", StringComparison.Ordinal)) {
                    int slash = rest.IndexOf('/', 2);
                    // The authority is kept as written, not percent-decoded like the path, query
                    // and fragment; Android's Authority gives it decoded.
                    _authority = slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2);
                    rest = slash < 0 ? "" : rest.Substring(slash);
                }
                _path = System.Uri.UnescapeDataString(rest);
            }

            public override string Scheme => _scheme;
            public override string Authority => _authority;
            public override string Path => _path;
            public override string Query => _query;
            public override string Fragment => _fragment;
            public override string ToString() => _text;
        }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Ethernet = 9,
        Dummy = 8,
    }

    public class Network : Java.Lang.Object
    {
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type, bool connected)
        {
            Type = type;
            IsConnected = connected;
        }

        public ConnectivityType Type { get; }
        public bool IsConnected { get; }
    }

    /// <summary>The stand-in phone is connected, on Wi-Fi.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        /// <summary>
        /// This always gives a new, connected Wi-Fi NetworkInfo; Android gives null here when no
        /// network is active.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo => new NetworkInfo(ConnectivityType.Wifi, true);
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool MoveToPosition(int position);
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        double GetDouble(int columnIndex);
        void Close();
    }

    /// <summary>A query result with the asked-for columns and no rows.</summary>
    internal sealed class EmptyCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;

        public EmptyCursor(string[] columns) { _columns = columns; }

        public int Count => 0;
        public bool MoveToPosition(int position) => false;
        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);
        /// <summary>
        /// Reading a value throws .NET's IndexOutOfRangeException here, where an Android cursor
        /// that is not on a row throws CursorIndexOutOfBoundsException.
        /// </summary>
        public string GetString(int columnIndex) => throw new IndexOutOfRangeException("the cursor has no rows");
        public int GetInt(int columnIndex) => throw new IndexOutOfRangeException("the cursor has no rows");
        public double GetDouble(int columnIndex) => throw new IndexOutOfRangeException("the cursor has no rows");
        public void Close() { }
    }
}

namespace Android.Provider
{
    public static class CalendarContract
    {
        public static class Calendars
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/calendars");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
            }
        }

        public static class Events
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/events");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string Title = "title";
                public const string Description = "description";
                public const string AllDay = "allDay";
                public const string Dtstart = "dtstart";
                public const string Dtend = "dtend";
            }
        }
    }

    public static class MediaStore
    {
        public static class Files
        {
            public static Android.Net.Uri GetContentUri(string volumeName) => Android.Net.Uri.Parse("content://media/" + volumeName + "/file");
        }
    }
}

namespace Android.Telephony
{
    public enum CallState
    {
        Idle = 0,
        Ringing = 1,
        Offhook = 2,
    }

    [Flags]
    public enum PhoneStateListenerFlags
    {
        None = 0,
        CallStateChanged = 32,
    }

    public class PhoneStateListener : Java.Lang.Object
    {
        public PhoneStateListener() { }
        public virtual void OnCallStateChanged(CallState state, string phoneNumber) { }
    }

    /// <summary>
    /// The phone's calls: listening for the call state tells the listener it is idle; a number
    /// dialled (the system dialer) asks on the console whether the call is made, and a call made
    /// goes off-hook and back to idle for every listener.
    /// </summary>
    public class TelephonyManager : Java.Lang.Object
    {
        static readonly List<PhoneStateListener> _listeners = new List<PhoneStateListener>();

        public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
        {
            lock (_listeners) {
                _listeners.Remove(listener);
                if ((events & PhoneStateListenerFlags.CallStateChanged) != 0)
                    _listeners.Add(listener);
            }
            // The listener is told Idle at once, on the calling thread, before Listen returns;
            // Android delivers the first state later, through the listener's looper.
            if ((events & PhoneStateListenerFlags.CallStateChanged) != 0)
                listener.OnCallStateChanged(CallState.Idle, null);
        }

        /// <summary>The dialer shows the number; the user calls it (any answer) or leaves (empty).</summary>
        internal static void Dial(string number)
        {
            var answer = StandIn.StandInConsole.Ask($"Dialer: {number} - call it? (y: the call is made and ends; empty: back without calling):");
            if (string.IsNullOrWhiteSpace(answer))
                return;
            List<PhoneStateListener> listeners;
            lock (_listeners)
                listeners = new List<PhoneStateListener>(_listeners);
            foreach (var listener in listeners)
                listener.OnCallStateChanged(CallState.Offhook, null);
            System.Threading.Thread.Sleep(2);
            foreach (var listener in listeners)
                listener.OnCallStateChanged(CallState.Idle, null);
        }
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationChangedEventArgs : EventArgs
    {
        public LocationChangedEventArgs(Location location) { Location = location; }

        public Location Location { get; }
    }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
    }

    /// <summary>
    /// The phone's position: asked on the console as "latitude,longitude" when updates are
    /// requested and then once per interval; an empty answer means no fix this time. A listener is
    /// told of a fix that is at least the minimum distance from the last one it was told of.
    /// </summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        readonly Dictionary<ILocationListener, object> _requests = new Dictionary<ILocationListener, object>();
        Location _last;

        /// <summary>
        /// The provider argument is ignored and the last fix from any request comes back, where
        /// Android keeps one last location per provider.
        /// </summary>
        public Location GetLastKnownLocation(string provider) => _last;

        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            var request = new object();
            lock (_requests)
                _requests[listener] = request;
            Location told = null;
            void Fix()
            {
                lock (_requests) {
                    if (!_requests.TryGetValue(listener, out var current) || current != request)
                        return;
                }
                var location = Ask(provider);
                if (location != null) {
                    _last = location;
                    if (told == null || Metres(told, location) >= minDistanceM) {
                        told = location;
                        listener.OnLocationChanged(location);
                    }
                }
                // An interval under one second is raised to one second, so a minTimeMs of 0 still
                // waits 1000 ms between questions; Android takes 0 as updates as fast as they
                // come.
                StandIn.MainLooper.PostDelayed(Fix, TimeSpan.FromMilliseconds(Math.Max(1000, minTimeMs)));
            }
            StandIn.MainLooper.Post(Fix);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (_requests)
                _requests.Remove(listener);
        }

        static Location Ask(string provider)
        {
            while (true) {
                var answer = StandIn.StandInConsole.Ask("Location: latitude,longitude (empty: none):")?.Trim();
                if (string.IsNullOrEmpty(answer))
                    return null;
                var parts = answer.Split(',');
                if (parts.Length == 2
                    && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude)
                    && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude)
                    && Math.Abs(latitude) <= 90 && Math.Abs(longitude) <= 180)
                    return new Location(provider) { Latitude = latitude, Longitude = longitude };
                StandIn.StandInConsole.WriteLine("Not a position: " + answer);
            }
        }

        /// <summary>The great-circle distance between two fixes.</summary>
        static double Metres(Location a, Location b)
        {
            const double radius = 6371000, rad = Math.PI / 180;
            double dLat = (b.Latitude - a.Latitude) * rad, dLon = (b.Longitude - a.Longitude) * rad;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(a.Latitude * rad) * Math.Cos(b.Latitude * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * radius * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
    }

    public static class RingtoneManager
    {
        /// <summary>
        /// Only exactly Notification or Exactly Alarm picks its own URI; every other value,
        /// combinations included, gives the ringtone URI, where Android tests the bits in the order
        /// ringtone, notification, alarm and returns null when none is set.
        /// </summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
            Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Notification ? "notification_sound" : type == RingtoneType.Alarm ? "alarm_alert" : "ringtone"));
    }
}

namespace Android.Text.Format
{
    /// <summary>
    /// GetDateFormat ignores its context and takes the pattern from .NET's current culture, not
    /// from the phone's date settings.
    /// </summary>
    public static class DateFormat
    {
        /// <summary>The short date format of the phone's locale.</summary>
        public static Java.Text.DateFormat GetDateFormat(Context context) =>
            Java.Text.DateFormat.ForPattern(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
    }
}
