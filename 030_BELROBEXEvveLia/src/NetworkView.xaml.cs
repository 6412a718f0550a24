/*
 * Code-behind for a BaseView-derived view that, for each of four grids, scrolls the newly selected
 * item into view when that grid's selection changes.
 */
using DevExpress.Xpf.Grid;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public partial class NetworkView : BaseView
    {
        public NetworkView()
        {
            // Assigns the named grid fields, so it has to run before any selection handler below
            // uses them.
            InitializeComponent();
        }
        
        #region EVENT HANDLER: Synchronization

        private void TreelistControlNodes_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Each handler scrolls only its own grid; the other grids keep their scroll positions.
            treelistControlNodes.View.ScrollIntoView(e.NewItem);
        }

        private void TableLinks_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            tableLinks.View.ScrollIntoView(e.NewItem);
        }

        private void TableConnections_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            tableConnections.View.ScrollIntoView(e.NewItem);
        }

        private void TableServices_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            tableServices.View.ScrollIntoView(e.NewItem);
        }

        #endregion
    }
}
