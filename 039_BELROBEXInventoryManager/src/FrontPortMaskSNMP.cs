using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// routedDcn front port settings subnet mask with the SNMP access.
    /// </summary>
    public class FrontPortMaskSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 3, fixed row 0, holds the front port mask.
            return RoutedDcnTable.Oid + ".1.3.0";
        }

        public override SNMPType GetSNMPType()
        {
            // The mask uses the IP address type like the address.
            return SNMPType.IpAddress;
        }
    }
}
