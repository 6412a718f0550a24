using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. It defines the table and value access
    /// BackupSysGeneralInventory
    /// </summary>
    public class BackupSysGeneralStatusTable
    {
        public static string Oid
        {
            // Backup-side general status table, under ".6.2" instead of ".6.1".
            get { return DEFINES.SYSTEM_OID + ".6.2.5.5.1"; }
        }
    }
}
