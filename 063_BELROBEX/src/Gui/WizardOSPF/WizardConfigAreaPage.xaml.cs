/*
 * Code-behind for a wizard page with no logic of its own beyond relaying the load event to its
 * data context.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Interaction logic for WizardConfigAreaPage.xaml
    /// </summary>
    public partial class WizardConfigAreaPage : UserControl
    {
        #region Constructors

        public WizardConfigAreaPage()
        {
            this.InitializeComponent();
        }
        #endregion
        #region WizardConfigurationPage Members

        /// <summary>
        /// The double cast requires a WizardBasePageViewModel DataContext; anything else throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)(WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
        #endregion
    }
}
