/*
 * Code-behind for a wizard page that passes its load to the shared view model logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardStaticMacTable
{
    public partial class WizardSelectPortPage : UserControl
    {
        public WizardSelectPortPage()
        {
            // Builds the elements declared in the XAML.
            InitializeComponent();
        }


        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
