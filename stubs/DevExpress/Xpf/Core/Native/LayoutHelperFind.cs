// Stand-in for more of DevExpress.Xpf.Core.Native LayoutHelper: the first element of a type below an element.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public static partial class LayoutHelper
    {
        /// <summary>The first element of the type (or derived) in the element's logical and visual trees, the element
        /// included, breadth first; null when there is none.</summary>
        public static FrameworkElement FindElementByType(FrameworkElement element, Type type)
        {
            var seen = new HashSet<DependencyObject>();
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                var node = queue.Dequeue();
                if (node == null || !seen.Add(node))
                {
                    continue;
                }
                if (node is FrameworkElement found && type.IsInstanceOfType(found))
                {
                    return found;
                }
                foreach (var child in LogicalTreeHelper.GetChildren(node).OfType<DependencyObject>())
                {
                    queue.Enqueue(child);
                }
                if (node is Visual || node is System.Windows.Media.Media3D.Visual3D)
                {
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(node); i++)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(node, i));
                    }
                }
            }
            return null;
        }
    }
}
