using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.VoiceServiceWizard
{
    /// <summary>
    /// View of the voice service wizard's address assignment page (WizardVoiceServiceAddressAssignmentsViewModel); not in the sources.
    /// </summary>
    public partial class WizardVoiceServiceAddressAssignmentsPage : UserControl
    {
        public WizardVoiceServiceAddressAssignmentsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tells the page view model (the DataContext) that its view is loaded.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
