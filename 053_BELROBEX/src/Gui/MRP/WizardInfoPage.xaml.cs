/*
 * WPF wizard page that tells its view model when the page has loaded.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.MRP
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
        /// The cast needs DataContext to be a WizardBasePageViewModel, or an exception is thrown; a
        /// null DataContext also throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
