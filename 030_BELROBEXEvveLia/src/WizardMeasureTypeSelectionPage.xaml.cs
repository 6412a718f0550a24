using System.Windows;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// First assurance wizard page.
    /// </summary>
    public partial class WizardMeasureTypeSelectionPage
    {
        /// <summary>
        /// Default constructor of the page, initializes the pagelayout.
        /// </summary>
        public WizardMeasureTypeSelectionPage()
        {
            // Builds the combo box and hooks up Loaded, whose handler casts DataContext to
            // BasePageViewModel, so the page needs that view model set.
            InitializeComponent();
        }

        /// <summary>
        /// Event handler for loaded event of the page, when threaded, this will check for queued messages towards the specific page.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)DataContext).PageLoaded();
        }
    }
}
