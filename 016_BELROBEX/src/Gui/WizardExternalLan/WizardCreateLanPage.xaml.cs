/*
 * Wizard page code-behind that forwards its Loaded event to the page view model held in
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardExternalLan
{
  // Class for Page
  public partial class WizardCreateLanPage : UserControl
  {
    public WizardCreateLanPage()
    {
      InitializeComponent();
    }

    // Methods
    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      // The cast throws if DataContext holds another type; a null DataContext fails at PageLoaded.
      var ViewModel = (WizardBasePageViewModel)this.DataContext;

      ViewModel.PageLoaded();
    }
  }
}
