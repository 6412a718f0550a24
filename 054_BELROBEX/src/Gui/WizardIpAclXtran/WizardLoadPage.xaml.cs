/*
 * Code-behind for a wizard page control that passes its page-load handling to the view model held
 * in its DataContext.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardIpAclXtran
{
    /// <summary>
    /// Interaction logic for wizardloadpage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a WizardBasePageViewModel: another type throws InvalidCastException,
        /// and null throws NullReferenceException.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
