/*
 * Turns a file path into a decoded bitmap for binding. The whole file is read into memory during
 * EndInit and the stream is then disposed, so the file is not held open afterwards.
 * DecodePixelWidth and DecodePixelHeight, set on the converter instance, cap the decoded size. A
 * non-string value gives DependencyProperty.UnsetValue, any failure to open or decode gives null,
 * and converting back gives UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.IO;

namespace Elrivik.Converters
{
    public sealed class BitmapFrameConverter : IValueConverter
    {
        /// <summary>
        /// Kept as double but truncated to int when applied, so 120.9 decodes at 120. A value of 0
        /// leaves that dimension unset, and WPF keeps the aspect ratio when only one dimension is
        /// given.
        /// </summary>
        private double _decodePixelWidth;
        private double _decodePixelHeight;

        public double DecodePixelWidth
        {
            get { return _decodePixelWidth; }
            set { _decodePixelWidth = value; }
        }
        public double DecodePixelHeight
        {
            get { return _decodePixelHeight; }
            set { _decodePixelHeight = value; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String path = value as String;
            if (path != null)
            {
                try
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        bitmap.StreamSource = stream;
                        bitmap.DecodePixelWidth = (int)_decodePixelWidth;
                        bitmap.DecodePixelHeight = (int)_decodePixelHeight;
                        // OnLoad reads the whole stream during EndInit. That is why the stream can
                        // be disposed right after it, and it is disposed when EndInit throws too.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.EndInit();
                    }
                    return bitmap;
                }
                catch(Exception)
                {
                    // Any exception, such as a missing file or unreadable image data, yields null,
                    // so the bound image shows nothing rather than failing the binding.
                    return null;
                }
            }
            else
            {
                // UnsetValue is returned for null or non-string input, which lets the binding fall
                // back to its FallbackValue or the target's default.
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
