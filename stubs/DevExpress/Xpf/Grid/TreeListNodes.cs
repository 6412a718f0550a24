// Stand-in for DevExpress.Xpf.Grid tree list nodes and cells (TreeListNode, TreeListNodeCollection, TreeListCell): a
// node holds its row object (Content) and its child nodes; a cell is a row handle and a column.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        public TreeListNode()
        {
            Nodes = new TreeListNodeCollection(this);
        }

        public TreeListNode(object content) : this()
        {
            Content = content;
        }

        public object Content { get; set; }
        public bool? IsExpanded { get; set; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodeCollection Nodes { get; }

        /// <summary>Expands the node and all nodes below it.</summary>
        public void ExpandAll() => SetExpanded(true);

        /// <summary>Collapses the node and all nodes below it.</summary>
        public void CollapseAll() => SetExpanded(false);

        void SetExpanded(bool expanded)
        {
            foreach (var node in Flatten())
            {
                node.IsExpanded = expanded;
            }
        }

        internal IEnumerable<TreeListNode> Flatten() => new[] { this }.Concat(Nodes.SelectMany(node => node.Flatten()));
    }

    /// <summary>The child nodes of a node (or the root nodes of a view); a node added gets this parent.</summary>
    public class TreeListNodeCollection : Collection<TreeListNode>
    {
        readonly TreeListNode parent;

        internal TreeListNodeCollection(TreeListNode parent)
        {
            this.parent = parent;
        }

        protected override void InsertItem(int index, TreeListNode item)
        {
            item.ParentNode = parent;
            base.InsertItem(index, item);
        }
    }

    public class TreeListCell
    {
        public TreeListCell(int rowHandle, ColumnBase column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }
        public ColumnBase Column { get; }
    }
}
