using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// SysGeneralInventory version with the SNMP access.
    /// </summary>
    public class SysHwEditionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 4 of the primary general status table; the row index follows.
            return SysGeneralStatusTable.Oid + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
