using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// SysPLdVersion version with the SNMP access.
    /// </summary>
    public class SysPldVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 8 under the primary general status table.
            return SysGeneralStatusTable.Oid + ".1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
