/*
 * Code-behind for a wizard page that notifies its view model when loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public partial class WizardSelectServicePage : UserControl
    {
        public WizardSelectServicePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null DataContext or one of another type makes this cast throw.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
