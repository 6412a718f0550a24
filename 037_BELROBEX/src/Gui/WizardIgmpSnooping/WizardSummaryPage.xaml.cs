/*
 * Wizard page code-behind whose public load handler casts DataContext to the wizard view model and
 * calls PageLoaded.
 */
using System;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
  /// <summary>
  /// Interaction logic for WizardSummaryPage.xaml
  /// </summary>
  public partial class WizardSummaryPage
  {
    public WizardSummaryPage()
    {
      InitializeComponent();
    }

    //-----------------------------------------------------------------------
    public void Page_Loaded(Object source, EventArgs args)
    {
      // The EventArgs parameter still fits a RoutedEventHandler, since RoutedEventArgs derives
      // from EventArgs.
      var viewModel = (WizardBasePageViewModel)DataContext;
      viewModel.PageLoaded();
    }
  }
}
