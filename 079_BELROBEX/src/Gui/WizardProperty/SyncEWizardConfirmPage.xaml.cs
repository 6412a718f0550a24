using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// View of the SyncE wizard's confirm page (SyncEWizardConfirmPageViewModel); not in the sources.
    /// </summary>
    public partial class SyncEWizardConfirmPage : UserControl
    {
        public SyncEWizardConfirmPage()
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
