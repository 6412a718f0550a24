/*
 * Feature toggle that stays off unless an overrule entry enables it.
 */
namespace BELROBEX.TxcareFeatureToggles
{
	public class FeatureHighCapacityScenarios : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => false;
	}
} 
