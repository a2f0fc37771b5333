/*
 * Converts between RTF text held in the source and XAML text for the view. It loads the text into
 * a TextRange spanning an empty FlowDocument and saves the range in the other format. Convert
 * reads RTF and writes XAML, while ConvertBack reads XAML and writes RTF, so an edited document
 * goes back in the form the source stores. A null value passes through unchanged in both
 * directions.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.IO;
using System.Windows.Documents;
using System.Globalization;
using System.Windows;


namespace Elrivik.Converters
{
    class StringToXamlConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
            string text = value as string;

            if (value != null)
            {
                FlowDocument document = new FlowDocument();
                TextRange range = new TextRange(document.ContentStart, document.ContentEnd);

                // The same Encoding.Default turns the input text into bytes and later decodes the
                // saved bytes, so the two steps agree on the encoding.
                using (Stream stream = new MemoryStream(Encoding.Default.GetBytes(text)))
                {
                    range.Load(stream, DataFormats.Rtf);
                }
                using (MemoryStream ms = new MemoryStream()) // xaml
                {
                    range.Save(ms, System.Windows.DataFormats.Xaml);
                    // ToArray copies only the bytes written, not the stream's spare buffer, so the
                    // decoded text carries no trailing padding.
                    value = System.Text.Encoding.Default.GetString(ms.ToArray()); // potom vraca xaml
                }
            }
            return value;
        }

        public object ConvertBack(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
            string text = value as string;

            if (value != null)
            {
                FlowDocument document = new FlowDocument();
                TextRange range = new TextRange(document.ContentStart, document.ContentEnd);

                // The edited XAML goes back to the source as RTF, the form Convert reads.
                using (Stream stream = new MemoryStream(Encoding.Default.GetBytes(text)))
                {
                    range.Load(stream, DataFormats.Xaml);
                }
                using (MemoryStream ms = new MemoryStream()) // rtf
                {
                    range.Save(ms, System.Windows.DataFormats.Rtf);
                    value = System.Text.Encoding.Default.GetString(ms.ToArray());
                }
            }
            return value;
        }

        #endregion
    }
}
