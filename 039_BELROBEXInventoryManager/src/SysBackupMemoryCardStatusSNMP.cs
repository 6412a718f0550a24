using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// SysBackupMemoryStatus version with the SNMP access.
    /// </summary>
    public class SysBackupMemoryCardStatusSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 20 under the backup general status table.
            return BackupSysGeneralStatusTable.Oid + ".1.20.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
