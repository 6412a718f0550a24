/*
 * Supplies this module's wizard types for a given destination: the network-configurator wizards
 * for NetworkConfiguratorWizard and the GUI wizards for GuiWizard. Each type is keyed by a name,
 * which for the GUI wizards is the class name.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui.WizardMacLimit;
using BELROBEX.Gui.WizardMacTable;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;

namespace BELROBEX.XtranMacTable
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        #region overrides of RegisteredTypesBase

        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var types = new Dictionary<string, Type>();
            // Any other destination gets an empty dictionary rather than null.
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(XtranMacTableWizard.WizardType, typeof(XtranMacTableWizard));
                types.Add(XtranStickyMacWizard.WizardType, typeof(XtranStickyMacWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                types.Add(typeof(GuiXtranMacLimitWizard).Name, typeof(GuiXtranMacLimitWizard));
                types.Add(typeof(GuiXtranStickyMacWizard).Name, typeof(GuiXtranStickyMacWizard));
            }
            return types;
        }

        #endregion
    }
}
