/*
 * Alternates row background colours in list views by row index; the conversion is one-way, and
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using xpulsar.UIHelpers;
using Xamarin.Forms;

namespace xpulsar.ListViewPerformance
{
    public class ListObjectIndexToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is parsed from its string form, so an int and a numeric string both work;
            // index 3 gives 3 % 2 == 1 and the odd-row colour, and a negative odd index gives -1,
            // which also takes the odd branch.
            var index = Int32.Parse(value.ToString());

            if (index % 2 == 0)
            {
                return PulsarStyle.ListViewCellEvenRowBackgroundColor;
            }
            else
            {
                return PulsarStyle.ListViewCellOddRowBackgroundColor;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
