/*
 * Code-behind that builds this wizard page from its markup and hands the load event to the view
 * model.
 */
using BELROBEX.GuiRD;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    public partial class WizardTimedEventParamPage : UserControl
    {
        public WizardTimedEventParamPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast needs DataContext set to a BasePageViewModel by load time, or it throws.
        /// </summary>
        void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((BasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
