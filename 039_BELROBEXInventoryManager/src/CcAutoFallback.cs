/*
 * Declares an integer property whose GetPropertyType reports PropertyType.ReadThrough.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class CcAutoFallback : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }
}
