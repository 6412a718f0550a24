/*
 * Defines a feature toggle whose default state is disabled.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.WizardStp
{ 
    public class FeatureRstp : TxcareFeatureToggle
    {
        protected override bool EnabledByDefault => false;
    }
}
