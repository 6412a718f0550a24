/*
 * Wizard page code-behind whose only job after building the XAML is to tell its view model that
 * the page has loaded.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardIgmpSnoopingSelectVlanPage.xaml
  /// </summary>
  public partial class WizardIgmpSnoopingSelectVlanPage
  {
    public WizardIgmpSnoopingSelectVlanPage()
    {
      InitializeComponent();
    }

    //---------------------------------------------------------------------
    private void Page_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
      // The cast requires DataContext to be set to a WizardBasePageViewModel before the Loaded
      // event fires.
      var viewModel = (WizardBasePageViewModel)DataContext;
      viewModel.PageLoaded();
    }
  }
}
