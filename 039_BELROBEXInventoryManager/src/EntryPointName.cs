/*
 * Declares a string property that is stored as a database property.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class EntryPointName : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }
}
