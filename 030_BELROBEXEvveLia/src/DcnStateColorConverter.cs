using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Converts the EnumLedStatus of a DCN device to its colour, as DcnExpectedStateColorConverter
    /// does for links: active is the active colour, invisible is transparent, every other state the
    /// major alarm colour. With gradient on, the radial brushes of the application resources are
    /// used.
    /// </summary>
    public class DcnStateColorConverter : IValueConverter
    {
        private readonly bool gradient;
        private readonly Brush majorAlarmBrush = new SolidColorBrush(Colors.Red);
        private readonly Brush activeBrush = new SolidColorBrush(Colors.Green);
        private readonly Brush majorAlarmBrushGradient = (Brush)Application.Current?.TryFindResource("NodeMajorAlarmColorRadial");
        private readonly Brush activeBrushGradient = (Brush)Application.Current?.TryFindResource("NodeActiveColorRadial");

        public DcnStateColorConverter()
        {
            gradient = false;
        }

        public DcnStateColorConverter(bool gradient)
        {
            this.gradient = gradient;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((EnumLedStatus)value)
            {
                case EnumLedStatus.Active:
                    return gradient ? activeBrushGradient : activeBrush;
                case EnumLedStatus.Invisible:
                    return Brushes.Transparent;
                default:
                    return gradient ? majorAlarmBrushGradient : majorAlarmBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException(ToString());
        }
    }
}
