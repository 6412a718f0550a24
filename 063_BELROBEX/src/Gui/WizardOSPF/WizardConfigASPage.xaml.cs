/*
 * Wizard page code-behind that builds its UI and forwards the load event to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    public partial class WizardConfigASPage : UserControl
    {
        #region Constructors

        public WizardConfigASPage()
        {
            this.InitializeComponent();
        }
        #endregion
        #region WizardConfigurationPage Members

        /// <summary>
        /// Throws if DataContext is not a WizardBasePageViewModel, or on the call if it is null.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)(WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
        #endregion
    }
}
