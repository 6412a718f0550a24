/*
 * Code-behind for a wizard page that only builds its XAML-defined content and, once loaded, tells
 * its view model so the view model can run its page-entry logic.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardGlueLink
{
    /// <summary>
    /// Interaction logic for WizardInfoPage.xaml
    /// </summary>
    public partial class WizardInfoPage : UserControl
    {
        #region Constructor

        public WizardInfoPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The hard cast requires DataContext to be a WizardBasePageViewModel before Loaded fires;
        /// otherwise the cast or call throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

        #endregion
    }
}
