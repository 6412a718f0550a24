using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardRouting
{
    /// <summary>
    /// View of the static routing wizard's rules page (WizardCreateRoutingPageViewModel; the page's own WizardCreateRoutingPage is a Page that makes its view model itself, which a DataTemplate cannot show); not in the sources.
    /// </summary>
    public partial class WizardCreateRoutingPageView : UserControl
    {
        public WizardCreateRoutingPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tells the page view model (the DataContext) that its view is loaded.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
