/*
 * Feature toggle that is on unless an overrule entry turns it off.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.IgmpSnooping
{
	public class FeatureIgmpSnooping : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => true;
	}
}
