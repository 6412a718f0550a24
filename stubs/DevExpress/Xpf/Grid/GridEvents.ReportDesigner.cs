// Stand-in for DevExpress.Xpf.Grid events of editing rows and unbound columns (RowEventArgs,
// CellValueChangedEventArgs, GridColumnDataEventArgs, UnboundColumnType) and the child node selector of tree
// lists (IChildNodesSelector), as the report designer's chart editors and field list use them.
using System.Collections;
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; }
        public object Row { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : RowEventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, object row, GridColumn column, object value, object oldValue)
            : base(rowHandle, row)
        {
            Column = column;
            Value = value;
            OldValue = oldValue;
        }

        public GridColumn Column { get; }
        public object Value { get; }
        public object OldValue { get; }
    }

    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);

    /// <summary>Asks for (IsGetData) or hands over (IsSetData) the value of an unbound column's cell.</summary>
    public class GridColumnDataEventArgs : System.EventArgs
    {
        public GridColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object value, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
    }

    /// <summary>Gives a tree list the children of a node's item.</summary>
    public interface IChildNodesSelector
    {
        IEnumerable SelectChildren(object item);
    }
}
