// Stand-in for DevExpress.Xpf.Bars item links (BarItemLink and its kinds, BarItemLinkSeparator): a link places a
// bar item, named by BarItemName, in a bar, a sub menu or a popup menu.
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class BarItemLink : FrameworkContentElement
    {
        public static readonly DependencyProperty BarItemNameProperty = DependencyProperty.Register(nameof(BarItemName), typeof(string), typeof(BarItemLink));

        public string BarItemName { get => (string)GetValue(BarItemNameProperty); set => SetValue(BarItemNameProperty, value); }
    }

    public class BarButtonItemLink : BarItemLink
    {
    }

    public class BarCheckItemLink : BarItemLink
    {
    }

    public class BarStaticItemLink : BarItemLink
    {
    }

    public class BarSubItemLink : BarItemLink
    {
    }

    public class BarSplitButtonItemLink : BarButtonItemLink
    {
    }

    public class BarEditItemLink : BarItemLink
    {
    }

    public class BarItemLinkSeparator : BarItemLink
    {
    }
}
