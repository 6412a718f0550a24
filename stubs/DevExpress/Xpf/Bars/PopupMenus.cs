// Stand-in for DevExpress.Xpf.Bars popups (IPopupControl, PopupMenu, PopupControlContainer,
// PopupControlContainerInfo): what a split button drops down, a menu of item links or any content.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    public interface IPopupControl
    {
    }

    [ContentProperty(nameof(ItemLinks))]
    public partial class PopupMenu : Popup, IPopupControl
    {
        public ObservableCollection<BarItemLink> ItemLinks { get; } = new ObservableCollection<BarItemLink>();
    }

    public class PopupControlContainer : ContentControl, IPopupControl
    {
    }

    public partial class PopupControlContainerInfo : PopupControlContainer
    {
    }
}
