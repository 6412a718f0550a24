/*
 * Wizard page code-behind that builds the XAML and, when loaded, calls PageLoaded on its wizard
 * view model.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardLoadPage.xaml
  /// </summary>
  public partial class WizardLoadPage
  {

    public WizardLoadPage()
    {
      InitializeComponent();
    }

    //---------------------------------------------------------------------
    private void Page_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
      // Relies on DataContext already holding a WizardBasePageViewModel when Loaded fires.
      var viewModel = (WizardBasePageViewModel)DataContext;
      viewModel.PageLoaded();
    }
  }
}
