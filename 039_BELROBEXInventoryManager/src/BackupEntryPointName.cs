/*
 * Declares a string property that is stored as a database property.
 */
namespace BELROBEX.InventoryManager
{
    using Common;
    using Common.Model;

    public class BackupEntryPointName : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }
}
