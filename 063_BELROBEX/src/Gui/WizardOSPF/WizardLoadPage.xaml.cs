/*
 * Wizard page code-behind whose single piece of behaviour is forwarding the page's load to the
 * view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        #region Constructors

        public WizardLoadPage()
        {
            this.InitializeComponent();
        }
        #endregion
        #region WizardConfigurationPage Members

        /// <summary>
        /// Casts through WizardBasePageViewModel to BasePageViewModel before calling PageLoaded; a
        /// mismatched type throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)(WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
        #endregion
    }
}
