using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIpAclXtran
{
    /// <summary>
    /// View of the IP ACL wizard's service selection page (WizardSelectServicePageVM); not in the sources.
    /// </summary>
    public partial class WizardSelectServicePage : UserControl
    {
        public WizardSelectServicePage()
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
