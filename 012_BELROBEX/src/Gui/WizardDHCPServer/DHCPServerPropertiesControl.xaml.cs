/*
 * Code-behind for a DevExpress grid control that, when AutoFit is raised, resizes the columns of
 * its two grids to fit their content.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace BELROBEX.Gui.WizardDHCPServer
{
    /// <summary>
    /// Interaction logic for DHCPServerPropertiesControl.xaml
    /// </summary>
    public partial class DHCPServerPropertiesControl : UserControl
    {
        public DHCPServerPropertiesControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Each grid is fitted only if its View is a TableView; any other view type gives null and
        /// that grid is skipped.
        /// </summary>
        private void AutoFit(object sender, RoutedEventArgs e)
        {
            (this.tableViewProtocolProperties.View as TableView)?.BestFitColumns();
            (this.tablePools.View as TableView)?.BestFitColumns();
        }
    }
}
