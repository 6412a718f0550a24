/*
 * Builds a wizard page from its XAML and, once the page loads, notifies the bound view model.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for WizardInfoPage.xaml
    /// </summary>
    public partial class WizardInfoPage : UserControl
    {
        public WizardInfoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a WizardBasePageViewModel; if it is another type or null, this line
        /// throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
