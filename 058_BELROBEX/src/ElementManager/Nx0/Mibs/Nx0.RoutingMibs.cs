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
            var row = new PropertyTableRow();
            return row;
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
    /// The routes of each context.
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
            return row;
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
            var row = new PropertyTableRow();
            return row;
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
            var row = new PropertyTableRow();
            return row;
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
            var row = new PropertyTableRow();
            return row;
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
            var row = new PropertyTableRow();
            return row;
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
            var row = new PropertyTableRow();
            return row;
        }
    }

    /// <summary>
    /// The PIM interfaces.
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
            return row;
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
}
