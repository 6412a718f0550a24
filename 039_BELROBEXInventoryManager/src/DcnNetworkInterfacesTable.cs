using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class provides the base OID of the DCN network interfaces table for snmp links.
    /// </summary>
    public class DcnNetworkInterfacesTable
    {
        /// <summary>
        /// Column OIDs for link end point properties are built by appending ".1.&lt;column&gt;." to
        /// this base, e.g. ".1.4." for neighbour state and ".1.7." for neighbour IP.
        /// </summary>
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.1.1.2"; } }
    }
}
