/*
 * Builds the page from its XAML and forwards the Loaded event to the view model's PageLoaded.
 */
using BELROBEX.GuiRD;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardVirtualLan
{
    public partial class WizardSummaryPage 
    {
        /// <summary>
        /// InitializeComponent loads the XAML, which is where the Page_Loaded handler gets wired
        /// up.
        /// </summary>
        public WizardSummaryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws unless DataContext is a WizardBasePageViewModel.
        /// </summary>
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
