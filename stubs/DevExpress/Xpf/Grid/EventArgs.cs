// Stand-in for the DevExpress.Xpf.Grid event arguments and handlers of data controls and views (selection,
// clipboard, filter popup and its items, unique values, showing an editor).
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);
    public delegate void TreeListSelectionChangedEventHandler(object sender, TreeListSelectionChangedEventArgs e);
    public delegate void CopyingToClipboardEventHandler(object sender, CopyingToClipboardEventArgs e);
    public delegate void PastingFromClipboardEventHandler(object sender, PastingFromClipboardEventArgs e);
    public delegate void CustomUniqueValuesEventHandler(object sender, CustomUniqueValuesEventArgs e);
    public delegate void FilterPopupEventHandler(object sender, FilterPopupEventArgs e);
    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);

    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        public SelectedItemChangedEventArgs(object oldItem, object newItem)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        public object OldItem { get; }
        public object NewItem { get; }
    }

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
        public GridSelectionChangedEventArgs(CollectionChangeAction action)
        {
            Action = action;
        }

        /// <summary>Whether rows were added to or removed from the selection (Refresh: the selection was rebuilt).</summary>
        public CollectionChangeAction Action { get; }
    }

    public class TreeListSelectionChangedEventArgs : GridSelectionChangedEventArgs
    {
        public TreeListSelectionChangedEventArgs(CollectionChangeAction action, TreeListNode node) : base(action)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }

    public class CopyingToClipboardEventArgs : RoutedEventArgs
    {
    }

    public class PastingFromClipboardEventArgs : RoutedEventArgs
    {
    }

    public class CustomUniqueValuesEventArgs : RoutedEventArgs
    {
    }

    /// <summary>An item of a column's filter drop-down: the text shown and the value filtered on.</summary>
    public class CustomComboBoxItem
    {
        public object DisplayValue { get; set; }
        public object EditValue { get; set; }
    }

    public class FilterPopupEventArgs : RoutedEventArgs
    {
        public FilterPopupEventArgs(ColumnBase column, ComboBoxEdit comboBoxEdit)
        {
            Column = column;
            ComboBoxEdit = comboBoxEdit;
        }

        public ColumnBase Column { get; }
        public ComboBoxEdit ComboBoxEdit { get; }
    }

    public class ShowingEditorEventArgs : CancelEventArgs
    {
        public ShowingEditorEventArgs(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }
}
