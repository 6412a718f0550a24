/*
 * Declares a database-backed string property whose default is the mask 255.255.0.0.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class DeploymentRangeMask : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        public override string GetDefaultValue()
        {
            return "255.255.0.0";
        }
    }
}
