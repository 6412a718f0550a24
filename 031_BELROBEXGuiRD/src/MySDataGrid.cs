/*
 * DataGrid that, whenever its MySDataGridVisibleColumns property changes, shows or hides its
 * columns by position using the column headers of an SDataGridVM data context, then forces a
 * layout pass.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace BELROBEX.GuiRD
{
    public class MySDataGrid : DataGrid
    {
        /// <summary>
        /// The bool value itself is never read; any change only triggers OnVisibleColumnChanged, so
        /// a binding has to toggle it to reapply visibility.
        /// </summary>
        public static readonly DependencyProperty MyVisibleColumnsProperty = DependencyProperty.Register("MySDataGridVisibleColumns", typeof(bool), typeof(MySDataGrid), new FrameworkPropertyMetadata(OnVisibleColumnChanged));

        public bool MySDataGridVisibleColumns
        {
            get
            {
                return (bool)GetValue(MyVisibleColumnsProperty);
            }
            set
            {
                SetValue(MyVisibleColumnsProperty, value);
            }
        }

        private static void OnVisibleColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as MySDataGrid;
            if (grid == null) return;

            grid.VisibilityColumns();
        }

        private void VisibilityColumns()
        {
            var gridVm = this.DataContext as SDataGridVM;

            if (gridVm == null) return;

            int index = 0;
            // Headers map to columns by position, so when there are more headers than columns
            // nothing is changed rather than indexing past the end.
            if (gridVm.ColumnHeaders.Count > Columns.Count)
                return;

            foreach (var column in gridVm.ColumnHeaders)
            {
                Columns[index].Visibility = column.Value.IsRowColumnVisible ? Visibility.Visible : Visibility.Collapsed;
                index++;
            }

            // Invalidating and updating layout here makes the new column visibility take effect
            // before the method returns.
            InvalidateMeasure();
            UpdateLayout();

            // Clearing the mouse's cursor override lets elements show their own cursors again.
            Mouse.OverrideCursor = null;
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size s = base.MeasureOverride(availableSize);

            return s;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Size s = base.ArrangeOverride(arrangeBounds);

            return s;
        }
    }
}
