/*
 * Feature toggle that is on unless an overrule entry turns it off.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.LinkAggregation
{
	public class FeatureLinkAggregation : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => true;
	}
}
