/*
 * Returns the CpuQos wizard type, keyed by its class name, only when the CpuQos feature toggle is
 * on and the destination is the wizard; any other call gets an empty dictionary.
 */
using System;
using System.Collections.Generic;

using BELROBEX.TxcareFeatureToggles;
using BELROBEX.Common;


namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> ret_val = new Dictionary<string, Type>();
            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureCpuQos>() && destination == TypeDestination.NetworkConfiguratorWizard)
            {
                ret_val.Add(typeof(CpuQosWizard).Name, typeof(CpuQosWizard));
            }
            return ret_val;
        }
    }
}
