/*
 * Code-behind for a wizard page that loads its XAML layout and, in its load handler, lets the
 * page's view model react through PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    /// <summary>
    /// Interaction logic for WizardConfigRvPointPage.xaml
    /// </summary>
    public partial class WizardConfigRvPointPage : UserControl
    {
        public WizardConfigRvPointPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must already hold a WizardBasePageViewModel; otherwise the cast or the call
        /// throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
