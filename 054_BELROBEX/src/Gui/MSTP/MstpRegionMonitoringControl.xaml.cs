/*
 * Code-behind for a WPF user control whose only handler fits the columns of its region properties
 * grid to their content.
 */
namespace BELROBEX.Gui.MSTP
{
    using System.Windows;
    using System.Windows.Controls;

    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;



    /// <summary>
    /// Interaction logic for MstpRegionMonitoringControl.xaml
    /// </summary>
    public partial class MstpRegionMonitoringControl : UserControl
    {
        public MstpRegionMonitoringControl()
        {
            InitializeComponent();
        }

        private void AutoFit(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null when the grid uses another view type, and then nothing is
            // resized.
            var treeView = RegionPropertiesTreeListControl.View as TableView;

            if (treeView != null)
            {
                treeView.BestFitColumns();
            }
        }

    }
}
