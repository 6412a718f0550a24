/*
 * Declares a string property that is stored as a database property.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class ConfiguredGateway : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }
}
