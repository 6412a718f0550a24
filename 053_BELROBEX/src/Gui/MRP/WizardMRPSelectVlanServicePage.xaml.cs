using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for WizardMRPSelectVlanServicePage.xaml
    /// </summary>
    public partial class WizardMRPSelectVlanServicePage : UserControl
    {
        /// <summary>
        /// Public ctor of WizardMRPSelectVlanServicePage.
        /// </summary>
        public WizardMRPSelectVlanServicePage()
        {
            // Creates VlanIdBox, ServicesTable and DataServices and wires Loaded. WPF raises
            // Loaded each time the page rejoins the visual tree, so PageLoaded may run more than
            // once.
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
