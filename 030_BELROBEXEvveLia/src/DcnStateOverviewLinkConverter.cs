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
        // Any MajorAlarm link returns the alarm colour at once. Ok links do not change the
        // counter.
        switch(promoteState.Key.ElementExpectedState) {
          case EnumExpectedState.notExpected:
            return linkLedConverter.Convert<Brush>(promoteState.Key.ElementExpectedState, null, null);
          case EnumExpectedState.unknown:
            statusOk++;
            break;
        }
      }
      // NotApplicable is not Ok in the expected-state converter, so it gets the major alarm brush
      // there. One NotApplicable link with no MajorAlarm therefore still shows red. Only all-Ok
      // gives the active colour.
      if(statusOk > 0) {
        return linkLedConverter.Convert<Brush>(EnumExpectedState.unknown, null, null);
      }
      return linkLedConverter.Convert<Brush>(EnumExpectedState.expected, null, null);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
