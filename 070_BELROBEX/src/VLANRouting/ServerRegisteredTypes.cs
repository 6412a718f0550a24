using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Collections.Generic;

namespace BELROBEX.VLANRouting
{
    /// <summary>
    /// The network configurator's half of 070's RegisteredTypes: the static routing wizard for the
    /// server. RegisteredTypes also names the GUI half's types, so it is built with the GUI library.
    /// </summary>
    public class StaticRoutingServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(RoutingWizard).Name, typeof(RoutingWizard));
            }
            return result;
        }
    }
}
