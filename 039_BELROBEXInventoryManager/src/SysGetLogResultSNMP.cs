using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    ///  This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    ///  SysGetLogResult version with the SNMP access.
    /// </summary>
    public class SysGetLogResultSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Row 1 of column 3 is the primary result; the backup uses row 2.
            return SysGetLogTable.Oid + ".1.3.1";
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
