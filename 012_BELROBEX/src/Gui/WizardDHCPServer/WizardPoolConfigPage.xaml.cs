using BELROBEX.GuiRD;
using System.Windows.Controls;
using System.Windows;
namespace BELROBEX.Gui.WizardDHCPServer
{
    /// <summary>
    /// Interaction logic for WizardPoolConfigPage.xaml
    /// </summary>
    public partial class WizardPoolConfigPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardPoolConfigPage"/> class.
        /// </summary>
        public WizardPoolConfigPage()
        {
            // Builds tableNodes and attaches Page_Loaded. Loaded fires whenever the page rejoins
            // the visual tree, so the view model may get PageLoaded more than once.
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
