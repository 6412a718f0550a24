/*
 * Tells the host which types this VRRP module provides for a given destination. It maps each
 * supported TypeDestination to one type, keyed by the type's simple name. Any other destination
 * gets an empty dictionary.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.VRRPIP
{
    public class RegisteredTypes : Common.RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(Common.TypeDestination destination)
        {
            // A new dictionary is built on each call, so callers never share one instance.
            Dictionary<string, Type> dictReturn = new Dictionary<string, Type>();

            if (destination == Common.TypeDestination.NetworkConfiguratorWizard)
            {
                // Keyed by the simple class name, for example "VRRPWizard", without the namespace.
                dictReturn.Add(typeof(NetworkConfigurator.Wizard.VRRPWizard).Name, typeof(NetworkConfigurator.Wizard.VRRPWizard));
            }
            else if (destination == Common.TypeDestination.GuiWizard)
            {
                dictReturn.Add(typeof(WizardVRRP.GuiVRRPWizard).Name, typeof(WizardVRRP.GuiVRRPWizard));
            }
            else if (destination == Common.TypeDestination.GUIProtocol)
            {
                dictReturn.Add(typeof(Gui.VRRP.VRRP).Name, typeof(Gui.VRRP.VRRP));
            }
            else if (destination == Common.TypeDestination.GUIProtocolType)
            {
                dictReturn.Add(typeof(Gui.VRRP.VRRPType).Name, typeof(Gui.VRRP.VRRPType));
            }
            // Never null; it is empty when the destination matches none of the four cases.
            return dictReturn;
        }
    }
}
