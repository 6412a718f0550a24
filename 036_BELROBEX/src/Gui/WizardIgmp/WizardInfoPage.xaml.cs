/*
 * Wizard page code-behind that passes its load event on to the page view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    ///     Interaction logic for WizardInfoPage.xaml
    /// </summary>
    public partial class WizardInfoPage : UserControl
    {
        public WizardInfoPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Needs DataContext set to a WizardBasePageViewModel, because the as cast returns null
        /// otherwise.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as WizardBasePageViewModel).PageLoaded();
        }
    }
}
