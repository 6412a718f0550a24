using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// View of the SyncE wizard's port selection page (SyncEWizardPortSelectionPageViewModel); not in the sources.
    /// </summary>
    public partial class SyncEWizardPortSelectionPage : UserControl
    {
        public SyncEWizardPortSelectionPage()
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
