/*
 * Wizard page code-behind whose Page_Loaded handler calls PageLoaded on the view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    ///     Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The view model must be set before this runs, because a null cast result is dereferenced.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as WizardBasePageViewModel).PageLoaded();
        }
    }
}
