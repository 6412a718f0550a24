/*
 * Formats a numeric bit rate for WPF display, labelling whole multiples of 64000 as multiples of
 * 64k and showing any other value as the plain number.
 */
using System;

using System.Globalization;

namespace BELROBEX.Gui.WizardService
{
	public class BaudRateConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
		  double x = System.Convert.ToDouble(value);
		  double x2 = x / 64000;
		  // For example, 128000 gives x2 = 2 and shows "2 x 64k (128k)", while 9600 gives 0.15 and
		  // shows "9600".
		  if (Math.Truncate(x2) == x2)
		  {
			return x2 + " x 64k (" + x / 1000 + "k)";
		  }
		  else
		  {
			 return x.ToString();
		  }
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
  }
}
