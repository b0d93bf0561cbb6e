/*
 * Binder that holds a LocationUpdatesService and returns it from GetLocationUpdatesService, so a
 * bound client in the same process can call the service directly.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Locations;
using Android.Preferences;
using Java.Lang;

/// <summary>
/// For the android location, this is: https://developer.android.com/training/location/receive-location-updates
/// </summary>

namespace xpulsar.Droid
{
    public class LocationUpdatesServiceBinder : Binder
    {
        private readonly LocationUpdatesService service;
        public LocationUpdatesServiceBinder(LocationUpdatesService service)
        {
            this.service = service;
        }

        public LocationUpdatesService GetLocationUpdatesService()
        {
            return service;
        }
    }
}
