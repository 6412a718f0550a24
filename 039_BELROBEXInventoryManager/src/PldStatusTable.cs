using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. It defines the table and value access
    /// PldStatusTable
    /// </summary>
    public class PldStatusTable
    {
        /// <summary>
        /// Prefix for the PLD status table columns.
        /// </summary>
        public static string Oid
        {
            get { return DEFINES.SYSTEM_OID + ".6.1.16.1.1"; }
        }
    }
}
