/*
 * Loads an image from a path or URI string for display and is one-way, since binding back throws.
 * It returns null for an empty string or when loading fails.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows;

namespace Elrivik.Converters
{
    class StringToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
          string s = value.ToString();
            if (s != "")
                try
                {
                    // Surrounding spaces are trimmed, and RelativeOrAbsolute accepts both a bare
                    // file name and a full path or URI.
                    Uri uri = new Uri(s.Trim(), UriKind.RelativeOrAbsolute);
                   
                    BitmapFrame src = BitmapFrame.Create(uri);

                    return src;
                }
                catch (Exception ex)
                {
                    // On failure two message boxes appear, first the fixed text and then the full
                    // exception. Null is then returned, so the target shows no image.
                    MessageBox.Show("Can not find Lecture image file");
                    MessageBox.Show(ex.ToString());
                    return null;
                }
            else
                return null;
        }

        public object ConvertBack(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
