/*
 * Declares a database-backed string property whose default is taken from a shared constant in
 * DEFINES.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class SNMPUserNetwork : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        public override string GetDefaultValue()
        {
            return DEFINES.SNMP_USER_BUNKERHILL;
        }
    }
}
