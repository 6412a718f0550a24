/*
 * Code-behind for a WPF user control with three DevExpress grids. Its only behaviour is a handler
 * that resizes each grid's columns to fit their content.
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
    /// Interaction logic for MstpPropertiesControl.xaml
    /// </summary>
    public partial class MstpPropertiesControl : UserControl
    {
        public MstpPropertiesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each grid is handled on its own. If a grid's View is not a TableView, the as-cast yields
        /// null and that grid is skipped, while the other grids are still fitted.
        /// </summary>
        private void AutoFit(object sender, RoutedEventArgs e)
        {
            var treeView = this.tableViewInstanceProperties.View as TableView;

            if (treeView != null)
            {
                treeView.BestFitColumns();
            }

            treeView = this.tableViewModuleProperties.View as TableView;

            if (treeView != null)
            {
                treeView.BestFitColumns();
            }

            treeView = this.tableViewPortProperties.View as TableView;

            if (treeView != null)
            {
                treeView.BestFitColumns();
            }
        }
    }
}
