/*
 * Code-behind for a wizard page view that forwards its Loaded event to the view model's PageLoaded
 * method.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // A null DataContext passes this cast as null, then throws NullReferenceException on
            // the PageLoaded call.
            GuiRD.WizardBasePageViewModel viewModel = (GuiRD.WizardBasePageViewModel)DataContext;
            viewModel.PageLoaded();
        }
    }
}
