using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// The table of the node IP addresses a node knows in its DCN (the first node lists every
    /// node reachable through it); its rows are indexed by node number.
    /// </summary>
    public class DcnNodeTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.1.1.3"; } }
    }

    /// <summary>
    /// The node's main (deployment) IP address; callers append the instance "0".
    /// </summary>
    public class DcnNodeMainIpAddressSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return DcnFrontPortTable.Oid + ".1.1."; }

        public override SNMPType GetSNMPType() { return SNMPType.IpAddress; }
    }

    /// <summary>
    /// Writing 1 makes the node take the IP addresses of its IP table after a reboot.
    /// </summary>
    public class DcnNodeIpTableRebootSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return DcnFrontPortTable.Oid + ".1.6."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    /// <summary>
    /// The IP address column of the node IP table.
    /// </summary>
    public class DcnNodeIpAddressSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return DcnNodeTable.Oid + ".1.2"; }

        public override SNMPType GetSNMPType() { return SNMPType.IpAddress; }
    }

    /// <summary>
    /// Reads the node IP table of an element (the first node, or any address through a given
    /// SNMP manager).
    /// </summary>
    public class DcnNodeIpAddressProperty
    {
        private readonly ISNMPElement element;

        public DcnNodeIpAddressProperty(ISNMPElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// The IP addresses of the table's rows; a failed read leaves its error in result and
        /// gives none.
        /// </summary>
        public IEnumerable<string> ReadMeasuredTable(MethodResult result)
        {
            var snmp = new DcnNodeIpAddressSNMP();
            MethodResult readResult = new MethodResult();
            var ips = element.SnmpManager.ReadColumnTableRows<string>(element.IpAddress, snmp.GetOid(), snmp.GetSNMPType(), ref readResult);
            if (!readResult.Success)
            {
                result.AddErrorCodes(readResult);
                return Enumerable.Empty<string>();
            }
            return ips.ToList();
        }
    }
}
