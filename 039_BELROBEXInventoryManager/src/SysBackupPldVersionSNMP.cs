using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// SysPLdVersion version with the SNMP access.
    /// </summary>
    public class SysBackupPldVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 8 under the backup general status table.
            return BackupSysGeneralStatusTable.Oid + ".1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
