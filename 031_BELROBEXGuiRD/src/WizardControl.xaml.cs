/*
 * Connects the wizard control to its view model when it loads, and detaches the view model when it
 * unloads.
 */
using System.Windows.Controls;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interaction logic for WizardControl.xaml
    /// </summary>
    public partial class WizardControl : UserControl
    {

        public WizardControl()
        {
            InitializeComponent();
        }

        private void WizardControl_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            DataContext = null;
        }

        /// <summary>
        /// DataContext must already be a WizardControlViewModel; the control passes its RefreshGrid
        /// and RefreshLabel to the view model so the view model can trigger them.
        /// </summary>
        private void WizardControl_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((WizardControlViewModel)DataContext).RefreshGrid = RefreshGrid;
            ((WizardControlViewModel)DataContext).RefreshLabel = RefreshLabel;
        }
    }
}
