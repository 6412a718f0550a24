/*
 * String property whose GetPropertyType reports PropertyType.CachedWriteThrough for writing the
 * upgrade version.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class CcUpgradeVersionWrite : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.CachedWriteThrough;
        }
    }
}
