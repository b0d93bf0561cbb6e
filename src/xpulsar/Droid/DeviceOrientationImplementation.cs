/*
 * Reads the display's current rotation, and gets or sets the orientations the main activity
 * allows. It translates between the shared orientation enums and Android's screen orientation
 * values.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using xpulsar.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.DeviceOrientationImplementation))]
namespace xpulsar.Droid
{
    public class DeviceOrientationImplementation : IDeviceOrientation
    {
        public DeviceOrientation_t GetOrientation()
        {
            var mgr = Application.Context.GetSystemService("window").JavaCast<IWindowManager>();
            var orient = mgr.DefaultDisplay.Rotation;
            // Only rotations of 90 and 270 degrees count as landscape; 0 and 180 both report
            // portrait.
            var isLandscape = orient == SurfaceOrientation.Rotation90 || orient == SurfaceOrientation.Rotation270;
            if (!isLandscape)
                return DeviceOrientation_t.Portrait;

            return DeviceOrientation_t.Landscape;
        }

        public void SetSupportedOrientations(SupportedOrientation_t supportedOrientations)
        {
            var activity = MainActivity.ActivityContext;
            // Any value other than LandscapeAndPortrait or Landscape locks the activity to
            // portrait.
            if(supportedOrientations == SupportedOrientation_t.LandscapeAndPortrait)
                activity.RequestedOrientation = ScreenOrientation.FullUser;
            else if(supportedOrientations == SupportedOrientation_t.Landscape)
                activity.RequestedOrientation = ScreenOrientation.Landscape;
            else
                activity.RequestedOrientation = ScreenOrientation.Portrait;
        }

        public SupportedOrientation_t GetSupportedOrientations()
        {
            var activity = MainActivity.ActivityContext;
            switch(activity.RequestedOrientation)
            {
                case ScreenOrientation.Landscape:
                    return SupportedOrientation_t.Landscape;
                case ScreenOrientation.Portrait:
                    return SupportedOrientation_t.Portrait;
                // FullUser, as set by SetSupportedOrientations, reads back as
                // LandscapeAndPortrait, and so does every other value, including an unset one.
                default:
                    return SupportedOrientation_t.LandscapeAndPortrait;
            }
        }
    }
}
