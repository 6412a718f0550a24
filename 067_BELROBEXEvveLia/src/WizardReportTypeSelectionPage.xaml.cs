using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// View of the report wizard's report type page (WizardReportTypeSelectionPageVM); not in the sources.
    /// </summary>
    public partial class WizardReportTypeSelectionPage : UserControl
    {
        public WizardReportTypeSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tells the page view model (the DataContext) that its view is loaded.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
