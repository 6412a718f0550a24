using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardRouting
{
    /// <summary>
    /// View of the static routing wizard's VRF selection page (WizardSelectVRFPageViewModel); not in the sources.
    /// </summary>
    public partial class WizardSelectVrfPage : UserControl
    {
        public WizardSelectVrfPage()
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
