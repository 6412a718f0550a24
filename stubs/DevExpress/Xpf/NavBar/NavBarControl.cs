// Stand-in for DevExpress.Xpf.NavBar NavBarControl, NavBarGroup and its view (ExplorerBarView): a
// side bar of groups, one of them active.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.NavBar
{
    public class NavBarGroup : ContentControl
    {
    }

    public class ExplorerBarView : Control
    {
    }

    public class NavBarControl : Control
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(nameof(View), typeof(ExplorerBarView), typeof(NavBarControl));
        public static readonly DependencyProperty ActiveGroupProperty = DependencyProperty.Register(nameof(ActiveGroup), typeof(NavBarGroup), typeof(NavBarControl));

        public ExplorerBarView View { get => (ExplorerBarView)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
        public NavBarGroup ActiveGroup { get => (NavBarGroup)GetValue(ActiveGroupProperty); set => SetValue(ActiveGroupProperty, value); }
        public ObservableCollection<NavBarGroup> Groups { get; } = new ObservableCollection<NavBarGroup>();
    }
}
