/*
 * Reports the types this module registers for a destination. The network configurator gets the
 * server wizard under its WizardType name, and the GUI gets the GUI wizard under its class name.
 * Any other destination gets an empty dictionary.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;

namespace BELROBEX.StaticMacTable
{
    using BELROBEX.NetworkConfigurator.Wizard;

    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var registeredTypes = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                registeredTypes.Add(StaticMacTableWizard.WizardType, typeof (StaticMacTableWizard));
            }
            else if(destination == TypeDestination.GuiWizard)
            {
                registeredTypes.Add(typeof(BELROBEX.Gui.WizardStaticMacTable.GuiStaticMacTableWizard).Name, typeof(BELROBEX.Gui.WizardStaticMacTable.GuiStaticMacTableWizard));
            }

            return registeredTypes;
        }
    }
}
