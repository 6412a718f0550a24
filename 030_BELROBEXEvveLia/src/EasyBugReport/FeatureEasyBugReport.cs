/*
 * Feature toggle that gates the bug-report screenshotter and debug logging; it is off by default.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.EvveLia.EasyBugReport
{
    public class FeatureEasyBugReport : TxcareFeatureToggle
    {
        protected override bool EnabledByDefault { get { return false; } }
    }
}
