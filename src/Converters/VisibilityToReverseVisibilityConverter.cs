/*
 * Reverses visibility for binding: Visible becomes Hidden, and both Hidden and Collapsed become
 * Visible. Because Hidden is used rather than Collapsed, the element keeps its layout space when
 * hidden.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Elrivik.Converters
{
    public class VisibilityToReverseVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
           // The unboxing cast throws if the bound value is not a Visibility, including when it is
           // null.
           Visibility visibility = (Visibility)value;
            if( visibility == Visibility.Visible)
                return Visibility.Hidden;

            return Visibility.Visible ;
                
        }

        public object ConvertBack(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
