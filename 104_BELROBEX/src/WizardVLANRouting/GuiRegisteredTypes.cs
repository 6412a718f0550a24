using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.WizardVLANRouting
{
    /// <summary>
    /// The GUI's registration of the VLAN routing wizard: the part's RegisteredTypes (built in the core for the
    /// network configurator) names only the configurator's wizard, so nothing put GuiVlanRoutingWizard in the
    /// GUI's wizard list (ModelInit.LoadModelWizarddata).
    /// </summary>
    public class GuiRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var result = new Dictionary<string, Type>();
            if (destination == TypeDestination.GuiWizard)
            {
                result.Add(typeof(GuiVlanRoutingWizard).Name, typeof(GuiVlanRoutingWizard));
            }
            return result;
        }
    }
}
