/*
 * Declares a database-backed boolean property whose default is taken from a shared constant in
 * DEFINES.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class UseSNMPv2Network : IPropertyImplementationCommon<bool>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        public override bool GetDefaultValue()
        {
            return DEFINES.USE_SNMPv2_BUNKERHILL;
        }
    }
}
