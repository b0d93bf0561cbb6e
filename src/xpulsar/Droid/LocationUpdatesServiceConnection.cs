using System;
using Android.Content;
using Android.OS;

namespace xpulsar.Droid
{
    /// <summary>
    /// MainActivity's connection to the LocationUpdatesService. Binder is set while the service is
    /// connected; the activity raises its LocationServiceConnected / LocationServiceDisconnected
    /// events from here.
    /// </summary>
    public class LocationUpdatesServiceConnection : Java.Lang.Object, IServiceConnection
    {
        private readonly MainActivity activity;

        public LocationUpdatesServiceConnection(MainActivity activity)
        {
            this.activity = activity;
        }

        public LocationUpdatesServiceBinder Binder { get; private set; }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            Binder = service as LocationUpdatesServiceBinder;
            activity.OnLocationServiceConnected(new ServiceConnectedEventArgs { Binder = service });
        }

        /// <summary>
        /// Only called when the service's process is lost, not when the activity unbinds.
        /// </summary>
        public void OnServiceDisconnected(ComponentName name)
        {
            var args = new ServiceConnectedEventArgs { Binder = Binder };
            Binder = null;
            activity.OnLocationServiceDisconnected(args);
        }
    }
}
