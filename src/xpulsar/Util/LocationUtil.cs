/*
 * Keeps the current user's ServiceResource updated with the device's position while field service
 * tracking is on. LocationUtil holds one LocationUpdateListener, which re-checks tracking after
 * every sync-done notification. When both the local setting and the server settings allow it, the
 * listener hooks the activity's location service events, asks for coarse location permission if it
 * is missing and starts the service at the configured interval. Otherwise it stops the service and
 * stays subscribed. Android positions flow through OnDroidLocationChange into OnLocationChanged,
 * which saves latitude, longitude and a timestamp on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.Core.Content;
using Google.Android.Material.Snackbar;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using xpulsar.Droid;
using xpulsar.Models;
using xpulsar.Util;
using ActivityCompat = AndroidX.Core.App.ActivityCompat;


namespace xpulsar.Util
{
    internal class LocationUpdateListener : LUDisposable, IDisposable, IMessageObserver
    {
        /// <summary>
        /// Request code sent with the permission request; Android reports the user's answer to the
        /// activity under this same code.
        /// </summary>
        private int REQUEST_LOCATION_PERMISSION = 1001;

        public LocationUpdateListener()
        {
            // The constructor subscribes at once, so every completed sync re-runs UpdateNow until
            // StopListening or Dispose removes the subscription.
            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_DONE, async (s) => { await this.SyncDoneHandler(s); });
        }

        public void StopListening()
        {
            // Undoes what the constructor and AlwaysOnRequest hooked up: the sync subscription,
            // the handler on the currently bound service if there is one, and both connection
            // event handlers.
            this.UnsubscribeAll<UserSession>();

            if (MainActivity.ActivityContext.LocServiceConnection?.Binder?.GetLocationUpdatesService() is LocationUpdatesService currentService)
            {
                currentService.LocationChanged -= OnDroidLocationChange;
            }

            MainActivity.ActivityContext.LocationServiceConnected -= OnDroidLocationServiceConnected;
            MainActivity.ActivityContext.LocationServiceDisconnected -= OnDroidLocationServiceDisconnected;
        }

        private async Task SyncDoneHandler(object sender)
        {
            await this.UpdateNow();
        }

        public async Task UpdateNow()
        {
            bool isOnSetting = false;
            // isOnSetting starts false and is changed only by GetBoolSetting through its ref
            // parameter.
            bool isOnServer = LocationUtil.FSLLocationTrackingIsOn();

            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingFieldServiceEnabled, ref isOnSetting);

            // Tracking needs both the local setting and the server setting. If either is off,
            // the location service is stopped; this listener stays to check again after each sync.
            if (isOnSetting && isOnServer)
            {
                bool isOkay = await HandleAlwaysOnTrackingRequest();
                
                if (!isOkay)
                {
                    return;
                }

                // The interval comes from server settings in seconds (300 by default), with a
                // minimum distance change of 100.
                uint updateTime = LocationUtil.FSLLocationFrequencyInSeconds();
                await LocationUtil.RegisterForLocationUpdates(updateTime, 100f, OnLocationChanged, OnLocationError);
            }
            else
            {
                LocationUtil.StopLocationService();
            }
        }

        private async Task<bool> HandleAlwaysOnTrackingRequest()
        {
            bool result = await this.AlwaysOnRequest();
            return result;
        }

        void OnDroidLocationServiceDisconnected(object sender, ServiceConnectedEventArgs e)
        {
            log.Warn("[LocationUtil] ServiceDisconnected Event raised unexpectedly!");

            // The location handler is detached only when the event carries a service binder. This
            // disconnect handler is then removed as well, and it is re-added the next time
            // AlwaysOnRequest runs.
            if (e?.Binder as LocationUpdatesServiceBinder is LocationUpdatesServiceBinder binder)
            {
                if (binder.GetLocationUpdatesService() is LocationUpdatesService currentService)
                {
                    currentService.LocationChanged -= OnDroidLocationChange;
                    MainActivity.ActivityContext.LocationServiceDisconnected -= OnDroidLocationServiceDisconnected;
                }
            }
        }

        void OnDroidLocationServiceConnected(object sender, ServiceConnectedEventArgs e)
        {
            log.Debug("[LocationUtil] ServiceConnected Event raised.");
            if (e?.Binder as LocationUpdatesServiceBinder is LocationUpdatesServiceBinder binder)
            {
                if (binder.GetLocationUpdatesService() is LocationUpdatesService currentService)
                {
                    // Removing the handler before adding it keeps exactly one subscription even if
                    // the service connects several times.
                    currentService.LocationChanged -= OnDroidLocationChange;
                    currentService.LocationChanged += OnDroidLocationChange;
                }
            }
        }

        private Task<bool> AlwaysOnRequest()
        {
            // Hook up the connected event
            MainActivity.ActivityContext.LocationServiceConnected -= OnDroidLocationServiceConnected;
            // Each -= before += keeps a single subscription even though UpdateNow runs after every
            // sync.
            MainActivity.ActivityContext.LocationServiceConnected += OnDroidLocationServiceConnected;
            MainActivity.ActivityContext.LocationServiceDisconnected -= OnDroidLocationServiceDisconnected;
            MainActivity.ActivityContext.LocationServiceDisconnected += OnDroidLocationServiceDisconnected;

            // Only coarse location is checked; when it is already granted, no request is made.
            if (ContextCompat.CheckSelfPermission(MainApplication.Current.ApplicationContext, Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted)
            {
                log.Debug("[LocationUtil] User has already granted permission.");
                return Task.FromResult(true);   // SUCCESS!!!
            }

            log.Debug("[LocationUtil] Requesting background location permission.");
            // The request is asynchronous and its answer goes to the activity; this method does
            // not wait for it and returns true.
            this.RequestLocationPermission();

            return Task.FromResult(true);
        }

        void OnDroidLocationChange(object sender, Android.Locations.LocationChangedEventArgs e)
        {
            // Converts the Android location into the plugin's Position so Android service updates
            // go through the same OnLocationChanged handler.
            PositionEventArgs args = new PositionEventArgs(new Position(e.Location.Latitude, e.Location.Longitude));
            this.OnLocationChanged(sender, args);
        }

        private void RequestLocationPermission()
        {
            MainActivity context = MainActivity.ActivityContext;
            string rationale = Resources.AppResources.BackgroundLocationPermissionRequired;
            var COARSE_LOCATION_PERMISSION = new[] { Manifest.Permission.AccessCoarseLocation };

            // Provide an additional rationale to the user if the permission was not granted
            // and the user would benefit from additional context for the use of the permission.
            // For example, if the request has been denied previously.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(context, Manifest.Permission.AccessCoarseLocation))
            {
                // Display a SnackBar with an explanation and a button to trigger the request.
                View view = context.FindViewById(Android.Resource.Id.Content);
                // The permission request is sent only when the user taps the Snackbar action;
                // LengthIndefinite keeps the Snackbar shown until then.
                Snackbar.Make(view, rationale, Snackbar.LengthIndefinite).SetAction(Resources.AppResources.OK,
                        new System.Action<View>(a =>
                        {
                            ActivityCompat.RequestPermissions(context, COARSE_LOCATION_PERMISSION, REQUEST_LOCATION_PERMISSION);
                        })).Show();
            }
            else
            {
                ActivityCompat.RequestPermissions(context, COARSE_LOCATION_PERMISSION, REQUEST_LOCATION_PERMISSION);
            }
        }

        public void OnLocationError(object sender, PositionErrorEventArgs e)
        {
            log.Debug("LocationUtil Error: " + e.Error.ToString());
        }

        public void OnLocationChanged(object sender, PositionEventArgs e)
        {
            // Updates are dropped while there is no session or a sync is running, and also when
            // tracking has since been turned off.
            if (App.currentSession == null || App.currentSession.GetDoSyncRunning())
            {
                return;
            }

            // If tracking is turned off we can just return here regardless of other considerations
            if (!LocationUtil.FSLLocationTrackingIsOn())
            {
                return;
            }

            // The save runs on a thread-pool task that is not awaited, so the location callback
            // returns at once and failures inside the task don't reach the caller.
            var fireAndForget = Task.Run(async () =>
            {
                Position location = e.Position;
                log.Debug(string.Format("Position Updated: {0}, {1}", location.Latitude, location.Longitude));

                string userId = App.currentSession.sessionDetails.UserId;

                // We should only have one service resource that we're interested in updating the location for since someone can't
                // be in more than one place at once.
                string query = "SELECT Id FROM ServiceResource WHERE RelatedRecordId = '" + userId?.Replace("'", "''") + "'";
                // Single quotes in the user Id are doubled before it goes into the query text; for
                // example, ab'c becomes 'ab''c'.
                var sdl = SFSubUtilLocator.SubUtil.ReadSQLList(query);
                if (sdl.Count == 0)
                {
                    log.Warn("FSL Location Update Failed: Unable to locate ServiceResource for current user with ID: " + userId);
                    return;
                }

                // Only the first returned row is used.
                sdl[0].getField("Id", out string serviceResourceId);
                log.Info("FSL Location Update: ServiceResource: " + serviceResourceId);

                // Do this stuff with ObjectSplitPageViewModel - this is cleaner and doesn't have to pick through the layout to figure out what will save and not save.
                ObjectSplitPageViewModel ospvm = await ObjectSplitPageViewModel.Factory("ServiceResource", serviceResourceId, SFLayoutMode.LayoutModeEdit);

                // Coordinates are formatted with the culture returned for en-US, so the saved text
                // does not depend on the device's locale.
                var cultureForLocale = App.currentSession.GetCultureForLocale("en-US");
                string lat = location.Latitude.ToString(cultureForLocale);
                string lon = location.Longitude.ToString(cultureForLocale);

                var updates = new Dictionary<string, string>
                {   
                    { "LastKnownLatitude", lat },
                    { "LastKnownLongitude", lon },
                    { "LastKnownLocationDate", DateUtil.getSalesforceDateTimeGMTFromNow() }
                };

                // Each value is only staged in memory on the detail view model; nothing is written
                // until the save below.
                foreach (string fieldName in updates.Keys)
                {
                    string value;
                    if (updates.TryGetValue(fieldName, out value))
                    {
                        await ((IObjectDataModel)ospvm.DetailPVM).SaveFieldInMemory(fieldName, value, false);
                    }
                }

                // Validation runs over the whole record after staging. On failure the offending
                // field and its message are shown as an alert, and no save happens.
                if (ospvm.DetailPVM.ObjectDidPassValidation(out string badFieldName, out string errorMessage, false))
                {
                    bool showDoubleSaveAlertAgain = false;
                    // false is passed as the double-save alert flag.
                    bool success = await ospvm.DetailPVM.SaveButtonPressedAsync(showDoubleSaveAlertAgain);
                    if (success)
                    {
                        log.Debug("FSL Location Update Success");
                    }
                }
                else
                {
                    await ErrorUtil.ShowAlert(badFieldName, errorMessage);
                    log.Debug("FSL Location Update Failed");
                }
            });
        }
        
        ~LocationUpdateListener()
        {
            // The finalizer passes false, so the Dispose(bool) extension marks the listener
            // disposed and calls ManagedDispose without flushing the pool.
            this.Dispose(false);
        }

        public void Dispose()
        {
            // Drops the sync subscription first. The Dispose(bool) extension then marks the
            // listener disposed, flushes its pool and calls ManagedDispose; on a repeated call the
            // extension returns early at the IsDisposed check.
            this.UnsubscribeAll<UserSession>();
            this.Dispose(true);
        }

        public virtual void ManagedDispose()
        {
        }

        public bool IsDisposed { get; set; }

        /// <summary>
        /// Incremented when this listener is added to another object's pool and decremented when
        /// that pool flushes; the flush disposes it only once the count falls below 1.
        /// </summary>
        public int RetainCount { get; set; }

        public LUDisposePool Pool { get; set; }
    }

	public class LocationUtil
	{
        /// <summary>
        /// The single shared listener; SetupSyncListener replaces it and DestroySyncListener clears
        /// it.
        /// </summary>
        private static LocationUpdateListener listener;
        public static async Task<Position> GetDevicePositionAsync()
        {
            // Without location permission, an alert offers to open the app settings and the method
            // returns null.
            PermissionStatus permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);

            if (permissionStatus != PermissionStatus.Granted)
            {
                await ErrorUtil.ShowAlertOnce(Resources.AppResources.PermissionNeeded, Resources.AppResources.LocationPermissionNeededString, Resources.AppResources.Cancel, Resources.AppResources.EnableInAppSettings, (yesPressed) =>
                {
                    if (yesPressed)
                    {
                        Xamarin.Essentials.AppInfo.ShowSettingsUI();
                    }
                });

                return null;
            }

            Position position = null;
            IGeolocator locator = Plugin.Geolocator.CrossGeolocator.Current;
            try
            {
                // Waits up to 5 seconds; on a timeout or any other exception the error is logged
                // and position stays null.
                position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(5000), default(System.Threading.CancellationToken), false);
                log.Debug(string.Format("Position Latitude: {0}", position.Latitude));
                log.Debug(string.Format("Position Longitude: {0}", position.Longitude));
            }
            catch (Exception err)
            {
                log.Error("Unable to get location! (" + err.Message + ")");
            }

            return position;
        }

        public static async Task SetupSyncListener()
        {
            // An existing listener is stopped first so it no longer reacts to syncs once it is
            // replaced.
            if (listener != null)
            {
                DestroySyncListener();
            }

            listener = new LocationUpdateListener();
            // Runs an immediate check instead of waiting for the next sync notification.
            await listener.UpdateNow();
        }

        public static void DestroySyncListener()
        {
            listener?.StopListening();
            listener = null;
        }

        public static void StopLocationService()
        {
            MainActivity.ActivityContext.StopLocationService();
        }

        public static async Task<bool> UnregisterForLocationUpdates()
        {
            bool result = false;

            // The listener is stopped before the service so a later sync can't start tracking
            // again; the method then returns true.
            DestroySyncListener();
            MainActivity.ActivityContext.StopLocationService();
            
            result = true;
            return result;
        }

        public static async Task<bool> RegisterForLocationUpdates(uint secondsBetweenUpdate, float minimumDistanceChange, EventHandler<PositionEventArgs> onLocationChanged, EventHandler<PositionErrorEventArgs> onLocationError)
        {
            // Same permission check and settings alert as GetDevicePositionAsync; without
            // permission the service is not started.
            PermissionStatus permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);

            if (permissionStatus != PermissionStatus.Granted)
            {
                await ErrorUtil.ShowAlertOnce(Resources.AppResources.PermissionNeeded, Resources.AppResources.LocationPermissionNeededString,
                                              Resources.AppResources.Cancel, Resources.AppResources.EnableInAppSettings, (yesPressed) =>
                {
                    if (yesPressed)
                    {
                        Xamarin.Essentials.AppInfo.ShowSettingsUI();
                    }
                });
                return false;
            }

            bool result = false;

            MainActivity.ActivityContext.StartLocationService(secondsBetweenUpdate, minimumDistanceChange);

            result = false;
            return result;
        }

        public static async Task CheckForWinRTLocationAccessIfNecessary()
        {
            // Completes at once without doing any work.
            await Task.FromResult(0);
        }

        public static bool FSLLocationTrackingIsOn()
        {
            // Returns false when settings are missing or when the user has the
            // OptOutGeoLocationTracking permission; otherwise IsSendLocationHistory decides.
            Dictionary<string, string> fieldServiceSettings = SFSubUtilLocator.SubUtil.getFieldServiceMobileSettings();
            if (fieldServiceSettings == null)
            {
                return false;
            }

            // Don't actually track the location if the user opts out of the permission
            bool isOptedOut = SFSubUtilLocator.SubUtil.getUserPermission("OptOutGeoLocationTracking");
            if (isOptedOut)
            {
                log.Info("FSL: Not tracking location due to user opt out location permission");
                return false;
            }


            string onStr = "false";
            fieldServiceSettings.TryGetValue("IsSendLocationHistory", out onStr);
            bool isOn = BoolUtil.ToBoolean(onStr);
            return isOn;
        }

        public static uint FSLLocationFrequencyInSeconds()
        {
            Dictionary<string, string> fieldServiceSettings = SFSubUtilLocator.SubUtil.getFieldServiceMobileSettings();
            if (fieldServiceSettings == null)
            {
                return 0;
            }

            string str = null;
            // The setting is in minutes. Example: '10' gives 600 seconds, while a missing,
            // non-numeric or '0' value falls back to 300.
            fieldServiceSettings.TryGetValue("GeoLocationMinUpdateFreqMins", out str);

            uint freq = 0;
            uint parse;
            if (str != null && uint.TryParse(str, out parse))
            {
                freq = parse * 60;  // Convert to seconds
            }

            if (freq == 0)
            {
                freq = 5 * 60;
            }

            return freq;
        }
    }
}
