/*
 * Integer property whose GetPropertyType reports PropertyType.CachedWriteThrough for writing the
 * configuration action.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class CcConfigurationActionWrite : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.CachedWriteThrough;
        }
    }
}
