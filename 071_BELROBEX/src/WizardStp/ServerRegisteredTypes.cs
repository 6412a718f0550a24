using BELROBEX.Common;
using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.WizardStp
{
    /// <summary>
    /// The network configurator's registration of the RSTP wizard (the part ships no RegisteredTypes):
    /// only while the RSTP feature is on, as PIM registers its wizard under FeaturePIM.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard && TxcareFeatureToggle.IsFeatureEnabled<FeatureRstp>())
            {
                result.Add(RstpWizard.WizardType, typeof(RstpWizard));
            }
            return result;
        }
    }
}
