/*
 * Field for an IP address without a mask, labelled by translating the Label key and filled with
 * the given address text.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardPIM
{
    public class GuiPIMRelayIPaddress : GuiBaseContent
    {
        public const string Label = "PIMRelayIpAddress";

        public GuiPIMRelayIPaddress(string address)
        {
            GuiLabel = GuiTranslation.Translate(Label);
            VisibleInfoValue = address;
            GuiType = IPropertyImplementationGUI.EGuiType.IpAddressNoMask;
        }
    }
}
