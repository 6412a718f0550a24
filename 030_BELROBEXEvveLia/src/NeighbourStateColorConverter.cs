/*
 * Turns a NeighbourState.Values value into a status brush: the three mismatch states give red, the
 * two ConfiguredPresent states give green, and every other or unparsable input gives transparent.
 * The input goes through ToString and Enum.TryParse, so both the enum value itself and its name as
 * a string are accepted.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using BELROBEX.InventoryManager;
using System.Globalization;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// convert expected and found neighbour states to a color representing mismatch state
  /// </summary>
  public class NeighbourStateColorConverter : IValueConverter {
    private readonly Brush mismatchBrush = new SolidColorBrush(Colors.Red);
    private readonly Brush unconfBrush = new SolidColorBrush(Colors.Orange);
    private readonly Brush okBrush = new SolidColorBrush(Colors.Green);
    private readonly Brush transparentBrush = new SolidColorBrush(Colors.Transparent);

    /// <summary>
    /// prepare visualization of a neighbour mismatch with color
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      NeighbourState.Values result;
      // A null value makes value?.ToString() null and TryParse false; a numeric string parses even
      // if no member has that number, and then it matches no case.
      bool ret = Enum.TryParse(value?.ToString(), out result);
      if(ret) {
        switch(result) {
          case NeighbourState.Values.ConfiguredNotPresent:
          case NeighbourState.Values.UnconfiguredUnknownPresent:
          case NeighbourState.Values.ConfiguredUnknownPresent:
            return mismatchBrush;
          case NeighbourState.Values.ConfiguredPresent:
          case NeighbourState.Values.ConfiguredPresentNoIp:
            return okBrush;
          case NeighbourState.Values.Invalid:
          case NeighbourState.Values.ConfiguredNotUsed:
          case NeighbourState.Values.UnconfiguredNotPresent:
            return transparentBrush;
        }
      }
      // Reached for parse failures and for parsed values outside the listed cases.
      return transparentBrush;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
