using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.InventoryManager
{
    // The inventory manager's MIB objects that the part reads but does not hold: the enterprise
    // tables under DEFINES.SYSTEM_OID (placed beside the part's own tables) and the standard
    // SNMP-TARGET-MIB, SNMP-NOTIFICATION-MIB and SNMP-FRAMEWORK-MIB objects (RFC 3411, 3413).

    /// <summary>
    /// The DCN front port group of a node: its scalars (row 0) are the node's own id, main IP address, front port state and address, node type.
    /// </summary>
    public class DcnFrontPortTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.1.1.1"; } }
    }

    /// <summary>
    /// The interface card manager's status table, one row per card slot.
    /// </summary>
    public class IfcMgrStatusTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.3.2.1"; } }
    }

    /// <summary>
    /// The firmware manager's common settings (row 0).
    /// </summary>
    public class FmCommonTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.3.1.1"; } }
    }

    /// <summary>
    /// The log transfer table: row 1 is the active controller, row 2 the backup.
    /// </summary>
    public class SysGetLogTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.5.6.1"; } }
    }

    /// <summary>
    /// The FTP server the node's file transfers use (row 0).
    /// </summary>
    public class SysFtpManTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.5.7.1"; } }
    }

    /// <summary>
    /// The node's administration scalars (row 0): reboot, save and save-required commands.
    /// </summary>
    public class SysAdminTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.5.1.1"; } }
    }

    /// <summary>
    /// The network supervision module's status scalars (row 0).
    /// </summary>
    public class NsmStatusTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.4.1.1"; } }
    }

    /// <summary>
    /// The PLD status table of the 9L3 interface modules.
    /// </summary>
    public class Ifm9l3PldStatusTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.3.16.11.4"; } }
    }

    /// <summary>
    /// The event manager's per-component configuration table.
    /// </summary>
    public class EvmComponentConfigTable
    {
        public static string Oid { get { return DEFINES.SYSTEM_OID + ".6.1.8.1.1"; } }
    }

    /// <summary>
    /// snmpTargetAddrTable (SNMP-TARGET-MIB).
    /// </summary>
    public class SnmpTargetAddrTable
    {
        public static string Oid { get { return "1.3.6.1.6.3.12.1.2"; } }
    }

    /// <summary>
    /// snmpTargetParamsTable (SNMP-TARGET-MIB).
    /// </summary>
    public class SnmpTargetParamsTable
    {
        public static string Oid { get { return "1.3.6.1.6.3.12.1.3"; } }
    }

    /// <summary>
    /// snmpNotifyTable (SNMP-NOTIFICATION-MIB).
    /// </summary>
    public class SnmpNotifyTable
    {
        public static string Oid { get { return "1.3.6.1.6.3.13.1.1"; } }
    }

    /// <summary>
    /// snmpEngineID.0 (SNMP-FRAMEWORK-MIB).
    /// </summary>
    public class SnmpEngineID
    {
        public static string Oid { get { return "1.3.6.1.6.3.10.2.1.1.0"; } }
    }

    public class IfcMgrHardwarePresentSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return IfcMgrStatusTable.Oid + ".1.2."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class IfcMgrDetectedCardTypeSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return IfcMgrStatusTable.Oid + ".1.3."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class IfcDlCardNameSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return IfcMgrStatusTable.Oid + ".1.4."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class NsmReachableSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return NsmStatusTable.Oid + ".1.1.0"; }

        public override SNMPType GetSNMPType() { return SNMPType.TruthValue; }
    }

    public class NsmPowerSupply1PresentSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return NsmStatusTable.Oid + ".1.2.0"; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class NsmPowerSupply2PresentSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return NsmStatusTable.Oid + ".1.3.0"; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class FrontPortStatusSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return DcnFrontPortTable.Oid + ".1.3.0"; }

        public override SNMPType GetSNMPType() { return SNMPType.TruthValue; }
    }

    public class DcnIPv4AddressSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return DcnFrontPortTable.Oid + ".1.4.0"; }

        public override SNMPType GetSNMPType() { return SNMPType.IpAddress; }
    }

    public class NodeTypeSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return DcnFrontPortTable.Oid + ".1.5.0"; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SysRebootCommandSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysAdminTable.Oid + ".1.1.0"; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SysRebootCommandDelaySNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysAdminTable.Oid + ".1.2.0"; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SysAdminSaveRequiredSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysAdminTable.Oid + ".1.3."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SysSaveSnmpSettingsSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysAdminTable.Oid + ".1.4."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class FmFtpPathUpgradeLoadSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return FmCommonTable.Oid + ".1.2."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class SysFtpManServerSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysFtpManTable.Oid + ".1.2."; }

        public override SNMPType GetSNMPType() { return SNMPType.IpAddress; }
    }

    public class SysFtpManPortSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysFtpManTable.Oid + ".1.3."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SysFtpManUserSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysFtpManTable.Oid + ".1.4."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class SysFtpManPasswordSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysFtpManTable.Oid + ".1.5."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class SysGetLogDirSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SysGetLogTable.Oid + ".1.2."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class EvmComponentConfigEnableEventsSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return EvmComponentConfigTable.Oid + ".1.2."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SnmpTargetAddrTDomainSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetAddrTable.Oid + ".1.2."; }

        public override SNMPType GetSNMPType() { return SNMPType.ObjectIdentifier; }
    }

    public class SnmpTargetAddrTAddressSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetAddrTable.Oid + ".1.3."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class SnmpTargetAddrTagListSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetAddrTable.Oid + ".1.6."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class SnmpTargetAddrParamsSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetAddrTable.Oid + ".1.7."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class SnmpTargetAddrRowStatusSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetAddrTable.Oid + ".1.9."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SnmpTargetParamsMPModelSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetParamsTable.Oid + ".1.2."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SnmpTargetParamsSecurityModelSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetParamsTable.Oid + ".1.3."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SnmpTargetParamsSecurityNameSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetParamsTable.Oid + ".1.4."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class SnmpTargetParamsSecurityLevelSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetParamsTable.Oid + ".1.5."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SnmpTargetParamsRowStatusSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpTargetParamsTable.Oid + ".1.7."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class SnmpNotifyTagSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpNotifyTable.Oid + ".1.2."; }

        public override SNMPType GetSNMPType() { return SNMPType.OctetString; }
    }

    public class SnmpNotifyRowStatusSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid() { return SnmpNotifyTable.Oid + ".1.5."; }

        public override SNMPType GetSNMPType() { return SNMPType.Integer; }
    }

    public class DeploymentIpAddress : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Information; }
    }

    public class IpAddress : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Information; }
    }

    public class NodeNumber : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Information; }
    }

    public class ParentEntryPoint : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Information; }
    }

    public class FrontPortStatus : IPropertyImplementationCommon<bool>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Indication; }
    }

    public class DcnIPv4Address : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Indication; }
    }

    public class NodeType : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Indication; }
    }

    public class IfcMgrDetectedCardType : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Indication; }
    }

    public class IfcDlCardName : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.Indication; }
    }

    public class SnmpTargetAddrTDomain : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SnmpTargetAddrTDomain of the node, at row NodeMeasuredModel.ADDRESS_ROWINDEX.
    /// </summary>
    public class SnmpTargetAddrTDomainProperty : WriteThrough<string>
    {
        public SnmpTargetAddrTDomainProperty(INetworkElementIM parent) : base(parent, new SnmpTargetAddrTDomain(), new SnmpTargetAddrTDomainSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.ADDRESS_ROWINDEX); }
        }
    }

    public class SnmpTargetAddrTAddress : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SnmpTargetAddrTAddress of the node, at row NodeMeasuredModel.ADDRESS_ROWINDEX.
    /// </summary>
    public class SnmpTargetAddrTAddressProperty : WriteThrough<string>
    {
        public SnmpTargetAddrTAddressProperty(INetworkElementIM parent) : base(parent, new SnmpTargetAddrTAddress(), new SnmpTargetAddrTAddressSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.ADDRESS_ROWINDEX); }
        }
    }

    public class SnmpTargetAddrTagList : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SnmpTargetAddrTagList of the node, at row NodeMeasuredModel.ADDRESS_ROWINDEX.
    /// </summary>
    public class SnmpTargetAddrTagListProperty : WriteThrough<string>
    {
        public SnmpTargetAddrTagListProperty(INetworkElementIM parent) : base(parent, new SnmpTargetAddrTagList(), new SnmpTargetAddrTagListSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.ADDRESS_ROWINDEX); }
        }
    }

    public class SnmpTargetAddrParams : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SnmpTargetAddrParams of the node, at row NodeMeasuredModel.ADDRESS_ROWINDEX.
    /// </summary>
    public class SnmpTargetAddrParamsProperty : WriteThrough<string>
    {
        public SnmpTargetAddrParamsProperty(INetworkElementIM parent) : base(parent, new SnmpTargetAddrParams(), new SnmpTargetAddrParamsSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.ADDRESS_ROWINDEX); }
        }
    }

    public class SnmpTargetAddrRowStatus : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            ACTIVE = 1,
            NOT_IN_SERVICE = 2,
            NOT_READY = 3,
            CREATE_AND_GO = 4,
            CREATE_AND_WAIT = 5,
            DESTROY = 6,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// SnmpTargetAddrRowStatus of the node, at row NodeMeasuredModel.ADDRESS_ROWINDEX.
    /// </summary>
    public class SnmpTargetAddrRowStatusProperty : WriteThrough<int>
    {
        public SnmpTargetAddrRowStatusProperty(INetworkElementIM parent) : base(parent, new SnmpTargetAddrRowStatus(), new SnmpTargetAddrRowStatusSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.ADDRESS_ROWINDEX); }
        }
    }

    public class SnmpTargetParamsMPModel : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            SNMPV1 = 0,
            SNMPV2C = 1,
            SNMPV3 = 3,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// SnmpTargetParamsMPModel of the node, at row NodeMeasuredModel.PARAMS_ROWINDEX.
    /// </summary>
    public class SnmpTargetParamsMPModelProperty : WriteThrough<int>
    {
        public SnmpTargetParamsMPModelProperty(INetworkElementIM parent) : base(parent, new SnmpTargetParamsMPModel(), new SnmpTargetParamsMPModelSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.PARAMS_ROWINDEX); }
        }
    }

    public class SnmpTargetParamsSecurityModel : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            SNMPV1 = 1,
            SNMPV2C = 2,
            USM = 3,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// SnmpTargetParamsSecurityModel of the node, at row NodeMeasuredModel.PARAMS_ROWINDEX.
    /// </summary>
    public class SnmpTargetParamsSecurityModelProperty : WriteThrough<int>
    {
        public SnmpTargetParamsSecurityModelProperty(INetworkElementIM parent) : base(parent, new SnmpTargetParamsSecurityModel(), new SnmpTargetParamsSecurityModelSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.PARAMS_ROWINDEX); }
        }
    }

    public class SnmpTargetParamsSecurityName : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SnmpTargetParamsSecurityName of the node, at row NodeMeasuredModel.PARAMS_ROWINDEX.
    /// </summary>
    public class SnmpTargetParamsSecurityNameProperty : WriteThrough<string>
    {
        public SnmpTargetParamsSecurityNameProperty(INetworkElementIM parent) : base(parent, new SnmpTargetParamsSecurityName(), new SnmpTargetParamsSecurityNameSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.PARAMS_ROWINDEX); }
        }
    }

    public class SnmpTargetParamsSecurityLevel : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            NO_AUTH_NO_PRIV = 1,
            AUTH_NO_PRIV = 2,
            AUTH_PRIV = 3,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// SnmpTargetParamsSecurityLevel of the node, at row NodeMeasuredModel.PARAMS_ROWINDEX.
    /// </summary>
    public class SnmpTargetParamsSecurityLevelProperty : WriteThrough<int>
    {
        public SnmpTargetParamsSecurityLevelProperty(INetworkElementIM parent) : base(parent, new SnmpTargetParamsSecurityLevel(), new SnmpTargetParamsSecurityLevelSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.PARAMS_ROWINDEX); }
        }
    }

    public class SnmpTargetParamsRowStatus : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            ACTIVE = 1,
            NOT_IN_SERVICE = 2,
            NOT_READY = 3,
            CREATE_AND_GO = 4,
            CREATE_AND_WAIT = 5,
            DESTROY = 6,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// SnmpTargetParamsRowStatus of the node, at row NodeMeasuredModel.PARAMS_ROWINDEX.
    /// </summary>
    public class SnmpTargetParamsRowStatusProperty : WriteThrough<int>
    {
        public SnmpTargetParamsRowStatusProperty(INetworkElementIM parent) : base(parent, new SnmpTargetParamsRowStatus(), new SnmpTargetParamsRowStatusSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.PARAMS_ROWINDEX); }
        }
    }

    public class SnmpNotifyTag : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SnmpNotifyTag of the node, at row NodeMeasuredModel.NOTIFY_ROWINDEX.
    /// </summary>
    public class SnmpNotifyTagProperty : WriteThrough<string>
    {
        public SnmpNotifyTagProperty(INetworkElementIM parent) : base(parent, new SnmpNotifyTag(), new SnmpNotifyTagSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.NOTIFY_ROWINDEX); }
        }
    }

    public class SnmpNotifyRowStatus : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            ACTIVE = 1,
            NOT_IN_SERVICE = 2,
            NOT_READY = 3,
            CREATE_AND_GO = 4,
            CREATE_AND_WAIT = 5,
            DESTROY = 6,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// SnmpNotifyRowStatus of the node, at row NodeMeasuredModel.NOTIFY_ROWINDEX.
    /// </summary>
    public class SnmpNotifyRowStatusProperty : WriteThrough<int>
    {
        public SnmpNotifyRowStatusProperty(INetworkElementIM parent) : base(parent, new SnmpNotifyRowStatus(), new SnmpNotifyRowStatusSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.NOTIFY_ROWINDEX); }
        }
    }

    public class EvmComponentConfigEnableEvents : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            ENABLED = 1,
            DISABLED = 2,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// EvmComponentConfigEnableEvents of the node, at row NodeMeasuredModel.ENABLE_EVENTS_ROWINDEX.
    /// </summary>
    public class EvmComponentConfigEnableEventsProperty : WriteThrough<int>
    {
        public EvmComponentConfigEnableEventsProperty(INetworkElementIM parent) : base(parent, new EvmComponentConfigEnableEvents(), new EvmComponentConfigEnableEventsSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, NodeMeasuredModel.ENABLE_EVENTS_ROWINDEX); }
        }
    }

    public class SysAdminSaveRequired : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            NO_SAVE_REQUIRED = 1,
            SAVE_CONFIGURATION = 2,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// SysAdminSaveRequired of the node, at row 0.
    /// </summary>
    public class SysAdminSaveRequiredProperty : WriteThrough<int>
    {
        public SysAdminSaveRequiredProperty(INetworkElementIM parent) : base(parent, new SysAdminSaveRequired(), new SysAdminSaveRequiredSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, "0"); }
        }
    }

    public class SysSaveSnmpSettings : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }

        public enum Values
        {
            IDLE = 1,
            SAVE = 2,
        }

        public override Dictionary<int, string> GetEnums() { return EnumHelper.GetValues<Values>(); }
    }

    /// <summary>
    /// SysSaveSnmpSettings of the node, at row 0.
    /// </summary>
    public class SysSaveSnmpSettingsProperty : WriteThrough<int>
    {
        public SysSaveSnmpSettingsProperty(INetworkElementIM parent) : base(parent, new SysSaveSnmpSettings(), new SysSaveSnmpSettingsSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, "0"); }
        }
    }

    public class FmFtpPathUpgradeLoad : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// FmFtpPathUpgradeLoad of the node, at row 0.
    /// </summary>
    public class FmFtpPathUpgradeLoadProperty : WriteThrough<string>
    {
        public FmFtpPathUpgradeLoadProperty(INetworkElementIM parent) : base(parent, new FmFtpPathUpgradeLoad(), new FmFtpPathUpgradeLoadSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, "0"); }
        }
    }

    public class SysFtpManServer : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SysFtpManServer of the node, at row 0.
    /// </summary>
    public class SysFtpManServerProperty : WriteThrough<string>
    {
        public SysFtpManServerProperty(INetworkElementIM parent) : base(parent, new SysFtpManServer(), new SysFtpManServerSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, "0"); }
        }
    }

    public class SysFtpManPort : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SysFtpManPort of the node, at row 0.
    /// </summary>
    public class SysFtpManPortProperty : WriteThrough<int>
    {
        public SysFtpManPortProperty(INetworkElementIM parent) : base(parent, new SysFtpManPort(), new SysFtpManPortSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, "0"); }
        }
    }

    public class SysFtpManUser : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SysFtpManUser of the node, at row 0.
    /// </summary>
    public class SysFtpManUserProperty : WriteThrough<string>
    {
        public SysFtpManUserProperty(INetworkElementIM parent) : base(parent, new SysFtpManUser(), new SysFtpManUserSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, "0"); }
        }
    }

    public class SysFtpManPassword : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SysFtpManPassword of the node, at row 0.
    /// </summary>
    public class SysFtpManPasswordProperty : WriteThrough<string>
    {
        public SysFtpManPasswordProperty(INetworkElementIM parent) : base(parent, new SysFtpManPassword(), new SysFtpManPasswordSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, "0"); }
        }
    }

    public class SysGetLogDir : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType() { return PropertyType.WriteThrough; }
    }

    /// <summary>
    /// SysGetLogDir of the node, at row 1.
    /// </summary>
    public class SysGetLogDirProperty : WriteThrough<string>
    {
        public SysGetLogDirProperty(INetworkElementIM parent) : base(parent, new SysGetLogDir(), new SysGetLogDirSNMP())
        {
        }

        public override PropertyIdentifier PropertyIdentifier
        {
            get { return new PropertyIdentifier(Name, "1"); }
        }
    }
}
