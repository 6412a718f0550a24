using System.Windows.Controls;
using System.Windows;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        /// <summary>
        /// Public ctor of WizardLoadPage.
        /// </summary>
        public WizardLoadPage()
        {
            // Wires Loaded to Page_Loaded, which casts DataContext to WizardBasePageViewModel. A
            // null DataContext or any other type throws there.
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
