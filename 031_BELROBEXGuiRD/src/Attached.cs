/*
 * Attached properties that let bindings drive DevExpress grid views: expanding or collapsing every
 * tree node, scrolling an item into view, and expanding the path down to one node. Each change
 * callback acts at once on a loaded view. For scrolling and node expansion on a view that is not
 * loaded yet, the callback hooks Loaded and reruns the action there with the value then stored.
 * Handlers are removed before being added, so repeated changes leave at most one Loaded
 * subscription per view.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Grid;

namespace BELROBEX.GuiRD
{
    public class Attached : DependencyObject
    {
        // item expansion
        public static readonly DependencyProperty
            ExpandAllNodesProperty
            = DependencyProperty.RegisterAttached("ExpandAllNodes", typeof (bool), typeof (Attached),
                new PropertyMetadata(false, (element, e) => ExpandAllNodes((TreeListView) element, (bool) e.NewValue)));

        private static void ExpandAllNodes(TreeListView treeListView, bool expand)
        {
            if (expand)
                treeListView.ExpandAllNodes();
            else
                treeListView.CollapseAllNodes();
        }

        public static void SetExpandAllNodes(TreeListView element, bool value)
        {
            element.SetValue(ExpandAllNodesProperty, value);
        }

        public static bool GetExpandAllNodes(TreeListView element)
        {
            return (bool) element.GetValue(ExpandAllNodesProperty);
        }

        // scroll to view
        public static readonly DependencyProperty
            ScrollToViewItemProperty
            = DependencyProperty.RegisterAttached("ScrollToViewItem", typeof (object), typeof (Attached),
                new PropertyMetadata(null, ScrollToViewItemPropertyChanged));

        private static void ScrollToViewItemPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var grid = element as TableView;
            var tree = element as TreeListView;
            if (grid != null)
            {
                if (!grid.IsLoaded)
                {
                    // Removing before adding keeps a single Loaded handler however often the item
                    // changes before loading, and ScrollNode reads whichever item is stored by
                    // then.
                    grid.Loaded -= ScrollNode;
                    grid.Loaded += ScrollNode;
                    SetScrollToViewItem(grid, e.NewValue);
                }
                else
                {
                    // Once the view is loaded, any pending Loaded handler is dropped and the
                    // scroll happens immediately.
                    grid.Loaded -= ScrollNode;
                    grid.ScrollIntoView(e.NewValue);
                }
            }
            if (tree != null)
            {
                if (!tree.IsLoaded)
                {
                    tree.Loaded -= ScrollNode;
                    tree.Loaded += ScrollNode;
                    SetScrollToViewItem(tree, e.NewValue);
                }
                else
                {
                    tree.Loaded -= ScrollNode;
                    tree.ScrollIntoView(e.NewValue);
                }
            }
        }

        public static void SetScrollToViewItem(DependencyObject element, object item)
        {
            element.SetValue(ScrollToViewItemProperty, item);
        }

        public static object GetScrollToViewItem(DependencyObject element)
        {
            return element.GetValue(ScrollToViewItemProperty);
        }

        private static void ScrollNode(object sender, RoutedEventArgs routedEventArgs)
        {
            var grid = sender as TableView;
            var tree = sender as TreeListView;
            if (grid != null)
            {
                grid.ScrollIntoView(GetScrollToViewItem(grid));
                // Clearing the stored item lets a later assignment of the same item count as a
                // change and scroll again.
                SetScrollToViewItem(grid, null);
            }
            if (tree != null)
            {
                tree.ScrollIntoView(GetScrollToViewItem(tree));
                SetScrollToViewItem(tree, null);
            }
        }

        // node expanding
        public static readonly DependencyProperty
            ExpandedNodeProperty
            = DependencyProperty.RegisterAttached("ExpandedNode", typeof (object), typeof (Attached),
                new PropertyMetadata(null, (element, e) => ExpandNode(e.NewValue, (FrameworkElement) element)));

        public static void SetExpandedNode(DependencyObject element, object node)
        {
            element.SetValue(ExpandedNodeProperty, node);
        }

        public static object GetExpandedNode(DependencyObject element)
        {
            return element.GetValue(ExpandedNodeProperty);
        }

        private static void ExpandNode(object nodeContent, FrameworkElement element)
        {
            // An unloaded element gets a Loaded handler that repeats the expansion, but the search
            // below still runs now and simply returns if the node is not found yet.
            if (!element.IsLoaded)
            {
                element.Loaded -= ExpandNode;
                element.Loaded += ExpandNode;
            }
            else
            {
                element.Loaded -= ExpandNode;
            }
            var tree = element as TreeListView;
            if (tree == null)
                return;
            var expandNode = FindNode(nodeContent, tree.Nodes);
            if (expandNode == null)
                return;
            // The target and each of its ancestors are collected, then reversed so expansion runs
            // from the root down. For target C under B under A, the list [C, B, A] becomes [A, B,
            // C].
            var nodesToExpand = new List<TreeListNode>() {expandNode};
            while (expandNode.ParentNode != null)
            {
                expandNode = expandNode.ParentNode;
                nodesToExpand.Add(expandNode);
            }
            nodesToExpand.Reverse();
            foreach (var treeListNode in nodesToExpand)
                treeListNode.IsExpanded = true;
        }

        private static void ExpandNode(object sender, RoutedEventArgs routedEventArgs)
        {
            var element = (FrameworkElement) sender;
            // Reading the property at Loaded time expands the most recently set node.
            ExpandNode(GetExpandedNode(element), element);
        }

        /// <summary>
        /// This is a depth-first, pre-order search. Because == on object compares references, the
        /// content must be the same instance. The first match is returned, or null if there is
        /// none.
        /// </summary>
        private static TreeListNode FindNode(object nodeContent, IEnumerable<TreeListNode> nodes)
        {
            foreach (var node in nodes)
            {
                if (node.Content == nodeContent)
                    return node;
                var recursiveCall = FindNode(nodeContent, node.Nodes);
                if (recursiveCall != null)
                    return recursiveCall;
            }
            return null;
        }
    }
}
