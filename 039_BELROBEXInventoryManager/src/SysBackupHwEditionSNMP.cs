using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// BackupSysGeneralInventory version with the SNMP access.
    /// </summary>
    public class SysBackupHwEditionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 4 under the backup general status table.
            return BackupSysGeneralStatusTable.Oid + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
