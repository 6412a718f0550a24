/*
 * Reduces a dictionary keyed by MeasuredLinkRowTag to one database icon, reading only the
 * PromoteState values and never the keys. Every entry InDb gives InDbIcon, every entry NotInDb
 * gives NotInDbIcon, and otherwise PartialInDbIcon; a null, wrong-typed or empty value gives
 * NotInDbIcon.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using static BELROBEX.EvveLia.DCNVM;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// converter used for promote overview icon (go to database dialog)
  /// </summary>
  public class DcnPromoteOverviewLinkConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      Dictionary<MeasuredLinkRowTag, PromoteState> deviceDict = value as Dictionary<MeasuredLinkRowTag, PromoteState>;
      if(deviceDict == null) {
        return MyIcons.NotInDbIcon();
      }
      if(deviceDict.Count == 0) {
        return MyIcons.NotInDbIcon();
      }
      int inDbCount = 0;
      int notInDbCount = 0;
      // A state matching neither case raises neither count, so one such entry rules out both the
      // all-in and the all-out icon.
      foreach(KeyValuePair<MeasuredLinkRowTag, PromoteState> promoteState in deviceDict) {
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
      return MyIcons.PartialInDbIcon();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
