/*
 * Wizard page whose DataContext, a WizardBasePageViewModel, handles the page's load.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardStaticMacTable
{
    public partial class WizardStaticMacTablePage : UserControl
    {
        public WizardStaticMacTablePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The direct cast throws for any other DataContext type.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
