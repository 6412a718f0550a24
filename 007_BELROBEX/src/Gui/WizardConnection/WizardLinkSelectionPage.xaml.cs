/*
 * Initializes the page's XAML content and passes its Loaded event on to whatever
 * WizardBasePageViewModel is set as DataContext.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for WizardLinkSelectionPage.xaml
    /// </summary>
    public partial class WizardLinkSelectionPage : UserControl
    {
        public WizardLinkSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WPF can raise Loaded again when the control is reloaded, so PageLoaded may run more than
        /// once.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
