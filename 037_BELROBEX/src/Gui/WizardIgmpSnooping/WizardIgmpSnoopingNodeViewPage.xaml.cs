/*
 * Wizard page code-behind that builds its XAML content and, once loaded, passes control to the
 * view model held in its DataContext.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardIgmpSnoopingNodeViewPage.xaml
  /// </summary>
  public partial class WizardIgmpSnoopingNodeViewPage
  {
    public WizardIgmpSnoopingNodeViewPage()
    {
      InitializeComponent();
    }

    //---------------------------------------------------------------------
    private void Page_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
      // DataContext must already be a WizardBasePageViewModel here; any other type fails the cast.
      var viewModel = (WizardBasePageViewModel)DataContext;
      viewModel.PageLoaded();
    }
  }
}
