using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// SysBootloaderVersion version with the SNMP access.
    /// </summary>
    public class SysBootloaderVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 2 of the primary general status table; the row index follows.
            return SysGeneralStatusTable.Oid + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
