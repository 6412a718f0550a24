/*
 * Code-behind for the wizard's load page: it builds its XAML content and hands the Loaded event to
 * its view model, which holds all the page's behaviour.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardGlueLink
{
    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        #region Constructor

        public WizardLoadPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// WPF can raise Loaded again when the control re-enters the visual tree, so PageLoaded may
        /// run more than once.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

        #endregion
    }
}
