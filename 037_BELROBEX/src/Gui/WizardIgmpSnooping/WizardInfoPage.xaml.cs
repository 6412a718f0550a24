/*
 * Wizard page that builds its XAML and relays its load event to the view model bound as its
 * DataContext.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardInfoPage.xaml
  /// </summary>
  public partial class WizardInfoPage
  {
    public WizardInfoPage()
    {
      InitializeComponent();
    }

    //---------------------------------------------------------------------
    private void Page_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
      // A null or differently typed DataContext makes this handler throw.
      var viewModel = (WizardBasePageViewModel)DataContext;
      viewModel.PageLoaded();
    }
  }
}
