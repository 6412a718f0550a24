// Stand-in for DevExpress.Xpf.Core DXTabControl and DXTabItem: a WPF TabControl that raises SelectionChanging
// (cancellable) before the selected tab changes; a tab may be hidden by the user where AllowHide lets it.
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils;

namespace DevExpress.Xpf.Core
{
    public delegate void TabControlSelectionChangingEventHandler(object sender, TabControlSelectionChangingEventArgs e);

    public class TabControlSelectionChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public TabControlSelectionChangingEventArgs(int newSelectedIndex)
        {
            NewSelectedIndex = newSelectedIndex;
        }

        public int NewSelectedIndex { get; }
    }

    public class DXTabControl : TabControl
    {
        bool reverting;

        public event TabControlSelectionChangingEventHandler SelectionChanging;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (!reverting && e.Source == this && SelectionChanging != null)
            {
                object oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
                var args = new TabControlSelectionChangingEventArgs(SelectedIndex);
                SelectionChanging(this, args);
                if (args.Cancel)
                {
                    reverting = true;
                    SelectedItem = oldItem;
                    reverting = false;
                    return;
                }
            }
            base.OnSelectionChanged(e);
        }
    }

    public class DXTabItem : TabItem
    {
        public static readonly DependencyProperty AllowHideProperty = DependencyProperty.Register(nameof(AllowHide), typeof(DefaultBoolean), typeof(DXTabItem), new PropertyMetadata(DefaultBoolean.Default));

        public DefaultBoolean AllowHide { get => (DefaultBoolean)GetValue(AllowHideProperty); set => SetValue(AllowHideProperty, value); }
    }
}
