/*
 * Extension method that lazily walks a WPF logical tree depth-first. It yields the starting object
 * first if it is a T, then each matching descendant in child order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BELROBEX.GuiRD
{
    public static class LogicalTreeHelpers
    {
        public static IEnumerable<T> GetLogicalDescendantsOfType<T>(this DependencyObject o) where T : class
        {
            var d = o as T;
            if (d != null)
            {
                yield return d;
            }
            foreach (var desc in LogicalTreeHelper.GetChildren(o).OfType<DependencyObject>().SelectMany(c => c.GetLogicalDescendantsOfType<T>()))
            {
                yield return desc;
            }
        }
    }
}
