/*
 * Code-behind for a wizard page view that, once the control has loaded, notifies its view model by
 * calling PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for WizardInfoPage.xaml
    /// </summary>
    public partial class WizardInfoPage : UserControl
    {
        public WizardInfoPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a WizardBasePageViewModel or a subclass when Loaded
            // fires; any other type throws InvalidCastException here.
            GuiRD.WizardBasePageViewModel viewModel = (GuiRD.WizardBasePageViewModel)DataContext;
            viewModel.PageLoaded();
        }
    }
}
