using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// convert a MAC limit value above the maximum to a representative color
  /// </summary>
  public class MacLimitMaxColorConverter : IValueConverter {
    /// <summary>
    /// Equals short.MaxValue, so only values that do not fit a signed 16-bit field turn red. 32767
    /// itself stays normal.
    /// </summary>
    public const int MAXLIMIT = 32767;
    private readonly Brush maxBrush = new SolidColorBrush(Colors.Red);
    private readonly Brush normalBrush = new SolidColorBrush(Colors.WhiteSmoke);
    /// <summary>
    /// convert a MAC limit value above the maximum to a representative color
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

      // Unboxing cast: a null, long or string value throws rather than picking a colour.
      if((int)value > MAXLIMIT) {
        return maxBrush;
      }
      return normalBrush; 
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
