/*
 * Code-behind for the wizard's summary page, which tells its view model when the page loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public partial class WizardSummaryPage : UserControl
    {
        public WizardSummaryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws unless the DataContext is a WizardBasePageViewModel.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
