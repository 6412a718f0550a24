/*
 * Declares a database-backed string property whose default is taken from a shared constant in
 * DEFINES.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class SNMPCommunityNetwork : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        public override string GetDefaultValue()
        {
            return DEFINES.SNMP_COMMUNITY_BUNKERHILL;
        }
    }
}
