using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace BELROBEX.GuiRD
{
    public class MyDataGrid : DataGrid
    {
        public static readonly DependencyProperty MyColumnsProperty =    //< need only for "{Binding Path= MyColumns}" param in xaml when MyColumns is custom property
        DependencyProperty.Register("MyDataGridColumns", typeof(int), typeof(MyDataGrid), new FrameworkPropertyMetadata(OnColumnChanged));
        public static readonly DependencyProperty MyVisibleColumnsProperty =    //< need only for "{Binding Path= MyColumns}" param in xaml when MyColumns is custom property
        DependencyProperty.Register("MyDataGridVisibleColumns", typeof(bool), typeof(MyDataGrid), new FrameworkPropertyMetadata(OnVisibleColumnChanged));
        public int CurrentNumCols { get; private set; }
        public int MyDataGridColumns
        {
            get { return (int)GetValue(MyColumnsProperty); }
            set { SetValue(MyColumnsProperty, value); }
        }
        public bool MyDataGridVisibleColumns
        {
            get { return (bool)GetValue(MyVisibleColumnsProperty); }
            set { SetValue(MyVisibleColumnsProperty, value); }
        }

        private static void OnColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MyDataGrid).RecreateGridCells();
        }

        private static void OnVisibleColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MyDataGrid).VisibilityColumns();

        }

        /// <summary>
        /// Adds one template column per model column not yet present, after any existing columns, up
        /// to MyDataGridColumns. For example, with
        /// MyDataGridColumns 3, no columns yet and 3 model columns, a single pass adds columns 0 to
        /// 2.
        /// </summary>
        private void RecreateGridCells()                    //< create initial cells in DataGrid
        {
            int numOfCol = MyDataGridColumns;
            CurrentNumCols = this.Columns.Count;

            // A single pass appends the model columns not yet present, stopping once Columns.Count
            // reaches MyDataGridColumns.
            if (numOfCol > CurrentNumCols)
            {
                DDataGridVM zzz = this.DataContext as DDataGridVM;   //< try set Columns for this grid
                if (zzz != null)
                {
                    System.Diagnostics.Debug.WriteLine("RecreateGridCells in");
                    int modelIndex = 0;
                    foreach (DataGridColumn col in zzz.MyColumns)
                    {
                        if (modelIndex++ < CurrentNumCols)
                        {
                            continue;
                        }
                        if (CurrentNumCols >= numOfCol)
                        {
                            break;
                        }
                        var column = new DataGridTemplateColumn();
                        // The column is added to the grid before its properties are set.
                        this.Columns.Add(column);
                        column.MinWidth = col.MinColumnWidth;

                        string resource = "ContentDDGTemplate";
                        // Every column shares the same cell template. FindResource throws if
                        // "ContentDDGTemplate" cannot be found up the resource tree.
                        DataTemplate resourceTemplate = this.FindResource(resource) as DataTemplate;
                        column.CellTemplate = resourceTemplate;
                        column.Header = col.ColumnInfoHeader;
                        ToolTipService.SetIsEnabled(column, col.TooltipVisible);
                        ToolTipService.SetToolTip(column, col.ColumnInfoTooltip);

                        if (col.ColumnVisible == true)
                        {
                            column.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            column.Visibility = Visibility.Collapsed;
                        }

                        // Keeps the display order the same as the add order. The new column goes
                        // after every column already present.
                        column.DisplayIndex = CurrentNumCols;
                        CurrentNumCols++;
                        System.Diagnostics.Debug.WriteLine("RecreateGridCells create columns");
                    }
                }
            }
            this.UpdateLayout();
        }
        /// <summary>
        /// private method for dinamic change of columns visibility and width
        /// </summary>
        private void VisibilityColumns()
        {
            DDataGridVM zzz = this.DataContext as DDataGridVM;   //< try get Columns for this grid
            if (zzz == null)
            {
                return;
            }
            int i = 0;
            // Model column i is matched to grid column i. The grid must hold at least as many
            // columns as MyColumns, in model order from index 0, or the index throws.
            foreach (DataGridColumn col in zzz.MyColumns)
            {
                var column = this.Columns[i];

                column.Visibility = col.ColumnVisible == true ? Visibility.Visible : Visibility.Collapsed;
                // Hidden columns also get a width of zero pixels, and visible ones go back to Auto
                // width.
                column.Width = col.ColumnVisible == true ? new DataGridLength(0d, DataGridLengthUnitType.Auto) : new DataGridLength(0d, DataGridLengthUnitType.Pixel);

                i++;
            }
            
            // Resets the grid's default column width to Auto, so the layout is measured again with
            // the new widths.
            ColumnWidth = new DataGridLength(0, DataGridLengthUnitType.Auto);

            this.InvalidateMeasure();
            this.UpdateLayout();
        }
        
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return base.ArrangeOverride(arrangeBounds);
        }
    }
}
