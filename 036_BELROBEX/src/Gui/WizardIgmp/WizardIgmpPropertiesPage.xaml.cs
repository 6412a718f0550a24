/*
 * Wizard page code-behind that only loads its markup and passes its load event to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    ///     Interaction logic for WizardIgmpPropertiesPage.xaml
    /// </summary>
    public partial class WizardIgmpPropertiesPage : UserControl
    {
        public WizardIgmpPropertiesPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// DataContext must already be a WizardBasePageViewModel, because the as cast gives null
        /// otherwise.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as WizardBasePageViewModel).PageLoaded();
        }
    }
}
