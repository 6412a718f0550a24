/*
 * Code-behind for the wizard's link selection page: the constructor builds the XAML content, and
 * the Loaded handler forwards the event to the page's view model.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardGlueLink
{
    /// <summary>
    /// Interaction logic for WizardSelectLinksPage.xaml
    /// </summary>
    public partial class WizardSelectLinksPage : UserControl
    {
        #region Constructor

        public WizardSelectLinksPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The shared WizardBasePageViewModel type lets this page call PageLoaded the same way
        /// every other wizard page does, without knowing its concrete view model.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

        #endregion
    }
}
