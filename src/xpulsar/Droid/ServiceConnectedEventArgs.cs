using System;
using Android.OS;

namespace xpulsar.Droid
{
    /// <summary>
    /// Carries the binder of the service that connected or disconnected.
    /// </summary>
    public class ServiceConnectedEventArgs : EventArgs
    {
        public IBinder Binder { get; set; }
    }
}
