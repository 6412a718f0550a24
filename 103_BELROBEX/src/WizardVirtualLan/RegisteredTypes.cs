/*
 * Maps each target destination to the one type it integrates, keyed by that type's name: the
 * network configurator wizard gets VirtualLanWizard, the GUI wizard gets GuiVirtualLanWizard and
 * the GUI monitor gets GuiVirtualLanMonitor.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using BELROBEX.Gui.WizardVirtualLan;

namespace BELROBEX.WizardVirtualLan
{
    /// <summary>
    /// This class registers all Types of the Wizard that have to be integrated.
    /// </summary>
    public class RegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(VirtualLanWizard).Name, typeof(VirtualLanWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                result.Add(typeof(GuiVirtualLanWizard).Name, typeof(GuiVirtualLanWizard));
            }
            else if (destination == TypeDestination.GuiMonitor)
            {
                result.Add(typeof(GuiVirtualLanMonitor).Name, typeof(GuiVirtualLanMonitor));
            }
            // Any other destination gets a new, empty dictionary and never null, so callers can
            // enumerate the result without a check.
            return result;
        }
    }
}
