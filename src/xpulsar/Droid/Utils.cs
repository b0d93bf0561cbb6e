/*
 * Static helpers over the default shared preferences and location text. They record whether
 * location updates are requested, persist the last location with a timestamp, and build display
 * strings.
 */
using System;
using Android.Content;
using Android.Locations;
using Android.Preferences;
using Android.Text.Format;

namespace xpulsar.Droid
{
    public class Utils
    {
        public const string KeyRequestingLocationUpdates = "requesting_location_updates";
        public const string KeyLocationUpdated = "location_updated";
        public const string KeyLocationLat = "location_lat";
        public const string KeyLocationLong = "location_long";

        public static bool RequestingLocationUpdates(Context context)
        {
            // Returns false until SetRequestingLocationUpdates has written the key.
            return PreferenceManager.GetDefaultSharedPreferences(context)
                .GetBoolean(KeyRequestingLocationUpdates, defValue: false);
        }

        public static void SetRequestingLocationUpdates(Context context, bool requestingLocationUpdates)
        {
            // Apply updates the in-memory preferences at once and writes to disk asynchronously.
            PreferenceManager.GetDefaultSharedPreferences(context)
                .Edit()
                .PutBoolean(KeyRequestingLocationUpdates, requestingLocationUpdates)
                .Apply();
        }

        public static void SetLastLocation(Context context, Location loc)
        {
            // A null location leaves the previously stored values untouched.
            if (loc == null)
                return;

            // Coordinates are narrowed to float, so digits beyond about seven significant places
            // can change. The timestamp is in milliseconds since the epoch.
            PreferenceManager.GetDefaultSharedPreferences(context)
                .Edit()
                .PutFloat(KeyLocationLat, (float)loc.Latitude)
                .PutFloat(KeyLocationLong, (float)loc.Longitude)
                .PutLong(KeyLocationUpdated, Java.Lang.JavaSystem.CurrentTimeMillis())
                .Apply();

        }

        public static String GetLocationText(Location location)
        {
            return location != null ? "(" + location.Latitude.ToString() + ", " +
                location.Longitude.ToString() + ")" : "Unknown location";
        }


        public static String GetLocationTitle(Context context)
        {
            // Uses the current time, not the stored timestamp, and the device's date format, so
            // only the date is shown.
            return "Location Updated: " + DateFormat.GetDateFormat(context).Format(new Java.Util.Date());
        }
    }
}
