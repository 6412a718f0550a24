using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// SysMemoryStatus version with the SNMP access.
    /// </summary>
    public class SysMemoryCardStatusSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 20 of the primary general status table; the row index follows.
            return SysGeneralStatusTable.Oid + ".1.20.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
