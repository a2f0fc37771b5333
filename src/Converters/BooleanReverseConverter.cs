/*
 * WPF value converter that inverts a bool for one-way bindings; any other value, including null,
 * passes through unchanged, and ConvertBack throws NotSupportedException.
 */
using System.Windows.Data;

namespace Elrivik.Converters {
  public class BooleanReverseConverter : IValueConverter {
    public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      if ( value is bool ) {
        return !(bool)value;
      } else {
        return value;
      }
    }

    public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      throw new System.NotSupportedException();
    }
  }
}
