using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// SysBackupBootloaderVersion version with the SNMP access.
    /// </summary>
    public class SysBackupBootloaderVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 2 of the backup general status table; primary uses the same column number.
            return BackupSysGeneralStatusTable.Oid + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
