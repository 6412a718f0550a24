// Stand-in for DevExpress.Xpf.Docking.LayoutPanel: a dock panel that can be auto-hidden.
using System.Windows;

namespace DevExpress.Xpf.Docking
{
    public partial class LayoutPanel : BaseLayoutItem
    {
        public static readonly DependencyProperty AutoHiddenProperty = DependencyProperty.Register(nameof(AutoHidden), typeof(bool), typeof(LayoutPanel));

        public bool AutoHidden { get => (bool)GetValue(AutoHiddenProperty); set => SetValue(AutoHiddenProperty, value); }
    }
}
