// Stand-in for DevExpress.Xpf.Grid views (DataViewBase, TableView, TreeListView): how a data control
// lays out its rows, its editing switches, the events around cell editing, the tree list's nodes and its cell
// selection. What needs the rendered grid (scrolling, best fit, hit tests, row elements, the active editor) has
// nothing to act on here.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }

        /// <summary>The data control this view belongs to.</summary>
        public DataControlBase DataControl { get; internal set; }

        public bool HasValidationError => false;

        public BaseEdit ActiveEditor => null;

        public event FilterPopupEventHandler ShowFilterPopup;

        public void ScrollIntoView(object row)
        {
        }

        public void ShowEditor()
        {
        }

        public FrameworkElement GetCellElementByRowHandleAndColumn(int rowHandle, ColumnBase column) => null;
    }

    public class TableView : DataViewBase
    {
        public static readonly DependencyProperty ShowGroupPanelProperty = DependencyProperty.Register(nameof(ShowGroupPanel), typeof(bool), typeof(TableView), new PropertyMetadata(true));
        public static readonly DependencyProperty AutoWidthProperty = DependencyProperty.Register(nameof(AutoWidth), typeof(bool), typeof(TableView));

        public bool ShowGroupPanel { get => (bool)GetValue(ShowGroupPanelProperty); set => SetValue(ShowGroupPanelProperty, value); }
        public bool AutoWidth { get => (bool)GetValue(AutoWidthProperty); set => SetValue(AutoWidthProperty, value); }

        public event ShowingEditorEventHandler ShowingEditor;
        public event RowEventHandler RowUpdated;
        public event CellValueChangedEventHandler CellValueChanged;

        public void BestFitColumns()
        {
        }
    }

    public enum TreeDerivationMode
    {
        Selfreference,
        ChildNodesSelector,
        HierarchicalDataTemplate
    }

    public class TreeListView : DataViewBase
    {
        readonly List<TreeListCell> selectedCells = new List<TreeListCell>();

        public static readonly DependencyProperty KeyFieldNameProperty = DependencyProperty.Register(nameof(KeyFieldName), typeof(string), typeof(TreeListView));
        public static readonly DependencyProperty ParentFieldNameProperty = DependencyProperty.Register(nameof(ParentFieldName), typeof(string), typeof(TreeListView));
        public static readonly DependencyProperty ChildNodesPathProperty = DependencyProperty.Register(nameof(ChildNodesPath), typeof(string), typeof(TreeListView));
        public static readonly DependencyProperty TreeDerivationModeProperty = DependencyProperty.Register(nameof(TreeDerivationMode), typeof(TreeDerivationMode), typeof(TreeListView));
        public static readonly DependencyProperty AutoExpandAllNodesProperty = DependencyProperty.Register(nameof(AutoExpandAllNodes), typeof(bool), typeof(TreeListView));

        /// <summary>How the tree is read from the rows: the key and parent fields (a flat list), or each row's children.</summary>
        public string KeyFieldName { get => (string)GetValue(KeyFieldNameProperty); set => SetValue(KeyFieldNameProperty, value); }
        public string ParentFieldName { get => (string)GetValue(ParentFieldNameProperty); set => SetValue(ParentFieldNameProperty, value); }
        public string ChildNodesPath { get => (string)GetValue(ChildNodesPathProperty); set => SetValue(ChildNodesPathProperty, value); }
        public TreeDerivationMode TreeDerivationMode { get => (TreeDerivationMode)GetValue(TreeDerivationModeProperty); set => SetValue(TreeDerivationModeProperty, value); }
        public bool AutoExpandAllNodes { get => (bool)GetValue(AutoExpandAllNodesProperty); set => SetValue(AutoExpandAllNodesProperty, value); }

        public TreeListNodeCollection Nodes { get; } = new TreeListNodeCollection(null);

        public TreeListNode FocusedNode { get; set; }

        /// <summary>All nodes, expanded or not, in tree order; a node's row handle is its index here.</summary>
        IList<TreeListNode> AllNodes => Nodes.SelectMany(node => node.Flatten()).ToList();

        public int TotalNodesCount => AllNodes.Count;

        public event TreeListCellValueChangedEventHandler CellValueChanged;
        public event TreeListShowingEditorEventHandler ShowingEditor;
        public event TreeListSelectionChangedEventHandler SelectionChanged;

        public TreeListNode GetNodeByRowHandle(int rowHandle)
        {
            var nodes = AllNodes;
            return rowHandle >= 0 && rowHandle < nodes.Count ? nodes[rowHandle] : null;
        }

        public FrameworkElement GetRowElementByRowHandle(int rowHandle) => null;

        public TreeListViewHitInfo CalcHitInfo(DependencyObject element) => new TreeListViewHitInfo();

        public void ExpandAllNodes()
        {
            foreach (var node in Nodes)
            {
                node.ExpandAll();
            }
        }

        public void CollapseAllNodes()
        {
            foreach (var node in Nodes)
            {
                node.CollapseAll();
            }
        }

        public void ExpandNode(int rowHandle)
        {
            var node = GetNodeByRowHandle(rowHandle);
            if (node != null)
            {
                node.IsExpanded = true;
            }
        }

        public void BestFitColumns()
        {
        }

        public IList<TreeListCell> GetSelectedCells() => selectedCells.ToList();

        /// <summary>Selects the cells from the start row to the end row, in the columns from the start column to the end column.</summary>
        public void SelectCells(int startRowHandle, ColumnBase startColumn, int endRowHandle, ColumnBase endColumn)
        {
            foreach (var rowHandle in Enumerable.Range(startRowHandle, endRowHandle - startRowHandle + 1))
            {
                foreach (var column in ColumnRange(startColumn, endColumn))
                {
                    if (!selectedCells.Any(c => c.RowHandle == rowHandle && c.Column == column))
                    {
                        selectedCells.Add(new TreeListCell(rowHandle, column));
                    }
                }
            }
        }

        public void UnselectCells(int startRowHandle, ColumnBase startColumn, int endRowHandle, ColumnBase endColumn)
        {
            var columns = ColumnRange(startColumn, endColumn);
            selectedCells.RemoveAll(c => c.RowHandle >= startRowHandle && c.RowHandle <= endRowHandle && columns.Contains(c.Column));
        }

        public void UnselectCell(int rowHandle, ColumnBase column) => UnselectCells(rowHandle, column, rowHandle, column);

        IList<ColumnBase> ColumnRange(ColumnBase startColumn, ColumnBase endColumn)
        {
            var columns = (DataControl as TreeListControl)?.Columns.Cast<ColumnBase>().ToList() ?? (DataControl as GridControl)?.Columns.Cast<ColumnBase>().ToList() ?? new List<ColumnBase>();
            int start = columns.IndexOf(startColumn), end = columns.IndexOf(endColumn);
            return start < 0 || end < 0 ? new[] { startColumn, endColumn }.Distinct().ToList() : columns.GetRange(System.Math.Min(start, end), System.Math.Abs(end - start) + 1);
        }
    }
}
