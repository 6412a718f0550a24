using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Converts a server's Status to the brush the boot daemon view shows it in: green when it
    /// runs, blue in standby, orange while it starts, stops or recovers, red when it failed or is
    /// unreachable, grey otherwise.
    /// </summary>
    public class StatusToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((Status)value)
            {
                case Status.Started:
                case Status.Running:
                    return Brushes.Green;
                case Status.Standby:
                    return Brushes.Blue;
                case Status.Starting:
                case Status.Stopping:
                case Status.Recovering:
                    return Brushes.Orange;
                case Status.Failed:
                case Status.Unreachable:
                case Status.Down:
                    return Brushes.Red;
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
