/*
 * Summary page of the same wizard, passing its Loaded event on to the view model in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardExternalLan
{
  // Class for Page
  public partial class WizardSummaryPage : UserControl
  {
    public WizardSummaryPage()
    {
      InitializeComponent();
    }

    // Methods
    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      // DataContext must be a WizardBasePageViewModel or subtype, and must not be null.
      var ViewModel = (WizardBasePageViewModel)this.DataContext;

      ViewModel.PageLoaded();
    }
  }
}
