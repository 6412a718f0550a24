// The SNMP objects of the Nx0 switches (058), written from their callers: objects of public MIBs at their published OIDs, the switch's own under DEFINES.SYSTEM_OID + ".58", one branch per table.
using BELROBEX.Common;

namespace BELROBEX.ElementManager.Nx0
{
    /// <summary>
    /// sysLocation (SNMPv2-MIB): where the switch stands.
    /// </summary>
    public class SysLocation : Setting<string>
    {
        public SysLocation(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// ipForwarding (IP-MIB): 1 routes between the VLAN interfaces, 2 does not.
    /// </summary>
    public class IpForwarding : Setting<int>
    {
        public enum Values
        {
            forwarding = 1,
            notForwarding = 2
        }

        public IpForwarding(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.4.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// dot1dTpAgingTime (BRIDGE-MIB): seconds a learnt MAC address is kept.
    /// </summary>
    public class dot1dTpAgingTime : Setting<int>
    {
        public dot1dTpAgingTime(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.17.4.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// ifInOctets (IF-MIB) of the port.
    /// </summary>
    public class IfInOctets : Reading<long>
    {
        public IfInOctets(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifInUcastPkts (IF-MIB) of the port.
    /// </summary>
    public class IfInUcastPkts : Reading<long>
    {
        public IfInUcastPkts(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.11.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifInDiscards (IF-MIB) of the port.
    /// </summary>
    public class IfInDiscards : Reading<long>
    {
        public IfInDiscards(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.13.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifInErrors (IF-MIB) of the port.
    /// </summary>
    public class IfInErrors : Reading<long>
    {
        public IfInErrors(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.14.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifInUnknownProtos (IF-MIB) of the port.
    /// </summary>
    public class IfInUnknownProtos : Reading<long>
    {
        public IfInUnknownProtos(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.15.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifOutOctets (IF-MIB) of the port.
    /// </summary>
    public class IfOutOctets : Reading<long>
    {
        public IfOutOctets(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.16.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifOutUcastPkts (IF-MIB) of the port.
    /// </summary>
    public class IfOutUcastPkts : Reading<long>
    {
        public IfOutUcastPkts(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.17.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifOutDiscards (IF-MIB) of the port.
    /// </summary>
    public class IfOutDiscards : Reading<long>
    {
        public IfOutDiscards(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.19.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifOutErrors (IF-MIB) of the port.
    /// </summary>
    public class IfOutErrors : Reading<long>
    {
        public IfOutErrors(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.2.2.1.20.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// ifXTable (IF-MIB), by ifIndex.
    /// </summary>
    public class IfXTable : PropertyTable
    {
        public IfXTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.31.1.1";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new IfAlias(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// ifAlias: the interface's name, e.g. "vlan20" for a VLAN interface.
    /// </summary>
    public class IfAlias : Setting<string>
    {
        public IfAlias(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.18.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// ipCidrRouteTable (IP-FORWARD-MIB): the routes.
    /// </summary>
    public class IpCidrRouteTable : PropertyTable
    {
        public IpCidrRouteTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.4.24.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// dot3adAggPortTable (IEEE8023-LAG-MIB), by the port's hardware number.
    /// </summary>
    public class Dot3adAggPortTable : PropertyTable
    {
        public Dot3adAggPortTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.2.840.10006.300.43.1.2.1";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new Dot3adAggPortActorAdminKey(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// dot3adAggPortActorAdminKey: ports of one key aggregate together.
    /// </summary>
    public class Dot3adAggPortActorAdminKey : Setting<int>
    {
        public Dot3adAggPortActorAdminKey(PropertyTable table, string rowIndex)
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
    /// pethMainPsePower (POWER-ETHERNET-MIB) of PSE group 1, in watts.
    /// </summary>
    public class PethMainPsePower : Reading<int>
    {
        public PethMainPsePower(IElement parent)
            : base(parent, "1")
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.3.1.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Gauge;
        }
    }

    /// <summary>
    /// pethMainPseOperStatus (POWER-ETHERNET-MIB) of PSE group 1.
    /// </summary>
    public class PethMainPseOperStatus : Reading<int>
    {
        public enum Values
        {
            on = 1,
            off = 2,
            faulty = 3
        }

        public PethMainPseOperStatus(IElement parent)
            : base(parent, "1")
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.3.1.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// pethMainPseConsumptionPower (POWER-ETHERNET-MIB) of PSE group 1, in watts.
    /// </summary>
    public class PethMainPseConsumptionPower : Reading<int>
    {
        public PethMainPseConsumptionPower(IElement parent)
            : base(parent, "1")
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.3.1.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Gauge;
        }
    }

    /// <summary>
    /// pethMainPseUsageThreshold (POWER-ETHERNET-MIB) of PSE group 1, in percent.
    /// </summary>
    public class PethMainPseUsageThreshold : Setting<int>
    {
        public PethMainPseUsageThreshold(IElement parent)
            : base(parent, "1")
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.3.1.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// pethPsePortAdminEnable (POWER-ETHERNET-MIB) of the port in PSE group 1.
    /// </summary>
    public class PethPsePortAdminEnable : Setting<int>
    {
        public enum Values
        {
            enabled = 1,
            disabled = 2
        }

        public PethPsePortAdminEnable(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.3.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// pethPsePortDetectionStatus (POWER-ETHERNET-MIB).
    /// </summary>
    public class PethPsePortDetectionStatus : Reading<int>
    {
        public enum Values
        {
            disabled = 1,
            searching = 2,
            deliveringPower = 3,
            fault = 4,
            test = 5,
            otherFault = 6
        }

        public PethPsePortDetectionStatus(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.6.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// pethPsePortPowerPriority (POWER-ETHERNET-MIB): the budget the port counts in.
    /// </summary>
    public class PethPsePortPowerPriority : Setting<int>
    {
        public enum Values
        {
            critical = 1,
            high = 2,
            low = 3
        }

        public PethPsePortPowerPriority(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.7.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// pethPsePortMPSAbsentCounter (POWER-ETHERNET-MIB).
    /// </summary>
    public class PethPsePortMpsAbsentCounter : Reading<long>
    {
        public PethPsePortMpsAbsentCounter(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.8.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// pethPsePortType (POWER-ETHERNET-MIB): the powered device's description.
    /// </summary>
    public class PethPsePortType : Setting<string>
    {
        public PethPsePortType(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.9.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// pethPsePortPowerClassifications (POWER-ETHERNET-MIB).
    /// </summary>
    public class PethPsePortPowerClassifications : Reading<int>
    {
        public enum Values
        {
            class0 = 1,
            class1 = 2,
            class2 = 3,
            class3 = 4,
            class4 = 5
        }

        public PethPsePortPowerClassifications(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.10.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// pethPsePortInvalidSignatureCounter (POWER-ETHERNET-MIB).
    /// </summary>
    public class PethPsePortInvalidSignatureCounter : Reading<long>
    {
        public PethPsePortInvalidSignatureCounter(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.11.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// pethPsePortPowerDeniedCounter (POWER-ETHERNET-MIB).
    /// </summary>
    public class PethPsePortPowerDeniedCounter : Reading<long>
    {
        public PethPsePortPowerDeniedCounter(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.12.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// pethPsePortOverLoadCounter (POWER-ETHERNET-MIB).
    /// </summary>
    public class PethPsePortOverLoadCounter : Reading<long>
    {
        public PethPsePortOverLoadCounter(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.13.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// pethPsePortShortCounter (POWER-ETHERNET-MIB).
    /// </summary>
    public class PethPsePortShortCounter : Reading<long>
    {
        public PethPsePortShortCounter(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.105.1.1.1.14.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Counter32;
        }
    }

    /// <summary>
    /// vrrpOperTable (VRRP-MIB), by ifIndex and VRID.
    /// </summary>
    public class VrrpOperTable : PropertyTable
    {
        public VrrpOperTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.68.1.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new vrrpOperVirtualMacAddrTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperStateTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperAdminStateTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperPriorityTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperPrimaryIpAddrTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperAuthTypeTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperAuthKeyTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperAdvertisementIntervalTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperPreemptModeTableProp(this, rowIndex));
            row.AddProperty(new vrrpOperRowStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// vrrpOperVirtualMacAddr.
    /// </summary>
    public class vrrpOperVirtualMacAddrTableProp : ReadThrough<string>
    {
        public vrrpOperVirtualMacAddrTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.MacAddress;
        }
    }

    /// <summary>
    /// vrrpOperState.
    /// </summary>
    public class vrrpOperStateTableProp : ReadThrough<int>
    {
        public enum Values
        {
            initialize = 1,
            backup = 2,
            master = 3
        }

        public vrrpOperStateTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpOperAdminState.
    /// </summary>
    public class vrrpOperAdminStateTableProp : Setting<int>
    {
        public enum Values
        {
            up = 1,
            down = 2
        }

        public vrrpOperAdminStateTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpOperPriority.
    /// </summary>
    public class vrrpOperPriorityTableProp : WriteThrough<int>
    {
        public vrrpOperPriorityTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpOperPrimaryIpAddr.
    /// </summary>
    public class vrrpOperPrimaryIpAddrTableProp : WriteThrough<string>
    {
        public vrrpOperPrimaryIpAddrTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// vrrpOperAuthType.
    /// </summary>
    public class vrrpOperAuthTypeTableProp : Setting<int>
    {
        public enum Values
        {
            noAuthentication = 1,
            simpleTextPassword = 2
        }

        public vrrpOperAuthTypeTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpOperAuthKey.
    /// </summary>
    public class vrrpOperAuthKeyTableProp : Setting<string>
    {
        public vrrpOperAuthKeyTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// vrrpOperAdvertisementInterval, in seconds.
    /// </summary>
    public class vrrpOperAdvertisementIntervalTableProp : Setting<int>
    {
        public vrrpOperAdvertisementIntervalTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.11.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// vrrpOperPreemptMode.
    /// </summary>
    public class vrrpOperPreemptModeTableProp : Setting<int>
    {
        public vrrpOperPreemptModeTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.12.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// vrrpOperRowStatus.
    /// </summary>
    public class vrrpOperRowStatusTableProp : Setting<int>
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

        public vrrpOperRowStatusTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.15.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// vrrpAssoIpAddrTable (VRRP-MIB): the virtual routers' addresses, by ifIndex, VRID and address.
    /// </summary>
    public class vrrpAssoIpAddrTable : PropertyTable
    {
        public vrrpAssoIpAddrTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.68.1.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new vrrpAssoIpAddrRowStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// vrrpAssoIpAddrRowStatus.
    /// </summary>
    public class vrrpAssoIpAddrRowStatusTableProp : Setting<int>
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

        public vrrpAssoIpAddrRowStatusTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpRouterStatsTable (VRRP-MIB), by ifIndex and VRID.
    /// </summary>
    public class VrrpRouterStatsTable : PropertyTable
    {
        public VrrpRouterStatsTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.68.2.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new vrrpStatsBecomeMasterTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsAdvertiseRcvdTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsAdvertiseIntervalErrorsTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsAuthFailuresTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsIpTtlErrorsTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsPriorityZeroPktsRcvdTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsPriorityZeroPktsSentTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsInvalidTypePktsRcvdTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsAddressListErrorsTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsInvalidAuthTypeTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsAuthTypeMismatchTableProp(this, rowIndex));
            row.AddProperty(new vrrpStatsPacketLengthErrorsTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// vrrpStatsBecomeMaster.
    /// </summary>
    public class vrrpStatsBecomeMasterTableProp : ReadThrough<int>
    {
        public vrrpStatsBecomeMasterTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsAdvertiseRcvd.
    /// </summary>
    public class vrrpStatsAdvertiseRcvdTableProp : ReadThrough<int>
    {
        public vrrpStatsAdvertiseRcvdTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsAdvertiseIntervalErrors.
    /// </summary>
    public class vrrpStatsAdvertiseIntervalErrorsTableProp : ReadThrough<int>
    {
        public vrrpStatsAdvertiseIntervalErrorsTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsAuthFailures.
    /// </summary>
    public class vrrpStatsAuthFailuresTableProp : ReadThrough<int>
    {
        public vrrpStatsAuthFailuresTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsIpTtlErrors.
    /// </summary>
    public class vrrpStatsIpTtlErrorsTableProp : ReadThrough<int>
    {
        public vrrpStatsIpTtlErrorsTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsPriorityZeroPktsRcvd.
    /// </summary>
    public class vrrpStatsPriorityZeroPktsRcvdTableProp : ReadThrough<int>
    {
        public vrrpStatsPriorityZeroPktsRcvdTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsPriorityZeroPktsSent.
    /// </summary>
    public class vrrpStatsPriorityZeroPktsSentTableProp : ReadThrough<int>
    {
        public vrrpStatsPriorityZeroPktsSentTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsInvalidTypePktsRcvd.
    /// </summary>
    public class vrrpStatsInvalidTypePktsRcvdTableProp : ReadThrough<int>
    {
        public vrrpStatsInvalidTypePktsRcvdTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsAddressListErrors.
    /// </summary>
    public class vrrpStatsAddressListErrorsTableProp : ReadThrough<int>
    {
        public vrrpStatsAddressListErrorsTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsInvalidAuthType.
    /// </summary>
    public class vrrpStatsInvalidAuthTypeTableProp : ReadThrough<int>
    {
        public vrrpStatsInvalidAuthTypeTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsAuthTypeMismatch.
    /// </summary>
    public class vrrpStatsAuthTypeMismatchTableProp : ReadThrough<int>
    {
        public vrrpStatsAuthTypeMismatchTableProp(PropertyTable table, string rowIndex)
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
    /// vrrpStatsPacketLengthErrors.
    /// </summary>
    public class vrrpStatsPacketLengthErrorsTableProp : ReadThrough<int>
    {
        public vrrpStatsPacketLengthErrorsTableProp(PropertyTable table, string rowIndex)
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
    /// igmpInterfaceTable (IGMP-STD-MIB), by the VLAN interface's ifIndex.
    /// </summary>
    public class igmpInterfaceTable : PropertyTable
    {
        public igmpInterfaceTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return "1.3.6.1.2.1.85.1.1";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new igmpInterfaceQueryIntervalTableProp(this, rowIndex));
            row.AddProperty(new igmpInterfaceStatusTableProp(this, rowIndex));
            row.AddProperty(new igmpInterfaceVersionTableProp(this, rowIndex));
            row.AddProperty(new igmpInterfaceQuerierTableProp(this, rowIndex));
            row.AddProperty(new igmpInterfaceQueryMaxResponseTimeTableProp(this, rowIndex));
            row.AddProperty(new igmpInterfaceRobustnessTableProp(this, rowIndex));
            row.AddProperty(new igmpInterfaceLastMembQueryIntvlTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// igmpInterfaceQueryInterval, in seconds.
    /// </summary>
    public class igmpInterfaceQueryIntervalTableProp : Setting<int>
    {
        public igmpInterfaceQueryIntervalTableProp(PropertyTable table, string rowIndex)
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
    /// igmpInterfaceStatus (RowStatus).
    /// </summary>
    public class igmpInterfaceStatusTableProp : Setting<int>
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

        public igmpInterfaceStatusTableProp(PropertyTable table, string rowIndex)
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
    /// igmpInterfaceVersion.
    /// </summary>
    public class igmpInterfaceVersionTableProp : Setting<int>
    {
        public igmpInterfaceVersionTableProp(PropertyTable table, string rowIndex)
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
    /// igmpInterfaceQuerier.
    /// </summary>
    public class igmpInterfaceQuerierTableProp : ReadThrough<string>
    {
        public igmpInterfaceQuerierTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.IpAddress;
        }
    }

    /// <summary>
    /// igmpInterfaceQueryMaxResponseTime, in tenths of a second.
    /// </summary>
    public class igmpInterfaceQueryMaxResponseTimeTableProp : Setting<int>
    {
        public igmpInterfaceQueryMaxResponseTimeTableProp(PropertyTable table, string rowIndex)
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
    /// igmpInterfaceRobustness.
    /// </summary>
    public class igmpInterfaceRobustnessTableProp : Setting<int>
    {
        public igmpInterfaceRobustnessTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.14.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// igmpInterfaceLastMembQueryIntvl, in tenths of a second.
    /// </summary>
    public class igmpInterfaceLastMembQueryIntvlTableProp : Setting<int>
    {
        public igmpInterfaceLastMembQueryIntvlTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.15.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
