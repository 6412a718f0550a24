/*
 * Wizard page code-behind that builds its XAML and, on load, lets the DataContext view model
 * react.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardXNodePortPropertiesPage.xaml
  /// </summary>
  public partial class WizardXNodePortPropertiesPage
  {
    public WizardXNodePortPropertiesPage()
    {
      InitializeComponent();
    }

    //---------------------------------------------------------------------
    private void Page_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
      // The cast throws unless DataContext is a WizardBasePageViewModel, and a null DataContext
      // fails at the PageLoaded call.
      var viewModel = (WizardBasePageViewModel)DataContext;
      viewModel.PageLoaded();
    }
  }
}
