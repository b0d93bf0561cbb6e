using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using xpulsar.CustomRenderedControls;
using Xamarin.Auth;
using Xamarin.Forms;
using System.Net.Http;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using NodaTime;
using Plugin.Permissions;
using PCLStorage;
using xpulsar;
using xpulsar.OnlineStatus;
using xpulsar.Views.Controls;
using Resources;
using System.IO.Compression;
using Newtonsoft.Json.Linq;
using Debug = System.Diagnostics.Debug;

namespace xpulsar.Util
{
    public static class AppUtil
    {
        private const string UPGRADE_REQUIRED_TITLE = "Update Required";
        private const string UPGRADE_REQUIRED_MESSAGE = "You need to update Pulsar before continuing.";
        private const string DEVICE_BLOCKED_TITLE = "Device Blocked";
        private const string DEVICE_BLOCKED_MESSAGE = "Your admin blocked Pulsar from running on this device. Please contact your admin to gain access to Pulsar.";
        private const string USER_BLOCKED_TITLE = "User Blocked";
        private const string USER_BLOCKED_MESSAGE = "This user account is blocked. Please contact your admin to gain access to Pulsar.";

        /// <summary>
        /// Checks to see if the app needs to be upgraded, returns true if upgrade is needed
        /// </summary>
        /// <returns>the app upgrade status</returns>
        public static async Task<bool> pulsarAppNeedsUpgrade()
        {
            var appCheckNeedsUpgradeVersionString = "";
            // Without the minimum-version setting, or with an empty value, no upgrade is ever
            // required.
            var foundUpgradeTargetVersionSetting = Setting.Instance.GetSetting(Setting.kPulsarSettingAppVersionMinimum, ref appCheckNeedsUpgradeVersionString);
            if (foundUpgradeTargetVersionSetting)
            { // We have a set version to check
                if (appCheckNeedsUpgradeVersionString.Length > 0)
                {
                    var currentAppVersionString = GeneratedInfo.GENERATED_BUNDLE_VERSION;
                    if (currentAppVersionString.Length == 0)
                    {
                        // Without a build version there is nothing to compare, so the app is
                        // allowed to continue.
                        return false; // Could not find the app version to compare against, try to let the app continue.
                    }

                    var compareVersionStatus = StringUtil.CompareVersionString(currentAppVersionString,
                        appCheckNeedsUpgradeVersionString);
                    // Only -1 (current version lower than the minimum) forces the prompt. Equal or
                    // higher versions pass.
                    if (compareVersionStatus == -1)
                    {
                        log.Info($"app upgrade required: ({currentAppVersionString},{appCheckNeedsUpgradeVersionString})");
                        // App needs an upgrade!
                        await ViewUtil.HideHudIfPossible();
                        await ErrorUtil.ShowAlert(
                            UPGRADE_REQUIRED_TITLE,
                            UPGRADE_REQUIRED_MESSAGE,
                            AppResources.AppUtil_pulsarAppNeedsUpgrade_Not_Now,
                            UPGRADE_BUTTON_TITLE,
                            (bool yespressed) =>
                            {
                                if (yespressed)
                                {
                                    Device.OpenUri(App.StoreUri);
                                }
                            });
                        // Returns true even when the user picks "Not Now", so the caller still
                        // treats the app as needing an upgrade.
                        return true;
                    }
                }
            }
            return false;
        }

        private static string UPGRADE_BUTTON_TITLE = AppResources.Update;

        public static async Task<bool> pulsarUserIsBlocked(bool withUserInteraction = true)
        {
            var appCheckBlockedUsersString = "";
            var foundBlockedUsersSetting =
                Setting.Instance.GetSetting(Setting.kPulsarSettingBlockedUsers, ref appCheckBlockedUsersString);
            if (foundBlockedUsersSetting)
            {
                var appCheckBlockedUsersLowerCase = appCheckBlockedUsersString.ToLower();
                HashSet<string> blockedUserSet;
                // Both the list and the username are lowercased, so the match ignores case.
                // Entries may be separated by ',' or ';'.
                StringUtil.ParseStringToSet(appCheckBlockedUsersLowerCase, out blockedUserSet, true, true, ",;", false);

                string currentUser = App.currentSession.sessionDetails.Username.ToLower();
                // This is an exact match against the whole username, unlike the device check,
                // which matches substrings.
                if (blockedUserSet.Contains(currentUser))
                {
                    // user is blocked
                    if (withUserInteraction)
                    {
                        await ViewUtil.HideHudIfPossible();
                        await ErrorUtil.ShowAlert(
                            USER_BLOCKED_TITLE,
                            USER_BLOCKED_MESSAGE);
                    }
                    return true;
                }
            }

            return false;
        }
            
        public static async Task<bool> pulsarAppBlockedOnDevice(bool withUserInteraction = true)
        {
            var appCheckBlockedDevicesString = "";
            var foundBlockedDevicesSetting = Setting.Instance.GetSetting(Setting.kPulsarSettingBlockedDevices, ref appCheckBlockedDevicesString);
            if (foundBlockedDevicesSetting)
            {
                var appCheckBlockedDevicesLowerCase = appCheckBlockedDevicesString.ToLower();
                HashSet<string> blockedDeviceSet;
                // The list is parsed the same way as the blocked users, lowercased and split on
                // ',' or ';'.
                StringUtil.ParseStringToSet(appCheckBlockedDevicesLowerCase, out blockedDeviceSet, true, true, ",;", false);
                
                string currentDeviceModel = DependencyService.Get<IDeviceInfo>().HWModel().ToLower();
                ErrorUtil.LUAssert(!String.IsNullOrWhiteSpace(currentDeviceModel));

                // Find all matches (includes manufacturermodel
                List<string> deviceMatches = blockedDeviceSet.Where((x) => x.Contains(currentDeviceModel)).ToList();

                if (deviceMatches.Count > 0)
                {
                    // device is blocked
                    if (withUserInteraction)
                    {
                        await ViewUtil.HideHudIfPossible();
                        await ErrorUtil.ShowAlert(
                            DEVICE_BLOCKED_TITLE,
                            DEVICE_BLOCKED_MESSAGE);
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the status for every permission asked about. Already-granted ones keep their
        /// checked status, and requested ones are overwritten with the result of the prompt. If an
        /// exception occurs, the dictionary holds only the statuses gathered so far.
        /// </summary>
        public static async Task<Dictionary<Permission, PermissionStatus>> CheckAppPermissions(List<Permission> permsList, string requestMessage = null)
        {
            var allPermissionsDict = new Dictionary<Permission, PermissionStatus>();

            try {
                var permissionsToRequestList = new List<Permission>();
                var permissionsToClarifyList = new List<Permission>();

                // Filter out and sort the permissions by if we need to request it (first) or clarify it (second.)
                foreach (var perm in permsList)
                {
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync(perm);
                    if (status != PermissionStatus.Granted)
                    {
                        // A permission that needs a rationale is still requested. It also goes on
                        // the clarify list, which decides whether the explanatory alert is shown
                        // first.
                        var shouldClarifyRequest = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(perm);
                        if (shouldClarifyRequest)
                            permissionsToClarifyList.Add(perm);
                        permissionsToRequestList.Add(perm);
                    }
                    allPermissionsDict[perm] = status;
                }

                if (permissionsToRequestList.Count > 0)
                {
                    // The explanation appears only when a message was supplied and at least one
                    // permission needs a rationale.
                    if (requestMessage != null && permissionsToClarifyList.Count > 0)
                    {
                        await ErrorUtil.ShowAlert(AppResources.AppUtil_CheckAppPermissions_App_Permissions_Request, requestMessage);
                    }

                    var requestedPermissionsDict = await CrossPermissions.Current.RequestPermissionsAsync(
                        permissionsToRequestList.ToArray());

                    foreach (var requestedResult in requestedPermissionsDict)
                    {
                        allPermissionsDict[requestedResult.Key] = requestedResult.Value;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error($"Exception caught: {e.Message}");
            }
            return allPermissionsDict;
        }

        /**
         * Attempts to perform the action described by {@code callback}. If the permission is not granted, a permission
         * prompt is displayed to the user. If the permission is granted after displaying the prompt, then the action
         * is re-attempted and {@code true} is returned (which means the action was performed). Otherwise, {@code false}
         * is returned.
         */
        public static async Task<bool> AskPermissionAndExecute(Permission permission, Func<Task> callback)
        {
            if (await ExecuteIfPermissionGranted(permission, callback))
            {
                return true;
            }

            // Acquire permission and try again if the user accepts.
            await ShowPermissionAlert(permission);
            await CrossPermissions.Current.RequestPermissionsAsync(permission);
            return await ExecuteIfPermissionGranted(permission, callback);
        }

        private static async Task<bool> ExecuteIfPermissionGranted(Permission permission, Func<Task> callback)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                return false;
            }

            await callback();
            return true;
        }

        public static async Task ShowPermissionAlert(Permission permission)
        {
            // Keeps only the text before the first '-' and then appends "- " plus the permission
            // name. Camera uses a localized name, and other permissions use their enum name.
            var permissionRequestMessage = AppResources.AppPermissionRequestMessage.Split("-").First();
            var permName = "- " + (permission == Permission.Camera ? AppResources.Camera : permission.ToString());

            await ErrorUtil.ShowAlert(AppResources.AppUtil_CheckAppPermissions_App_Permissions_Request, $"{permissionRequestMessage}{permName}");
        }

        /// <summary>
        /// Runs the action and logs any failure instead of throwing. The optional alert is reached
        /// only when the callback threw.
        /// </summary>
        public static async Task AttemptDeviceAction(Permission permission, Func<Task> callback, bool showFailureAlert = false)
        {
            try
            {
                await callback();
                return;
            }
            catch (UnauthorizedAccessException)
            {
                log.Error($"Attempt to access {permission} without allowing permission.");
            }
            catch (Exception e)
            {
                log.Error($"Attempt to access {permission} failed. Exception: {e.Message}");
            }

            if (showFailureAlert)
            {
                await ShowPermissionAlert(permission);
            }
        }


        public static bool OfflineTimeLimitDaysExceeded(ISalesforceUser user, bool withUserInteraction = true)
        {
            // If they don't even exist, then the only possible result is that the session will get deleted,
            // so we can treat this as being under the limit.
            if (user == null)
                return false;

            // If the user is online, then we will always effectively treat the session as if it's
            // under the offline limit.
            if (NetworkUtil.HasConnectivity() && OnlineManager.Instance.OnlineEnabled)
                return false;

            {
                // We know the user is offline, so we need to check whether the last time they
                // were authenticated is older than the configured POD limit.

                double offlineLimitDays = -1;
                var foundOfflineLimitSetting = Setting.Instance.GetDoubleSetting(Setting.kPulsarSettingSessionTimeLimitDays, ref offlineLimitDays);

                // Converts days to seconds, truncating any fraction. For example, 1.5 days becomes
                // 129600. A missing setting leaves -1, which gives a negative value and counts as
                // no limit.
                long offlineLimitSeconds = (long)(offlineLimitDays * 24 * 60 * 60);

                // If the user doesn't have an offline limit seconds, then they have no POD setting so we should
                // assume they are under the limit.
                if (!foundOfflineLimitSetting || offlineLimitSeconds <= 0)
                    return false; 

                // The limit is exceeded when the limit time is at or before the time now.
                long lastAuthEpoch = user.LastAuthEpochSeconds;
                long limitTime = lastAuthEpoch + offlineLimitSeconds;
                long nowEpoch = DateUtil.GetEpochSeconds();

                // Exceeded at exactly the limit too. With a last auth at 1000 and a limit of
                // 86400, the limit is exceeded from 87400 onward.
                var limitExceeded = nowEpoch >= limitTime;

                if (limitExceeded)
                {
                    // The alert is not awaited and is shown regardless of withUserInteraction.
                    ErrorUtil.ShowAlert(AppResources.Login, string.Format(AppResources.OfflineTimeLimit, offlineLimitDays));
                }

                return limitExceeded;
            }
        }
    }
}
