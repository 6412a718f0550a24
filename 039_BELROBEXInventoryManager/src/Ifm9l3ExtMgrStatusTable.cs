using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. It defines the table and value access
    /// Ifm9l3Status
    /// </summary>
    public class Ifm9l3ExtMgrStatusTable
    {
        /// <summary>
        /// Every column OID of the extension manager status table is built from this prefix.
        /// </summary>
        public static string Oid
        {
            get { return DEFINES.SYSTEM_OID + ".6.3.16.10.2"; }
        }
    }
}
