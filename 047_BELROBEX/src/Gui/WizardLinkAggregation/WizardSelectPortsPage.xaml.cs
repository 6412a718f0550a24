/*
 * Creates the XAML-defined controls and passes the load handler on to the view model.
 */
using System.Windows;
using System.Windows.Controls;

using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardLinkAggregation
{
    public partial class WizardSelectPortsPage : UserControl
    {
        public WizardSelectPortsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be set before this runs, or this call throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
