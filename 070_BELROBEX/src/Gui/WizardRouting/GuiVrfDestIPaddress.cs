/*
 * Wizard field for a route's destination, entered as an IP address and checked by the handler's
 * destination address and subnet mask check.
 */
namespace BELROBEX.Gui.WizardRouting {
  using Common;
  using GuiRD;
  using NetworkConfigurator.Wizard;

  public class GuiVRFDestIPaddress : GuiBaseContent {
    public const string Label = "WizardLabelDestSelect";

    public GuiVRFDestIPaddress(string address) {
      SetCheckDelegate(StaticRoutingDataHandler.CheckIpAddressAndSubnetMaskDestinationAddress);
      VisibleInfoValue = address;
      SetGuiType(IPropertyImplementationGUI.EGuiType.IpAddress);
    }
  }
}
