namespace Elrivik.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Makes the visibility collapsed when the boolean value given is true and visible if it is false.
    /// </summary>
    class BooleanToReverseVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Returns a Visibility enumeration value depending on the boolan
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                // True hides the element completely, taking no layout space; false shows it.
                return (bool)value ? Visibility.Collapsed : Visibility.Visible;
            }
            // Non-bool input, including null, is passed through unchanged.
            return value;
        }

        /// <summary>
        /// Returns the given value unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Visibility is not mapped back to bool; the input is passed through as is.
            return value;
        }
    }
}
