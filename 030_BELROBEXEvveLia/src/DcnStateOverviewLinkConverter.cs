using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using static BELROBEX.EvveLia.DCNVM;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// converter used for state overview icon (go online dialog)
  /// </summary>
  public class DcnStateOverviewLinkConverter : IValueConverter {
    /// <summary>
    /// Uses the gradient brushes, the radial resources.
    /// </summary>
    private readonly DcnExpectedStateColorConverter linkLedConverter = new DcnExpectedStateColorConverter(true);
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      Dictionary<MeasuredLinkRowTag, PromoteState> promoteStateDictionary = value as Dictionary<MeasuredLinkRowTag, PromoteState>;
      if(promoteStateDictionary == null) {
        return Brushes.Transparent;
      }
      if(promoteStateDictionary.Count == 0) {
        return Brushes.Transparent;
      }
      int statusOk = 0;
      foreach(KeyValuePair<MeasuredLinkRowTag, PromoteState> promoteState in promoteStateDictionary) {
        // Any MajorAlarm link returns the alarm colour at once. Ok links are counted.
        switch(promoteState.Key.ElementExpectedState) {
          case EnumExpectedState.notExpected:
            return linkLedConverter.Convert<Brush>(promoteState.Key.ElementExpectedState, null, null);
          case EnumExpectedState.expected:
            statusOk++;
            break;
        }
      }
      // Without a MajorAlarm link the active colour is shown, NotApplicable links included.
      if(statusOk > 0) {
        return linkLedConverter.Convert<Brush>(EnumExpectedState.expected, null, null);
      }
      return linkLedConverter.Convert<Brush>(EnumExpectedState.expected, null, null);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
