using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;

namespace xpulsar.Droid
{
    /// <summary>
    /// Background location updates. MainActivity starts it with the update interval and minimum
    /// distance as extras and binds to it; each fix is kept in Location, stored through Utils and
    /// raised as LocationChanged.
    /// </summary>
    [Service(Name = "xpulsar.Droid.LocationUpdatesService")]
    public class LocationUpdatesService : Service, ILocationListener
    {
        public const string ExtraSecondsBetweenUpdate = "secondsBetweenUpdate";
        public const string ExtraMinimumDistanceChange = "minimumDistanceChange";

        public string Tag = "LocationUpdatesService";

        public event EventHandler<LocationChangedEventArgs> LocationChanged;

        /// <summary>
        /// The last fix, or null before the first one.
        /// </summary>
        public Location Location { get; set; }

        private IBinder binder;
        private LocationManager locationManager;

        public override void OnCreate()
        {
            base.OnCreate();
            binder = new LocationUpdatesServiceBinder(this);
            locationManager = (LocationManager)GetSystemService(LocationService);
        }

        public override IBinder OnBind(Intent intent)
        {
            return binder;
        }

        /// <summary>
        /// Each start replaces the previous request with the interval and distance it carries.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            var extras = intent?.Extras;
            if (extras != null)
            {
                var secondsBetweenUpdate = extras.GetInt(ExtraSecondsBetweenUpdate, 0);
                var minimumDistanceChange = extras.GetFloat(ExtraMinimumDistanceChange, 0);
                RequestLocationUpdates(secondsBetweenUpdate, minimumDistanceChange);
            }
            return StartCommandResult.Sticky;
        }

        public void RequestLocationUpdates(int secondsBetweenUpdate, float minimumDistanceChange)
        {
            log.Info($"{Tag}: requesting location updates every {secondsBetweenUpdate} s, {minimumDistanceChange} m.");
            Utils.SetRequestingLocationUpdates(this, true);
            locationManager.RemoveUpdates(this);
            Location = locationManager.GetLastKnownLocation(LocationManager.GpsProvider) ?? Location;
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, secondsBetweenUpdate * 1000L, minimumDistanceChange, this);
        }

        public void RemoveLocationUpdates()
        {
            locationManager.RemoveUpdates(this);
            Utils.SetRequestingLocationUpdates(this, false);
        }

        public void OnLocationChanged(Location location)
        {
            Location = location;
            Utils.SetLastLocation(this, location);
            LocationChanged?.Invoke(this, new LocationChangedEventArgs(location));
        }

        public override void OnDestroy()
        {
            RemoveLocationUpdates();
            base.OnDestroy();
        }
    }
}
