/*
 * Code-behind for the wizard's LSP node selection page, which keeps no state of its own and gives
 * the page's view model a chance to react when it loads.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardGlueLink
{
    /// <summary>
    /// Interaction logic for WizardSelectModifyLspNodePage.xaml
    /// </summary>
    public partial class WizardSelectModifyLspNodePage : UserControl
    {
        #region Constructor

        public WizardSelectModifyLspNodePage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Calls PageLoaded on the bound view model; the cast requires DataContext to be set to a
        /// WizardBasePageViewModel before the control loads.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

        #endregion
    }
}
