/*
 * Code-behind that builds this wizard page's markup and tells the view model when the page has
 * loaded.
 */
using BELROBEX.GuiRD;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    public partial class WizardTunnelSelectionPage : UserControl
    {
        public WizardTunnelSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If DataContext is null or not a BasePageViewModel when this runs, the cast throws.
        /// </summary>
        void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((BasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
