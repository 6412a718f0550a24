using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// routedDcn network port settings IP address with the SNMP access.
    /// </summary>
    public class NetworkIPv4AddressSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 4, fixed row 0, holds the network port address.
            return RoutedDcnTable.Oid + ".1.4.0";
        }

        public override SNMPType GetSNMPType()
        {
            // Read as an IP address, not as text.
            return SNMPType.IpAddress;
        }
    }
}
