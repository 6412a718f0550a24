using BELROBEX.ElmenoFeatureToggles;
namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public class FeatureDHCPRelay : ElmenoFeatureToggle   // use the Feature toggle classes to encapsulate a new feature until it is finished.
    {
        /// <summary>
        /// On unless the toggle is switched off.
        /// </summary>
        protected override bool EnabledByDefault { get { return true; } }
    }
}
