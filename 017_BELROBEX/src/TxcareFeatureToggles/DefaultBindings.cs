/*
 * Registers FeatureToggleEvaluator as the container's IFeatureToggleEvaluator, so toggles consult
 * overrules before their defaults.
 */
using BELROBEX.IocContainer;

namespace BELROBEX.TxcareFeatureToggles
{
	public class DefaultBindings : ContainerBindings
	{
		public override void LoadBindings()
		{
			IoContainer.Container.Register<IFeatureToggleEvaluator, FeatureToggleEvaluator>();
		}
	}
} 
