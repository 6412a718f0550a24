using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for WizardSummaryPage.xaml
    /// </summary>
    public partial class WizardSummaryPage : UserControl
    {
        /// <summary>
        /// Public ctor of WizardSummaryPage.
        /// </summary>
        public WizardSummaryPage()
        {
            // Creates NodesOfInterestTable and wires Loaded. DataContext must already be a
            // WizardBasePageViewModel when Loaded fires, or the cast throws.
            InitializeComponent();
        }

        /// <summary>
        /// Function called when page is loaded, it calls the PageLoaded-method of the corresponding viewModel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
