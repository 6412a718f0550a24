using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    ///  This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    ///  SysGetLogResult version with the SNMP access.
    /// </summary>
    public class SysBackupGetLogResultSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Row 2 of the same column holds the backup result.
            return SysGetLogTable.Oid + ".1.3.2";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }

        /// <summary>
        /// Result changes are also reported through traps.
        /// </summary>
        public override bool HasTrap()
        {
            return true;
        }
    }
}
