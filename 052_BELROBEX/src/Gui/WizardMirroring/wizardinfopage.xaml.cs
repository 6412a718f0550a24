/*
 * Code-behind for a wizard info page whose only behaviour is calling PageLoaded on its base page
 * view model when loaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardMirroring
{
  public partial class WizardInfoPage : UserControl
  {
    public WizardInfoPage()
    {
      InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      ((WizardBasePageViewModel)DataContext).PageLoaded();
    }
  }
}
