/*
 * Turns a bound string into a BitmapImage loaded from that URI. A null or non-string value or a
 * malformed URI yields an empty BitmapImage instead of an exception. ConvertBack is not supported.
 */
namespace Elrivik.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Media.Imaging;
    using System.Windows.Data;

    public class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return new BitmapImage(new Uri((string)value));
            }
            catch
            {
                return new BitmapImage();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
