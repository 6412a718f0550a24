namespace BELROBEX.NetworkConfigurator.Nx0
{
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.ConfigurationDatabaseAccess;
    using BELROBEX.ElementManager.Nx0;
    using BELROBEX.NetworkConfigurator.IGMP;
    using BELROBEX.NetworkConfigurator.IGMPSnooping;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Layer2;
    using BELROBEX.NetworkConfigurator.LinkAggregation;
    using BELROBEX.NetworkConfigurator.MACACL;
    using BELROBEX.NetworkConfigurator.OSPF;
    using BELROBEX.NetworkConfigurator.PIM;
    using BELROBEX.NetworkConfigurator.PropertyContainer;
    using BELROBEX.NetworkConfigurator.Routing;
    using BELROBEX.NetworkConfigurator.STP;
    using BELROBEX.NetworkConfigurator.VLANRouting;
    using BELROBEX.NetworkConfigurator.VRF;
    using BELROBEX.NetworkConfigurator.VRRP;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// THIS IS THE BASE CLASS FOR ALL NX0XX NODES.
    /// </summary>
    public abstract partial class Nx0xx : Node, IRstpNode, ILicensedNetworkElement, ILoadableElementNC, IVLanEnabledNode, IELanEnabledNode, IVLANRoutingNode, BELROBEX.NetworkConfigurator.LinkAggregation.IAggregatableElement, IIGMPSnoopingEnabledElement, IMacAclEnabledElement, IVRFEnabledElement, IStaticRoutingElement, IVRRPEnabledElement, IIgmpEnabledElement, IPIMEnabledElement, IOspfEnabledElement, IAvailableLagPortsElement
    {
        #region " PVID "

        /// <summary>
        /// Gets the PVID monitoring property of a port.
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public FullPropertyIdentifier GetPVIDMonitoringProperty(INCPort port)
        {
            // The PVID is keyed by the port's own address and not by the node address used for
            // VRRP.
            return new FullPropertyIdentifier(port.Address, typeof(FsDot1qPvid).Name);
        }

        #endregion

        #region " VRRP "

        /// <summary>
        /// Gets the VRRP table index.
        /// </summary>
        /// <param name="interfaceAddress">The interface address.</param>
        /// <param name="vrrpOperTableIndex">Index of the vrrp oper table.</param>
        /// <param name="vrID">The vr ID.</param>
        /// <returns></returns>
        private string GetVrrpTableIndex(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            int vrrpTableIndex;

            // Add Vlan0 for VLAN interfaces.
            if (interfaceAddress.AddressType == AddressType.ServiceAddress)
            {
                // For VLAN interfaces the row index is shifted by Vlan0Index, so a VLAN and a
                // physical interface with the same oper-table index never share a row. For a
                // non-VLAN interface, index 5 and vrID 3 give "5.3".
                vrrpTableIndex = Vlan0Index + vrrpOperTableIndex;
            }
            else
            {
                vrrpTableIndex = vrrpOperTableIndex;
            }
            // The index is "<table index>.<vrID>". The oper-state, address, MAC, priority and
            // stats lookups all use this same string.
            return vrrpTableIndex.ToString() + "." + vrID.ToString();
        }

        /// <summary>
        /// Gets the monitoring property.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier</returns>
        public FullPropertyIdentifier GetInterfaceStateMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpOperTable).Name, typeof(vrrpOperStateTableProp).Name, vrrpTableIndex);
        }

        /// <summary>
        /// Gets the property of VIPaddress monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param> 
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceVrrpIPAddressMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpOperTable).Name, typeof(vrrpOperPrimaryIpAddrTableProp).Name, vrrpTableIndex);
        }

        /// <summary>
        ///  Gets the property of VirtualMacAddress monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceVirtualMacAddressMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpOperTable).Name, typeof(vrrpOperVirtualMacAddrTableProp).Name, vrrpTableIndex);
        }

        /// <summary>
        ///  Gets the property of Id monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceVIDMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpOperTable).Name, typeof(vrrpOperPriorityTableProp).Name, vrrpTableIndex);
        }

        /// <summary>
        ///  Gets the property of Priority monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfacePriorityMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpOperTable).Name, typeof(vrrpOperPriorityTableProp).Name, vrrpTableIndex);
        }

        /// <summary>
        /// Gets the property of stats become master monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier</returns>
        public FullPropertyIdentifier GetInterfaceStatsBecomeMasterMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsBecomeMasterTableProp).Name, vrrpTableIndex);
        }

        /// <summary>
        /// Gets the property of stats advertise rcvd monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsAdvertiseRcvdMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsAdvertiseRcvdTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of stats advertise interval errors monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsAdvertiseIntervalErrorsMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsAdvertiseIntervalErrorsTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of stats auth failures monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsAuthFailuresMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsAuthFailuresTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of  stats ip ttl errors monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsIpTtlErrorsMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsIpTtlErrorsTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of stats priority zero pkts rcvd monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsPriorityZeroPktsRcvdMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsPriorityZeroPktsRcvdTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of stats Priority zero pkts sent monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsPriorityZeroPktsSentMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsPriorityZeroPktsSentTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of stats address list errors monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsAddressListErrorsMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsAddressListErrorsTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of stats invalid auth type monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsInvalidAuthTypeMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsInvalidAuthTypeTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of stats auth type mismatch monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsAuthTypeMismatchMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsAuthTypeMismatchTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        ///  Gets the property of stats packet length errors monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsPacketLengthErrorsMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsPacketLengthErrorsTableProp).Name, vrrpTableIndex);
        }
        /// <summary>
        /// Gets the property of stats invalid type pkts rcvd monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndex.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>full property identifier.</returns>
        public FullPropertyIdentifier GetInterfaceStatsInvalidTypePktsRcvdMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            return new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, typeof(vrrpStatsInvalidTypePktsRcvdTableProp).Name, vrrpTableIndex);
        }

        /// <summary>
        /// Gets the vrrp properties for Diagram Statistics Monitoring.
        /// </summary>
        /// <param name="interfaceAddress">Interface address.</param>
        /// <param name="vrrpOperTableIndex">vrrpOperTableIndexl.</param>
        /// <param name="vrID">VirtualRouterId.</param>
        /// <returns>list of Full Property Identifier.</returns>
        public List<FullPropertyIdentifier> GetVrrpStatsMonitorProperties(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            // The stats properties are listed in this order, and the returned list keeps it. Every
            // entry shares the same row index and the stats table.
            List<FullPropertyIdentifier> propIdList = new List<FullPropertyIdentifier>();
            List<string> propertyNames = new List<string>();
            propertyNames.Add(typeof(vrrpStatsBecomeMasterTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsAdvertiseRcvdTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsAdvertiseIntervalErrorsTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsAuthFailuresTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsIpTtlErrorsTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsPriorityZeroPktsRcvdTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsPriorityZeroPktsSentTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsInvalidTypePktsRcvdTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsAddressListErrorsTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsInvalidAuthTypeTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsAuthTypeMismatchTableProp).Name);
            propertyNames.Add(typeof(vrrpStatsPacketLengthErrorsTableProp).Name);
            string vrrpTableIndex = this.GetVrrpTableIndex(interfaceAddress, vrrpOperTableIndex, vrID);
            foreach (string prop in propertyNames)
            {
                // One identifier is built per stats property, all on this node's address rather
                // than the interface address.
                propIdList.Add(new FullPropertyIdentifier(this.Address, typeof(VrrpRouterStatsTable).Name, prop, vrrpTableIndex));
            }
            return propIdList;
        }

        #endregion

        #region " IGMP Snooping "

        /// <summary>
        /// Adds the report process config level.
        /// </summary>
        /// <param name="reportProcessConfigLevel">The report process config level.</param>
        /// <param name="elementAddress">The element address.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddReportProcessConfigLevel(int reportProcessConfigLevel, Address elementAddress, bool addRow)
        {
            // Global snooping settings are in row "0" of the global table. Per-instance settings
            // below use row "0.1" of the config table. The elementAddress argument is not used;
            // the write always targets this node.
            string rowIndex = "0";
            return this.SetProperty<int>(typeof(fsSnoopInstanceGlobalTable).Name, typeof(fsSnoopInstanceGlobalReportProcessConfigLevelTableProp).Name, rowIndex, reportProcessConfigLevel, addRow);
        }

        /// <summary>
        /// Adds the global leave mode.
        /// </summary>
        /// <param name="leaveMode">The leave mode.</param>
        /// <param name="elementAddress">The element address.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddGlobalLeaveMode(int leaveMode, Address elementAddress, bool addRow)
        {
            string rowIndex = "0";
            return this.SetProperty<int>(typeof(fsSnoopInstanceGlobalTable).Name, typeof(fsSnoopInstanceGlobalLeaveConfigLevelTableProp).Name, rowIndex, leaveMode, addRow);
        }

        /// <summary>
        /// Adds the sparse mode.
        /// </summary>
        /// <param name="sparseMode">The sparse mode.</param>
        /// <param name="elementAddress">The element address.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddSparseMode(int sparseMode, Address elementAddress, bool addRow)
        {
            string rowIndex = "0";
            return this.SetProperty<int>(typeof(fsSnoopInstanceGlobalTable).Name, typeof(fsSnoopInstanceGlobalSparseModeTableProp).Name, rowIndex, sparseMode, addRow);
        }

        /// <summary>
        /// Adds the report forward on all ports.
        /// </summary>
        /// <param name="reportForwardOnAllPorts">The report forward on all ports.</param>
        /// <param name="elementAddress">The element address.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddReportForwardOnAllPorts(int reportForwardOnAllPorts, Address elementAddress, bool addRow)
        {
            // Row "0.1" is the single instance config row that all instance-level settings in this
            // region share.
            string rowIndex = "0.1";
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopReportForwardOnAllPorts).Name, rowIndex, reportForwardOnAllPorts, addRow);
        }

        /// <summary>
        /// Adds the query forward on all ports.
        /// </summary>
        /// <param name="queryForwardOnAllPorts">The query forward on all ports.</param>
        /// <param name="elementAddress">The element address.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddQueryForwardOnAllPorts(int queryForwardOnAllPorts, Address elementAddress, bool addRow)
        {
            string rowIndex = "0.1";
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopQueryForwardOnAllPorts).Name, rowIndex, queryForwardOnAllPorts, addRow);
        }

        /// <summary>
        /// Adds the enable IGMP snooping.
        /// </summary>
        /// <param name="enableIgmpSnooping">The enable igmp snooping.</param>
        /// <param name="elementAddress">The element address.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddEnableIGMPSnooping(int enableIgmpSnooping, Address elementAddress, bool addRow = false)
        {
            string rowIndex = "0.1";
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopStatusTableProp).Name, rowIndex, enableIgmpSnooping, addRow);
        }

        /// <summary>
        /// Adds the port purge interval.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddPortPurgeInterval(int interval, bool addRow = false)
        {
            string rowIndex = "0.1";
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopPortPurgeIntervalTableProp).Name, rowIndex, interval, addRow);
        }

        /// <summary>
        /// Adds the multicast forward mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddMulticastForwardMode(int mode, bool addRow = false)
        {
            string rowIndex = "0";
            // A single scenario sets the forward mode together with the settings that go with it,
            // in the order they are added: global leave level, sparse mode, then proxy and proxy
            // reporting.
            Scenario scenarioforAddMulticastFwdMode = new Scenario(this.Address, true);

            // Set Multicast forward mode as per the user input
            GenericPropertyData<int> mcastfwdmode = new GenericPropertyData<int>();
            mcastfwdmode.PropertyName = typeof(fsSnoopInstanceGlobalMcastFwdModeTableProp).Name;
            mcastfwdmode.RowIndex = rowIndex;
            mcastfwdmode.Value = mode;
            scenarioforAddMulticastFwdMode.AddStep(new SetTablePropertyStep(this.Address, typeof(fsSnoopInstanceGlobalTable).Name, mcastfwdmode, SetTo.SuppliedValueAndWrite));

            // Set leave config level to ServerMode.
            GenericPropertyData<int> leaveMode = new GenericPropertyData<int>();
            leaveMode.PropertyName = typeof(fsSnoopInstanceGlobalLeaveConfigLevelTableProp).Name;
            leaveMode.RowIndex = rowIndex;
            // The value 2 is the server-mode leave level, as the comment above says.
            leaveMode.Value = 2;
            scenarioforAddMulticastFwdMode.AddStep(new SetTablePropertyStep(this.Address, typeof(fsSnoopInstanceGlobalTable).Name, leaveMode, SetTo.SuppliedValueAndWrite));

            // Set sparsemode to ENABLE.
            GenericPropertyData<int> spasrsemode = new GenericPropertyData<int>();
            spasrsemode.PropertyName = typeof(fsSnoopInstanceGlobalSparseModeTableProp).Name;
            spasrsemode.RowIndex = rowIndex;
            // The value 1 enables sparse mode.
            spasrsemode.Value = 1;
            scenarioforAddMulticastFwdMode.AddStep(new SetTablePropertyStep(this.Address, typeof(fsSnoopInstanceGlobalTable).Name, spasrsemode, SetTo.SuppliedValueAndWrite));

            // Set proxy status to DISABLE.
            GenericPropertyData<int> proxyStatus = new GenericPropertyData<int>();
            proxyStatus.PropertyName = typeof(fsSnoopProxyStatusTableProp).Name;
            // Proxy settings live in the instance config table, whose row is "0.1", while the
            // global settings above use row "0".
            proxyStatus.RowIndex = rowIndex + ".1";
            // The value 2 disables proxy here and proxy reporting below, so choosing a forward
            // mode always turns both off.
            proxyStatus.Value = 2;
            scenarioforAddMulticastFwdMode.AddStep(new SetTablePropertyStep(this.Address, typeof(fsSnoopInstanceConfigTable).Name, proxyStatus, SetTo.SuppliedValueAndWrite));

            // Set proxyreport status to DISABLE.
            GenericPropertyData<int> proxyReportStatus = new GenericPropertyData<int>();
            proxyReportStatus.PropertyName = typeof(fsSnoopProxyReportingStatusTableProp).Name;
            proxyReportStatus.RowIndex = rowIndex + ".1";
            proxyReportStatus.Value = 2;
            scenarioforAddMulticastFwdMode.AddStep(new SetTablePropertyStep(this.Address, typeof(fsSnoopInstanceConfigTable).Name, proxyReportStatus, SetTo.SuppliedValueAndWrite));
            return scenarioforAddMulticastFwdMode;
        }

        /// <summary>
        /// Adds the report suppresion interval.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddReportSuppresionInterval(int interval, bool addRow = false)
        {
            string rowIndex = "0.1";
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopReportForwardIntervalTableProp).Name, rowIndex, interval, addRow);
        }

        /// <summary>
        /// Adds the router purge interval.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddRouterPurgeInterval(int interval, bool addRow = false)
        {
            string rowIndex = "0.1";
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopRouterPortPurgeIntervalTableProp).Name, rowIndex, interval, addRow);
        }

        /// <summary>
        /// Adds the group query interval.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddGroupQueryInterval(int interval, bool addRow = false)
        {
            string rowIndex = "0.1";
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopGrpQueryIntervalTableProp).Name, rowIndex, interval, addRow);
        }

        /// <summary>
        /// Adds the retry count.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddRetryCount(int value, bool addRow = false)
        {
            string rowIndex = "0.1";
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopRetryCountTableProp).Name, rowIndex, value, addRow);
        }

        /// <summary>
        /// Adds the maximum reposne time.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="vlanId">The vlan identifier.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddMaxResposeTime(int value, int vlanId, bool addRow = false)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            // Values of 128 or less are written as given. The vlanId only picks the row, through
            // GetRowIndexForVlanFilterTable.
            if (value > 128)
            {
                // Values above 128 are re-encoded into the IGMPv3 floating-point Max Resp Code:
                // the high nibble holds 8 plus an exponent, the low nibble holds the four bits
                // after the leading 1. Example: 200 is 11001000 (8 bits), so the exponent is 8-5-3
                // = 0, the high part is (0+8)<<4 = 128, the mantissa is (200>>3)&15 = 9, and the
                // result is 137; decoding gives (9|16)<<3 = 200. Low bits below the mantissa are
                // dropped, so 201 also becomes 137. A value of exactly 128 is sent unchanged.
                value = (((int)(Convert.ToString(value, 2).Length - 5 - 3) + 8) << 4) | ((int)(value >> (int)((int)Convert.ToString(value, 2).Length - 5)) & 15);
            }

            return this.SetProperty<int>(typeof(fsSnoopVlanFilterXTable).Name, typeof(fsSnoopVlanMaxResponseTimeTableProp).Name, rowIndex, value, addRow);
        }

        /// <summary>
        /// Adds the query interval.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="vlanId">The vlan identifier.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddQueryInterval(int value, int vlanId, bool addRow = false)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            return this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanQueryIntervalTableProp).Name, rowIndex, value, addRow);
        }

        /// <summary>
        /// Updates the query interval.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="vlanId">The vlan identifier.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario UpdateQueryInterval(int value, int vlanId, bool addRow = false)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            // The row is set NotInService before the query interval is written and set Active
            // again afterwards, so the change is made while the row is out of service. The same
            // addRow flag is passed to all three steps. Changing their order leaves the row
            // inactive or writes to an active row.
            Scenario queryIntervalScenario = this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndex, (int)RowStatus.Values.notInService, addRow);
            queryIntervalScenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanQueryIntervalTableProp).Name, rowIndex, value, addRow));
            queryIntervalScenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndex, (int)RowStatus.Values.active, addRow));

            return queryIntervalScenario;
        }

        /// <summary>
        /// Adds the operational version.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="vlanId">The vlan identifier.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddOperationalVersion(int value, int vlanId, bool addRow = false)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            return this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanCfgOperVersionTableProp).Name, rowIndex, value, addRow);
        }

        /// <summary>
        /// Updates the operational version.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="vlanId">The vlan identifier.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario UpdateOperationalVersion(int value, int vlanId, bool addRow = false)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            // The same out-of-service, write, reactivate order as UpdateQueryInterval, here for
            // the operating version.
            Scenario OperationalVersionScenario = this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndex, (int)RowStatus.Values.notInService, addRow);
            OperationalVersionScenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanCfgOperVersionTableProp).Name, rowIndex, value, addRow));
            OperationalVersionScenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndex, (int)RowStatus.Values.active, addRow));

            return OperationalVersionScenario;
        }

        /// <summary>
        /// Updates the enable IGMP snooping on vlan.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="vlanId">The vlan identifier.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario UpdateEnableIgmpSnoopingOnVlan(int value, int vlanId, bool addRow = false)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            // The same out-of-service, write, reactivate order, here for the per-VLAN snoop
            // status.
            Scenario IGMPSnoopingOnVlanScenario = this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndex, (int)RowStatus.Values.notInService, addRow);
            IGMPSnoopingOnVlanScenario.Combine((this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, rowIndex, value, addRow)));
            IGMPSnoopingOnVlanScenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndex, (int)RowStatus.Values.active, addRow));
            return IGMPSnoopingOnVlanScenario;
        }

        /// <summary>
        /// Adds the enable IGMP snooping on vlan.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="vlanId">The vlan identifier.</param>
        /// <param name="addRow">if set to <c>true</c> [add row].</param>
        /// <returns></returns>
        public Scenario AddEnableIgmpSnoopingOnVlan(int value, int vlanId, bool addRow = false)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            // The caller's addRow is ignored, so this step never requests a new row; the VLAN
            // filter row is expected to exist already.
            addRow = false;
            return this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, rowIndex, value, addRow);
        }

        /// <summary>
        /// Removes the enable igmp snooping on vlan.
        /// </summary>
        /// <param name="vlanId">The vlan identifier.</param>
        /// <param name="checkIfExistsBeforeDelete">if set to <c>true</c> [check if exists before delete].</param>
        /// <returns></returns>
        public Scenario RemoveEnableIgmpSnoopingOnVlan(int vlanId, bool checkIfExistsBeforeDelete)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            Address addr = this.Address;
            Scenario scenario = new Scenario(addr, true);
            // Deletes the whole VLAN filter row, not only its snoop status. If
            // checkIfExistsBeforeDelete is true, the step checks that the row exists, using the
            // row status property, before it deletes it.
            DeleteRowStep step = new DeleteRowStep(addr, typeof(fsSnoopVlanFilterTable).Name, rowIndex, Selection.Measured, checkIfExistsBeforeDelete, typeof(fsSnoopVlanRowStatusTableProp).Name);
            scenario.AddStep(step);
            return scenario;
        }

        /// <summary>
        /// Removes a port created in the snooping table.
        /// </summary>
        /// <param name="hardwareRowIndex">Hardware index of the port</param>
        /// <returns>scenario for delete any port row created in snooping port table</returns>
        public Scenario RemovePortFromSnoopingTable(int hardwareRowIndex)
        {
            // The port table row index is "<hardware index>.1", so hardware index 7 gives "7.1".
            string rowIndex = (hardwareRowIndex + ".1").ToString();
            Address addr = this.Address;
            Scenario scenario = new Scenario(addr, true);
            scenario.AddStep(new DeleteRowStep(addr, typeof(fsSnoopPortTable).Name, rowIndex, Selection.Measured));
            return scenario;
        }
        #endregion

        #region "IGMP Snooping for LAG "

        /// <summary>
        /// Gets the blocked ports octet string.
        /// </summary>
        /// <returns></returns>
        public string GetBlockedPortsOctetString()
        {
            // The string form of the blocked-ports bitmap as it stands after the SetBlockedPort
            // calls.
            return this.blockedPorts.ToString();
        }

        /// <summary>
        /// Gets the static router ports octet string.
        /// </summary>
        /// <returns></returns>
        public string GetStaticRouterPortsOctetString()
        {
            return this.staticRouterPorts.ToString();
        }

        /// <summary>
        /// Block/Unblock the port in BlockedOctetString.
        /// </summary>
        /// <param name="port">NCPort</param>
        /// <param name="blocked">blocked.</param>
        public void SetBlockedPort(INCPort port, bool blocked)
        {
            // The bit is set at the port's hardware port number, not at the logical PortNumber.
            this.blockedPorts.SetBit(GetHardwarePortNumber(port.PortNumber), blocked);
        }

        /// <summary>
        /// Set/Unset the port in staticRouterPorts.
        /// </summary>
        /// <param name="port">NCPort</param>
        /// <param name="staticRouterPort">staticRouterPort.</param>
        public void SetStaticRouterPort(INCPort port, bool staticRouterPort)
        {
            // Uses the same hardware port numbering as SetBlockedPort, so the two octet strings
            // line up bit for bit.
            this.staticRouterPorts.SetBit(GetHardwarePortNumber(port.PortNumber), staticRouterPort);
        }

        /// <summary>
        /// Adds the status.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="elementaddress">The elementaddress.</param>
        /// <param name="addrow">if set to <c>true</c> [addrow].</param>
        /// <returns></returns>
        public Scenario AddProxyStatus(int value, Address elementaddress, bool addrow)
        {
            string rowIndex = "0.1";
            Scenario proxyStatus;
            // Enabling writes NotInService and then Active, in that order. Any other value writes
            // only NotInService. Both write RowStatus constants into the proxy status property and
            // never write the value passed in.
            if (value == (int)fsSnoopVlanSnoopStatusValues.enable)
            {
                // These calls pass false for addRow and ignore the addrow argument.
                proxyStatus = this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopProxyStatusTableProp).Name, rowIndex, (int)RowStatus.Values.notInService, false, false, string.Empty, false, 0);
                proxyStatus.Combine(this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopProxyStatusTableProp).Name, rowIndex, (int)RowStatus.Values.active, false, false, string.Empty, false, 0));
            }
            else
            {
                proxyStatus = this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopProxyStatusTableProp).Name, rowIndex, (int)RowStatus.Values.notInService, false, false, string.Empty, false, 0);
            }

            return proxyStatus;
        }

        /// <summary>
        /// Adds the Proxy Reporting status.
        /// </summary>
        /// <param name="value">Proxy Reporting Enabled, Disabled.</param>
        /// <param name="elementaddress">The elementaddress.</param>
        /// <param name="addrow">if set to <c>true</c> [addrow].</param>
        /// <returns></returns>
        public Scenario AddProxyReportingStatus(int value, Address elementaddress, bool addrow)
        {
            string rowIndex = "0.1";
            // The addrow and elementaddress arguments are not used; the value is written as given
            // with addRow false.
            return this.SetProperty<int>(typeof(fsSnoopInstanceConfigTable).Name, typeof(fsSnoopProxyReportingStatusTableProp).Name, rowIndex, value, false, false, string.Empty, false, 0);
        }

        public Scenario AddQuerierStatus(int value, int vlanId, bool addRow)
        {
            string rowIndex = this.GetRowIndexForVlanFilterTable(vlanId);
            // The querier value is written as given into the VLAN filter row for vlanId, without
            // the out-of-service steps the Update methods use.
            return this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanCfgQuerierTableProp).Name, rowIndex, value, addRow);
        }

        #endregion
    }
}
