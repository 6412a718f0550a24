using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// routedDcn front port settings IP address with the SNMP access.
    /// </summary>
    public class FrontPortIPv4AddressSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 2, fixed row 0; no index is appended.
            return RoutedDcnTable.Oid + ".1.2.0";
        }

        public override SNMPType GetSNMPType()
        {
            // Read as an IP address, not as text.
            return SNMPType.IpAddress;
        }
    }
}
