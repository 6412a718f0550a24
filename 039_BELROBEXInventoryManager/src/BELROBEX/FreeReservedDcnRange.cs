/*
 * Declares a feature toggle whose EnabledByDefault returns false, so it is off by default.
 */
namespace BELROBEX
{
    namespace InventoryManager
    {
        public class FreeReservedDcnRange : BELROBEX.TxcareFeatureToggles.TxcareFeatureToggle
        {
            protected override bool EnabledByDefault
            {
                get
                {
                    return false;
                }
            }
        }
    }
}
