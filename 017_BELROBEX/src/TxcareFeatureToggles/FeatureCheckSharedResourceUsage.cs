/*
 * Feature toggle that is on unless an overrule entry turns it off.
 */
namespace BELROBEX.TxcareFeatureToggles
{
	public class FeatureCheckSharedResourceUsage : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => true;
	}
}
