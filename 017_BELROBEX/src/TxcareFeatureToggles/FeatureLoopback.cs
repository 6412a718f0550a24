/*
 * Feature toggle that is on unless an overrule entry turns it off.
 */
namespace BELROBEX.TxcareFeatureToggles
{
	public class FeatureLoopback : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => true;
	}
}
