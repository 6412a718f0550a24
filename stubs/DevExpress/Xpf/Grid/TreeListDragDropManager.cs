// Stand-in for DevExpress.Xpf.Grid.DragDrop TreeListDragDropManager: the behaviour of a tree list view that drags
// rows and drops them onto nodes, raising DragOver and Drop so that the owner decides.
using System.Collections;
using System.Windows;
using System.Windows.Interactivity;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public enum DropTargetType
    {
        None,
        InsertRowsIntoNode
    }
}

namespace DevExpress.Xpf.Grid.DragDrop
{
    public delegate void TreeListDragOverEventHandler(object sender, TreeListDragOverEventArgs e);
    public delegate void TreeListDropEventHandler(object sender, TreeListDropEventArgs e);

    /// <summary>Where a drag is about to drop.</summary>
    public class DragDropViewInfo
    {
        public DropTargetType DropTargetType { get; set; }
    }

    public class TreeListDragDropManager : Behavior<DataViewBase>
    {
        public DataViewBase View => AssociatedObject;

        public DragDropViewInfo ViewInfo { get; } = new DragDropViewInfo();

        public event TreeListDragOverEventHandler DragOver;
        public event TreeListDropEventHandler Drop;
    }

    public class TreeListDragOverEventArgs : RoutedEventArgs
    {
        public TreeListDragOverEventArgs(TreeListDragDropManager manager, TreeListViewHitInfo hitInfo, IList draggedRows, TreeListNode targetNode)
        {
            Manager = manager;
            HitInfo = hitInfo;
            DraggedRows = draggedRows;
            TargetNode = targetNode;
        }

        public TreeListDragDropManager Manager { get; }
        public TreeListViewHitInfo HitInfo { get; }
        public IList DraggedRows { get; }
        public TreeListNode TargetNode { get; }
        public bool AllowDrop { get; set; } = true;
        public bool ShowDragInfo { get; set; } = true;
    }

    public class TreeListDropEventArgs : RoutedEventArgs
    {
        public TreeListDropEventArgs(IList draggedRows, TreeListNode targetNode)
        {
            DraggedRows = draggedRows;
            TargetNode = targetNode;
        }

        public IList DraggedRows { get; }
        public TreeListNode TargetNode { get; }
    }
}
