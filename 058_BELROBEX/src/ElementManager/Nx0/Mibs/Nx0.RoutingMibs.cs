// The SNMP objects of the Nx0 switches (058), written from their callers: objects of public MIBs at their published OIDs, the switch's own under DEFINES.SYSTEM_OID + ".58", one branch per table.
using BELROBEX.Common;

namespace BELROBEX.ElementManager.Nx0
{
    /// <summary>
    /// The virtual contexts (VRFs), by context id.
    /// </summary>
    public class FsVcmConfigTable : PropertyTable
    {
        public FsVcmConfigTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.8.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsVcAlias(this, rowIndex));
            row.AddProperty(new FsVcCxtType(this, rowIndex));
            row.AddProperty(new FsVCStatus(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The context's name.
    /// </summary>
    public class FsVcAlias : Setting<string>
    {
        public FsVcAlias(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// A layer 2 context or a layer 3 VRF.
    /// </summary>
    public class FsVcCxtType : Setting<int>
    {
        public enum Values
        {
            L2Context = 1,
            L3VRF = 2
        }

        public FsVcCxtType(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class FsVCStatus : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public FsVCStatus(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The context of each interface, by ifIndex.
    /// </summary>
    public class FsVcmIfMappingTable : PropertyTable
    {
        public FsVcmIfMappingTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.8.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsVcId(this, rowIndex));
            row.AddProperty(new FsVcIfRowStatus(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The context the interface is in.
    /// </summary>
    public class FsVcId : Setting<int>
    {
        public FsVcId(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class FsVcIfRowStatus : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public FsVcIfRowStatus(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// VRRP on the switch.
    /// </summary>
    public class FsVrrpStatus : Setting<int>
    {
        public enum Values
        {
            enabled = 1,
            disabled = 2
        }

        public FsVrrpStatus(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.9.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The switch's own VRRP settings of the virtual routers.
    /// </summary>
    public class fsVrrpOperTable : PropertyTable
    {
        public fsVrrpOperTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.9.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// ICMP settings, by context.
    /// </summary>
    public class FsMIFsIcmpGlobalTable : PropertyTable
    {
        public FsMIFsIcmpGlobalTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.10.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsMIFsIcmpSendRedirectEnable(this, rowIndex));
            row.AddProperty(new FsMIFsIcmpSendUnreachableEnable(this, rowIndex));
            row.AddProperty(new FsMIFsIcmpNetMaskReplyEnable(this, rowIndex));
            row.AddProperty(new FsMIFsIcmpSendEchoReplyEnable(this, rowIndex));
            row.AddProperty(new FsMIFsIcmpTimeToLive(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Sends ICMP redirects.
    /// </summary>
    public class FsMIFsIcmpSendRedirectEnable : Setting<int>
    {
        public enum Values
        {
            Enable = 1,
            Disable = 2
        }

        public FsMIFsIcmpSendRedirectEnable(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Sends ICMP unreachables.
    /// </summary>
    public class FsMIFsIcmpSendUnreachableEnable : Setting<int>
    {
        public enum Values
        {
            Enable = 1,
            Disable = 2
        }

        public FsMIFsIcmpSendUnreachableEnable(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Answers ICMP mask requests.
    /// </summary>
    public class FsMIFsIcmpNetMaskReplyEnable : Setting<int>
    {
        public enum Values
        {
            Enable = 1,
            Disable = 2
        }

        public FsMIFsIcmpNetMaskReplyEnable(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Answers ICMP echo requests.
    /// </summary>
    public class FsMIFsIcmpSendEchoReplyEnable : Setting<int>
    {
        public enum Values
        {
            Enable = 1,
            Disable = 2
        }

        public FsMIFsIcmpSendEchoReplyEnable(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The default TTL.
    /// </summary>
    public class FsMIFsIcmpTimeToLive : Setting<int>
    {
        public FsMIFsIcmpTimeToLive(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The routes of each context, by context, destination, prefix length, policy and next hop.
    /// </summary>
    public class FsMIStdInetCidrRouteTable : PropertyTable
    {
        public FsMIStdInetCidrRouteTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.10.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIStdInetCidrRouteIfIndexTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdInetCidrRouteTypeTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdInetCidrRouteProtoTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdInetCidrRouteMetric1TableProp(this, rowIndex));
            row.AddProperty(new fsMIStdInetCidrRouteStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The interface of the route.
    /// </summary>
    public class fsMIStdInetCidrRouteIfIndexTableProp : ReadThrough<int>
    {
        public fsMIStdInetCidrRouteIfIndexTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The route type.
    /// </summary>
    public class fsMIStdInetCidrRouteTypeTableProp : Setting<int>
    {
        public enum Values
        {
            other = 1,
            reject = 2,
            local = 3,
            remote = 4
        }

        public fsMIStdInetCidrRouteTypeTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The protocol the route came from.
    /// </summary>
    public class fsMIStdInetCidrRouteProtoTableProp : ReadThrough<int>
    {
        public enum Values
        {
            other = 1,
            local = 2,
            netmgmt = 3,
            ospf = 13
        }

        public fsMIStdInetCidrRouteProtoTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The route's metric (administrative distance).
    /// </summary>
    public class fsMIStdInetCidrRouteMetric1TableProp : Setting<int>
    {
        public fsMIStdInetCidrRouteMetric1TableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class fsMIStdInetCidrRouteStatusTableProp : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public fsMIStdInetCidrRouteStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// ARP settings, by context.
    /// </summary>
    public class FsMIArpTable : PropertyTable
    {
        public FsMIArpTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.11.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsMIArpCacheTimeout(this, rowIndex));
            row.AddProperty(new FsMIArpMaxRetries(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Seconds an ARP entry is kept.
    /// </summary>
    public class FsMIArpCacheTimeout : Setting<int>
    {
        public FsMIArpCacheTimeout(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// ARP requests before giving up.
    /// </summary>
    public class FsMIArpMaxRetries : Setting<int>
    {
        public FsMIArpMaxRetries(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The DHCP relay.
    /// </summary>
    public class dhcpRelaying : Setting<int>
    {
        public enum Values
        {
            enabled = 1,
            disabled = 2
        }

        public dhcpRelaying(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Relays to the configured servers only.
    /// </summary>
    public class dhcpRelayServersOnly : Setting<int>
    {
        public dhcpRelayServersOnly(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Adds the relay agent information option.
    /// </summary>
    public class DHCPRelayRAIOptionControl : Setting<int>
    {
        public DHCPRelayRAIOptionControl(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Adds the circuit id sub-option.
    /// </summary>
    public class DHCPRelayRAICircuitIDSubOptionControl : Setting<int>
    {
        public DHCPRelayRAICircuitIDSubOptionControl(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Adds the remote id sub-option.
    /// </summary>
    public class DHCPRelayRAIRemoteIDSubOptionControl : Setting<int>
    {
        public DHCPRelayRAIRemoteIDSubOptionControl(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Adds the subnet mask sub-option.
    /// </summary>
    public class DHCPRelayRAISubnetMaskSubOptionControl : Setting<int>
    {
        public DHCPRelayRAISubnetMaskSubOptionControl(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The DHCP server.
    /// </summary>
    public class dhcpSrvEnable : Setting<int>
    {
        public enum Values
        {
            enabled = 1,
            disabled = 2
        }

        public dhcpSrvEnable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Pings an address before offering it.
    /// </summary>
    public class dhcpSrvIcmpEchoEnable : Setting<int>
    {
        public dhcpSrvIcmpEchoEnable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The boot server.
    /// </summary>
    public class dhcpSrvBootServerAddress : Setting<string>
    {
        public dhcpSrvBootServerAddress(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// The default boot file.
    /// </summary>
    public class dhcpSrvDefBootFilename : Setting<string>
    {
        public dhcpSrvDefBootFilename(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// Seconds before an unanswered offer is reused.
    /// </summary>
    public class dhcpSrvOfferReuseTimeOut : Setting<int>
    {
        public dhcpSrvOfferReuseTimeOut(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.1.11.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The DHCP servers the relay sends to.
    /// </summary>
    public class dhcpRelaySrvAddressTable : PropertyTable
    {
        public dhcpRelaySrvAddressTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The DHCP server's pools.
    /// </summary>
    public class dhcpSrvSubnetPoolConfigTable : PropertyTable
    {
        public dhcpSrvSubnetPoolConfigTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The addresses the DHCP server does not give out.
    /// </summary>
    public class dhcpSrvExcludeIpAddressTable : PropertyTable
    {
        public dhcpSrvExcludeIpAddressTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.5";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The options of the DHCP server's pools.
    /// </summary>
    public class dhcpSrvSubnetOptTable : PropertyTable
    {
        public dhcpSrvSubnetOptTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.12.6";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The switch's own IGMP settings of the VLAN interfaces.
    /// </summary>
    public class fsIgmpInterfaceTable : PropertyTable
    {
        public fsIgmpInterfaceTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.13.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsIgmpInterfaceFastLeaveStatusTableProp(this, rowIndex));
            row.AddProperty(new fsIgmpInterfaceRxGenQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsIgmpInterfaceRxGrpQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsIgmpInterfaceRxGrpAndSrcQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsIgmpInterfaceRxv1v2QueriesTableProp(this, rowIndex));
            row.AddProperty(new fsIgmpInterfaceRxv3ReportsTableProp(this, rowIndex));
            row.AddProperty(new fsIgmpInterfaceTxGenQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsIgmpInterfaceTxGrpQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsIgmpInterfaceTxGrpAndSrcQueriesTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Immediate leave.
    /// </summary>
    public class fsIgmpInterfaceFastLeaveStatusTableProp : Setting<int>
    {
        public fsIgmpInterfaceFastLeaveStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The RxGenQueries counter of the interface.
    /// </summary>
    public class fsIgmpInterfaceRxGenQueriesTableProp : ReadThrough<int>
    {
        public fsIgmpInterfaceRxGenQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The RxGrpQueries counter of the interface.
    /// </summary>
    public class fsIgmpInterfaceRxGrpQueriesTableProp : ReadThrough<int>
    {
        public fsIgmpInterfaceRxGrpQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The RxGrpAndSrcQueries counter of the interface.
    /// </summary>
    public class fsIgmpInterfaceRxGrpAndSrcQueriesTableProp : ReadThrough<int>
    {
        public fsIgmpInterfaceRxGrpAndSrcQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The Rxv1v2Queries counter of the interface.
    /// </summary>
    public class fsIgmpInterfaceRxv1v2QueriesTableProp : ReadThrough<int>
    {
        public fsIgmpInterfaceRxv1v2QueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The Rxv3Reports counter of the interface.
    /// </summary>
    public class fsIgmpInterfaceRxv3ReportsTableProp : ReadThrough<int>
    {
        public fsIgmpInterfaceRxv3ReportsTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The TxGenQueries counter of the interface.
    /// </summary>
    public class fsIgmpInterfaceTxGenQueriesTableProp : ReadThrough<int>
    {
        public fsIgmpInterfaceTxGenQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The TxGrpQueries counter of the interface.
    /// </summary>
    public class fsIgmpInterfaceTxGrpQueriesTableProp : ReadThrough<int>
    {
        public fsIgmpInterfaceTxGrpQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The TxGrpAndSrcQueries counter of the interface.
    /// </summary>
    public class fsIgmpInterfaceTxGrpAndSrcQueriesTableProp : ReadThrough<int>
    {
        public fsIgmpInterfaceTxGrpAndSrcQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// OSPF settings, by context.
    /// </summary>
    public class fsMIOspfTable : PropertyTable
    {
        public fsMIOspfTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIOspfRFC1583CompatibilityTableProp(this, rowIndex));
            row.AddProperty(new fsMIOspfABRTypeTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// RFC 1583 compatibility.
    /// </summary>
    public class fsMIOspfRFC1583CompatibilityTableProp : Setting<int>
    {
        public fsMIOspfRFC1583CompatibilityTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The area border router type.
    /// </summary>
    public class fsMIOspfABRTypeTableProp : Setting<int>
    {
        public fsMIOspfABRTypeTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Route redistribution into OSPF, by context.
    /// </summary>
    public class fsMIOspfRRDRouteTable : PropertyTable
    {
        public fsMIOspfRRDRouteTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIOspfRRDStatusTableProp(this, rowIndex));
            row.AddProperty(new fsMIOspfRRDSrcProtoMaskEnableTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Redistribution on or off.
    /// </summary>
    public class fsMIOspfRRDStatusTableProp : Setting<int>
    {
        public fsMIOspfRRDStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The protocols redistributed.
    /// </summary>
    public class fsMIOspfRRDSrcProtoMaskEnableTableProp : Setting<int>
    {
        public fsMIOspfRRDSrcProtoMaskEnableTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The OSPF areas, by context and area.
    /// </summary>
    public class fsMIStdOspfAreaTable : PropertyTable
    {
        public fsMIStdOspfAreaTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.5";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIStdOspfImportAsExternTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfAreaSummaryTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfAreaStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The area type.
    /// </summary>
    public class fsMIStdOspfImportAsExternTableProp : Setting<int>
    {
        public fsMIStdOspfImportAsExternTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Summaries into the area.
    /// </summary>
    public class fsMIStdOspfAreaSummaryTableProp : Setting<int>
    {
        public fsMIStdOspfAreaSummaryTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class fsMIStdOspfAreaStatusTableProp : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public fsMIStdOspfAreaStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The stub areas' default metric.
    /// </summary>
    public class fsMIStdOspfStubAreaTable : PropertyTable
    {
        public fsMIStdOspfStubAreaTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.6";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIStdOspfStubMetricTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfStubStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The default metric.
    /// </summary>
    public class fsMIStdOspfStubMetricTableProp : Setting<int>
    {
        public fsMIStdOspfStubMetricTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class fsMIStdOspfStubStatusTableProp : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public fsMIStdOspfStubStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The external route aggregations.
    /// </summary>
    public class fsMIOspfAsExternalAggregationTable : PropertyTable
    {
        public fsMIOspfAsExternalAggregationTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.7";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIOspfAsExternalAggregationStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class fsMIOspfAsExternalAggregationStatusTableProp : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public fsMIOspfAsExternalAggregationStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The switch's own OSPF settings of the interfaces.
    /// </summary>
    public class fsMIOspfIfTable : PropertyTable
    {
        public fsMIOspfIfTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.8";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIOspfIfPassiveTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// A passive interface.
    /// </summary>
    public class fsMIOspfIfPassiveTableProp : Setting<int>
    {
        public fsMIOspfIfPassiveTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// OSPF of each context.
    /// </summary>
    public class fsMIStdOspfTable : PropertyTable
    {
        public fsMIStdOspfTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.9";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIStdOspfRouterIdTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfAdminStateTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfASBdrRtrStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The router id.
    /// </summary>
    public class fsMIStdOspfRouterIdTableProp : Setting<string>
    {
        public fsMIStdOspfRouterIdTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// OSPF on or off.
    /// </summary>
    public class fsMIStdOspfAdminStateTableProp : Setting<int>
    {
        public fsMIStdOspfAdminStateTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// An AS border router.
    /// </summary>
    public class fsMIStdOspfASBdrRtrStatusTableProp : Setting<int>
    {
        public fsMIStdOspfASBdrRtrStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The OSPF interfaces.
    /// </summary>
    public class fsMIStdOspfIfTable : PropertyTable
    {
        public fsMIStdOspfIfTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.10";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIStdOspfIfAreaIdTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfIfRtrPriorityTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfIfTransitDelayTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfIfRetransIntervalTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfIfHelloIntervalTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfIfRtrDeadIntervalTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfIfAuthKeyTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfIfStatusTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfIfAuthTypeTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The interface's area.
    /// </summary>
    public class fsMIStdOspfIfAreaIdTableProp : Setting<string>
    {
        public fsMIStdOspfIfAreaIdTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// The router priority.
    /// </summary>
    public class fsMIStdOspfIfRtrPriorityTableProp : Setting<int>
    {
        public fsMIStdOspfIfRtrPriorityTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The transit delay.
    /// </summary>
    public class fsMIStdOspfIfTransitDelayTableProp : Setting<int>
    {
        public fsMIStdOspfIfTransitDelayTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The retransmit interval.
    /// </summary>
    public class fsMIStdOspfIfRetransIntervalTableProp : Setting<int>
    {
        public fsMIStdOspfIfRetransIntervalTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The hello interval.
    /// </summary>
    public class fsMIStdOspfIfHelloIntervalTableProp : Setting<int>
    {
        public fsMIStdOspfIfHelloIntervalTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The dead interval.
    /// </summary>
    public class fsMIStdOspfIfRtrDeadIntervalTableProp : Setting<int>
    {
        public fsMIStdOspfIfRtrDeadIntervalTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The authentication key.
    /// </summary>
    public class fsMIStdOspfIfAuthKeyTableProp : Setting<string>
    {
        public fsMIStdOspfIfAuthKeyTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class fsMIStdOspfIfStatusTableProp : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public fsMIStdOspfIfStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The authentication type.
    /// </summary>
    public class fsMIStdOspfIfAuthTypeTableProp : Setting<int>
    {
        public fsMIStdOspfIfAuthTypeTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The OSPF interfaces' metric.
    /// </summary>
    public class fsMIStdOspfIfMetricTable : PropertyTable
    {
        public fsMIStdOspfIfMetricTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.11";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIStdOspfIfMetricValueTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The metric.
    /// </summary>
    public class fsMIStdOspfIfMetricValueTableProp : Setting<int>
    {
        public fsMIStdOspfIfMetricValueTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The area ranges.
    /// </summary>
    public class fsMIStdOspfAreaAggregateTable : PropertyTable
    {
        public fsMIStdOspfAreaAggregateTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.12";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIStdOspfAreaAggregateStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class fsMIStdOspfAreaAggregateStatusTableProp : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public fsMIStdOspfAreaAggregateStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The external routes OSPF originates.
    /// </summary>
    public class fsMIOspfExtRouteTable : PropertyTable
    {
        public fsMIOspfExtRouteTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.13";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIOspfExtRouteMetricTableProp(this, rowIndex));
            row.AddProperty(new fsMIOspfExtRouteStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The metric.
    /// </summary>
    public class fsMIOspfExtRouteMetricTableProp : Setting<int>
    {
        public fsMIOspfExtRouteMetricTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class fsMIOspfExtRouteStatusTableProp : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public fsMIOspfExtRouteStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The interfaces' MD5 keys.
    /// </summary>
    public class fsMIOspfIfMD5AuthTable : PropertyTable
    {
        public fsMIOspfIfMD5AuthTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.14";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIOspfIfMD5AuthKeyTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The MD5 key.
    /// </summary>
    public class fsMIOspfIfMD5AuthKeyTableProp : Setting<string>
    {
        public fsMIOspfIfMD5AuthKeyTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The OSPF neighbours, by context, address and interface.
    /// </summary>
    public class fsMIStdOspfNbrTable : PropertyTable
    {
        public fsMIStdOspfNbrTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.15";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIStdOspfNbrRtrIdTableProp(this, rowIndex));
            row.AddProperty(new fsMIStdOspfNbrStateTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The neighbour's router id.
    /// </summary>
    public class fsMIStdOspfNbrRtrIdTableProp : ReadThrough<string>
    {
        public fsMIStdOspfNbrRtrIdTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// The neighbour state.
    /// </summary>
    public class fsMIStdOspfNbrStateTableProp : ReadThrough<int>
    {
        public enum Values
        {
            down = 1,
            attempt = 2,
            init = 3,
            twoWay = 4,
            exchangeStart = 5,
            exchange = 6,
            loading = 7,
            full = 8
        }

        public fsMIStdOspfNbrStateTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The OSPF routes, by context, destination, mask and next hop.
    /// </summary>
    public class fsMIOspfRoutingTable : PropertyTable
    {
        public fsMIOspfRoutingTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.14.16";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsMIOspfRouteTypeTableProp(this, rowIndex));
            row.AddProperty(new fsMIOspfRouteAreaIdTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The route type.
    /// </summary>
    public class fsMIOspfRouteTypeTableProp : ReadThrough<int>
    {
        public enum Values
        {
            intraArea = 1,
            interArea = 2,
            type1External = 3,
            type2External = 4
        }

        public fsMIOspfRouteTypeTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The area of the route.
    /// </summary>
    public class fsMIOspfRouteAreaIdTableProp : ReadThrough<string>
    {
        public fsMIOspfRouteAreaIdTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// PIM on the switch.
    /// </summary>
    public class fsPimCmnlpStatusEnable : Setting<int>
    {
        public enum Values
        {
            enabled = 1,
            disabled = 2
        }

        public fsPimCmnlpStatusEnable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The PIM components.
    /// </summary>
    public class fsPimStdComponentTable : PropertyTable
    {
        public fsPimStdComponentTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsPimStdComponentCRPHoldTimeTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The candidate RP hold time.
    /// </summary>
    public class fsPimStdComponentCRPHoldTimeTableProp : Setting<int>
    {
        public fsPimStdComponentCRPHoldTimeTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The switch's own PIM settings of the interfaces.
    /// </summary>
    public class fsPimCmnInterfaceTable : PropertyTable
    {
        public fsPimCmnInterfaceTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The PIM interfaces, by ifIndex and address type.
    /// </summary>
    public class fsPimStdInterfaceTable : PropertyTable
    {
        public fsPimStdInterfaceTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.5";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsPimStdInterfaceCompIdTableProp(this, rowIndex));
            row.AddProperty(new fsPimStdInterfaceStatusTableProp(this, rowIndex));
            row.AddProperty(new fsPimStdInterfaceAddressTableProp(this, rowIndex));
            row.AddProperty(new fsPimStdInterfaceDRTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The PIM component of the interface.
    /// </summary>
    public class fsPimStdInterfaceCompIdTableProp : Setting<int>
    {
        public fsPimStdInterfaceCompIdTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The row status.
    /// </summary>
    public class fsPimStdInterfaceStatusTableProp : Setting<int>
    {
        public enum Values
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }

        public fsPimStdInterfaceStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The interface's address.
    /// </summary>
    public class fsPimStdInterfaceAddressTableProp : ReadThrough<string>
    {
        public fsPimStdInterfaceAddressTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// The designated router on the interface.
    /// </summary>
    public class fsPimStdInterfaceDRTableProp : ReadThrough<string>
    {
        public fsPimStdInterfaceDRTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// The candidate rendezvous points.
    /// </summary>
    public class fsPimCmnCandidateRPTable : PropertyTable
    {
        public fsPimCmnCandidateRPTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.6";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsPimCmnCandidateRPPriorityTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The candidate RP's priority.
    /// </summary>
    public class fsPimCmnCandidateRPPriorityTableProp : Setting<int>
    {
        public fsPimCmnCandidateRPPriorityTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The RP set the switch learnt, by component, group range and RP.
    /// </summary>
    public class fsPimCmnRPSetTable : PropertyTable
    {
        public fsPimCmnRPSetTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.7";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsPimCmnRPSetRPAddressTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The rendezvous point.
    /// </summary>
    public class fsPimCmnRPSetRPAddressTableProp : ReadThrough<string>
    {
        public fsPimCmnRPSetRPAddressTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// The elected bootstrap router, by component and address type.
    /// </summary>
    public class fsPimCmnElectedBsrTable : PropertyTable
    {
        public fsPimCmnElectedBsrTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.8";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsPimCmnElectedBsrAddressTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The bootstrap router.
    /// </summary>
    public class fsPimCmnElectedBsrAddressTableProp : ReadThrough<string>
    {
        public fsPimCmnElectedBsrAddressTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// The PIM neighbours, by component, address type and neighbour.
    /// </summary>
    public class fsPimStdNeighborTable : PropertyTable
    {
        public fsPimStdNeighborTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.9";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsPimStdNeighborIfIndexTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The interface the neighbour is on.
    /// </summary>
    public class fsPimStdNeighborIfIndexTableProp : ReadThrough<int>
    {
        public fsPimStdNeighborIfIndexTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The multicast routes, by component, address type, group and source.
    /// </summary>
    public class fsPimCmnIpMRouteTable : PropertyTable
    {
        public fsPimCmnIpMRouteTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.10";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsPimCmnIpMRouteUpstreamNbrTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The upstream neighbour.
    /// </summary>
    public class fsPimCmnIpMRouteUpstreamNbrTableProp : ReadThrough<string>
    {
        public fsPimCmnIpMRouteUpstreamNbrTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// The incoming interfaces of the multicast routes, by route and interface.
    /// </summary>
    public class fsPimCmnIpMRouteIifTable : PropertyTable
    {
        public fsPimCmnIpMRouteIifTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.15.11";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsPimCmnIpMRouteIifStateTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The state of the incoming interface.
    /// </summary>
    public class fsPimCmnIpMRouteIifStateTableProp : ReadThrough<int>
    {
        public fsPimCmnIpMRouteIifStateTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIStdOspfTable.
    /// </summary>
    public static class fsMIStdOspfTableProp
    {
        public enum fsMIStdOspfAdminStatus
        {
            enabled = 1,
            disabled = 2
        }

        public enum fsMIStdOspfASBdrRtrStatus
        {
            enabled = 1,
            disabled = 2
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIStdOspfAreaTable.
    /// </summary>
    public static class fsMIStdOspfAreaTableProp
    {
        public enum fsMIStdOspfAreaSummary
        {
            areaSummaryNoSend = 1,
            areaSummarySend = 2
        }

        public enum fsMIStdOspfAreaStatus
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIStdOspfStubAreaTable.
    /// </summary>
    public static class fsMIStdOspfStubAreaTableProp
    {
        public enum fsMIStdOspfStubStatus
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIOspfExtRouteTable.
    /// </summary>
    public static class fsMIOspfExtRouteTableProp
    {
        public enum fsMIOspfExtRouteStatus
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIOspfRRDRouteTable.
    /// </summary>
    public static class fsMIOspfRRDRouteTableProp
    {
        public enum fsMIOspfRRDSrcProtoMaskEnable
        {
            Direct = 2,
            Static = 4,
            RIP = 128,
            BGP = 8192
        }

        public enum RowStatus
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIOspfTable.
    /// </summary>
    public static class fsMIOspfTableProp
    {
        public enum fsMIOspfRFC1583Compatibility
        {
            enableCompatibilty = 1,
            disableCompatibilty = 2
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIStdOspfAreaAggregateTable.
    /// </summary>
    public static class fsMIStdOspfAreaAggregateTableProp
    {
        public enum fsMIStdOspfAreaAggregateStatus
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIOspfAsExternalAggregationTable.
    /// </summary>
    public static class fsMIOspfAsExternalAggregationTableProp
    {
        public enum fsMIOspfAsExternalAggregationStatus
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIStdOspfIfTable.
    /// </summary>
    public static class fsMIStdOspfIfTableProp
    {
        public enum fsMIStdOspfIfAuthType
        {
            none = 0,
            simplePassword = 1,
            md5 = 2
        }

        public enum RowStatus
        {
            active = 1,
            notInService = 2,
            notReady = 3,
            createAndGo = 4,
            createAndWait = 5,
            destroy = 6
        }
    }

    /// <summary>
    /// The values written to the columns of fsMIOspfIfTable.
    /// </summary>
    public static class fsMIOspfIfTableProp
    {
        public enum fsMIOspfIfPassive
        {
            enabled = 1,
            disabled = 2
        }
    }
}
