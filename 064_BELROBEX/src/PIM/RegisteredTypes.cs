namespace BELROBEX.PIM
{
    using System;

    using BELROBEX.Common;

    using BELROBEX.NetworkConfigurator.Wizard;
    using BELROBEX.Gui.PIM;
    using BELROBEX.WizardPIM;

    /// <summary>
    /// This class defines the types from this module that are visible in Nccom
    /// </summary>
    public class RegisteredTypes : RegisteredTypesBase
    {
        /// <summary>
        /// Retrieves a list of registered types for a particular destination
        /// </summary>
        /// <param name="destination">Destination for registered types</param>
        /// <returns>types visible at specified destination</returns>
        public override System.Collections.Generic.Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var returnedTypes = new System.Collections.Generic.Dictionary<string, Type>();

            // With the feature off, every destination gets an empty dictionary.
            if (TxcareFeatureToggles.TxcareFeatureToggle.IsFeatureEnabled<FeaturePIM>())
            {
                // Each destination gets at most one type, keyed by the type's simple name, and any
                // other destination gets none.
                if (destination == TypeDestination.NetworkConfiguratorWizard)
                {
                    returnedTypes.Add(typeof(PIMWizard).Name, typeof(PIMWizard));
                }
                else if (destination == TypeDestination.GuiWizard)
                {
                    returnedTypes.Add(typeof(GuiPIMWizard).Name, typeof(GuiPIMWizard));
                }
                else if (destination == TypeDestination.GUIProtocol)
                {
                    returnedTypes.Add(typeof(BELROBEX.Gui.PIM.PIM).Name, typeof(BELROBEX.Gui.PIM.PIM));
                }
                else if (destination == TypeDestination.GUIProtocolType)
                {
                    returnedTypes.Add(typeof(BELROBEX.Gui.PIM.PIMType).Name, typeof(BELROBEX.Gui.PIM.PIMType));
                }
            }

            return returnedTypes;
        }
    }
}
