/*
 * Declares a string property whose GetPropertyType reports PropertyType.ReadThrough.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class CcSpareVersion : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }
}
