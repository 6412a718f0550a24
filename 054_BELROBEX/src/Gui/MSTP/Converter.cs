/*
 * Two one-way WPF value converters for string values. The first divides a numeric string by 100
 * and formats the result with the invariant culture. The second drops the first two
 * colon-separated groups of the text. Both return an empty string for null or empty input and
 * refuse ConvertBack.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace BELROBEX.Gui.MSTP
{
    public class MsecToSecConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && (string)value != string.Empty)
            {
                // Parse uses the current thread culture, not the culture argument; e.g. "250"
                // becomes 2.5 and is returned as "2.5".
                double convertedValue = Double.Parse(value.ToString())/100;
                return convertedValue.ToString(CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class ExtendedMACToNormalMACConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && (string)value != string.Empty)
            {
                var splittedList = ((string)value).Split(':').ToList();
                // E.g. "00:01:aa:bb:cc:dd:ee:ff" yields "aa:bb:cc:dd:ee:ff"; text with no colon
                // has only one group, so RemoveRange throws ArgumentException.
                splittedList.RemoveRange(0, 2);
                return string.Join(":", splittedList);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
