/*
 * Wizard page code-behind that, after building the XAML, forwards its load event to the wizard
 * view model.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardXPropertiesPage.xaml
  /// </summary>
  public partial class WizardXPropertiesPage
  {
    public WizardXPropertiesPage()
    {
      InitializeComponent();
    }

    //-------------------------------------------------------------------
    private void Page_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
      var viewModel = (WizardBasePageViewModel)DataContext;
      // Load-time work goes to PageLoaded, so this class keeps no state of its own.
      viewModel.PageLoaded();
    }
  }
}
