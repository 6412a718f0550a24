using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardVRF
{
    /// <summary>
    /// View of the VRF wizard's summary page (WizardSummaryPageViewModel); not in the sources.
    /// </summary>
    public partial class WizardSummaryPage : UserControl
    {
        public WizardSummaryPage()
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
