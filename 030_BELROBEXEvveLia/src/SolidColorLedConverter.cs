using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Converts an element's EnumLedStatus to the plain brush of its LED: green when active,
    /// yellow, orange and red for minor, major and critical alarms, blue in standby, grey before
    /// the first state and when unreachable, transparent when invisible.
    /// </summary>
    public class SolidColorLedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((EnumLedStatus)value)
            {
                case EnumLedStatus.Active:
                    return Brushes.Green;
                case EnumLedStatus.MinorAlarm:
                    return Brushes.Yellow;
                case EnumLedStatus.MajorAlarm:
                    return Brushes.Orange;
                case EnumLedStatus.CriticalAlarm:
                    return Brushes.Red;
                case EnumLedStatus.Standby:
                    return Brushes.Blue;
                case EnumLedStatus.Invisible:
                    return Brushes.Transparent;
                default:
                    return Brushes.Gray;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException(ToString());
        }
    }
}
