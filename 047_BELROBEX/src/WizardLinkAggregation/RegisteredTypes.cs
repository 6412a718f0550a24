/*
 * Registers the link aggregation types for each destination, but only while the link aggregation
 * feature toggle is on.
 */
using BELROBEX.Common;
using BELROBEX.Gui.WizardLinkAggregation;
using BELROBEX.NetworkConfigurator.LinkAggregation;
using BELROBEX.NetworkConfigurator.LinkAggregation.Wizard;
using System;
using System.Collections.Generic;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.WizardLinkAggregation
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        /// <summary>Gets all types.</summary>
        /// <param name="destination">The destination component.</param>
        /// <returns>
        /// Returns all wizard types.
        /// </returns>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            // Each destination adds at most one entry, keyed by a type name.
            Dictionary<string, Type> types = new Dictionary<string, Type>();

            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureLinkAggregation>())
            {
                if (destination == TypeDestination.NetworkConfiguratorWizard) // GUI
                {
                    types.Add(typeof(LinkAggregationWizard).Name, typeof(LinkAggregationWizard));
                }
                else if (destination == TypeDestination.GuiWizard) // GUI
                {
                    types.Add(typeof(GuiLinkAggregationWizard).Name, typeof(GuiLinkAggregationWizard));
                }
                else if (destination == TypeDestination.NetworkConfiguratorPort) // Server
                {
                    // The key is the name of LinkAggregationDDMibHelper, while the type registered
                    // under it is LinkAggregation.
                    types.Add(typeof(LinkAggregationDDMibHelper).Name, typeof(LinkAggregation));
                }
            }

            // Unlisted destinations, or a disabled feature, give an empty dictionary.
            return types;
        }
    }
}
