/*
 * Declares an unsigned integer property whose GetPropertyType reports PropertyType.ReadThrough.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class Ifm9l3ExtMgrHwEdition : IPropertyImplementationCommon<uint>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }
}
