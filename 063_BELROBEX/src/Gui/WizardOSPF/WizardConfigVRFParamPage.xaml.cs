/*
 * Parameter page of the wizard whose code-behind only constructs the XAML-defined UI and relays
 * Loaded to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Interaction logic for WizardConfigVRFParamPage.xaml
    /// </summary>
    public partial class WizardConfigVRFParamPage : UserControl
    {
        #region Constructors

        public WizardConfigVRFParamPage()
        {
            this.InitializeComponent();
        }
        #endregion
        #region WizardConfigurationPage Members

        /// <summary>
        /// Relies on DataContext being set before Loaded; a null one throws on the call.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)(WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
        #endregion
    }
}
