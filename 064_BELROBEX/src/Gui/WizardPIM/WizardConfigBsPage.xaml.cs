/*
 * Code-behind for a wizard page that loads its XAML layout and, in its load handler, hands control
 * to the page's view model through PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    /// <summary>
    /// Interaction logic for WizardConfigBsPage.xaml
    /// </summary>
    public partial class WizardConfigBsPage : UserControl
    {
        public WizardConfigBsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The direct cast requires DataContext to be a WizardBasePageViewModel; any other object
        /// throws InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

    }
}
