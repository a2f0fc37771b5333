/*
 * Turns a colour value, or text naming a colour, into a SolidColorBrush for display, and turns a
 * brush back into a Color for the source. Both directions go through the value's ToString text and
 * ColorConverter.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace Elrivik.Converters
{
    public class ColorToBrushConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null colour gives a brush with no colour set rather than an error.
            if (value == null)
                return new SolidColorBrush();
            else
            {
                Color color = (Color)ColorConverter.ConvertFromString(value.ToString());
                return new SolidColorBrush(color);
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null)
                return value;
            else
            {
                // The brush's text is its colour, such as "#FFFF0000", and the source takes the
                // Color.
                Color color = (Color)ColorConverter.ConvertFromString(value.ToString());
                return color;
            }
        }

        #endregion
    }
}
