/*
 * Code-behind for a WPF user control with two DevExpress grids. Besides building its XAML content,
 * it offers a handler that resizes every column of both grids to fit their content.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    /// <summary>
    /// Interaction logic for IgmpSnoopingPropertiesControl.xaml
    /// </summary>
    public partial class IgmpSnoopingPropertiesControl : UserControl
    {
        public IgmpSnoopingPropertiesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each grid's View is cast with as and best-fit only when it is a TableView, so a grid
        /// using another view type is skipped without error.
        /// </summary>
        private void AutoFit(object sender, RoutedEventArgs e)
        {
            (tableViewModuleProperties.View as TableView)?.BestFitColumns();
            (tableViewPortProperties.View as TableView)?.BestFitColumns();
        }
    }
}
