namespace BELROBEX.PIM
{
    /// <summary>
    /// EnabledByDefault is true, so PIM types register unless this toggle is switched off.
    /// </summary>
    public class FeaturePIM : TxcareFeatureToggles.TxcareFeatureToggle
    {
        protected override bool EnabledByDefault => true;
    }
}
