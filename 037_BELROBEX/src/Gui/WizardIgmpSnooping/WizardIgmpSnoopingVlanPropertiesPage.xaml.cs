/*
 * Builds the XAML-defined page and, when it loads, forwards that event to the wizard page view
 * model in DataContext.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardIgmpSnoopingVlanPropertiesPage.xaml
  /// </summary>
  public partial class WizardIgmpSnoopingVlanPropertiesPage
  {
    public WizardIgmpSnoopingVlanPropertiesPage()
    {
      // InitializeComponent must run first so the XAML elements exist before any Loaded event
      // reaches this page.
      InitializeComponent();
    }

    //-------------------------------------------------------------------
    private void Page_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
      var viewModel = (WizardBasePageViewModel)DataContext;
      viewModel.PageLoaded();
    }
  }
}
