/*
 * Code-behind for a user control that loads its XAML layout and, when AutoFit runs, resizes the
 * columns of three grids to fit their content.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace BELROBEX.Gui.WizardPIM
{
    /// <summary>
    /// Interaction logic for PIMPropertiesControl.xaml
    /// </summary>
    public partial class PIMPropertiesControl : UserControl
    {
        public PIMPropertiesControl()
        {
            InitializeComponent();
 
        }

        private void AutoFit(object sender, RoutedEventArgs e)
        {
            // The as-cast with ?. skips any grid whose View is not a TableView instead of
            // throwing.
            var view = tableViewSelectedInterfaces.View as TableView;
            view?.BestFitColumns();

            view = tableViewSelectedBootstraps.View as TableView;
            view?.BestFitColumns();

            view = tableViewSelectedRvPoints.View as TableView;
            view?.BestFitColumns();
        }
    }
}
