/*
 * Builds the voltage monitor status table OID by appending a fixed branch to DEFINES.SYSTEM_OID.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class SysVoltageMonitorStatusTable
    {
        public static string Oid
        {
            get { return DEFINES.SYSTEM_OID + ".6.1.10.1.1.2"; }
        }
    }
}
