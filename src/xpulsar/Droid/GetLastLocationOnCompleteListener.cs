/*
 * Stores the last-known Location from a completed task on the attached service, or logs a warning
 * under the service's tag.
 */
using System;
using Android.Gms.Tasks;
using Android.Locations;
using Android.Util;
using Java.Lang;

namespace xpulsar.Droid
{
    public class GetLastLocationOnCompleteListener : Java.Lang.Object, IOnCompleteListener
    {
        public LocationUpdatesService Service { get; set; }

        /// <summary>
        /// Service must be set before the task completes, because both branches use it.
        /// </summary>
        public void OnComplete(Task task)
        {
            if (task.IsSuccessful && task.Result != null)
            {
                Service.Location = (Location)task.Result;
            }
            else
            {
                Log.Warn(Service.Tag, "Failed to get location.");
            }
        }
    }
}
