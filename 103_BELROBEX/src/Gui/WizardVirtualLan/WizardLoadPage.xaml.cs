/*
 * Builds the page from its XAML and, once the page has loaded, notifies its view model.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardVirtualLan
{
    public partial class WizardLoadPage
    {
        public WizardLoadPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws InvalidCastException unless DataContext is a WizardBasePageViewModel; a null
        /// DataContext gives NullReferenceException.
        /// </summary>
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
