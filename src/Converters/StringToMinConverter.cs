/*
 * Passes the bound value on as a double only when it is above zero. Null, zero and negative values
 * become null, and binding back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Elrivik.Converters
{
    public class StringToMinConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value == null)
                return null;
            // Parsing uses the current thread culture and throws on text that is not a number. For
            // example, "15" gives 15.0 and "0" gives null.
            double d = double.Parse(value.ToString());
            if (d > 0)
                return d;
            return null;
        }

        public object ConvertBack(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }

}
