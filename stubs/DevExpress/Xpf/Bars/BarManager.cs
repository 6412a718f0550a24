// Stand-in for DevExpress.Xpf.Bars BarManager, Bar, BarDockInfo and BarContainerControl: the manager holds the
// items and bars of a view around its child; a bar docks into the container named by its dock info.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    public enum BarContainerType
    {
        None,
        Top
    }

    public class BarManager : Decorator
    {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();

        public ObservableCollection<Bar> Bars { get; } = new ObservableCollection<Bar>();

        /// <summary>Docks the bar into the container.</summary>
        public void AddBarToContainer(Bar bar, BarContainerControl container)
        {
            if (!Bars.Contains(bar))
            {
                Bars.Add(bar);
            }
            bar.DockInfo.Container = container;
        }
    }

    public class BarDockInfo : DependencyObject
    {
        public static readonly DependencyProperty ContainerNameProperty = DependencyProperty.Register(nameof(ContainerName), typeof(string), typeof(BarDockInfo));
        public static readonly DependencyProperty ContainerTypeProperty = DependencyProperty.Register(nameof(ContainerType), typeof(BarContainerType), typeof(BarDockInfo));

        public string ContainerName { get => (string)GetValue(ContainerNameProperty); set => SetValue(ContainerNameProperty, value); }
        public BarContainerType ContainerType { get => (BarContainerType)GetValue(ContainerTypeProperty); set => SetValue(ContainerTypeProperty, value); }
        public BarContainerControl Container { get; set; }
    }

    [ContentProperty(nameof(ItemLinks))]
    public class Bar : FrameworkContentElement
    {
        public static readonly DependencyProperty DockInfoProperty = DependencyProperty.Register(nameof(DockInfo), typeof(BarDockInfo), typeof(Bar));

        public Bar()
        {
            DockInfo = new BarDockInfo();
        }

        public BarDockInfo DockInfo { get => (BarDockInfo)GetValue(DockInfoProperty); set => SetValue(DockInfoProperty, value); }

        public ObservableCollection<BarItemLink> ItemLinks { get; } = new ObservableCollection<BarItemLink>();

        /// <summary>The items the bar shows directly (without links).</summary>
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
    }

    public class BarContainerControl : Control
    {
        public static readonly DependencyProperty ContainerTypeProperty = DependencyProperty.Register(nameof(ContainerType), typeof(BarContainerType), typeof(BarContainerControl));
        public static readonly DependencyProperty DrawBorderProperty = DependencyProperty.Register(nameof(DrawBorder), typeof(bool), typeof(BarContainerControl), new PropertyMetadata(true));

        public BarContainerType ContainerType { get => (BarContainerType)GetValue(ContainerTypeProperty); set => SetValue(ContainerTypeProperty, value); }
        public bool DrawBorder { get => (bool)GetValue(DrawBorderProperty); set => SetValue(DrawBorderProperty, value); }
    }
}
