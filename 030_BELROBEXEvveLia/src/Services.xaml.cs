/*
 * Code-behind for a BaseView-derived view that, for each of three grids, scrolls the newly
 * selected item into view when that grid's selection changes.
 */
using System.Windows;
using DevExpress.Xpf.Grid;
using BELROBEX.EvveLia.View.Base;


namespace BELROBEX.EvveLia
{
    public partial class Services : BaseView
    {
        public Services()
        {
            // Assigns the named grid fields, so it has to run before the selection handlers use
            // them.
            InitializeComponent();
        }
        
        #region EVENT HANDLER: Synchronization

        private void TableViewControlLinks_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            tableViewControlLinks.View.ScrollIntoView(e.NewItem);
        }
        private void TableViewControlConnections_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            tableViewControlConnections.View.ScrollIntoView(e.NewItem);
        }
        private void TableViewControlServices_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Scrolls only this grid; the link and connection grids keep their positions.
            tableViewControlServices.View.ScrollIntoView(e.NewItem);
        }

        #endregion
    }
}
