/*
 * Wizard page code-behind whose load handler hands off to the view model's PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    ///     Interaction logic for WizardSelectVrfsPage.xaml
    /// </summary>
    public partial class WizardSelectVrfsPage : UserControl
    {
        public WizardSelectVrfsPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a WizardBasePageViewModel here, because any other value casts to
        /// null.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as WizardBasePageViewModel).PageLoaded();
        }
    }
}
