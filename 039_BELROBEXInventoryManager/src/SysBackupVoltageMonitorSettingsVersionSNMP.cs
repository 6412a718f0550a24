using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// BackupSysVoltageMonitorStatusTable version with the SNMP access.
    /// </summary>
    public class SysBackupVoltageMonitorSettingsVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Same column 3 as the primary one, but under the backup table prefix.
            return BackupSysVoltageMonitorStatusTable.Oid + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
