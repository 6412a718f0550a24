// Stand-in for DevExpress.Xpf.Bars BarNameScope and IElementRegistratorService: the bar elements under a root
// (its logical tree and what bar containers hold: ribbon categories, pages, groups, sub items, menus) found
// by name, and the insertion and removal of elements in named containers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public interface IElementRegistratorService
    {
        IEnumerable<T> GetElements<T>(object name);
    }

    // A bar element that holds other bar elements.
    internal interface IBarElementContainer
    {
        IEnumerable<DependencyObject> GetElements();

        bool Insert(int index, DependencyObject element);

        bool Remove(DependencyObject element);
    }

    public static class BarNameScope
    {
        public static T GetService<T>(DependencyObject element) where T : class => new ElementRegistrator(element) as T;

        /// <summary>The root and every element below it, each once.</summary>
        internal static IEnumerable<DependencyObject> GetElements(DependencyObject root)
        {
            var seen = new HashSet<DependencyObject>();
            var stack = new Stack<DependencyObject>();
            if (root != null)
                stack.Push(root);
            while (stack.Count > 0)
            {
                var node = stack.Pop();
                if (!seen.Add(node))
                    continue;
                yield return node;
                var children = LogicalTreeHelper.GetChildren(node).OfType<DependencyObject>();
                if (node is IBarElementContainer container)
                    children = children.Concat(container.GetElements());
                foreach (var child in children.Reverse())
                    stack.Push(child);
            }
        }

        internal static DependencyObject FindElement(DependencyObject root, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return GetElements(root).FirstOrDefault(x => GetName(x) == name);
        }

        internal static void InsertElement(DependencyObject root, string containerName, DependencyObject element, int index)
        {
            if (FindElement(root, containerName) is IBarElementContainer container)
                container.Insert(index, element);
        }

        internal static void RemoveElement(DependencyObject root, DependencyObject element)
        {
            foreach (var container in GetElements(root).OfType<IBarElementContainer>().ToList())
                container.Remove(element);
        }

        internal static bool InsertInto<T>(IList<T> list, int index, DependencyObject element) where T : class
        {
            var item = element as T;
            if (item == null)
                return false;
            list.Insert(index < 0 || index > list.Count ? list.Count : index, item);
            return true;
        }

        static string GetName(DependencyObject element) => (element as FrameworkElement)?.Name ?? (element as FrameworkContentElement)?.Name;

        sealed class ElementRegistrator : IElementRegistratorService
        {
            readonly DependencyObject root;

            public ElementRegistrator(DependencyObject root)
            {
                this.root = root;
            }

            public IEnumerable<T> GetElements<T>(object name) => BarNameScope.GetElements(root).OfType<T>().Where(x => Equals(GetName(x as DependencyObject), name));
        }
    }
}
