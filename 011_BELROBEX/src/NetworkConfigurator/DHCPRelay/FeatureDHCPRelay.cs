using BELROBEX.TxcareFeatureToggles;
namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public class FeatureDHCPRelay : TxcareFeatureToggle   // use the Feature toggle classes to encapsulate a new feature until it is finished.
    {
        /// <summary>
        /// On unless the toggle is switched off.
        /// </summary>
        protected override bool EnabledByDefault { get { return true; } }
    }
}
