using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. It defines the table and value access
    /// SysGeneralInventory
    /// </summary>
    public class SysGeneralStatusTable
    {
        public static string Oid
        {
            // Primary-side general status table.
            get { return DEFINES.SYSTEM_OID + ".6.1.5.5.1"; }
        }
    }
}
