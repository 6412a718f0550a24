// The SNMP objects of the Nx0 switches (058), written from their callers: objects of public MIBs at their published OIDs, the switch's own under DEFINES.SYSTEM_OID + ".58", one branch per table.
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0.Dot1S;

namespace BELROBEX.ElementManager.Nx0
{
    /// <summary>
    /// Starts (1) or shuts down (2) the spanning tree module.
    /// </summary>
    public class FsMstSystemControl : Setting<int>
    {
        public FsMstSystemControl(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The bridge priority in the CIST.
    /// </summary>
    public class FsMstCistBridgePriority : Setting<int>
    {
        public FsMstCistBridgePriority(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The CIST maximum age.
    /// </summary>
    public class FsMstCistBridgeMaxAge : Setting<int>
    {
        public FsMstCistBridgeMaxAge(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The CIST forward delay.
    /// </summary>
    public class FsMstCistBridgeForwardDelay : Setting<int>
    {
        public FsMstCistBridgeForwardDelay(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// STP, RSTP or MSTP.
    /// </summary>
    public class FsMstForceProtocolVersion : Setting<int>
    {
        public FsMstForceProtocolVersion(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The MST region's name.
    /// </summary>
    public class FsMstMstiRegionName : Setting<string>
    {
        public FsMstMstiRegionName(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The MST region's revision.
    /// </summary>
    public class FsMstMstiRegionVersion : Setting<int>
    {
        public FsMstMstiRegionVersion(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The CIST regional root bridge.
    /// </summary>
    public class FsMstCistRegionalRoot : Reading<string>
    {
        public FsMstCistRegionalRoot(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The CIST hello time.
    /// </summary>
    public class FsMstCistHelloTime : Setting<int>
    {
        public FsMstCistHelloTime(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The bridge in each MST instance, by instance.
    /// </summary>
    public class FsMstMstiBridgeTable : PropertyTable
    {
        public FsMstMstiBridgeTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsMstMstiBridgePriorityTableProp(this, rowIndex));
            row.AddProperty(new fsMstMstiBridgeRegionalRootTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The bridge priority in the instance.
    /// </summary>
    public class FsMstMstiBridgePriorityTableProp : Setting<int>
    {
        public FsMstMstiBridgePriorityTableProp(PropertyTable table, string rowIndex)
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
    /// The regional root of the instance.
    /// </summary>
    public class fsMstMstiBridgeRegionalRootTableProp : Reading<string>
    {
        public fsMstMstiBridgeRegionalRootTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The VLANs of each MST instance, by instance.
    /// </summary>
    public class FsMstVlanInstanceMappingTable : PropertyTable
    {
        public FsMstVlanInstanceMappingTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsMstMapVlanIndexTableProp(this, rowIndex));
            row.AddProperty(new FsMstUnMapVlanIndexTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Written with a VLAN id to map the VLAN to the instance.
    /// </summary>
    public class FsMstMapVlanIndexTableProp : Setting<int>
    {
        public FsMstMapVlanIndexTableProp(PropertyTable table, string rowIndex)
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
    /// Written with a VLAN id to take the VLAN out of the instance.
    /// </summary>
    public class FsMstUnMapVlanIndexTableProp : Setting<int>
    {
        public FsMstUnMapVlanIndexTableProp(PropertyTable table, string rowIndex)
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
    /// The ports in the CIST, by hardware port number.
    /// </summary>
    public class FsMstCistPortTable : PropertyTable
    {
        public FsMstCistPortTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The port's path cost in the CIST.
    /// </summary>
    public class FsMstCistPortPathCost : Setting<int>
    {
        public FsMstCistPortPathCost(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port's priority in the CIST.
    /// </summary>
    public class FsMstCistPortPriority : Setting<int>
    {
        public FsMstCistPortPriority(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port's link type.
    /// </summary>
    public class FsMstCistPortAdminP2P : Setting<int>
    {
        public FsMstCistPortAdminP2P(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Whether the port is an edge port.
    /// </summary>
    public class FsMstCistPortAdminEdgeStatus : Setting<int>
    {
        public FsMstCistPortAdminEdgeStatus(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port's state in the CIST.
    /// </summary>
    public class FsMstCistPortState : Reading<int>
    {
        public FsMstCistPortState(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Enables or disables the port in the spanning tree.
    /// </summary>
    public class FsMstCistForcePortState : Setting<int>
    {
        public FsMstCistForcePortState(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port's role in the CIST.
    /// </summary>
    public class FsMstCistCurrentPortRole : Reading<int>
    {
        public FsMstCistCurrentPortRole(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Keeps the port from becoming root port.
    /// </summary>
    public class FsMstCistPortRestrictedRole : Setting<int>
    {
        public FsMstCistPortRestrictedRole(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Whether the port takes BPDUs in.
    /// </summary>
    public class FsMstCistPortEnableBPDURx : Setting<int>
    {
        public FsMstCistPortEnableBPDURx(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Whether the port sends BPDUs.
    /// </summary>
    public class FsMstCistPortEnableBPDUTx : Setting<int>
    {
        public FsMstCistPortEnableBPDUTx(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port's hello time.
    /// </summary>
    public class FsMstCistPortHelloTime : Setting<int>
    {
        public FsMstCistPortHelloTime(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.5.1.11.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The ports in each MST instance, by hardware port and instance.
    /// </summary>
    public class FsMstMstiPortTable : PropertyTable
    {
        public FsMstMstiPortTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.3.6";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsMstMstiPortPathCostTableProp(this, rowIndex));
            row.AddProperty(new FsMstMstiPortPriorityTableProp(this, rowIndex));
            row.AddProperty(new FsMstMstiPortStateTableProp(this, rowIndex));
            row.AddProperty(new FsMstMstiCurrentPortRoleTableProp(this, rowIndex));
            row.AddProperty(new FsMstMstiForcePortStateTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The port's path cost in the instance.
    /// </summary>
    public class FsMstMstiPortPathCostTableProp : Setting<int>
    {
        public FsMstMstiPortPathCostTableProp(PropertyTable table, string rowIndex)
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
    /// The port's priority in the instance.
    /// </summary>
    public class FsMstMstiPortPriorityTableProp : Setting<int>
    {
        public FsMstMstiPortPriorityTableProp(PropertyTable table, string rowIndex)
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
    /// The port's state in the instance.
    /// </summary>
    public class FsMstMstiPortStateTableProp : Reading<int>
    {
        public FsMstMstiPortStateTableProp(PropertyTable table, string rowIndex)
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
    /// The port's role in the instance.
    /// </summary>
    public class FsMstMstiCurrentPortRoleTableProp : Reading<int>
    {
        public FsMstMstiCurrentPortRoleTableProp(PropertyTable table, string rowIndex)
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
    /// Enables or disables the port in the instance.
    /// </summary>
    public class FsMstMstiForcePortStateTableProp : Setting<int>
    {
        public FsMstMstiForcePortStateTableProp(PropertyTable table, string rowIndex)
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
    /// Starts (1) or shuts down (2) link aggregation.
    /// </summary>
    public class FsLaSystemControl : Setting<int>
    {
        public FsLaSystemControl(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.4.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Link aggregation is enabled (1) or disabled (2).
    /// </summary>
    public class FsLaStatus : Setting<int>
    {
        public FsLaStatus(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.4.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The ports' aggregation mode, by hardware port number.
    /// </summary>
    public class FsLaPortTable : PropertyTable
    {
        public FsLaPortTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.4.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsLaPortMode(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// LACP (1), manual (2) or disabled (3).
    /// </summary>
    public class FsLaPortMode : Setting<int>
    {
        public FsLaPortMode(PropertyTable table, string rowIndex)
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
    /// The VLAN settings of the ports, by hardware port number.
    /// </summary>
    public class FsDot1qPortVlanTable : PropertyTable
    {
        public FsDot1qPortVlanTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.5.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsDot1qPvidTableProp(this, rowIndex));
            row.AddProperty(new FsDot1qPortGvrpStatus(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The port's VLAN id for untagged frames (a port the configurator no longer has).
    /// </summary>
    public class FsDot1qPvidTableProp : Setting<int>
    {
        public FsDot1qPvidTableProp(PropertyTable table, string rowIndex)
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
    /// The port's VLAN id for untagged frames.
    /// </summary>
    public class FsDot1qPvid : Setting<int>
    {
        public FsDot1qPvid(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.5.3.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }

        public override int GetDefaultValue()
        {
            return 1;
        }
    }

    /// <summary>
    /// The frames the port takes in; by default all.
    /// </summary>
    public class FsDot1qPortAcceptableFrameTypes : Setting<int>
    {
        public enum Values
        {
            admitAll = 1,
            admitOnlyVlanTagged = 2,
            admitOnlyUntaggedAndPriorityTagged = 3
        }

        public FsDot1qPortAcceptableFrameTypes(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.5.3.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }

        public override int GetDefaultValue()
        {
            return (int)Values.admitAll;
        }
    }

    /// <summary>
    /// The priority of untagged frames.
    /// </summary>
    public class FsDot1dPortDefaultUserPriority : Setting<int>
    {
        public FsDot1dPortDefaultUserPriority(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.5.3.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Hybrid, access or trunk port.
    /// </summary>
    public class Dot1qFutureVlanPortType : Setting<int>
    {
        public enum Values
        {
            hybridPort = 1,
            accessPort = 2,
            trunkPort = 3
        }

        public Dot1qFutureVlanPortType(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.5.3.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The static VLANs, by context and VLAN id ("0.<vid>").
    /// </summary>
    public class FsDot1qVlanStaticTable : PropertyTable
    {
        public FsDot1qVlanStaticTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.5.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The VLANs' member ports, by context, VLAN id and hardware port ("0.<vid>.<port>").
    /// </summary>
    public class FsDot1qVlanStaticPortConfigTable : PropertyTable
    {
        public FsDot1qVlanStaticPortConfigTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.5.5";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new FsDot1qVlanStaticPort(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// IGMP snooping's global settings, by instance.
    /// </summary>
    public class fsSnoopInstanceGlobalTable : PropertyTable
    {
        public fsSnoopInstanceGlobalTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.6.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsSnoopInstanceGlobalMcastFwdModeTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopInstanceGlobalLeaveConfigLevelTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopInstanceGlobalReportProcessConfigLevelTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopInstanceGlobalSparseModeTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Multicast forwarding by IP (1) or MAC (2) address.
    /// </summary>
    public class fsSnoopInstanceGlobalMcastFwdModeTableProp : Setting<int>
    {
        public fsSnoopInstanceGlobalMcastFwdModeTableProp(PropertyTable table, string rowIndex)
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
    /// Whether leaves are handled per VLAN or per port.
    /// </summary>
    public class fsSnoopInstanceGlobalLeaveConfigLevelTableProp : Setting<int>
    {
        public fsSnoopInstanceGlobalLeaveConfigLevelTableProp(PropertyTable table, string rowIndex)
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
    /// Whether reports are handled on router ports only or on all ports.
    /// </summary>
    public class fsSnoopInstanceGlobalReportProcessConfigLevelTableProp : Setting<int>
    {
        public fsSnoopInstanceGlobalReportProcessConfigLevelTableProp(PropertyTable table, string rowIndex)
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
    /// Sparse mode.
    /// </summary>
    public class fsSnoopInstanceGlobalSparseModeTableProp : Setting<int>
    {
        public fsSnoopInstanceGlobalSparseModeTableProp(PropertyTable table, string rowIndex)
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
    /// IGMP snooping's settings, by instance and address type.
    /// </summary>
    public class fsSnoopInstanceConfigTable : PropertyTable
    {
        public fsSnoopInstanceConfigTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.6.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsSnoopStatusTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopProxyStatusTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopProxyReportingStatusTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopRouterPortPurgeIntervalTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopPortPurgeIntervalTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopReportForwardIntervalTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopRetryCountTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopGrpQueryIntervalTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopReportForwardOnAllPorts(this, rowIndex));
            row.AddProperty(new fsSnoopQueryForwardOnAllPorts(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// IGMP snooping on the switch.
    /// </summary>
    public class fsSnoopStatusTableProp : Setting<int>
    {
        public fsSnoopStatusTableProp(PropertyTable table, string rowIndex)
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
    /// The IGMP proxy.
    /// </summary>
    public class fsSnoopProxyStatusTableProp : Setting<int>
    {
        public fsSnoopProxyStatusTableProp(PropertyTable table, string rowIndex)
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
    /// Proxy reporting.
    /// </summary>
    public class fsSnoopProxyReportingStatusTableProp : Setting<int>
    {
        public fsSnoopProxyReportingStatusTableProp(PropertyTable table, string rowIndex)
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
    /// Seconds a router port is kept without queries.
    /// </summary>
    public class fsSnoopRouterPortPurgeIntervalTableProp : Setting<int>
    {
        public fsSnoopRouterPortPurgeIntervalTableProp(PropertyTable table, string rowIndex)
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
    /// Seconds a member port is kept without reports.
    /// </summary>
    public class fsSnoopPortPurgeIntervalTableProp : Setting<int>
    {
        public fsSnoopPortPurgeIntervalTableProp(PropertyTable table, string rowIndex)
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
    /// The report suppression interval.
    /// </summary>
    public class fsSnoopReportForwardIntervalTableProp : Setting<int>
    {
        public fsSnoopReportForwardIntervalTableProp(PropertyTable table, string rowIndex)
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
    /// Group specific queries sent on a leave.
    /// </summary>
    public class fsSnoopRetryCountTableProp : Setting<int>
    {
        public fsSnoopRetryCountTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Seconds between group specific queries.
    /// </summary>
    public class fsSnoopGrpQueryIntervalTableProp : Setting<int>
    {
        public fsSnoopGrpQueryIntervalTableProp(PropertyTable table, string rowIndex)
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
    /// Reports go to all ports or router ports only.
    /// </summary>
    public class fsSnoopReportForwardOnAllPorts : Setting<int>
    {
        public fsSnoopReportForwardOnAllPorts(PropertyTable table, string rowIndex)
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
    /// Queries go to all ports or member ports only.
    /// </summary>
    public class fsSnoopQueryForwardOnAllPorts : Setting<int>
    {
        public fsSnoopQueryForwardOnAllPorts(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// IGMP snooping in each VLAN, by instance, VLAN and address type.
    /// </summary>
    public class fsSnoopVlanFilterTable : PropertyTable
    {
        public fsSnoopVlanFilterTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.6.5";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsSnoopVlanSnoopStatusTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopVlanCfgOperVersionTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopVlanCfgQuerierTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopVlanQueryIntervalTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopVlanRowStatusTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopVlanRtrLocalPortListTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopVlanBlkRtrLocalPortListTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopVlanCfgStaticRtrPortListTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Snooping in the VLAN.
    /// </summary>
    public class fsSnoopVlanSnoopStatusTableProp : Setting<int>
    {
        public fsSnoopVlanSnoopStatusTableProp(PropertyTable table, string rowIndex)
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
    /// The IGMP version in the VLAN.
    /// </summary>
    public class fsSnoopVlanCfgOperVersionTableProp : Setting<int>
    {
        public fsSnoopVlanCfgOperVersionTableProp(PropertyTable table, string rowIndex)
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
    /// Whether the switch is querier in the VLAN.
    /// </summary>
    public class fsSnoopVlanCfgQuerierTableProp : Setting<int>
    {
        public fsSnoopVlanCfgQuerierTableProp(PropertyTable table, string rowIndex)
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
    /// Seconds between general queries.
    /// </summary>
    public class fsSnoopVlanQueryIntervalTableProp : Setting<int>
    {
        public fsSnoopVlanQueryIntervalTableProp(PropertyTable table, string rowIndex)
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
    public class fsSnoopVlanRowStatusTableProp : Setting<int>
    {
        public fsSnoopVlanRowStatusTableProp(PropertyTable table, string rowIndex)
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
    /// The router ports the switch learnt in the VLAN.
    /// </summary>
    public class fsSnoopVlanRtrLocalPortListTableProp : ReadThrough<string>
    {
        public fsSnoopVlanRtrLocalPortListTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The ports kept from becoming router ports.
    /// </summary>
    public class fsSnoopVlanBlkRtrLocalPortListTableProp : ReadThrough<string>
    {
        public fsSnoopVlanBlkRtrLocalPortListTableProp(PropertyTable table, string rowIndex)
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
    /// The static router ports of the VLAN.
    /// </summary>
    public class fsSnoopVlanCfgStaticRtrPortListTableProp : Setting<string>
    {
        public fsSnoopVlanCfgStaticRtrPortListTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// More settings of IGMP snooping in each VLAN.
    /// </summary>
    public class fsSnoopVlanFilterXTable : PropertyTable
    {
        public fsSnoopVlanFilterXTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.6.6";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsSnoopVlanMaxResponseTimeTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The maximum response time of the queries.
    /// </summary>
    public class fsSnoopVlanMaxResponseTimeTableProp : Setting<int>
    {
        public fsSnoopVlanMaxResponseTimeTableProp(PropertyTable table, string rowIndex)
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
    /// IGMP snooping on the ports, by hardware port and address type.
    /// </summary>
    public class fsSnoopPortTable : PropertyTable
    {
        public fsSnoopPortTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.6.7";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsSnoopPortLeaveModeTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// How the port handles leaves.
    /// </summary>
    public class fsSnoopPortLeaveModeTableProp : Setting<int>
    {
        public fsSnoopPortLeaveModeTableProp(PropertyTable table, string rowIndex)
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
    /// The static router ports of the VLANs.
    /// </summary>
    public class fsSnoopRtrPortTable : PropertyTable
    {
        public fsSnoopRtrPortTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.6.8";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// IGMP snooping's counters of each VLAN, by instance, VLAN and address type.
    /// </summary>
    public class fsSnoopStatsTable : PropertyTable
    {
        public fsSnoopStatsTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.6.9";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsSnoopStatRxGenQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatRxGrpQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatRxGrpAndSrcQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatRxAsmReportsTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatRxSsmReportTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatRxSsmAllowMsgsTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatRxSsmBlockMsgsTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatRxAsmLeavesTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatTxGenQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatTxGrpQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatTxGrpAndSrcQueriesTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatTxAsmReportTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatTxSsmReportsTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatTxAsmLeavesTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatUnsuccessfulJoinsTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatActiveJoinsTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatActiveGroupsTableProp(this, rowIndex));
            row.AddProperty(new fsSnoopStatDroppedPktsTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The RxGenQueries counter of the VLAN.
    /// </summary>
    public class fsSnoopStatRxGenQueriesTableProp : ReadThrough<int>
    {
        public fsSnoopStatRxGenQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The RxGrpQueries counter of the VLAN.
    /// </summary>
    public class fsSnoopStatRxGrpQueriesTableProp : ReadThrough<int>
    {
        public fsSnoopStatRxGrpQueriesTableProp(PropertyTable table, string rowIndex)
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
    /// The RxGrpAndSrcQueries counter of the VLAN.
    /// </summary>
    public class fsSnoopStatRxGrpAndSrcQueriesTableProp : ReadThrough<int>
    {
        public fsSnoopStatRxGrpAndSrcQueriesTableProp(PropertyTable table, string rowIndex)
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
    /// The RxAsmReports counter of the VLAN.
    /// </summary>
    public class fsSnoopStatRxAsmReportsTableProp : ReadThrough<int>
    {
        public fsSnoopStatRxAsmReportsTableProp(PropertyTable table, string rowIndex)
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
    /// The RxSsmReport counter of the VLAN.
    /// </summary>
    public class fsSnoopStatRxSsmReportTableProp : ReadThrough<int>
    {
        public fsSnoopStatRxSsmReportTableProp(PropertyTable table, string rowIndex)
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
    /// The RxSsmAllowMsgs counter of the VLAN.
    /// </summary>
    public class fsSnoopStatRxSsmAllowMsgsTableProp : ReadThrough<int>
    {
        public fsSnoopStatRxSsmAllowMsgsTableProp(PropertyTable table, string rowIndex)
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
    /// The RxSsmBlockMsgs counter of the VLAN.
    /// </summary>
    public class fsSnoopStatRxSsmBlockMsgsTableProp : ReadThrough<int>
    {
        public fsSnoopStatRxSsmBlockMsgsTableProp(PropertyTable table, string rowIndex)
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
    /// The RxAsmLeaves counter of the VLAN.
    /// </summary>
    public class fsSnoopStatRxAsmLeavesTableProp : ReadThrough<int>
    {
        public fsSnoopStatRxAsmLeavesTableProp(PropertyTable table, string rowIndex)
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
    /// The TxGenQueries counter of the VLAN.
    /// </summary>
    public class fsSnoopStatTxGenQueriesTableProp : ReadThrough<int>
    {
        public fsSnoopStatTxGenQueriesTableProp(PropertyTable table, string rowIndex)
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
    /// The TxGrpQueries counter of the VLAN.
    /// </summary>
    public class fsSnoopStatTxGrpQueriesTableProp : ReadThrough<int>
    {
        public fsSnoopStatTxGrpQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The TxGrpAndSrcQueries counter of the VLAN.
    /// </summary>
    public class fsSnoopStatTxGrpAndSrcQueriesTableProp : ReadThrough<int>
    {
        public fsSnoopStatTxGrpAndSrcQueriesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.11.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The TxAsmReport counter of the VLAN.
    /// </summary>
    public class fsSnoopStatTxAsmReportTableProp : ReadThrough<int>
    {
        public fsSnoopStatTxAsmReportTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.12.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The TxSsmReports counter of the VLAN.
    /// </summary>
    public class fsSnoopStatTxSsmReportsTableProp : ReadThrough<int>
    {
        public fsSnoopStatTxSsmReportsTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.13.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The TxAsmLeaves counter of the VLAN.
    /// </summary>
    public class fsSnoopStatTxAsmLeavesTableProp : ReadThrough<int>
    {
        public fsSnoopStatTxAsmLeavesTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.14.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The UnsuccessfulJoins counter of the VLAN.
    /// </summary>
    public class fsSnoopStatUnsuccessfulJoinsTableProp : ReadThrough<int>
    {
        public fsSnoopStatUnsuccessfulJoinsTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.15.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The ActiveJoins counter of the VLAN.
    /// </summary>
    public class fsSnoopStatActiveJoinsTableProp : ReadThrough<int>
    {
        public fsSnoopStatActiveJoinsTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.16.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The ActiveGroups counter of the VLAN.
    /// </summary>
    public class fsSnoopStatActiveGroupsTableProp : ReadThrough<int>
    {
        public fsSnoopStatActiveGroupsTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.17.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The DroppedPkts counter of the VLAN.
    /// </summary>
    public class fsSnoopStatDroppedPktsTableProp : ReadThrough<int>
    {
        public fsSnoopStatDroppedPktsTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.18.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// The multicast forwarding entries, by instance, VLAN, address type, source and group.
    /// </summary>
    public class fsSnoopVlanIpFwdTable : PropertyTable
    {
        public fsSnoopVlanIpFwdTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.6.10";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new fsSnoopVlanIpFwdPortListTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The ports the entry forwards to.
    /// </summary>
    public class fsSnoopVlanIpFwdPortListTableProp : ReadThrough<string>
    {
        public fsSnoopVlanIpFwdPortListTableProp(PropertyTable table, string rowIndex)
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
    /// The row status values of fsSnoopVlanFilterTable.
    /// </summary>
    public enum fsSnoopVlanRowStatusValues
    {
        active = 1,
        notInService = 2,
        notReady = 3,
        createAndGo = 4,
        createAndWait = 5,
        destroy = 6
    }

    /// <summary>
    /// The snooping states of a VLAN.
    /// </summary>
    public enum fsSnoopVlanSnoopStatusValues
    {
        enable = 1,
        disable = 2
    }
}

namespace BELROBEX.ElementManager.Nx0.Dot1S
{
    /// <summary>
    /// How the port is in the VLAN: a tagged or untagged egress member, no member, or barred.
    /// </summary>
    public class FsDot1qVlanStaticPort : Setting<int>
    {
        public enum Values
        {
            egressTagged = 1,
            egressUntagged = 2,
            notMember = 3,
            notAllowedToJoin = 4
        }

        public FsDot1qVlanStaticPort(PropertyTable table, string rowIndex)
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
