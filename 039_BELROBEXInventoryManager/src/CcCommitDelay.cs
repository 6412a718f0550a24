/*
 * Inherits the NMS command enum and default value, but reports PropertyType.WriteThrough.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class CcCommitDelay : NmsCommandBase
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.WriteThrough;
        }
    }
}
