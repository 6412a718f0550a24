/*
 * Handles selection and drag-and-drop for a tree of group rows and two grids of control nodes and
 * links. Selecting a tree row expands its parent, and a new grid selection is scrolled into view.
 * Dragging is accepted only as an insert into a row whose content holds a group node that every
 * dragged group node can be parented to. A drop then hands those nodes to the shared model to
 * re-parent them.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public partial class ConfigViews : BaseView
    {
        public ConfigViews()
        {
            InitializeComponent();
        }

        private void TableViews_OnSelectionChanged(object sender, TreeListSelectionChangedEventArgs e)
        {
            // A root node has no parent and is left alone, and a parent that is already expanded
            // is not touched.
            if (e.Node?.ParentNode != null && e.Node.ParentNode.IsExpanded != true)
            {
                e.Node.ParentNode.IsExpanded = true;
            }
        }

        private void TableViewControlNodes_OnSelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            TableViewControlNodes.View.ScrollIntoView(e.NewItem);
        }

        private void TableViewControlLinks_OnSelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            TableViewControlLinks.View.ScrollIntoView(e.NewItem);
        }

        private void TableViews_OnDragOver(object sender, DevExpress.Xpf.Grid.DragDrop.TreeListDragOverEventArgs e)
        {
            var view = e.Manager.View as DevExpress.Xpf.Grid.TreeListView;
            // Drops outside a row, or on a view that is not a tree list, are refused outright.
            if (view == null || !e.HitInfo.InRow)
            {
                e.AllowDrop = false;
                e.Handled = true;

                return;
            }

            // Only insertion into a node is accepted; dropping before or after a row is refused
            // and the drag hint is hidden.
            if (e.Manager.ViewInfo.DropTargetType != DevExpress.Xpf.Grid.DropTargetType.InsertRowsIntoNode)
            {
                e.ShowDragInfo = false;
                e.AllowDrop = false;
                e.Handled = true;

                return;
            }

            var targetNode = view.GetNodeByRowHandle(e.HitInfo.RowHandle).Content as GroupRowTag;
            // A target without a group node returns without changing any drop flags.
            if (targetNode?.ItsGroupNode == null)
            {
                return;
            }

            foreach (TreeListNode row in e.DraggedRows)
            {
                var otherNode = (row.Content as GroupRowTag)?.ItsGroupNode;
                // One dragged node that cannot take the target as its parent refuses the whole
                // drag; rows without a group node are skipped.
                if (otherNode != null && !otherNode.CanBeParentedTo(targetNode.ItsGroupNode))
                {
                    e.AllowDrop = false;
                    e.Handled = true;

                    return;
                }
            }
        }

        private void TableViews_OnDrop(object sender, DevExpress.Xpf.Grid.DragDrop.TreeListDropEventArgs e)
        {
            if (e.TargetNode != null && null != (e.TargetNode.Content as GroupRowTag)?.ItsGroupNode)
            {
                // Collects the group nodes of the dragged rows, skipping rows whose content is not
                // a group tag.
                var nodesroParent = new List<IElement>();
                foreach (var n in e.DraggedRows)
                {
                    var rt = ((TreeListNode)n).Content as GroupRowTag;
                    var z = rt?.ItsGroupNode;
                    if (z != null)
                    {
                        nodesroParent.Add(z);
                    }
                }

                GUIModel.Statics.ItsIModel.MoveGroupElementsToGroup((e.TargetNode.Content as GroupRowTag).ItsGroupNode, nodesroParent);
            }

            // The drop is marked handled in every case, including when the target holds no group
            // node and nothing is moved.
            e.Handled = true;
        }
    }
}
