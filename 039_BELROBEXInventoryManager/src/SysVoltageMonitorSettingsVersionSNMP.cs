using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// SysVoltageMonitorStatusTable version with the SNMP access.
    /// </summary>
    public class SysVoltageMonitorSettingsVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 3 of the primary voltage monitor table; the row index follows.
            return SysVoltageMonitorStatusTable.Oid + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
