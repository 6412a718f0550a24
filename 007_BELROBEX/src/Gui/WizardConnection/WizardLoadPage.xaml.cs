/*
 * Creates the page from XAML and calls PageLoaded on its view model once WPF raises Loaded.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A direct cast, so a missing DataContext or one that is not a WizardBasePageViewModel
        /// throws an exception.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
