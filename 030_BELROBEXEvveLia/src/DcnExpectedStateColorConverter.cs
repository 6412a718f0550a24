/*
 * Maps an EnumExpectedState value to a brush: expected yields the indeterminateAlarm brushes
 * (Colors.Green when flat) and every other value the majorAlarm brushes (Colors.Red when flat).
 * The constructor flag picks flat brushes or the radial ones looked up from application resources,
 * and that choice stays fixed for the instance. Binding is one-way, since ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// main color alarm converter extracted to this class library
  /// </summary>
  public class DcnExpectedStateColorConverter : IValueConverter {
    private readonly bool gradient;
    private readonly Brush majorAlarmBrush = new SolidColorBrush(Colors.Red);
    private readonly Brush indeterminateAlarmBrush = new SolidColorBrush(Colors.Green);

    /// <summary>
    /// These are resolved once per instance from application resources.
    /// </summary>
    private readonly Brush majorAlarmBrushGradient = (Brush)Application.Current.TryFindResource("NodeMajorAlarmColorRadial");
    /// <summary>
    /// TryFindResource returns null when the key is absent, so with gradient set Convert can then
    /// return null.
    /// </summary>
    private readonly Brush indeterminateAlarmBrushGradient = (Brush)Application.Current.TryFindResource("NodeActiveColorRadial");
    public DcnExpectedStateColorConverter() {
      gradient = false;
    }
    public DcnExpectedStateColorConverter(bool gradient) {
      this.gradient = gradient;
    }

    /// <summary>
    /// Converts ExpectedState enum to Brush
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      // value must be a boxed EnumExpectedState; a null or any other type makes this cast throw.
      switch((EnumExpectedState)value) {
        case EnumExpectedState.expected:
          return gradient ? indeterminateAlarmBrushGradient : indeterminateAlarmBrush;
        case EnumExpectedState.notExpected:
          return gradient ? majorAlarmBrushGradient : majorAlarmBrush;
        // Any value besides the two named ones gets the same brush as notExpected.
        default:
          return gradient ? majorAlarmBrushGradient : majorAlarmBrush;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
