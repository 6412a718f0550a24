/*
 * Feature toggle that is on unless an overrule entry turns it off.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.UserQos
{
	public class FeatureUserQos : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => true;
	}
}
