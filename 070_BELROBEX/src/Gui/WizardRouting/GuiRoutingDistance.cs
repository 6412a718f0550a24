/*
 * Wizard field for a route's distance, shown as a numeric textbox whose minimum is 1 and maximum
 * is 254.
 */
namespace BELROBEX.Gui.WizardRouting {
  using Common;
  using GuiRD;
  using NetworkConfigurator.Wizard;

  public class GuiRoutingDistance : GuiBaseContent {
    public const string Label = "WizardLabelDistance";

    public GuiRoutingDistance(string distance) {
      VisibleInfoValue = distance;
      SetMinValue(1);
      SetMaxValue(254);
      SetGuiType(IPropertyImplementationGUI.EGuiType.NumericTextbox);
    }
  }
}
