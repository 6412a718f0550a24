/*
 * Declares a string property whose GetPropertyType reports PropertyType.Indication.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class SysBootloaderVersion : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Indication;
        }
    }
}
