using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. It defines the table and value access
    /// Ifm9l3PldStatus
    /// </summary>
    public class Ifm9l3ExtMgrPldStatusTable
    {
        /// <summary>
        /// Prefix for every column of the extension manager PLD status table.
        /// </summary>
        public static string Oid
        {
            get { return DEFINES.SYSTEM_OID + ".6.3.16.11.14"; }
        }
    }
}
