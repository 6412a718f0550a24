// Stand-in for DevExpress.Xpf.Docking.Base event arguments of the dock layout manager (an item activated, docking,
// closing, closed).
using System.ComponentModel;
using System.Windows;

namespace DevExpress.Xpf.Docking.Base
{
    public class ItemCancelEventArgs : CancelEventArgs
    {
        public ItemCancelEventArgs(BaseLayoutItem item)
        {
            Item = item;
        }

        public BaseLayoutItem Item { get; }
    }

    public class DockItemDockingEventArgs : ItemCancelEventArgs
    {
        public DockItemDockingEventArgs(BaseLayoutItem item) : base(item)
        {
        }
    }

    public class DockItemClosedEventArgs : RoutedEventArgs
    {
        public DockItemClosedEventArgs(BaseLayoutItem item)
        {
            Item = item;
        }

        public BaseLayoutItem Item { get; }
    }

    public class DockItemActivatedEventArgs : RoutedEventArgs
    {
        public DockItemActivatedEventArgs(BaseLayoutItem item, BaseLayoutItem oldItem)
        {
            Item = item;
            OldItem = oldItem;
        }

        public BaseLayoutItem Item { get; }
        public BaseLayoutItem OldItem { get; }
    }
}
