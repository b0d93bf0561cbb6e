using xpulsar.Droid;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content.PM;
using Android.Renderscripts;
using Android.OS;
using AndroidX.Core.App;

[assembly: Xamarin.Forms.Dependency(typeof(PermissionsAndroidService))]
namespace xpulsar.Droid
{
    public class PermissionsAndroidService : IPermissionsService
    {
        public async Task<bool> RequestLocationPermission () 
        {
            return true;
        }

        public async Task<bool> RequestMicrophonePermission()
        {
            return true;
        }

        public async Task RequestStoragePermission()
        {
            // The request is made only when storage access isn't already granted. The result isn't
            // returned, so callers check again with CheckStoragePermission.
            await PermissionsRequester.RequestPermissionsIfNeeded(new[] { Permission.Storage });
        }

        public async Task<bool> CheckStoragePermission()
        {
            Permission perm = await PermissionsRequester.CheckPermission(Permission.Storage);
            // Any status other than Granted, such as denied or unknown, yields false.
            return perm == Permission.Granted;
        }

        public async Task<bool> CheckReadPhoneStatePermission()
        {
            Permission perm = await PermissionsRequester.CheckPermission(Permission.Phone);
            return perm == Permission.Granted;
        }
    }


}
