/*
 * Gives shared code device and display facts by forwarding to platform implementations obtained
 * through the Xamarin.Forms DependencyService, and hides the Android soft keyboard for the main
 * activity. DeviceUtil resolves its IDeviceInfo once, when the class is initialised. Display looks
 * up IDisplay again on every property read.
 */
using System;
using Android.Content;
using Android.Views.InputMethods;
using Xamarin.Forms;

namespace xpulsar.Util
{
    public static class DeviceUtil
    {
        /// <summary>
        /// Resolved once during type initialisation; the Brand, Model, OSDisplayVersion and
        /// ProductName queries all forward to this one instance.
        /// </summary>
        private readonly static IDeviceInfo deviceInfo = DependencyService.Get<IDeviceInfo>();
        public static string Brand()
        {
            return deviceInfo.HWBrand();
        }

        public static string Model() {
            return deviceInfo.HWModel();
        }

        public static string OSDisplayVersion()
        {
            return deviceInfo.OSDisplayVersion();
        }

        public static string ProductName()
        {
            return deviceInfo.ProductName();
        }

        /// <summary>
        /// The result is always "Android", or "android" when lowercase is true.
        /// </summary>
        public static string Platform(bool lowercase)
        {
            var retStr = "";
            retStr = "Android"; 

            if (lowercase) {
                return retStr.ToLower();
            }
            return retStr;
        }

        public static void DismissSoftKeyboard()
        {
            var activity = xpulsar.Droid.MainActivity.ActivityContext;
            var inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            // The null-conditional operator gives a null token when no view has focus, and the
            // hide call below is still made with that token.
            var token = activity.CurrentFocus?.WindowToken;
            if (inputMethodManager != null) {
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
            }
        }
    }

    public static class Display {
        /// <summary>
        /// Each read resolves IDisplay again rather than caching it, so successive reads may reach
        /// different implementations.
        /// </summary>
        public static double Height => DependencyService.Get<IDisplay>().Height;
        public static double Width => DependencyService.Get<IDisplay>().Width;
        public static String Print() => DependencyService.Get<IDisplay>().ToString();
    }
}
