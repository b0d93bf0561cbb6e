using System.Threading.Tasks;

namespace xpulsar
{
    /// <summary>
    /// Platform permission requests and checks, implemented per platform as a dependency service.
    /// </summary>
    public interface IPermissionsService
    {
        Task<bool> RequestLocationPermission();
        Task<bool> RequestMicrophonePermission();
        Task RequestStoragePermission();
        Task<bool> CheckStoragePermission();
        Task<bool> CheckReadPhoneStatePermission();
    }
}
