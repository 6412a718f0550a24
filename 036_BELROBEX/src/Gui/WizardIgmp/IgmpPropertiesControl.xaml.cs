/*
 * WPF user control whose AutoFit handler sizes the columns of both its DevExpress grids to fit
 * their content.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    ///     Interaction logic for IgmpPropertiesControl.xaml
    /// </summary>
    public partial class IgmpPropertiesControl : UserControl
    {
        public IgmpPropertiesControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        ///  AutoFit function
        /// </summary>
        private void AutoFit(object sender, RoutedEventArgs e)
        {
            // A View that is not a TableView casts to null, and that grid is then left unsized.
            var viewVrfs = tableViewSelectedVrfs.View as TableView;
            viewVrfs?.BestFitColumns();

            var viewServiceProperties = tableViewProtocolProperties.View as TableView;
            viewServiceProperties?.BestFitColumns();
        }
    }
}
