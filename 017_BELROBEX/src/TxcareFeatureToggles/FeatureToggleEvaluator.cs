/*
 * Decides a toggle's state: an overrule entry keyed by the toggle's short class name wins,
 * otherwise the class default applies.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.TxcareFeatureToggles
{
	public class FeatureToggleEvaluator : IFeatureToggleEvaluator
	{
		public bool EvaluateFeatureToggle(IFeatureToggle toggle)
		{
			string featureToggleType = toggle.GetType().Name;

			bool result;
			if (FeatureToggleOverrules.AllOverruledFeatures.ContainsKey(featureToggleType))
				result = FeatureToggleOverrules.AllOverruledFeatures[featureToggleType];
			else
				result = (toggle as TxcareFeatureToggle)?.DefaultValue ?? false;
			return result;
		}
	}
}
