/*
 * Code-behind for a wizard page whose only logic is passing the Loaded event on to its view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public partial class WizardVoiceServicePropertiesPage : UserControl
    {
        public WizardVoiceServicePropertiesPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws if the DataContext is null or not a WizardBasePageViewModel.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
