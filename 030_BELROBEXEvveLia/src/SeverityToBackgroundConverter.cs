using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Converts an AlarmSeverity to the background of a dashboard tile, in the colours of the
    /// element LEDs (SolidColorLedConverter): red when critical, orange when major, yellow for minor
    /// and warning, grey for indeterminate, transparent for none.
    /// </summary>
    public class SeverityToBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((AlarmSeverity)value)
            {
                case AlarmSeverity.Critical:
                    return Brushes.Red;
                case AlarmSeverity.Major:
                    return Brushes.Orange;
                case AlarmSeverity.Minor:
                case AlarmSeverity.Warning:
                    return Brushes.Yellow;
                case AlarmSeverity.Indeterminate:
                    return Brushes.Gray;
                default:
                    return Brushes.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException(ToString());
        }
    }
}
