using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Globalization;
using DevExpress.Xpf.Grid;
using System.Linq;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// MultiValueConverter that is used for retrieval of certain GridCell
  /// </summary>
  public class ContentSimpleVMSelector : IMultiValueConverter {
    /// <summary>
    /// returns certain GridCell from the interval values[0]
    /// </summary>
    public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture) {
      // its null when it is created because of up-down
      if(value.Length < 2 || value[0] == null || value[1] == null) {
        return null;
      }
      // values[1] is a 1-based column index, so index 1 returns Cells[0]. Values below 1 or above
      // the cell count give null instead of throwing.
      ContentSimpleRowTag tag = value[0] as ContentSimpleRowTag;
      int index;
      if(tag == null || !int.TryParse(value[1].ToString(), out index) || index < 1 || tag.Cells.Count < index) {
        return null;
      }
      return tag.Cells[index - 1];
    }

    public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
  /// <summary>
  /// MultiValueConverter that is used for retrieval of certain GridColumn
  /// </summary>
  public class ColumnCheckConverter : IMultiValueConverter {
    /// <summary>
    /// returns certain GridColumn
    /// </summary>
    public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture) {
      // Tag must be a boxed int, or this cast throws. Without a column, key 0 is looked up.
      ColumnBase column = value[0] as ColumnBase;
      int i = 0;
      if(column != null) {
        i = (int)column.Tag;
      }
      // A missing dictionary or key gives a placeholder cell with its checkbox hidden, so the grid
      // never receives null.
      Dictionary<int, CellData> cells = value[1] as Dictionary<int, CellData>;
      if(cells == null) {
        return new CellData { CheckBoxIsVisible = false };
      }
      if(cells.ContainsKey(i)) {
        return cells[i];
      }
      return new CellData { CheckBoxIsVisible = false };
    }

    public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException(ToString());
    }
  }
}
