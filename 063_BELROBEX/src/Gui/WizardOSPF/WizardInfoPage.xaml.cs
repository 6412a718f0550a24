/*
 * Wizard page code-behind: InitializeComponent builds the UI, and the load handler calls
 * PageLoaded on the data context.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    public partial class WizardInfoPage : UserControl
    {
        #region Constructors

        public WizardInfoPage()
        {
            this.InitializeComponent();
        }
        #endregion
        #region WizardConfigurationPage Members

        /// <summary>
        /// Any DataContext that is not a WizardBasePageViewModel makes this throw.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)(WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
        #endregion
    }
}
