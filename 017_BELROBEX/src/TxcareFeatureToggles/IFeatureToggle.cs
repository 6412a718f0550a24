/*
 * Contract for a toggle that reports whether its feature is on.
 */
namespace BELROBEX.TxcareFeatureToggles
{
	public interface IFeatureToggle
	{
		bool FeatureEnabled { get; }
	}
} 
