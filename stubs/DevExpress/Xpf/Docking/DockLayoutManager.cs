// Stand-in for DevExpress.Xpf.Docking DockLayoutManager and its layout items (BaseLayoutItem,
// DocumentPanel, LayoutGroup, DocumentGroup, FloatGroup): the dock layout of the main window, documents docked in
// groups or floating in float groups, one of them active.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    public abstract partial class BaseLayoutItem : ContentControl
    {
        /// <summary>Whether the item is the active one of its dock layout manager.</summary>
        public bool IsActive { get; internal set; }
    }

    public class DocumentPanel : BaseLayoutItem
    {
    }

    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public ObservableCollection<BaseLayoutItem> Items { get; } = new ObservableCollection<BaseLayoutItem>();

        /// <summary>All items of the group, those of nested groups included.</summary>
        public BaseLayoutItem[] GetItems()
            => Items.SelectMany(item => new[] { item }.Concat((item as LayoutGroup)?.GetItems() ?? new BaseLayoutItem[0])).ToArray();
    }

    public class DocumentGroup : LayoutGroup
    {
    }

    public class FloatGroup : LayoutGroup
    {
        public static readonly DependencyProperty FloatSizeProperty = DependencyProperty.Register(nameof(FloatSize), typeof(Size), typeof(FloatGroup));
        public static readonly DependencyProperty FloatLocationProperty = DependencyProperty.Register(nameof(FloatLocation), typeof(Point), typeof(FloatGroup));

        public Size FloatSize { get => (Size)GetValue(FloatSizeProperty); set => SetValue(FloatSizeProperty, value); }
        public Point FloatLocation { get => (Point)GetValue(FloatLocationProperty); set => SetValue(FloatLocationProperty, value); }
    }

    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : Control
    {
        public static readonly DependencyProperty LayoutRootProperty = DependencyProperty.Register(nameof(LayoutRoot), typeof(LayoutGroup), typeof(DockLayoutManager));
        static readonly DependencyProperty LayoutItemProperty = DependencyProperty.RegisterAttached("LayoutItem", typeof(BaseLayoutItem), typeof(DockLayoutManager));

        public LayoutGroup LayoutRoot { get => (LayoutGroup)GetValue(LayoutRootProperty); set => SetValue(LayoutRootProperty, value); }
        public ObservableCollection<FloatGroup> FloatGroups { get; } = new ObservableCollection<FloatGroup>();

        public static BaseLayoutItem GetLayoutItem(DependencyObject d) => (BaseLayoutItem)d.GetValue(LayoutItemProperty);

        /// <summary>Makes the item the active one.</summary>
        public void Activate(BaseLayoutItem item)
        {
            foreach (var other in GetItems())
            {
                other.IsActive = other == item;
            }
        }

        /// <summary>All layout items, docked and floating.</summary>
        public BaseLayoutItem[] GetItems()
        {
            var items = new List<BaseLayoutItem>();
            if (LayoutRoot != null)
            {
                items.AddRange(LayoutRoot.GetItems());
            }
            foreach (var floatGroup in FloatGroups)
            {
                items.Add(floatGroup);
                items.AddRange(floatGroup.GetItems());
            }
            return items.ToArray();
        }
    }
}
