using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    ///  This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    ///  SysGetLogOperationState version with the SNMP access.
    /// </summary>
    public class SysBackupGetLogOperationStateSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Row 2 of the same column is the backup side.
            return SysGetLogTable.Oid + ".1.5.2";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }

        /// <summary>
        /// State changes also come in as traps.
        /// </summary>
        public override bool HasTrap()
        {
            return true;
        }
    }
}
