/*
 * Splits the screen width, in device-independent units, evenly among a column count.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace xpulsar.ListViewPerformance
{
    public class ScreenWidthToViewWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var columns = Int32.Parse(value.ToString());
            if (columns > 0)
            {
                // A screen 1080 pixels wide at scaling factor 3 is 360 units, so 4 columns give 90
                // each; zero or negative columns return the full 360.
                var width = (Device.Info.PixelScreenSize.Width / Device.Info.ScalingFactor) / (columns);

                return width;
            }
            return (Device.Info.PixelScreenSize.Width / Device.Info.ScalingFactor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
