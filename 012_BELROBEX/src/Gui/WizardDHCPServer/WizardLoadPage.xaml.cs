using BELROBEX.GuiRD;
using System.Windows.Controls;
using System.Windows;

namespace BELROBEX.Gui.WizardDHCPServer
{
    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardLoadPage"/> class.
        /// </summary>
        public WizardLoadPage()
        {
            // Loads the XAML and hooks its Loaded event to Page_Loaded; DataContext must already
            // be a WizardBasePageViewModel when the page loads, or the cast throws.
            InitializeComponent();
        }

        /// <summary>
        /// Pages the loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
