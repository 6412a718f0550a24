using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    ///  This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    ///  SysGetLogOperationState version with the SNMP access.
    /// </summary>
    public class SysGetLogOperationStateSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Row 1 of column 5 is fixed here; the backup side uses row 2.
            return SysGetLogTable.Oid + ".1.5.1";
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
