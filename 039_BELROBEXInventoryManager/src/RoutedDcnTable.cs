using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. It defines the table and value access
    /// RoutedDcnTable
    /// </summary>
    public class RoutedDcnTable
    {
        public static string Oid
        {
            // Prefix for the routed DCN port settings columns.
            get { return DEFINES.SYSTEM_OID + ".6.1.17.1.1"; }
        }
    }
}
