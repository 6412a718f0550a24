using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// View of the settings wizard's information page (WizardPropertyBaseInfoPageViewModel), which also the NTP, SyncE and LAN/WAN wizards take; not in the sources.
    /// </summary>
    public partial class WizardPropertyBaseInfoPage : UserControl
    {
        public WizardPropertyBaseInfoPage()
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
