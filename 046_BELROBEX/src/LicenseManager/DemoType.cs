/*
 * Lists three demo levels: none, feature-limited, or full.
 */
namespace BELROBEX.LicenseManager
{
	public enum DemoType
	{
		None,
		FeatureLimited,
		Full
	}
}
