using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.WizardStp
{
    /// <summary>
    /// The GUI's registration of the RSTP wizard: the part ships no RegisteredTypes, so nothing put
    /// GuiRstpWizard in the GUI's wizard list (ModelInit.LoadModelWizarddata). Only while the RSTP
    /// feature is on, as the server registers its wizard (ServerRegisteredTypes).
    /// </summary>
    public class GuiRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var result = new Dictionary<string, Type>();
            if (destination == TypeDestination.GuiWizard && TxcareFeatureToggle.IsFeatureEnabled<FeatureRstp>())
            {
                result.Add(typeof(GuiRstpWizard).Name, typeof(GuiRstpWizard));
            }
            return result;
        }
    }
}
