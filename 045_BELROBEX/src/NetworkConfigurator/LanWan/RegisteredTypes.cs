using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.LanWan
{
    /// <summary>
    /// Registers the LAN/WAN property wizard with the network configurator (its GUI half,
    /// LanWanWizard.variant, is found by this name).
    /// </summary>
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var dictionary = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                dictionary.Add(typeof(LanWanWizard).Name, typeof(LanWanWizard));
            }

            return dictionary;
        }
    }
}
