/*
 * Supplies, for a requested destination, the MRP and RGERP types registered under it, keyed by
 * each type's simple class name. Each recognised destination yields exactly two entries, one per
 * protocol, and any other destination yields an empty dictionary.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.MRP.Wizard;
using BELROBEX.Gui.MRP;

namespace BELROBEX.MRP
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        /// <summary>
        /// Builds a new dictionary on every call, so callers may change it freely; for example
        /// NetworkConfiguratorWizard gives the keys "MRPWizard" and "RGERPWizard".
        /// </summary>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(MRPWizard).Name, typeof(MRPWizard));
                result.Add(typeof(RGERPWizard).Name, typeof(RGERPWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                result.Add(typeof(GuiMRPWizard).Name, typeof(GuiMRPWizard));
                result.Add(typeof(GuiRGERPWizard).Name, typeof(GuiRGERPWizard));
            }
            else if (destination == TypeDestination.GUIProtocol)
            {
                // Qualified so the name resolves to the class under Gui.MRP rather than to the
                // enclosing MRP namespace.
                result.Add(typeof(Gui.MRP.MRP).Name, typeof(Gui.MRP.MRP));
                result.Add(typeof(Gui.MRP.RGERP).Name, typeof(Gui.MRP.RGERP));
            }
            else if (destination == TypeDestination.GUIProtocolType)
            {
                result.Add(typeof(MRPType).Name, typeof(MRPType));
                result.Add(typeof(RGERPType).Name, typeof(RGERPType));
            }

            return result;
        }
    }
}
