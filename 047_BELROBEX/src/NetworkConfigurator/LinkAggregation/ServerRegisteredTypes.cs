using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.LinkAggregation.Wizard;
using BELROBEX.TxcareFeatureToggles;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.LinkAggregation
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes (047): the wizard and the link aggregation port for
    /// the server, under the same feature toggle. RegisteredTypes also names the GUI half's types, so it is
    /// built with the GUI library; the server registers these through this class (the same names for the
    /// same types, so both may be loaded).
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureLinkAggregation>())
            {
                if (destination == TypeDestination.NetworkConfiguratorWizard)
                {
                    result.Add(typeof(LinkAggregationWizard).Name, typeof(LinkAggregationWizard));
                }
                else if (destination == TypeDestination.NetworkConfiguratorPort)
                {
                    result.Add(typeof(LinkAggregationDDMibHelper).Name, typeof(LinkAggregation));
                }
            }
            return result;
        }
    }
}
