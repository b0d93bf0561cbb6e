/*
 * Binding converter that shows "n/a" in place of a null or empty string and passes any other
 * string through; ProvideValue returns the converter itself so XAML can use it directly as a
 * markup extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xpulsar.Bluetooth.Converters
{
    public class NoNameConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws InvalidCastException for any non-null value that is not a string.
            string noname = string.IsNullOrEmpty((string)value) ? "n/a" : (string)value;

            return noname;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
