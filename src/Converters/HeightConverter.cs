/*
 * One-way WPF converter that rounds a double to a whole number and divides it by 2.5; converting
 * back is not supported.
 */
using System;
using System.Windows.Data;

namespace Elrivik.Converters
{
    public class HeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double? height = value as double?;
            // Rounding goes half to even, so 101.5 becomes 102 and the result is 40.8; a
            // non-double value arrives here as null and gives 0.
            int roundedHeight = System.Convert.ToInt32(height);
            return roundedHeight / 2.5;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
