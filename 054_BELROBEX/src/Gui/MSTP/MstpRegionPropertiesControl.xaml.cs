/*
 * Code-behind for a WPF user control with one grid and a routed-event handler that best-fits that
 * grid's columns.
 */
namespace BELROBEX.Gui.MSTP
{
    using System.Windows;
    using System.Windows.Controls;


    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;

    using GalaSoft.MvvmLight.Messaging;

    using GuiModel;



    /// <summary>
    /// Interaction logic for MstpRegionPropertiesControl.xaml
    /// </summary>
    public partial class MstpRegionPropertiesControl : UserControl
    {
        public MstpRegionPropertiesControl()
        {
            InitializeComponent();
        }

        private void AutoFit(object sender, RoutedEventArgs e)
        {
            // A view that is not a TableView makes the cast return null, and the handler then does
            // nothing.
            var treeView = this.tableViewRegionProperties.View as TableView;

            if (treeView != null)
            {
                treeView.BestFitColumns();
            }
        }
    }
}
