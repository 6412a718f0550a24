/*
 * Text box for the VRRP authentication string, filled with the given value and checked by
 * VRRPDataHandler.CheckAuthentication.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardVRRP
{
    /// <summary>
    /// Authentication for the VRRP.
    /// </summary>
    public class GuiVRRPAuthentication : GuiBaseContent
    {
        public GuiVRRPAuthentication(string auth)
        {
            base.SetCheckDelegate(VRRPDataHandler.CheckAuthentication);
            this.VisibleInfoValue = auth;
            SetGuiType(IPropertyImplementationGUI.EGuiType.TextBox);
        }
    }
}
