/*
 * Sums the PromoteState values of a device dictionary into one icon: all InDb gives InDbIcon, all
 * NotInDb gives NotInDbIcon, and any mix gives PartialInDbIcon. A null, wrong-typed or empty value
 * shows NotInDbIcon.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using static BELROBEX.EvveLia.DCNVM;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// converter used for promote overview icon (go to database dialog)
  /// </summary>
  public class DcnPromoteOverviewDeviceConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      Dictionary<IElement, PromoteState> deviceDict = value as Dictionary<IElement, PromoteState>;
      if(deviceDict == null) {
        return MyIcons.NotInDbIcon();
      }
      // Without this check, an empty dictionary would pass the test inDbCount 0 == Count 0 and
      // show InDbIcon.
      if(deviceDict.Count == 0) {
        return MyIcons.NotInDbIcon();
      }
      int inDbCount = 0;
      int notInDbCount = 0;
      foreach(KeyValuePair<IElement, PromoteState> promoteState in deviceDict) {
        switch(promoteState.Value) {
          case PromoteState.NotInDb:
            notInDbCount++;
            break;
          case PromoteState.InDb:
            inDbCount++;
            break;
        }
      }
      if(inDbCount.Equals(deviceDict.Count)) {
        return MyIcons.InDbIcon();
      }
      if(notInDbCount.Equals(deviceDict.Count)) {
        return MyIcons.NotInDbIcon();
      }
      // For example, with 2 InDb and 1 NotInDb, neither count equals 3, so the partial icon is
      // returned.
      return MyIcons.PartialInDbIcon();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
