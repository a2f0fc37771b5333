/*
 * One-way WPF converter that turns a string path into a BitmapImage for image bindings; any other
 * value yields an empty string, and ConvertBack always throws.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Elrivik.Converters
{
    public class StringToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strImagePath = value as string;
            if (strImagePath != null)
            {
                // The Uri kind is fixed to Relative, so an absolute path string such as one
                // starting with a drive letter makes the Uri constructor throw.
                return new BitmapImage(new Uri(strImagePath, UriKind.Relative));
            }

            return "";
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new InvalidOperationException("The method or operation is not implemented.");
        }
    }
}
