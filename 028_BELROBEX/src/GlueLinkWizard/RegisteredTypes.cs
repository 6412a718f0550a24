/*
 * Maps type names to the glue-link wizard types for the requested destination: the
 * configurator-side wizard or the GUI wizard.
 */
using System;
using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.GlueLinkWizard
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var types = new Dictionary<string, Type>();

            // Any other destination yields an empty dictionary.
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(BELROBEX.NetworkConfigurator.Wizard.GlueLinkWizard.WizardType, typeof(BELROBEX.NetworkConfigurator.Wizard.GlueLinkWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                // The GUI entry is keyed by the class name itself.
                types.Add(typeof(Gui.WizardGlueLink.GuiGlueLinkWizard).Name, typeof(Gui.WizardGlueLink.GuiGlueLinkWizard));
            }
            
            return types;
        }
    }

}
