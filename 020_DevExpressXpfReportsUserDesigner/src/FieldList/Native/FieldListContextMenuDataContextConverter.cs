/*
 * Combines a diagram control and a field list node from a multi-binding into context-menu data. If
 * any bound value is null or not yet set, it returns null and builds nothing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;

namespace DevExpress.Xpf.Reports.UserDesigner.FieldList.Native {
    public class FieldListContextMenuDataContextConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Values must arrive in a fixed order: index 0 is the XRDiagramControl and index 1 is
            // the FieldListNodeBase. The casts below throw otherwise.
            if (values.Any(x => x == null || x == DependencyProperty.UnsetValue)) return null;
            XRDiagramControl diagram = (XRDiagramControl)values[0];
            FieldListNodeBase node = (FieldListNodeBase)values[1];
            return new FieldListContextMenuItemsData(diagram, node);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
