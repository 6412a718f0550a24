// Stand-in for DevExpress.Xpf.Core.Native LayoutHelper: walks the element tree (parents up to a stop node, the
// visual children of an element).
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public static partial class LayoutHelper
    {
        /// <summary>The nearest element of type T from the child upwards (the child included), through the logical
        /// tree or else the visual tree, stopping at stopSearchNode.</summary>
        public static T FindLayoutOrVisualParentObject<T>(DependencyObject child, bool useLogicalTree, DependencyObject stopSearchNode) where T : class
        {
            for (var node = child; node != null && node != stopSearchNode; node = GetParent(node, useLogicalTree))
            {
                if (node is T found)
                {
                    return found;
                }
            }
            return null;
        }

        static DependencyObject GetParent(DependencyObject node, bool useLogicalTree)
        {
            var parent = useLogicalTree ? LogicalTreeHelper.GetParent(node) : null;
            return parent ?? (node is Visual ? VisualTreeHelper.GetParent(node) : LogicalTreeHelper.GetParent(node));
        }

        /// <summary>The direct visual children of the element.</summary>
        public static IEnumerable<DependencyObject> VisualChildren(this DependencyObject element)
            => Enumerable.Range(0, element is Visual ? VisualTreeHelper.GetChildrenCount(element) : 0).Select(i => VisualTreeHelper.GetChild(element, i));
    }
}
