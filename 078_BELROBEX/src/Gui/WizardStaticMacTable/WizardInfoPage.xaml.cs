/*
 * Code-behind for a wizard page that hands its load event to the view model.
 */
using System.Windows;
using System.Windows.Controls;


namespace BELROBEX.Gui.WizardStaticMacTable
{
    public partial class WizardInfoPage : UserControl
    {
        public WizardInfoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws unless DataContext is a WizardBasePageViewModel.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
