/*
 * Supplies the MSTP types the host should register for a given destination, keyed by each type's
 * simple name: the network configurator wizard, the MSTP and region GUI wizards, the GUI protocol
 * class and its protocol type. Any other destination receives an empty dictionary. A new
 * dictionary is built on each call, so callers can change it freely.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui.MSTP;
using BELROBEX.MSTP.Wizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.MSTP
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var registeredTypes = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                // Keys are simple type names, e.g. "MstpWizard".
                registeredTypes.Add(typeof(MstpWizard).Name, typeof(MstpWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                registeredTypes.Add(typeof(GuiMstpWizard).Name, typeof(GuiMstpWizard));
                registeredTypes.Add(typeof(GuiRegionWizard).Name, typeof(GuiRegionWizard));
            }
            else if (destination == TypeDestination.GUIProtocol)
            {
                // Qualified because inside BELROBEX.MSTP the bare name MSTP resolves to this
                // namespace, not to the GUI class.
                registeredTypes.Add(typeof(BELROBEX.Gui.MSTP.MSTP).Name, typeof(BELROBEX.Gui.MSTP.MSTP));
            }
            else if (destination == TypeDestination.GUIProtocolType)
            {
                registeredTypes.Add(typeof(MSTPType).Name, typeof(MSTPType));
            }
            return registeredTypes;
        }
    }
}
