/*
 * View model holding the dock layout's document workspaces; the collection is created on first
 * read of Workspaces and the same instance is returned afterwards.
 */
namespace EvveLia
{
    using System.Collections.ObjectModel;


    using BELROBEX.GuiRD;

    using yWorks.Canvas;
    using yWorks.Utils;
    using yWorks.Utils.Command;

    public class DockLayoutManagerViewModel : BaseControl
    {
        private ObservableCollection<DocumentViewModel> workspaces;
        public ObservableCollection<DocumentViewModel> Workspaces => this.workspaces ?? (this.workspaces = new ObservableCollection<DocumentViewModel>());
    }
}
