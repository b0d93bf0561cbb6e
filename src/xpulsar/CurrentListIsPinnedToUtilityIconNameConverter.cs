using System;
using System.Globalization;
using Xamarin.Forms;

namespace xpulsar
{
    /// <summary>
    /// Converts whether the current list is pinned to the utility icon name.
    /// </summary>
    public class CurrentListIsPinnedToUtilityIconNameConverter : IValueConverter
    {
        /// <summary>
        /// Converts the pinned flag to an icon name.
        /// </summary>
        /// <returns>
        /// "Pinned" when the value is true, otherwise "Pin".
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value is parsed from its text. A null or a non-boolean string throws, and "True" or
            // "false" in any case is accepted.
            return bool.Parse(value.ToString()) ? "Pinned" : "Pin";
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
