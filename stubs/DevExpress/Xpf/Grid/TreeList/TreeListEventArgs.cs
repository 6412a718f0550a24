// Stand-in for DevExpress.Xpf.Grid.TreeList: the tree list view's hit information, row data and the arguments of its
// events (cell value changed, showing an editor, node validation).
using System.ComponentModel;
using System.Windows;

namespace DevExpress.Xpf.Grid.TreeList
{
    public delegate void TreeListCellValueChangedEventHandler(object sender, TreeListCellValueChangedEventArgs e);
    public delegate void TreeListShowingEditorEventHandler(object sender, TreeListShowingEditorEventArgs e);

    public class TreeListCellValueChangedEventArgs : RoutedEventArgs
    {
        public TreeListCellValueChangedEventArgs(TreeListNode node, ColumnBase column, object value)
        {
            Node = node;
            Column = column;
            Value = value;
        }

        public TreeListNode Node { get; }
        public ColumnBase Column { get; }
        public object Value { get; }
    }

    public class TreeListShowingEditorEventArgs : CancelEventArgs
    {
    }

    public class TreeListNodeValidationEventArgs : RoutedEventArgs
    {
        public TreeListNodeValidationEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    /// <summary>What lies under a point of the tree list view: the column header, a row, a cell.</summary>
    public class TreeListViewHitInfo
    {
        public bool InColumnHeader { get; set; }
        public bool InRow { get; set; }
        public bool InRowCell { get; set; }
        public ColumnBase Column { get; set; }
        public int RowHandle { get; set; } = DataControlBase.InvalidRowHandle;
    }

    /// <summary>The data context of a tree list row element: the row object it shows.</summary>
    public class TreeListRowData
    {
        public object Row { get; set; }
    }
}
