using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. It defines the table and value access
    /// Ifm9l3VoltageMonitor
    /// </summary>
    public class Ifm9l3ExtMgrVoltageMonitorStatusTable
    {
        /// <summary>
        /// Prefix for the extension manager voltage monitor columns.
        /// </summary>
        public static string Oid
        {
            get { return DEFINES.SYSTEM_OID + ".6.3.16.10.7"; }
        }
    }
}
