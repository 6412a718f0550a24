/*
 * Feature toggle that is on unless an overrule entry turns it off.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.CpuQos
{
	public class FeatureCpuQos : TxcareFeatureToggle
	{
		protected override bool EnabledByDefault => true;
	}
}
