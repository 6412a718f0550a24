/*
 * Reduces the ElementStatus of the device keys to one LED brush; the PromoteState values are
 * ignored. Unreachable, CriticalAlarm or Init wins at once, Active otherwise beats Invisible, and
 * every brush comes from a DcnStateColorConverter built with true. A null, wrong-typed or empty
 * value gives Brushes.Transparent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using static BELROBEX.EvveLia.DCNVM;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// converter used for state overview icon (go online dialog)
  /// </summary>
  public class DcnStateOverviewDeviceConverter : IValueConverter {
    private readonly DcnStateColorConverter deviceLedConverter = new DcnStateColorConverter(true);
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      Dictionary<IElement, PromoteState> promoteStateDictionary = value as Dictionary<IElement, PromoteState>;
      if(promoteStateDictionary == null) {
        return Brushes.Transparent;
      }
      if(promoteStateDictionary.Count == 0) {
        return Brushes.Transparent;
      }
      int statusOk = 0;
      int statusTransparent = 0;
      foreach(KeyValuePair<IElement, PromoteState> kvpPromoteState in promoteStateDictionary) {
        switch(kvpPromoteState.Key.ElementStatus) {
          case EnumLedStatus.Unreachable:
          case EnumLedStatus.CriticalAlarm:
          case EnumLedStatus.Init:
            // The first such key in enumeration order decides, so with both Unreachable and
            // CriticalAlarm present the result depends on dictionary order.
            return deviceLedConverter.Convert<Brush>(kvpPromoteState.Key.ElementStatus, null, null);
          case EnumLedStatus.Active:
            statusOk++;
            break;
          case EnumLedStatus.Invisible:
            statusTransparent++;
            break;
        }
      }
      // For example, {Invisible, Active} leaves statusOk at 1, so Active is shown.
      if(statusOk > 0) {
        return deviceLedConverter.Convert<Brush>(EnumLedStatus.Active, null, null);
      }
      if(statusTransparent > 0) {
        return deviceLedConverter.Convert<Brush>(EnumLedStatus.Invisible, null, null);
      }
      // Reached when no key was Active or Invisible, that is, when every status falls outside the
      // listed cases; Active is then shown.
      return deviceLedConverter.Convert<Brush>(EnumLedStatus.Active, null, null);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
