/*
 * Feature toggle that is on unless an overrule entry turns it off.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.IGMP
{
	public class FeatureIgmp : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => true;
	}
}
