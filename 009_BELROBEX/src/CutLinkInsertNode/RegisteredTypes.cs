/*
 * Supplies the types this module registers for a destination: the network configurator wizard
 * keyed by its WizardType string, or the GUI wizard keyed by its class name. Any other destination
 * gets an empty dictionary.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using BELROBEX.Gui.WizardCutLinkInsertNode;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.CutLinkInsertNode
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var types = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(CutLinkInsertNodeWizard.WizardType, typeof(CutLinkInsertNodeWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                types.Add(typeof(GuiCutLinkInsertNodeWizard).Name, typeof(GuiCutLinkInsertNodeWizard));
            }

            return types;
        }
    }
}
