// Stand-in for DevExpress.Xpf.PropertyGrid.PropertyGridControl: shows the properties of its selected object
// (with the width of the value column).
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.PropertyGrid
{
    public class PropertyGridControl : Control
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(nameof(SelectedObject), typeof(object), typeof(PropertyGridControl));

        public static readonly DependencyProperty ValueColumnWidthProperty = DependencyProperty.Register(nameof(ValueColumnWidth), typeof(GridLength), typeof(PropertyGridControl), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public object SelectedObject { get => GetValue(SelectedObjectProperty); set => SetValue(SelectedObjectProperty, value); }
        public GridLength ValueColumnWidth { get => (GridLength)GetValue(ValueColumnWidthProperty); set => SetValue(ValueColumnWidthProperty, value); }
    }
}
