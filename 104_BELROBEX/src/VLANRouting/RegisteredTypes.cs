/*
 * Builds a fresh name-to-type dictionary for the requested destination, containing the VLAN
 * routing wizard only when the network configurator wizard is asked for.
 */
using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Wizard;


namespace BELROBEX.VLANRouting
{
    public class RegisteredTypes : Common.RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(Common.TypeDestination destination)
        {
            var result = new Dictionary<string, Type>();

            //Dynamische Wizard Referenzen
            if (destination == Common.TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(VLANRoutingWizard).Name, typeof(VLANRoutingWizard));
            }

            // Any other destination gets an empty dictionary, not null.
            return result;
        }
    }
}
