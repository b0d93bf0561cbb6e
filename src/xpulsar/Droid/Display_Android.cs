/*
 * Reports the screen size in scaled units and in pixels, plus the status bar height in scaled
 * units, from Xamarin.Forms device info and Android resources.
 */
using System;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.Display_Android))]
namespace xpulsar.Droid
{

    public class Display_Android : IDisplay
    {
        
        /// <summary>
        /// Scaled sizes round up, while pixel sizes truncate.
        /// </summary>
        public int Height => (int)Math.Ceiling(Device.Info.ScaledScreenSize.Height);

        public int Width => (int)Math.Ceiling(Device.Info.ScaledScreenSize.Width);

        public int PixelWidth => (int)Device.Info.PixelScreenSize.Width;

        public int PixelHeight => (int)Device.Info.PixelScreenSize.Height;

        public int StatusBarHeight {
            get
            {
                int result = 0;
                int resourceId = MainActivity.AppContext.Resources.GetIdentifier("status_bar_height", "dimen", "android");
                if (resourceId > 0)
                {
                    result = MainActivity.AppContext.Resources.GetDimensionPixelSize(resourceId);
                }

                // Converts pixels to scaled units, e.g. 72 px at a factor of 3.0 gives 24; a
                // missing resource yields 0.
                return (int)Math.Round(result / Device.Info.ScalingFactor);
            }
        }
            
    }
}
