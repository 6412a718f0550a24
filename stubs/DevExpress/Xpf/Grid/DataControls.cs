// Stand-in for DevExpress.Xpf.Grid data controls (DataControlBase, GridControl, TreeListControl): a control that
// shows the rows of ItemsSource in its view's columns, keeps the selection, lets code read and write cells and
// saves the column layout. A row handle is the row's index in ItemsSource (no grouping here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode
    {
        None,
        Row
    }

    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew
    }

    public abstract class DataControlBase : Control
    {
        internal const int InvalidRowHandle = int.MinValue + 1;

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(DataControlBase));
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(DataControlBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(DataControlBase));
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(nameof(SelectionMode), typeof(MultiSelectMode), typeof(DataControlBase));
        public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(nameof(AutoGenerateColumns), typeof(AutoGenerateColumnsMode), typeof(DataControlBase));
        public static readonly DependencyProperty CurrentColumnProperty = DependencyProperty.Register(nameof(CurrentColumn), typeof(ColumnBase), typeof(DataControlBase));
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register(nameof(CurrentItem), typeof(object), typeof(DataControlBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        protected DataControlBase()
        {
            SelectedItems = new List<object>();
        }

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public MultiSelectMode SelectionMode { get => (MultiSelectMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public AutoGenerateColumnsMode AutoGenerateColumns { get => (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }
        public ColumnBase CurrentColumn { get => (ColumnBase)GetValue(CurrentColumnProperty); set => SetValue(CurrentColumnProperty, value); }
        /// <summary>The focused row (the grid scrolls to it).</summary>
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }

        protected abstract IEnumerable<ColumnBase> ColumnsCore { get; }

        public event SelectedItemChangedEventHandler SelectedItemChanged;
        public event CopyingToClipboardEventHandler CopyingToClipboard;
        public event PastingFromClipboardEventHandler PastingFromClipboard;
        public event CustomUniqueValuesEventHandler CustomUniqueValues;

        static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DataControlBase)d;
            control.SelectedItemChanged?.Invoke(control, new SelectedItemChangedEventArgs(e.OldValue, e.NewValue));
        }

        protected void AttachView(DataViewBase oldView, DataViewBase newView)
        {
            if (oldView != null)
            {
                oldView.DataControl = null;
            }
            if (newView != null)
            {
                newView.DataControl = this;
            }
        }

        /// <summary>The rows of ItemsSource, in order.</summary>
        internal IList<object> Rows => (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        public int VisibleRowCount => Rows.Count;

        public object GetRow(int rowHandle)
        {
            var rows = Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        public object GetCellValue(int rowHandle, ColumnBase column) => GetCellValue(rowHandle, column?.FieldName);

        public object GetCellValue(int rowHandle, string fieldName)
        {
            var row = GetRow(rowHandle);
            return row == null || fieldName == null ? null : row.GetType().GetProperty(fieldName)?.GetValue(row);
        }

        public void SetCellValue(int rowHandle, ColumnBase column, object value) => SetCellValue(rowHandle, column?.FieldName, value);

        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            var row = GetRow(rowHandle);
            var property = row == null || fieldName == null ? null : row.GetType().GetProperty(fieldName);
            if (property != null && property.CanWrite)
            {
                property.SetValue(row, value);
            }
        }

        public int[] GetSelectedRowHandles()
        {
            var rows = Rows;
            var selected = SelectedItems != null && SelectedItems.Count > 0 ? SelectedItems.Cast<object>() : new[] { SelectedItem }.Where(item => item != null);
            return selected.Select(item => rows.IndexOf(item)).Where(handle => handle >= 0).ToArray();
        }

        public void UnselectAll()
        {
            SelectedItems?.Clear();
            SelectedItem = null;
        }

        /// <summary>Sorts the rows shown by the given field (the order is the view's; ItemsSource is left as it is).</summary>
        public void SortBy(string fieldName)
        {
            SortFieldName = fieldName;
        }

        internal string SortFieldName { get; private set; }

        /// <summary>Writes the column layout (field, visible index, width) and the sort field as XML.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var layout = new XElement("Layout", new XAttribute("SortBy", SortFieldName ?? string.Empty),
                ColumnsCore.Select(c => new XElement("Column", new XAttribute("FieldName", c.FieldName ?? string.Empty),
                    new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width))));
            layout.Save(stream);
        }

        /// <summary>Reads a layout written by SaveLayoutToStream back onto the columns of the same fields.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var layout = XElement.Load(stream);
            SortFieldName = (string)layout.Attribute("SortBy");
            foreach (var saved in layout.Elements("Column"))
            {
                var column = ColumnsCore.FirstOrDefault(c => c.FieldName == (string)saved.Attribute("FieldName"));
                if (column != null)
                {
                    column.VisibleIndex = (int)saved.Attribute("VisibleIndex");
                    column.Width = (double)saved.Attribute("Width");
                }
            }
        }
    }

    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register(nameof(View), typeof(DataViewBase), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).AttachView((DataViewBase)e.OldValue, (DataViewBase)e.NewValue)));

        public GridControl()
        {
            Columns = new ColumnCollection<GridColumn>(this);
        }

        public DataViewBase View { get => (DataViewBase)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }

        public ColumnCollection<GridColumn> Columns { get; }

        protected override IEnumerable<ColumnBase> ColumnsCore => Columns;

        public event GridSelectionChangedEventHandler SelectionChanged;
        public event GridColumnDataEventHandler CustomUnboundColumnData;

        /// <summary>The handle of the row being added through the new item row.</summary>
        public const int NewItemRowHandle = int.MinValue + 2;

        /// <summary>The controller of the grid's data; the rows come from ItemsSource.</summary>
        public DevExpress.Data.BaseGridController DataController { get; } = new DevExpress.Data.BaseGridController();

        public object GetRowByListIndex(int listSourceRowIndex) => GetRow(listSourceRowIndex);

        // Rows are not grouped here: every row handle is a data row, and no group row exists.
        public bool IsGroupRowHandle(int rowHandle) => false;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex >= 0 && visibleIndex < VisibleRowCount ? visibleIndex : InvalidRowHandle;

        public int GetParentRowHandle(int rowHandle) => InvalidRowHandle;

        public object GetGroupRowValue(int rowHandle) => null;

        public bool IsGroupRowExpanded(int rowHandle) => false;

        public void ExpandGroupRow(int rowHandle)
        {
        }

        public void CollapseGroupRow(int rowHandle)
        {
        }
    }

    public class TreeListControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register(nameof(View), typeof(TreeListView), typeof(TreeListControl), new PropertyMetadata(null, (d, e) => ((TreeListControl)d).AttachView((DataViewBase)e.OldValue, (DataViewBase)e.NewValue)));

        public TreeListControl()
        {
            Columns = new ColumnCollection<TreeListColumn>(this);
        }

        public TreeListView View { get => (TreeListView)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }

        public ColumnCollection<TreeListColumn> Columns { get; }

        protected override IEnumerable<ColumnBase> ColumnsCore => Columns;

        public event TreeListSelectionChangedEventHandler SelectionChanged;
    }
}
