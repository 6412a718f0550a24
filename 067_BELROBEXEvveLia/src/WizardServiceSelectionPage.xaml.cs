/*
 * Code-behind that builds this wizard page's markup and passes the page's load event on to its
 * view model.
 */
using BELROBEX.GuiRD;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    public partial class WizardServiceSelectionPage : UserControl
    {
        public WizardServiceSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must already hold a BasePageViewModel, since a null or other type makes the
        /// cast throw.
        /// </summary>
        void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((BasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
