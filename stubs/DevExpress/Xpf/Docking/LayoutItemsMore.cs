// Stand-in for more of DevExpress.Xpf.Docking: closing a layout item (Closed, IsClosed), its width in the
// layout (ItemWidth), the border of a panel, and LayoutItemsHelper (the dock layout manager of an item).
using System.Windows;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Docking
{
    public abstract partial class BaseLayoutItem
    {
        public static readonly DependencyProperty ClosedProperty = DependencyProperty.Register(nameof(Closed), typeof(bool), typeof(BaseLayoutItem),
            new PropertyMetadata(false, (d, e) => d.SetValue(IsClosedPropertyKey, e.NewValue)));
        static readonly DependencyPropertyKey IsClosedPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsClosed), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(false));
        public static readonly DependencyProperty IsClosedProperty = IsClosedPropertyKey.DependencyProperty;
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(nameof(ItemWidth), typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public bool Closed { get => (bool)GetValue(ClosedProperty); set => SetValue(ClosedProperty, value); }
        public bool IsClosed => (bool)GetValue(IsClosedProperty);
        public GridLength ItemWidth { get => (GridLength)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
    }

    public partial class LayoutPanel
    {
        public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register(nameof(ShowBorder), typeof(bool), typeof(LayoutPanel), new PropertyMetadata(true));

        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
    }

    public static class LayoutItemsHelper
    {
        /// <summary>The dock layout manager the item lies in, or null.</summary>
        public static DockLayoutManager GetDockLayoutManager(DependencyObject item)
            => LayoutHelper.FindLayoutOrVisualParentObject<DockLayoutManager>(item, true, null);
    }
}
