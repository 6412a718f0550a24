using System.Windows;
using System.Windows.Media;

namespace BELROBEX.EvveLia.View.HelperClasses
{
    /// <summary>
    /// Finds elements below an element in the visual tree.
    /// </summary>
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// The first element of type T below parent (depth first), or null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            return FindChild<T>(parent, null);
        }

        /// <summary>
        /// The first element of type T below parent (depth first) with that name (any name when null), or null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T;
                if (found != null && (childName == null || (child as FrameworkElement)?.Name == childName))
                {
                    return found;
                }
                found = FindChild<T>(child, childName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The nearest element of type T above child in the visual tree, or null.
        /// </summary>
        public static T GetVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
