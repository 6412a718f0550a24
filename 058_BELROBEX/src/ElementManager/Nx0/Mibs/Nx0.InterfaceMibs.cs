// The SNMP objects of the Nx0 switches (058), written from their callers: objects of public MIBs at their published OIDs, the switch's own under DEFINES.SYSTEM_OID + ".58", one branch per table.
using BELROBEX.Common;

namespace BELROBEX.ElementManager.Nx0
{
    /// <summary>
    /// The interface table of the switch (CFA), by ifIndex: ports, LAGs, VLAN and loopback interfaces.
    /// </summary>
    public class IfMainTable : PropertyTable
    {
        public IfMainTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new IfMainTypeTableProp(this, rowIndex));
            row.AddProperty(new IfMainAdminStatusTableProp(this, rowIndex));
            row.AddProperty(new IfMainRowStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The interface type (IANAifType) of a row.
    /// </summary>
    public class IfMainTypeTableProp : Setting<int>
    {
        public IfMainTypeTableProp(PropertyTable table, string rowIndex)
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
    /// The admin status of a row; by default it is down.
    /// </summary>
    public class IfMainAdminStatusTableProp : Setting<int>
    {
        public enum Values
        {
            up = 1,
            down = 2
        }

        public IfMainAdminStatusTableProp(PropertyTable table, string rowIndex)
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

        public override int GetDefaultValue()
        {
            return (int)Values.down;
        }
    }

    /// <summary>
    /// The row status of a row.
    /// </summary>
    public class IfMainRowStatusTableProp : Setting<int>
    {
        public IfMainRowStatusTableProp(PropertyTable table, string rowIndex)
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
    /// The interface type (IANAifType) of the port.
    /// </summary>
    public class IfMainType : Reading<int>
    {
        public enum Values
        {
            ethernetCsmacd = 6,
            softwareLoopback = 24,
            l3ipvlan = 136
        }

        public IfMainType(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.3.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The MTU of the port, in bytes.
    /// </summary>
    public class IfMainMtu : Setting<int>
    {
        public IfMainMtu(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.3.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }

        public override int GetDefaultValue()
        {
            return 1500;
        }
    }

    /// <summary>
    /// The admin status of the port; by default it is down.
    /// </summary>
    public class IfMainAdminStatus : Setting<int>
    {
        public enum Values
        {
            up = 1,
            down = 2
        }

        public IfMainAdminStatus(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.3.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }

        public override int GetDefaultValue()
        {
            return (int)Values.down;
        }
    }

    /// <summary>
    /// The operational status of the port.
    /// </summary>
    public class IfMainOperStatus : Reading<int>
    {
        public enum Values
        {
            up = 1,
            down = 2
        }

        public IfMainOperStatus(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.3.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The row status of the port's interface.
    /// </summary>
    public class IfMainRowStatus : Reading<int>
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

        public IfMainRowStatus(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.3.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Written to take the interface down and up again (a LAG after its members changed).
    /// </summary>
    public class ToggleMainAdminStatus : WriteThrough<int>
    {
        public ToggleMainAdminStatus(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.3.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The interfaces' routing mode (CFA IVR), by ifIndex.
    /// </summary>
    public class IfIvrTable : PropertyTable
    {
        public IfIvrTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.4";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new IfIvrBridgedIface(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Whether the port bridges or routes.
    /// </summary>
    public class IfIvrBridgedIface : Setting<int>
    {
        public enum Values
        {
            Bridged = 1,
            Routing = 2
        }

        public IfIvrBridgedIface(PropertyTable table, string rowIndex)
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
    /// The interfaces' IP address and mask (CFA), by ifIndex.
    /// </summary>
    public class IfIpTable : PropertyTable
    {
        public IfIpTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.2.5";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new IfIpAddrTableProp(this, rowIndex));
            row.AddProperty(new IfIpSubnetMaskTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The IP address of the interface.
    /// </summary>
    public class IfIpAddrTableProp : WriteThrough<string>
    {
        public IfIpAddrTableProp(PropertyTable table, string rowIndex)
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
    /// The subnet mask of the interface.
    /// </summary>
    public class IfIpSubnetMaskTableProp : WriteThrough<string>
    {
        public IfIpSubnetMaskTableProp(PropertyTable table, string rowIndex)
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
    /// The switch's base MAC address.
    /// </summary>
    public class MelremexSwitchBaseMacAddress : Reading<string>
    {
        public MelremexSwitchBaseMacAddress(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.MacAddress;
        }
    }

    /// <summary>
    /// Written 1 to restart the switch; reads 2 once it is up.
    /// </summary>
    public class MelremexRestart : WriteThrough<int>
    {
        public MelremexRestart(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Where a configuration save goes (4: flash).
    /// </summary>
    public class MelremexConfigSaveOption : WriteThrough<int>
    {
        public MelremexConfigSaveOption(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Written 1 to save the configuration.
    /// </summary>
    public class MelremexInitiateConfigSave : WriteThrough<int>
    {
        public MelremexInitiateConfigSave(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The state of the last save; 1 while it runs.
    /// </summary>
    public class MelremexInitiateConfigSaveStatus : WriteThrough<int>
    {
        public MelremexInitiateConfigSaveStatus(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// What the switch loads at start (2: the restore file).
    /// </summary>
    public class MelremexConfigRestoreOption : WriteThrough<int>
    {
        public MelremexConfigRestoreOption(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The configuration file the switch loads at start.
    /// </summary>
    public class MelremexConfigRestoreFileName : WriteThrough<string>
    {
        public MelremexConfigRestoreFileName(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The configuration file a save writes.
    /// </summary>
    public class MelremexConfigSaveFileName : WriteThrough<string>
    {
        public MelremexConfigSaveFileName(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The state of the last restore; 2 once it succeeded.
    /// </summary>
    public class MelremexInitiateConfigRestoreStatus : WriteThrough<int>
    {
        public MelremexInitiateConfigRestoreStatus(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Port mirroring on the switch.
    /// </summary>
    public class MelremexMirrorStatus : Setting<int>
    {
        public enum Values
        {
            enabled = 1,
            disabled = 2
        }

        public MelremexMirrorStatus(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port control table, by the port's hardware number.
    /// </summary>
    public class MelremexPortCtrlTable : PropertyTable
    {
        public MelremexPortCtrlTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// Auto negotiation (1) or the fixed settings (2).
    /// </summary>
    public class MelremexPortCtrlMode : Setting<int>
    {
        public MelremexPortCtrlMode(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The fixed duplex mode.
    /// </summary>
    public class MelremexPortCtrlDuplex : Setting<int>
    {
        public MelremexPortCtrlDuplex(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The fixed speed.
    /// </summary>
    public class MelremexPortCtrlSpeed : Setting<int>
    {
        public MelremexPortCtrlSpeed(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Flow control.
    /// </summary>
    public class MelremexPortCtrlFlowControl : Setting<int>
    {
        public MelremexPortCtrlFlowControl(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Head-of-line blocking prevention.
    /// </summary>
    public class MelremexPortHOLBlockPrevention : Setting<int>
    {
        public MelremexPortHOLBlockPrevention(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Auto negotiation of a port in a LAG.
    /// </summary>
    public class MelremexLagPortCtrlMode : Setting<int>
    {
        public MelremexLagPortCtrlMode(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The duplex mode of a port in a LAG.
    /// </summary>
    public class MelremexLagPortCtrlDuplex : Setting<int>
    {
        public MelremexLagPortCtrlDuplex(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The speed of a port in a LAG.
    /// </summary>
    public class MelremexLagPortCtrlSpeed : Setting<int>
    {
        public MelremexLagPortCtrlSpeed(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Flow control of a port in a LAG.
    /// </summary>
    public class MelremexLagPortCtrlFlowControl : Setting<int>
    {
        public MelremexLagPortCtrlFlowControl(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Auto negotiation (1) or the fixed settings (2) of a LAG.
    /// </summary>
    public class MelremexLagCtrlMode : Setting<int>
    {
        public MelremexLagCtrlMode(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The duplex mode of a LAG.
    /// </summary>
    public class MelremexLagCtrlDuplex : Setting<int>
    {
        public MelremexLagCtrlDuplex(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.11.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The speed of a LAG.
    /// </summary>
    public class MelremexLagCtrlSpeed : Setting<int>
    {
        public MelremexLagCtrlSpeed(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.12.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Flow control of a LAG.
    /// </summary>
    public class MelremexLagCtrlFlowControl : Setting<int>
    {
        public MelremexLagCtrlFlowControl(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.3.1.13.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The unit of the rate limits.
    /// </summary>
    public class MelremexExtRateCtrlLimitValueLevel : Setting<int>
    {
        public MelremexExtRateCtrlLimitValueLevel(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Limits unknown unicast (DLF) traffic.
    /// </summary>
    public class MelremexExtRateCtrlDLFLimitEnable : Setting<int>
    {
        public MelremexExtRateCtrlDLFLimitEnable(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Limits broadcast traffic.
    /// </summary>
    public class MelremexExtRateCtrlBCASTLimitEnable : Setting<int>
    {
        public MelremexExtRateCtrlBCASTLimitEnable(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Limits multicast traffic.
    /// </summary>
    public class MelremexExtRateCtrlMCASTLimitEnable : Setting<int>
    {
        public MelremexExtRateCtrlMCASTLimitEnable(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The unknown unicast limit.
    /// </summary>
    public class MelremexExtRateCtrlDLFLimitValue : Setting<int>
    {
        public MelremexExtRateCtrlDLFLimitValue(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The broadcast limit.
    /// </summary>
    public class MelremexExtRateCtrlBCASTLimitValue : Setting<int>
    {
        public MelremexExtRateCtrlBCASTLimitValue(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The multicast limit.
    /// </summary>
    public class MelremexExtRateCtrlMCASTLimitValue : Setting<int>
    {
        public MelremexExtRateCtrlMCASTLimitValue(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port's rate limit.
    /// </summary>
    public class MelremexExtRateCtrlPortRateLimit : Setting<int>
    {
        public MelremexExtRateCtrlPortRateLimit(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port's burst size.
    /// </summary>
    public class MelremexExtRateCtrlPortBurstSize : Setting<int>
    {
        public MelremexExtRateCtrlPortBurstSize(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.4.1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port mirroring table.
    /// </summary>
    public class MelremexMirrorCtrlTable : PropertyTable
    {
        public MelremexMirrorCtrlTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.5";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The mirroring sessions, by session number.
    /// </summary>
    public class MelremexMirrorCtrlExtnTable : PropertyTable
    {
        public MelremexMirrorCtrlExtnTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.6";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new melremexMirrorCtrlExtnMirrTypeTableProp(this, rowIndex));
            row.AddProperty(new melremexMirrorCtrlExtnStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The kind of mirroring (1: port based).
    /// </summary>
    public class melremexMirrorCtrlExtnMirrTypeTableProp : Setting<int>
    {
        public melremexMirrorCtrlExtnMirrTypeTableProp(PropertyTable table, string rowIndex)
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
    /// The session is on (1) or off (2).
    /// </summary>
    public class melremexMirrorCtrlExtnStatusTableProp : Setting<int>
    {
        public melremexMirrorCtrlExtnStatusTableProp(PropertyTable table, string rowIndex)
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
    /// The source ports of the sessions, by session and hardware port.
    /// </summary>
    public class MelremexMirrorCtrlExtnSrcTable : PropertyTable
    {
        public MelremexMirrorCtrlExtnSrcTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.7";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new MelremexMirrorCtrlExtnSrcModeTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// Ingress (1), egress (2) or both (3).
    /// </summary>
    public class MelremexMirrorCtrlExtnSrcModeTableProp : Setting<int>
    {
        public MelremexMirrorCtrlExtnSrcModeTableProp(PropertyTable table, string rowIndex)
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
    /// The destination ports of the sessions, by session and hardware port.
    /// </summary>
    public class MelremexMirrorCtrlExtnDestinationTable : PropertyTable
    {
        public MelremexMirrorCtrlExtnDestinationTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.8";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The MAC ACL filters, by rule number.
    /// </summary>
    public class melremexAclL2FilterTable : PropertyTable
    {
        public melremexAclL2FilterTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.9";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new melremexAclL2FilterSrcMacAddrTableProp(this, rowIndex));
            row.AddProperty(new melremexAclL2FilterVlanIdTableProp(this, rowIndex));
            row.AddProperty(new melremexAclL2FilterInPortListTableProp(this, rowIndex));
            row.AddProperty(new melremexAclL2FilterActionTableProp(this, rowIndex));
            row.AddProperty(new melremexAclL2FilterStatusTableProp(this, rowIndex));
            return row;
        }
    }

    /// <summary>
    /// The source MAC address the rule matches.
    /// </summary>
    public class melremexAclL2FilterSrcMacAddrTableProp : Setting<string>
    {
        public melremexAclL2FilterSrcMacAddrTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.MacAddress;
        }
    }

    /// <summary>
    /// The VLAN the rule matches.
    /// </summary>
    public class melremexAclL2FilterVlanIdTableProp : Setting<int>
    {
        public melremexAclL2FilterVlanIdTableProp(PropertyTable table, string rowIndex)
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
    /// The ports the rule applies to.
    /// </summary>
    public class melremexAclL2FilterInPortListTableProp : Setting<string>
    {
        public melremexAclL2FilterInPortListTableProp(PropertyTable table, string rowIndex)
            : base(table, rowIndex)
        {
        }

        public override string GetOid()
        {
            return Table.GetOid() + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// Allow (1) or drop (2).
    /// </summary>
    public class melremexAclL2FilterActionTableProp : Setting<int>
    {
        public enum Values
        {
            allow = 1,
            drop = 2
        }

        public melremexAclL2FilterActionTableProp(PropertyTable table, string rowIndex)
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
    public class melremexAclL2FilterStatusTableProp : Setting<int>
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

        public melremexAclL2FilterStatusTableProp(PropertyTable table, string rowIndex)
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
    /// The IP ACL filters.
    /// </summary>
    public class melremexAclL3FilterTable : PropertyTable
    {
        public melremexAclL3FilterTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.10";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The IP filters.
    /// </summary>
    public class melremexL3FilterTable : PropertyTable
    {
        public melremexL3FilterTable(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.1.11";
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }
}
