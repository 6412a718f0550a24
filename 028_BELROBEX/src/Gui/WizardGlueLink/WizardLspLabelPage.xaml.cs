/*
 * Code-behind for the wizard's LSP label page, limited to building the XAML content and passing
 * the Loaded event to the view model that drives this page.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardGlueLink
{
    /// <summary>
    /// Interaction logic for WizardLspLabelPage.xaml
    /// </summary>
    public partial class WizardLspLabelPage : UserControl
    {
        #region Constructor

        public WizardLspLabelPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// DataContext must already hold a WizardBasePageViewModel here; a null or differently
        /// typed context makes this cast or call throw.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

        #endregion
    }
}
