/*
 * Wizard field for a route's via address, entered as plain text and checked by the handler's via
 * address and subnet mask check.
 */
namespace BELROBEX.Gui.WizardRouting {
  using Common;
  using GuiRD;
  using NetworkConfigurator.Wizard;

  public class GuiVRFViaIPaddress : GuiBaseContent {
    public const string Label = "WizardLabelViaSelect";

    public GuiVRFViaIPaddress(string address) {
      SetCheckDelegate(StaticRoutingDataHandler.CheckIpAddressAndSubnetMaskViaAddress);
      VisibleInfoValue = address;
      SetGuiType(IPropertyImplementationGUI.EGuiType.TextBox);
    }
  }
}
