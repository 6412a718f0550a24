/*
 * WPF value converters that format bit rates for display, one way only.
 */
namespace BELROBEX.Gui.WizardService
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  public class SyncBitRateConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double rate = System.Convert.ToDouble(value);
      double quotient = rate / 64000.0;
      // A whole multiple of 64000 is shown as multiples, so 128000 gives "2 x 64k (128k)"; 100000
      // is not a whole multiple, so it is shown as "100000".
      if (Math.Truncate(quotient) == quotient)
      {
        return quotient + " x 64k (" + (rate / 1000.0) + "k)";
      }
      return rate.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }

  public class AsyncBitRateConverter : IValueConverter
  {
    /// <summary>
    /// used for async rates
    /// </summary>
    private string ComposeAsyncBitrateString(int rate)
    {
      string result = rate.ToString();
      int charCount = result.Length;
      // A dot goes before the last three digits of longer numbers: 9600 gives "9.600", 115200
      // gives "115.200", 600 stays "600", and 1234567 gives "1234.567" with a single dot.
      string formatted = charCount > 3
                       ? String.Format("{0}.{1}", result.Substring(0, charCount - 3), result.Substring(charCount - 3, 3))
                       : result;

      return formatted;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return ComposeAsyncBitrateString(System.Convert.ToInt32(value));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
