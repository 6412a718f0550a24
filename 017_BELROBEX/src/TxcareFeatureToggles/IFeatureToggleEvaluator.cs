/*
 * Contract for deciding a toggle's state, used by TxcareFeatureToggle.FeatureEnabled.
 */
namespace BELROBEX.TxcareFeatureToggles
{
	public interface IFeatureToggleEvaluator
	{
		bool EvaluateFeatureToggle(IFeatureToggle toggle);
	}
} 
