using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace xpulsar.Droid
{
    /// <summary>
    /// Permission checks and requests for the Android services, answered in Android's terms.
    /// </summary>
    public static class PermissionsRequester
    {
        /// <summary>
        /// Asks only for the permissions that are not granted yet, in one request.
        /// </summary>
        public static async Task RequestPermissionsIfNeeded(Permission[] permissions)
        {
            var needed = permissions.ToList();
            foreach (var permission in permissions)
            {
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(permission) == PermissionStatus.Granted)
                    needed.Remove(permission);
            }

            if (needed.Count > 0)
                await CrossPermissions.Current.RequestPermissionsAsync(needed.ToArray());
        }

        public static async Task<Android.Content.PM.Permission> CheckPermission(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            return status == PermissionStatus.Granted ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
        }
    }
}
