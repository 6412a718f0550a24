/*
 * Declares a string property of the Information type rather than a database-backed one.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class ActiveDcnGateway : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }
}
