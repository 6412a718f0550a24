/*
 * Declares a database-backed string property whose default start address is 10.255.0.0.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class DeploymentRangeStartIpAddress : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        public override string GetDefaultValue()
        {
            return "10.255.0.0";
        }
    }
}
