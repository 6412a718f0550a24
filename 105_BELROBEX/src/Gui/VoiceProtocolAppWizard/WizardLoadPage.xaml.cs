/*
 * Code-behind for a wizard page that only forwards its Loaded event to the view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The direct cast throws if the DataContext is null or of another type.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
