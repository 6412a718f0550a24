using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.ElementManager.Nx0.Dot1S;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.Nx0
{
    /// <summary>
    /// The rest of the Nx0 switch of the network configurator, which the pieces Nx0xx.cs,
    /// Nx0xx.LagAndMirroring.cs, Nx0xx.VrrpAndIgmpSnooping.cs, Nx0xx.MacAclAndVrf.cs and
    /// Nx0xx.MulticastAndOspf.cs use but do not hold: the port numbering of the families and the
    /// steps the pieces share (a property of a table row, a port's admin state, PVID and VLAN port
    /// type, the router ports and VLAN interfaces of a VRF, the MAC ACL filters).
    /// </summary>
    public abstract partial class Nx0xx
    {
        #region Port numbering

        /// <summary>
        /// Back-end (SLAN) ports behind the front ports: ten at hardware ports 11 to 20, the rest
        /// after the front ports.
        /// </summary>
        public const int N50_NUM_SLAN_PORTS = 12;
        public const int N70_NUM_SLAN_PORTS = 12;

        /// <summary>
        /// LAGs and virtual (loopback) ports are numbered after the VLAN interfaces (ifIndex 88 to
        /// 125); their hardware number is their port number.
        /// </summary>
        public const int N50_LAG0INDEX = 130;
        public const int N70_LAG0INDEX = 130;
        public const int N50_MAX_LAG = 8;
        public const int N70_MAX_LAG = 8;
        public const int N50_VIRTUALPORT0INDEX = 140;
        public const int N70_VIRTUALPORT0INDEX = 140;

        /// <summary>
        /// The number of virtual ports: the configuration database's L3VirtualPortMax.
        /// </summary>
        public static int N50_VIRTUALPORTMAX
        {
            get { return DEFINES.L3VIRTUALPORTMAX; }
        }

        public static int N70_VIRTUALPORTMAX
        {
            get { return DEFINES.L3VIRTUALPORTMAX; }
        }

        /// <summary>
        /// The switch's default routing context (VRF 0): it always exists.
        /// </summary>
        public const int N50_DEFAULTVRRPINDEX = 0;

        /// <summary>
        /// Virtual ports are named VP1, VP2, ...
        /// </summary>
        public const string VirtualPortPrefix = "VP";

        #endregion

        #region Steps the pieces share

        /// <summary>
        /// Writes a property of a row of one of the switch's tables; with addRow the row is
        /// created first (checked not to exist through propertyNameToUseForCheck, and given the
        /// row state newRowState, where asked).
        /// </summary>
        protected Scenario SetProperty<T>(string tableName, string propertyName, string rowIndex, T value, bool addRow = false,
            bool checkIfNotExistsBeforeCreate = false, string propertyNameToUseForCheck = "", bool setNewRowState = false, int newRowState = 0)
        {
            Scenario scenario = new Scenario(Address, true);
            if (addRow)
            {
                scenario.AddStep(new CreateRowStep(Address, tableName, rowIndex, Selection.Measured, checkIfNotExistsBeforeCreate, propertyNameToUseForCheck, setNewRowState, newRowState));
            }
            GenericPropertyData<T> data = new GenericPropertyData<T>();
            data.PropertyName = propertyName;
            data.RowIndex = rowIndex;
            data.Value = value;
            scenario.AddStep(new SetTablePropertyStep(Address, tableName, data, SetTo.SuppliedValueAndWrite));
            return scenario;
        }

        /// <summary>
        /// Sets the port's admin state; a port the configurator no longer has is set through the
        /// switch's interface table (its row is the port's hardware number).
        /// </summary>
        private void SetPortAdminState(Scenario scenario, INCPort port, IfMainAdminStatus.Values state, SetTo setTo, bool portDeleted)
        {
            GenericPropertyData<int> data = new GenericPropertyData<int>();
            data.Value = (int)state;
            if (portDeleted)
            {
                data.PropertyName = typeof(IfMainAdminStatusTableProp).Name;
                data.RowIndex = port.HardwarePortNumber.ToString();
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(IfMainTable).Name, data, setTo));
            }
            else
            {
                data.PropertyName = typeof(IfMainAdminStatus).Name;
                scenario.AddStep(new SetPropertyStep(port.Address, data, setTo));
            }
        }

        /// <summary>
        /// Sets the port's VLAN id for untagged frames, as SetPortAdminState sets its state.
        /// </summary>
        private void SetPVid(Scenario scenario, INCPort port, int vid, SetTo setTo, bool portDeleted)
        {
            GenericPropertyData<int> data = new GenericPropertyData<int>();
            data.Value = vid;
            if (portDeleted)
            {
                data.PropertyName = typeof(FsDot1qPvidTableProp).Name;
                data.RowIndex = port.HardwarePortNumber.ToString();
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsDot1qPortVlanTable).Name, data, setTo));
            }
            else
            {
                data.PropertyName = typeof(FsDot1qPvid).Name;
                scenario.AddStep(new SetPropertyStep(port.Address, data, setTo));
            }
        }

        private void SetVLANPortType(Scenario scenario, INCPort port, Dot1qFutureVlanPortType.Values portType, SetTo setTo)
        {
            GenericPropertyData<int> data = new GenericPropertyData<int>();
            data.PropertyName = typeof(Dot1qFutureVlanPortType).Name;
            data.Value = (int)portType;
            scenario.AddStep(new SetPropertyStep(port.Address, data, setTo));
        }

        /// <summary>
        /// Sets how a port is in a VLAN (FsDot1qVlanStaticPort's value: 1 a tagged, 2 an untagged
        /// member); the row is "0.&lt;vid&gt;.&lt;hardware port&gt;".
        /// </summary>
        private void AddUntaggedStepForPort(Address address, Scenario scenario, int membership, string rowIndex)
        {
            GenericPropertyData<int> data = new GenericPropertyData<int>();
            data.PropertyName = typeof(FsDot1qVlanStaticPort).Name;
            data.RowIndex = rowIndex;
            data.Value = membership;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(FsDot1qVlanStaticPortConfigTable).Name, data, SetTo.SuppliedValueAndWrite));
        }

        /// <summary>
        /// The VLAN's row of the snooping tables: instance 0, the VLAN, IPv4 ("0.&lt;vid&gt;.1").
        /// </summary>
        private string GetRowIndexForVlanFilterTable(int vid)
        {
            return string.Format("0.{0}.1", vid);
        }

        /// <summary>
        /// The port's leave mode in the snooping port table (row "hardware port.1").
        /// </summary>
        public Scenario AddLeaveMode(int value, int hardwarePortNumber, bool addRow)
        {
            return SetProperty<int>(typeof(fsSnoopPortTable).Name, typeof(fsSnoopPortLeaveModeTableProp).Name, hardwarePortNumber + ".1", value, addRow);
        }

        private static bool HasChangedRelatedPorts(List<INCPort> insertedPorts, List<INCPort> removedPorts)
        {
            return (insertedPorts != null && insertedPorts.Count > 0) || (removedPorts != null && removedPorts.Count > 0);
        }

        #endregion

        #region VRF interfaces

        /// <summary>
        /// A router port (or VLAN interface) of the VRF: its context is set while the row is out of
        /// service.
        /// </summary>
        private void SetInterfaceContext(string ifIndex, int vrfId, Scenario scenario)
        {
            scenario.Combine(SetProperty<int>(typeof(FsVcmIfMappingTable).Name, typeof(FsVcIfRowStatus).Name, ifIndex, (int)FsVcIfRowStatus.Values.notInService));
            scenario.Combine(SetProperty<int>(typeof(FsVcmIfMappingTable).Name, typeof(FsVcId).Name, ifIndex, vrfId));
            scenario.Combine(SetProperty<int>(typeof(FsVcmIfMappingTable).Name, typeof(FsVcIfRowStatus).Name, ifIndex, (int)FsVcIfRowStatus.Values.active));
        }

        /// <summary>
        /// Writes the interface's address and mask ("a.b.c.d/len").
        /// </summary>
        private void SetInterfaceIpAddress(string ifIndex, string ipAddress, Scenario scenario)
        {
            MethodResult result = new MethodResult();
            IPAddressHelper address = IPAddressHelper.FromString(ipAddress, ref result);
            if (result.Success && address != null)
            {
                scenario.Combine(SetProperty<string>(typeof(IfIpTable).Name, typeof(IfIpAddrTableProp).Name, ifIndex, address.IP.ToString()));
                if (address.SubnetMask != null)
                {
                    scenario.Combine(SetProperty<string>(typeof(IfIpTable).Name, typeof(IfIpSubnetMaskTableProp).Name, ifIndex, address.SubnetMask.ToString()));
                }
            }
        }

        private void SetRouterPortIPAddress(IVrfPort port, string ipAddress, Scenario scenario)
        {
            SetInterfaceIpAddress(port.HardwarePortNumber.ToString(), ipAddress, scenario);
        }

        /// <summary>
        /// The router port goes back to the default context as a bridged port with its spanning
        /// tree settings back (unless an MSTP instance runs on the switch, which sets them).
        /// </summary>
        private void UnloadRouterPort(IVrfPort port, int vrfId, Scenario scenario, List<MstpProtocol> enabledMstpProtocols)
        {
            string ifIndex = port.HardwarePortNumber.ToString();
            SetPortAdminState(scenario, port, IfMainAdminStatus.Values.down, SetTo.SuppliedValueAndWrite, false);
            scenario.Combine(SetProperty<string>(typeof(IfIpTable).Name, typeof(IfIpAddrTableProp).Name, ifIndex, "0.0.0.0"));
            SetInterfaceContext(ifIndex, N50_DEFAULTVRRPINDEX, scenario);
            scenario.Combine(SetProperty<int>(typeof(IfIvrTable).Name, typeof(IfIvrBridgedIface).Name, ifIndex, (int)IfIvrBridgedIface.Values.Bridged));
            if (enabledMstpProtocols.Count == 0)
            {
                foreach (string property in new[] { typeof(FsMstCistPortRestrictedRole).Name, typeof(FsMstCistPortEnableBPDURx).Name, typeof(FsMstCistPortEnableBPDUTx).Name })
                {
                    GenericPropertyData<int> data = new GenericPropertyData<int>();
                    data.PropertyName = property;
                    scenario.AddStep(new SetPropertyStep(port.Address, data, SetTo.DefaultAndWrite));
                }
            }
            SetPortAdminState(scenario, port, IfMainAdminStatus.Values.up, SetTo.SuppliedValueAndWrite, false);
        }

        /// <summary>
        /// The virtual port leaves the VRF for the default context.
        /// </summary>
        private void UnloadVrfVirtualPort(string ifIndex, int vrfId, Scenario scenario)
        {
            SetInterfaceContext(ifIndex, N50_DEFAULTVRRPINDEX, scenario);
        }

        /// <summary>
        /// The VLAN interface (ifIndex) joins the VRF with its address.
        /// </summary>
        private void LoadVrfVlan(string ifIndex, int vrfId, string ipAddress, Scenario scenario)
        {
            SetInterfaceContext(ifIndex, vrfId, scenario);
            SetVlanIPAddress(ifIndex, ipAddress, scenario);
        }

        private void SetVlanIPAddress(string ifIndex, string ipAddress, Scenario scenario)
        {
            SetInterfaceIpAddress(ifIndex, ipAddress, scenario);
        }

        /// <summary>
        /// The VLAN interface leaves the VRF for the default context, without an address.
        /// </summary>
        private void UnloadVrfVlan(string ifIndex, int vrfId, Scenario scenario)
        {
            scenario.Combine(SetProperty<string>(typeof(IfIpTable).Name, typeof(IfIpAddrTableProp).Name, ifIndex, "0.0.0.0"));
            SetInterfaceContext(ifIndex, N50_DEFAULTVRRPINDEX, scenario);
        }

        #endregion

        #region MAC ACL

        private void InitializeAllAclPorts()
        {
            macAclPorts = new BinaryOctetString(96);
        }

        private void SetAclPort(int portNumber, bool enabled)
        {
            macAclPorts.SetBit(GetHardwarePortNumber(portNumber), enabled);
        }

        /// <summary>
        /// A filter (its row the rule number) that lets the MAC address in on the VLAN through the
        /// ACL ports.
        /// </summary>
        private Scenario AddAclPortsForMacAddress(string macAddress, string ruleId, int vlanId, bool addRow)
        {
            return AddMacAclFilter(macAddress, ruleId, vlanId, addRow, melremexAclL2FilterActionTableProp.Values.allow);
        }

        /// <summary>
        /// A filter that drops the MAC address on the VLAN at the ACL ports.
        /// </summary>
        private Scenario AddDenyMacAddress(string macAddress, string ruleId, int vlanId, bool addRow)
        {
            return AddMacAclFilter(macAddress, ruleId, vlanId, addRow, melremexAclL2FilterActionTableProp.Values.drop);
        }

        private Scenario AddMacAclFilter(string macAddress, string ruleId, int vlanId, bool addRow, melremexAclL2FilterActionTableProp.Values action)
        {
            string table = typeof(melremexAclL2FilterTable).Name;
            Scenario scenario = SetProperty<string>(table, typeof(melremexAclL2FilterSrcMacAddrTableProp).Name, ruleId, macAddress, addRow);
            scenario.Combine(SetProperty<int>(table, typeof(melremexAclL2FilterVlanIdTableProp).Name, ruleId, vlanId));
            scenario.Combine(SetProperty<string>(table, typeof(melremexAclL2FilterInPortListTableProp).Name, ruleId, GetAclPortsOctetString()));
            scenario.Combine(SetProperty<int>(table, typeof(melremexAclL2FilterActionTableProp).Name, ruleId, (int)action));
            scenario.Combine(SetProperty<int>(table, typeof(melremexAclL2FilterStatusTableProp).Name, ruleId, (int)melremexAclL2FilterStatusTableProp.Values.active));
            return scenario;
        }

        #endregion

        #region Reading the switch's tables

        /// <summary>
        /// One of the switch's tables as the element manager reads it from the switch (the row
        /// index in the column PropertyTable.ROWINDEX); empty when it cannot be read.
        /// </summary>
        private DataTable ReadSwitchTable(string tableName, ref MethodResult result)
        {
            MethodResult readResult;
            DataTable table = ElementManager.GetMeasuredPropertyTableOfMibTable(Address, tableName, new Cookie { IsTrusted = true }, out readResult);
            if (readResult != null && !readResult.Success)
            {
                result.AddErrorCode(readResult.ErrorCodes);
            }
            return table ?? new DataTable(tableName);
        }

        private DataTable ReadSwitchTable(string tableName)
        {
            MethodResult result = new MethodResult();
            return ReadSwitchTable(tableName, ref result);
        }

        /// <summary>
        /// The dot-separated parts first to last (both included) of a row index.
        /// </summary>
        private static string RowIndexPart(string rowIndex, int first, int last)
        {
            string[] parts = rowIndex.Split('.');
            return last < parts.Length ? string.Join(".", parts, first, last - first + 1) : string.Empty;
        }

        #endregion
    }
}
