using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for WizardSelectPortCombinationPage.xaml
    /// </summary>
    public partial class WizardSelectPortCombinationPage : UserControl
    {
        /// <summary>
        /// Public ctor of WizardSelectPortCombinationPage.
        /// </summary>
        public WizardSelectPortCombinationPage()
        {
            // Creates PortCombinationTable and wires Loaded. Loaded fires again whenever the page
            // is re-added to the tree, so PageLoaded may repeat when navigating back.
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Function called when page is loaded, it calls the PageLoaded-method of the corresponding viewModel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
        #endregion
    }
}
