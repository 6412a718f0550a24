/*
 * Wizard page code-behind that builds its XAML content and, once loaded, passes the load
 * notification to its view model.
 */
using System.Windows;
using System.Windows.Controls;

using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for WizardRingSelectionPage.xaml
    /// </summary>
    public partial class WizardRingSelectionPage : UserControl
    {
        public WizardRingSelectionPage()
        {
            InitializeComponent();
        }           

        /// <summary>
        /// The DataContext must be a WizardBasePageViewModel, or the cast throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }      
    }
}
