/*
 * Wizard page code-behind that builds the XAML and notifies its DataContext view model once
 * loaded.
 */
using System.Windows;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardXSelectServicePage.xaml
  /// </summary>
  public partial class WizardXSelectServicePage
  {
    public WizardXSelectServicePage()
    {
      InitializeComponent();
    }

    //---------------------------------------------------------------------
    private void Page_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
      // DataContext must be a WizardBasePageViewModel here, or the cast throws.
      var viewModel = (WizardBasePageViewModel)DataContext;
      viewModel.PageLoaded();
    }
  }
}
