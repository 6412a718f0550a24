using System;
using System.Collections.Generic;
using System.Net;

using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.Mirroring.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.IGMP;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.LinkAggregation;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.NetworkConfigurator.VLANRouting;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRRP;

namespace BELROBEX.NetworkConfigurator.Nx0
{
    /// <summary>
    /// All variants of NX0xx product family.
    /// </summary>
    public abstract partial class Nx0xx : Node,
                                          IRstpNode,
                                          IVLanEnabledNode,
                                          IELanEnabledNode,
                                          IVLANRoutingNode,
                                          BELROBEX.NetworkConfigurator.LinkAggregation.IAggregatableElement,
                                          IIGMPSnoopingEnabledElement,
                                          IMacAclEnabledElement,
                                          IVRFEnabledElement,
                                          IStaticRoutingElement,
                                          IVRRPEnabledElement,
                                          IIgmpEnabledElement,
                                          IPIMEnabledElement,
                                          IOspfEnabledElement,
                                          IAvailableLagPortsElement
    {
        /// <summary>
        /// Calculate and return port number valid on the network element based on exposed port number.
        /// </summary>
        /// <param name="portNumber">Port number exposed to software.</param>
        /// <returns>Physical port number on the network element.</returns>
        public abstract int GetHardwarePortNumber(int portNumber);
        
        /// <summary>
        /// Modify LinkAggregation.
        /// </summary>
        /// <param name="confLinkAggregation">Link aggregation with ports in desired state.</param>
        /// <param name="measLinkAggregation">Link aggregation with ports in current state.</param>
        /// <returns>Scenario that modifies aggregation for Nx0xx node.</returns>
        public Scenario ModifyAggregation(ILinkAggregation confLinkAggregation, ILinkAggregation measLinkAggregation)
        {
            // Every step goes into one scenario bound to this node, so removals, inserts and the
            // final admin toggle are built as a single ordered sequence rather than separate
            // scenarios.
            Scenario scenario = new Scenario(Address, true);

            // All ports currently measured in the LAG are removed first, including those that will
            // be re-added below, so each desired member is re-inserted from a known state.
            // Reversing the two loops would strip the ports just inserted.
            foreach (INCPort port in measLinkAggregation.AggregatedPorts)
            {
                // RemovePortFromLAG builds its own scenario keyed on the port's node address;
                // Combine merges its steps into this one in call order.
                scenario.Combine(RemovePortFromLAG(port));
            }

            // An empty desired port list leaves the aggregation with no members after the removals
            // above, and the admin toggle is still written.
            foreach (INCPort port in confLinkAggregation.AggregatedPorts)
            {
                InsertPortIntoLinkAggregation(confLinkAggregation, port, scenario);
            }

            // This property is written after membership changes so the LAG is toggled only once
            // its final member set has been sent.
            GenericPropertyData<int> activateLag = new GenericPropertyData<int>();
            activateLag.PropertyName = typeof(ToggleMainAdminStatus).Name;
            activateLag.Value = 0;

            // The toggle targets the aggregation's own address, not the node address used for the
            // per-port table rows.
            scenario.AddStep(new SetPropertyStep(confLinkAggregation.Address, activateLag, SetTo.SuppliedValueAndWrite));

            return scenario;
        }

        /// <summary>
        /// Return port number of link aggregation.
        /// </summary>
        /// <param name="linkAggregation">Link aggregation for which to retrieve port number.</param>
        /// <returns>Port number of link aggregation.</returns>
        public int GetHardwarePortNumber(ILinkAggregation linkAggregation)
        {
            // For a LAG the exposed port number is returned unchanged, unlike the abstract
            // overload for ordinary ports which each variant maps to a hardware number.
            return linkAggregation.PortNumber;
        }

        /// <summary>
        /// Get link type of an LAG port on network element.
        /// </summary>
        /// <returns>Link type of an LAG port.</returns>
        public string GetLagPortType()
        {
            return "N50LAGPort";
        }

        /// <summary>
        /// Write properties on network element.
        /// </summary>
        /// <param name="lagAddress">Address oh LAG port on network element.</param>
        /// <param name="negotiationMode">Negotiation mode to apply.</param>
        /// <param name="duplexMode">Duplex mode to apply.</param>
        /// <param name="speed">Speed to apply.</param>
        /// <param name="flowControl">Flow control mode to apply.</param>
        /// <param name="lagMode">Lag mode to apply.</param>
        /// <param name="result">Result for setting LAG properties on node.</param>
        /// <param name="description">The description of the LAG to which the method applies.</param>
        public void SetLagPropertiesOnEM(Address lagAddress, int negotiationMode, int duplexMode, int speed, int flowControl, int lagMode, ref MethodResult result, string description = "")
        {
            // Only properties whose argument is not -1 are added, so -1 means "leave unchanged".
            // If every argument is -1 the dictionary is empty and the call below still runs.
            Dictionary<PropertyData, SetTo> lagProperties = new Dictionary<PropertyData, SetTo>();

            // The lagMode argument is never read; only negotiation, duplex, speed and flow control
            // are written.
            if (negotiationMode != -1)
            {
                GenericPropertyData<int> lagNegotionMode = new GenericPropertyData<int>();
                lagNegotionMode.PropertyName = typeof(MelremexLagCtrlMode).Name;
                lagNegotionMode.Value = negotiationMode;
                lagProperties.Add(lagNegotionMode, SetTo.SuppliedValueAndWrite);
            }

            if (duplexMode != -1)
            {
                GenericPropertyData<int> lagDuplexMode = new GenericPropertyData<int>();
                lagDuplexMode.PropertyName = typeof(MelremexLagCtrlDuplex).Name;
                lagDuplexMode.Value = duplexMode;
                lagProperties.Add(lagDuplexMode, SetTo.SuppliedValueAndWrite);
            }

            if (speed != -1)
            {
                GenericPropertyData<int> lagSpeed = new GenericPropertyData<int>();
                lagSpeed.PropertyName = typeof(MelremexLagCtrlSpeed).Name;
                lagSpeed.Value = speed;
                lagProperties.Add(lagSpeed, SetTo.SuppliedValueAndWrite);
            }

            // Flow control is written only when negotiation mode is 2 and duplex mode is 1 in this
            // same call. A flow control value passed with any other combination, including -1 for
            // either of those, is silently dropped.
            if ((flowControl != -1) && (negotiationMode == 2)
                && (duplexMode == 1))
            {
                GenericPropertyData<int> lagFlowControl = new GenericPropertyData<int>();
                lagFlowControl.PropertyName = typeof(MelremexLagCtrlFlowControl).Name;
                lagFlowControl.Value = flowControl;
                lagProperties.Add(lagFlowControl, SetTo.SuppliedValueAndWrite);
            }

            List<MethodResult> results = new List<MethodResult>();

            // Properties are set only on the element manager here, not in the model, since each
            // entry is tagged SetTo.SuppliedValueAndWrite.
            ElementManager.SetPropertyValues(lagAddress, lagProperties, false, new BELROBEX.Common.Cookie { IsTrusted = true }, out results);

            // Results and messages are not important in this case.
            // But, if any error occured, we report it..
            foreach (MethodResult resultset in results)
            {
                // The first failing result replaces the caller's result and stops the scan; on
                // full success the caller's result is left as it was passed in.
                if (!resultset.Success)
                {
                    result = resultset;
                    return;
                }
            }
        }

        /// <summary>
        /// Get LAG properties on network element.
        /// </summary>
        /// <param name="lagAddress">Address oh LAG port on network element.</param>
        /// <param name="negotiationMode">Retrieved negotiation mode.</param>
        /// <param name="duplexMode">Retrieved duplex mode.</param>
        /// <param name="speed">Retrieved speed.</param>
        /// <param name="flowControl">Retrieved flow control mode.</param>
        /// <param name="result">Result for getting LAG properties from node.</param>
        public void GetLagPropertiesOnEM(Address lagAddress,
                                         out int negotiationMode,
                                         out int duplexMode,
                                         out int speed,
                                         out int flowControl,
                                         ref MethodResult result)
        {
            // All outputs start at -1, matching the "unset" value SetLagPropertiesOnEM skips, so a
            // failed or partial read leaves them unset.
            negotiationMode = -1;
            duplexMode = -1;
            speed = -1;
            flowControl = -1;

            List<PropertyIdentifier> LagProperties = new List<PropertyIdentifier>();
            LagProperties.Add(new PropertyIdentifier(typeof(MelremexLagCtrlMode).Name));
            LagProperties.Add(new PropertyIdentifier(typeof(MelremexLagCtrlDuplex).Name));
            LagProperties.Add(new PropertyIdentifier(typeof(MelremexLagCtrlSpeed).Name));
            LagProperties.Add(new PropertyIdentifier(typeof(MelremexLagCtrlFlowControl).Name));

            List<PropertyData> results = ElementManager.GetPropertyValues(lagAddress,
                                                                          LagProperties,
                                                                          Selection.Measured,
                                                                          new BELROBEX.Common.Cookie { IsTrusted = true },
                                                                          out result);

            // The four values are read by position, so the order of the identifiers added above
            // must match indexes 0 to 3. Any other result count leaves all outputs at -1 and
            // result as returned by the read.
            if (results.Count == 4)
            {
                // A value flagged not valid keeps its -1 default instead of taking whatever Value
                // holds.
                if (!((GenericPropertyData<int>)results[0]).ValueNotValid)
                {
                    negotiationMode = ((GenericPropertyData<int>)results[0]).Value;
                }
                if (!((GenericPropertyData<int>)results[1]).ValueNotValid)
                {
                    duplexMode = ((GenericPropertyData<int>)results[1]).Value;
                }
                if (!((GenericPropertyData<int>)results[2]).ValueNotValid)
                {
                    speed = ((GenericPropertyData<int>)results[2]).Value;
                }
                if (!((GenericPropertyData<int>)results[3]).ValueNotValid)
                {
                    flowControl = ((GenericPropertyData<int>)results[3]).Value;
                }

                // Clearing result on a complete read means individual invalid values are reported
                // only through -1 outputs, not as an error.
                result.Clear();
            }
        }

        /// <summary>
        /// Set LAG port Up.
        /// </summary>
        /// <param name="lagAddress">LAG port address.</param>
        /// <param name="portNumber">LAG port number.</param>
        /// <returns>Scenario that sets LAG port Up.</returns>
        public Scenario SetLagPortUp(Address lagAddress, int portNumber)
        {
            // The portNumber argument is not used; the LAG is addressed only by lagAddress.
            Scenario scenario = new Scenario(Address, true);

            // lag port
            GenericPropertyData<int> propertyLagUp = new GenericPropertyData<int>();
            propertyLagUp.PropertyName = typeof(IfMainAdminStatus).Name;
            propertyLagUp.Value = (int)IfMainAdminStatus.Values.up;

            scenario.AddStep(new SetPropertyStep(lagAddress, propertyLagUp, SetTo.SuppliedValueAndWrite));
            return scenario;
        }

        /// <summary>
        /// Set LAG port Down.
        /// </summary>
        /// <param name="lagAddress">LAG port address.</param>
        /// <param name="portNumber">LAG port number.</param>
        /// <returns>Scenario that sets a LAG port Down.</returns>
        public Scenario SetLagPortDown(Address lagAddress, int portNumber)
        {
            // As in SetLagPortUp, portNumber is not used.
            Scenario scenario = new Scenario(Address, true);

            // lag port
            GenericPropertyData<int> propertyLagDown = new GenericPropertyData<int>();
            propertyLagDown.PropertyName = typeof(IfMainAdminStatus).Name;
            propertyLagDown.Value = (int)IfMainAdminStatus.Values.down;

            scenario.AddStep(new SetPropertyStep(lagAddress, propertyLagDown, SetTo.SuppliedValueAndWrite));
            return scenario;
        }

        /// <summary>
        /// Set address and subnet on VLAN interface.
        /// </summary>
        /// <param name="ifTableIndex">Index of virtual interface in VirtualInterface table.</param>
        /// <param name="ipAddress">Address to set to VLAN interface.</param>
        /// <param name="subnetMask">SubnetMask to set to VLAN interface.</param>
        /// <returns>Scenario that sets an address and subnet on VLAN interface.</returns>
        public Scenario SetVirtualLanIpAddress(int ifTableIndex, IPAddress ipAddress, IPAddress subnetMask)
        {
            Scenario scenario = new Scenario(Address, true);

            GenericPropertyData<string> ifIpAddr = new GenericPropertyData<string>();
            ifIpAddr.PropertyName = typeof(IfIpAddrTableProp).Name;
            // Table rows for VLAN interfaces are offset by Vlan0Index, so ifTableIndex is
            // relative. For example, with Vlan0Index 100 and ifTableIndex 3 the row is "103". The
            // same offset is used by the monitoring properties below.
            ifIpAddr.RowIndex = (Vlan0Index + ifTableIndex).ToString();
            ifIpAddr.Value = ipAddress.ToString();

            // Address and mask are separate steps on the same row; the address step comes first.
            scenario.AddStep(new SetTablePropertyStep(Address, typeof(IfIpTable).Name, ifIpAddr, SetTo.SuppliedValueAndWrite));

            GenericPropertyData<string> ifIpSubnetMask = new GenericPropertyData<string>();
            ifIpSubnetMask.PropertyName = typeof(IfIpSubnetMaskTableProp).Name;
            ifIpSubnetMask.RowIndex = (Vlan0Index + ifTableIndex).ToString();
            ifIpSubnetMask.Value = subnetMask.ToString();

            scenario.AddStep(new SetTablePropertyStep(Address, typeof(IfIpTable).Name, ifIpSubnetMask, SetTo.SuppliedValueAndWrite));

            return scenario;
        }

        /// <summary>
        /// Set VLAN routing enabled/disabled.
        /// </summary>
        /// <param name="enabled">True if enabled, false if disabled.</param>
        /// <returns>Scenario to set VLAN routing enabled/disabled on VLAN node.</returns>
        public Scenario SetVLANRoutingEnabled(bool enabled)
        {
            Scenario scenario = new Scenario(Address, true);

            GenericPropertyData<int> ipForwarding = new GenericPropertyData<int>();
            ipForwarding.PropertyName = typeof(IpForwarding).Name;

            // IpForwarding is written as 1 for enabled and 2 for disabled; the -1 start value is
            // always overwritten.
            int value = -1;
            if (enabled)
            {
                value = 1;
            }
            else
            {
                value = 2;
            }

            ipForwarding.Value = value;

            scenario.AddStep(new SetPropertyStep(Address, ipForwarding, SetTo.SuppliedValueAndWrite));

            return scenario;
        }

        /// <summary>
        /// Returns an empty scenario for enabling mirroring.
        /// </summary>
        public Scenario EnableMirroring(MirroringLoadConfiguration loadConfiguration)
        {
            // The three public mirroring entry points return an empty scenario bound to this node,
            // so no mirroring steps are produced through them.
            return new Scenario(Address, true);
        }

        /// <summary>
        /// Returns an empty scenario for disabling mirroring.
        /// </summary>
        public Scenario DisableMirroring(MirroringLoadConfiguration loadConfiguration)
        {
            return new Scenario(Address, true);
        }

        /// <summary>
        /// Returns an empty scenario for modifying mirroring.
        /// </summary>
        public Scenario ModifyMirroring(MirroringLoadConfiguration loadConfiguration)
        {
            return new Scenario(Address, true);
        }

        /// <summary>
        /// The row is created in the model only and then its type property is written to model and
        /// element manager; the type must follow the create step because it addresses the new row.
        /// </summary>
        private void CreateMirroring(Scenario scenario, int mirrorSession)
        {
            // Create row
            scenario.AddStep(new CreateRowStep(Address, typeof(MelremexMirrorCtrlExtnTable).Name, mirrorSession.ToString(), Selection.Configured));

            // Port based mirroring
            GenericPropertyData<int> mirroringStatus = new GenericPropertyData<int>();
            mirroringStatus.PropertyName = typeof(melremexMirrorCtrlExtnMirrTypeTableProp).Name;
            mirroringStatus.Value = 1;
            mirroringStatus.RowIndex = mirrorSession.ToString();

            scenario.AddStep(new SetTablePropertyStep(Address, typeof(MelremexMirrorCtrlExtnTable).Name, mirroringStatus, SetTo.SuppliedValueAndWrite));
        }

        /// <summary>
        /// Status 2 is written to disable the session and 1 to enable it in EnableMirroring; both
        /// leave the row in place.
        /// </summary>
        private void DisableMirroring(Scenario scenario, int mirrorSession)
        {
            GenericPropertyData<int> mirroringStatus = new GenericPropertyData<int>();
            mirroringStatus.PropertyName = typeof(melremexMirrorCtrlExtnStatusTableProp).Name;
            mirroringStatus.Value = 2;
            mirroringStatus.RowIndex = mirrorSession.ToString();

            scenario.AddStep(new SetTablePropertyStep(Address, typeof(MelremexMirrorCtrlExtnTable).Name, mirroringStatus, SetTo.SuppliedValueAndWrite));
        }

        private void EnableMirroring(Scenario scenario, int mirrorSession)
        {
            GenericPropertyData<int> mirroringStatus = new GenericPropertyData<int>();
            mirroringStatus.PropertyName = typeof(melremexMirrorCtrlExtnStatusTableProp).Name;
            mirroringStatus.Value = 1;
            mirroringStatus.RowIndex = mirrorSession.ToString();

            scenario.AddStep(new SetTablePropertyStep(Address, typeof(MelremexMirrorCtrlExtnTable).Name, mirroringStatus, SetTo.SuppliedValueAndWrite));
        }

        private void RemoveMirroring(Scenario scenario, int mirrorSession)
        {
            // Only the control row is removed here; destination and source rows for the session
            // are removed by their own methods.
            scenario.AddStep(new DeleteRowStep(Address, typeof(MelremexMirrorCtrlExtnTable).Name, mirrorSession.ToString(), Selection.Configured));
        }


        private void SetDestinationPort(Scenario scenario, int mirroringSession, IMirroringPort port)
        {
            // Destination, source and source-mode rows use the composite index
            // "session.hardwarePort", for example session 1 on hardware port 12 gives "1.12". All
            // four methods must build it the same way to address the same row.
            string rowIndex = mirroringSession + "." + port.HardwarePortNumber;
            scenario.AddStep(new CreateRowStep(Address, typeof(MelremexMirrorCtrlExtnDestinationTable).Name, rowIndex, Selection.Configured));
        }

        private void RemoveDestinationPort(Scenario scenario, int mirroringSession, IMirroringPort port)
        {
            string rowIndex = mirroringSession + "." + port.HardwarePortNumber;
            scenario.AddStep(new DeleteRowStep(Address, typeof(MelremexMirrorCtrlExtnDestinationTable).Name, rowIndex, Selection.Configured));
        }

        private void AddMirroringSourcePort(Scenario scenario, int mirroringSession, IMirroringPort sourcePort, MirroringSourcePortConfig config)
        {
            string rowIndex = mirroringSession + "." + sourcePort.HardwarePortNumber;
            // The source row must exist before its mode is set, so create comes before
            // SetMirroringSourcePortConfig.
            scenario.AddStep(new CreateRowStep(Address, typeof(MelremexMirrorCtrlExtnSrcTable).Name, rowIndex, Selection.Configured));
            SetMirroringSourcePortConfig(scenario, mirroringSession, sourcePort, config);
        }

        private void SetMirroringSourcePortConfig(Scenario scenario, int mirroringSession, IMirroringPort sourcePort, MirroringSourcePortConfig config)
        {
            // Ingress, Egress and IngressEgress map to 1, 2 and 3. Any other config value leaves
            // -1, which is still written to the device.
            int configValue = -1;
            if (config == MirroringSourcePortConfig.ingress)
            {
                configValue = 1;
            }
            else if (config == MirroringSourcePortConfig.egress)
            {
                configValue = 2;
            }
            else if (config == MirroringSourcePortConfig.both)
            {
                configValue = 3;
            }

            GenericPropertyData<int> mirroringMode = new GenericPropertyData<int>();
            mirroringMode.PropertyName = typeof(MelremexMirrorCtrlExtnSrcModeTableProp).Name;
            mirroringMode.Value = configValue;
            mirroringMode.RowIndex = mirroringSession + "." + sourcePort.HardwarePortNumber;

            scenario.AddStep(new SetTablePropertyStep(Address, typeof(MelremexMirrorCtrlExtnSrcTable).Name, mirroringMode, SetTo.SuppliedValueAndWrite));
        }

        private void RemoveMirroringSourcePort(Scenario scenario, int mirroringSession, IMirroringPort sourcePort)
        {
            string rowIndex = mirroringSession + "." + sourcePort.HardwarePortNumber;
            scenario.AddStep(new DeleteRowStep(Address, typeof(MelremexMirrorCtrlExtnSrcTable).Name, rowIndex, Selection.Configured));
        }

        /// <summary>
        /// String as it appears in GUI for LAGs.
        /// </summary>
        /// <param name="lagNumber">LAG number.</param>
        /// <returns>Name in GUI.</returns>
        internal static string PortNameForLag(int lagNumber)
        {
            // LAG names are 1-based from N50_LAG0INDEX; a lagNumber equal to N50_LAG0INDEX gives
            // "LAG1".
            return "LAG" + (lagNumber - N50_LAG0INDEX + 1);
        }

        /// <summary>
        /// String as it appears in GUI for virtual ports.
        /// </summary>
        /// <param name="virtualPortNumber">Virtual port number.</param>
        /// <returns>Name in GUI.</returns>
        internal static string PortNameForVirtualPort(int virtualPortNumber)
        {
            // Virtual port names are 1-based from N50_VIRTUALPORT0INDEX after VirtualPortPrefix,
            // in the same way as LAG names.
            return VirtualPortPrefix + (virtualPortNumber - N50_VIRTUALPORT0INDEX + 1);
        }

        /// <summary>
        /// Add steps to the scenario that insert a port into a link aggregation.
        /// </summary>
        /// <param name="linkAggregation">Link aggregation to insert the port into.</param>
        /// <param name="port">Port to insert.</param>
        /// <param name="scenario">Scenario to which the steps are added.</param>
        private void InsertPortIntoLinkAggregation(ILinkAggregation linkAggregation, INCPort port, Scenario scenario)
        {
            Address nodeAddress = Address;

            GenericPropertyData<int> actorAdminKey = new GenericPropertyData<int>();
            actorAdminKey.PropertyName = typeof(Dot3adAggPortActorAdminKey).Name;
            // Per-port LAG tables are indexed by hardware port number, not the exposed number.
            actorAdminKey.RowIndex = GetHardwarePortNumber(port.PortNumber).ToString();
            // The actor admin key is the 1-based LAG number relative to Lag0Index; a LAG at
            // Lag0Index + 2 gets key 3. Ports sharing a key join the same aggregation.
            actorAdminKey.Value = linkAggregation.PortNumber - Lag0Index + 1;

            scenario.AddStep(new SetTablePropertyStep(nodeAddress, typeof(Dot3adAggPortTable).Name, actorAdminKey, SetTo.SuppliedValueAndWrite));

            GenericPropertyData<int> portMode = new GenericPropertyData<int>();
            portMode.PropertyName = typeof(FsLaPortMode).Name;
            portMode.RowIndex = GetHardwarePortNumber(port.PortNumber).ToString();
            // LACP maps to port mode 1, every other protocol to 2; RemovePortFromLAG writes 3.
            if (linkAggregation.LagProtocol == LinkAggregation.LinkAggregation.LinkAggregationProtocol.LACP)
            {
                portMode.Value = 1;
            }
            else
            {
                portMode.Value = 2;
            }

            scenario.AddStep(new SetTablePropertyStep(nodeAddress, typeof(FsLaPortTable).Name, portMode, SetTo.SuppliedValueAndWrite));

            GenericPropertyData<int> acceptableFrameTypes = new GenericPropertyData<int>();
            // No value is assigned before this step is added, so the property is written to the
            // model with the type's default value.
            acceptableFrameTypes.PropertyName = typeof(FsDot1qPortAcceptableFrameTypes).Name;

            // This and the following PVID and VLAN port type settings go only to the model, on the
            // port's own address, aligning the model with the port as a LAG member.
            scenario.AddStep(new SetPropertyStep(port.Address, acceptableFrameTypes, SetTo.SuppliedValue));

            // The member port's PVID is set to 1 in the model.
            SetPVid(scenario, port, 1, SetTo.SuppliedValue, true);
            SetVLANPortType(scenario, port, Dot1qFutureVlanPortType.Values.hybridPort, SetTo.SuppliedValue);
        }

        /// <summary>
        /// Remove a port from its link aggregation.
        /// </summary>
        /// <param name="port">Port to remove.</param>
        /// <returns>Scenario that removes the port from link aggregation.</returns>
        public Scenario RemovePortFromLAG(INCPort port)
        {
            // This scenario uses the port's node address while its steps target this node's
            // Address; when merged in ModifyAggregation only its steps are kept.
            Scenario scenario = new Scenario(port.NodeAddress, true);
            Address nodeAddress = Address;

            GenericPropertyData<int> portMode = new GenericPropertyData<int>();
            portMode.PropertyName = typeof(FsLaPortMode).Name;
            portMode.RowIndex = GetHardwarePortNumber(port.PortNumber).ToString();
            // Mode 3 is written before the aggregation port row is deleted, so the port leaves the
            // LAG mode before its key row disappears.
            portMode.Value = 3;

            scenario.AddStep(new SetTablePropertyStep(nodeAddress, typeof(FsLaPortTable).Name, portMode, SetTo.SuppliedValueAndWrite));
            // The row is deleted using the measured selection, unlike the modelled selection used
            // for mirroring rows.
            scenario.AddStep(new DeleteRowStep(nodeAddress, typeof(Dot3adAggPortTable).Name, GetHardwarePortNumber(port.PortNumber).ToString(), Selection.Measured));

            return scenario;
        }

        #region STP properties monitoring support

        /// <summary>
        /// Return instance of network element property monitoring forwarding delay for particluar node.
        /// </summary>
        /// <param name="node">Node for which to retrieved property identifier.</param>
        /// <returns>Propert monitoring forwarding delay.</returns>
        public FullPropertyIdentifier GetNetworkElementForwardTimeMonitoringProperty(IRstpNode node)
        {
            return new FullPropertyIdentifier(node.Address,
                                              typeof(FsMstCistBridgeForwardDelay).Name);
        }

        /// <summary>
        /// Return instance of network element property monitoring max age for particluar node.
        /// </summary>
        /// <param name="node">Node for which to retrieved property identifier.</param>
        /// <returns>Property monitoring maximum age.</returns>
        public FullPropertyIdentifier GetNetworkElementMaxAgingMonitoringProperty(IRstpNode node)
        {
            return new FullPropertyIdentifier(node.Address,
                                              typeof(FsMstCistBridgeMaxAge).Name);
        }

        /// <summary>
        /// Return instance of network element property monitoring region name for particluar node.
        /// </summary>
        /// <param name="node">Node for which to retrieved property identifier.</param>
        /// <returns>Property monitoring region name.</returns>
        public FullPropertyIdentifier GetNetworkElementRegionMonitoringProperty(IRstpNode node)
        {
            return new FullPropertyIdentifier(node.Address,
                                              typeof(FsMstMstiRegionName).Name);
        }

        /// <summary>
        /// Return instance of network element property monitoring region revision for particluar node.
        /// </summary>
        /// <param name="node">Node for which to retrieved property identifier.</param>
        /// <returns>Propert monitoring region revision.</returns>
        public FullPropertyIdentifier GetNetworkElementRevisionMonitoringProperty(IRstpNode node)
        {
            return new FullPropertyIdentifier(node.Address,
                                              typeof(FsMstMstiRegionVersion).Name);
        }

        /// <summary>
        /// Return instance of network element property monitoring bridge priority in particluar STP instance.
        /// </summary>
        /// <param name="stpInstanceId">STP instance for which to retrieve property identifier.</param>
        /// <returns>Property monitoring bridge priority.</returns>
        public FullPropertyIdentifier GetNetworkElementBridgePriorityMonitoringProperty(int stpInstanceId)
        {
            // Instance 0 is served by a scalar CIST property; every other instance reads a row of
            // the MSTI bridge table indexed by the instance id.
            if (stpInstanceId == 0)
            {
                return new FullPropertyIdentifier(Address,
                                                  typeof(FsMstCistBridgePriority).Name);
            }
            else
            {
                return new FullPropertyIdentifier(Address,
                                                  typeof(FsMstMstiBridgeTable).Name,
                                                  typeof(FsMstMstiBridgePriorityTableProp).Name,
                                                  stpInstanceId.ToString());
            }
        }

        /// <summary>
        /// Return instance of network element property monitoring for particluar node.
        /// </summary>
        /// <param name="node">Node for which to retrieved property identifier.</param>
        /// <returns>Property monitoring mac address.</returns>
        public FullPropertyIdentifier GetNetworkElementMacAddressMonitoringProperty(IRstpNode node)
        {
            return new FullPropertyIdentifier(node.Address,
                                              typeof(MelremexSwitchBaseMacAddress).Name);
        }

        /// <summary>
        /// Return instance of port property monitoring state in particluar STP instance for particluar port.
        /// </summary>
        /// <param name="port">Port for which to retrieved property identifier.</param>
        /// <param name="stpInstanceId">STP instance for which to retrieve property identifier.</param>
        /// <returns>Property monitoring state.</returns>
        public FullPropertyIdentifier GetPortStateMonitoringProperty(INCPort port, int stpInstanceId)
        {
            // Instance 0 reads the CIST property on the port itself; other instances read a node
            // table row.
            if (stpInstanceId == 0)
            {
                return new FullPropertyIdentifier(port.Address,
                                                  typeof(FsMstCistPortState).Name);
            }
            else
            {
                // MSTI port rows are indexed "hardwarePort.instance", port first, for example
                // hardware port 5 in instance 2 gives "5.2". The same order is used for path cost,
                // priority and role.
                string rowId = port.HardwarePortNumber.ToString() + "." + stpInstanceId.ToString();
                return new FullPropertyIdentifier(Address,
                                                  typeof(FsMstMstiPortTable).Name,
                                                  typeof(FsMstMstiPortStateTableProp).Name,
                                                  rowId);
            }
        }

        /// <summary>
        /// Return instance of network element property monitoring bridge regional root in particluar STP instance.
        /// </summary>
        /// <param name="stpInstanceId">STP instance for which to retrieve property identifier.</param>
        /// <returns>Property bridge regional root.</returns>
        public FullPropertyIdentifier GetNetworkElementBridgeRegionalRootMonitoringProperty(int stpInstanceId)
        {
            if (stpInstanceId == 0)
            {
                return new FullPropertyIdentifier(Address,
                                                  typeof(FsMstCistRegionalRoot).Name);
            }
            else
            {
                return new FullPropertyIdentifier(Address,
                                                  typeof(FsMstMstiBridgeTable).Name,
                                                  typeof(fsMstMstiBridgeRegionalRootTableProp).Name,
                                                  stpInstanceId.ToString());
            }
        }

        /// <summary>
        /// Return instance of port property monitoring port path cost in particluar STP instance for particluar port.
        /// </summary>
        /// <param name="port">Port for which to retrieved property identifier.</param>
        /// <param name="stpInstanceId">STP instance for which to retrieve property identifier.</param>
        /// <returns>Property port path cost.</returns>
        public FullPropertyIdentifier GetPortPathCostMonitoringProperty(INCPort port, int stpInstanceId)
        {
            if (stpInstanceId == 0)
            {
                return new FullPropertyIdentifier(port.Address,
                                                  typeof(FsMstCistPortPathCost).Name);
            }
            else
            {
                string rowId = port.HardwarePortNumber.ToString() + "." + stpInstanceId.ToString();
                return new FullPropertyIdentifier(Address,
                                                  typeof(FsMstMstiPortTable).Name,
                                                  typeof(FsMstMstiPortPathCostTableProp).Name,
                                                  rowId);
            }
        }

        /// <summary>
        /// Return instance of port property monitoring port priority in particluar STP instance for particluar port.
        /// </summary>
        /// <param name="port">Port for which to retrieved property identifier.</param>
        /// <param name="stpInstanceId">STP instance for which to retrieve property identifier.</param>
        /// <returns>Property port priority.</returns>
        public FullPropertyIdentifier GetPortPriorityMonitoringProperty(INCPort port, int stpInstanceId)
        {
            if (stpInstanceId == 0)
            {
                return new FullPropertyIdentifier(port.Address,
                                                  typeof(FsMstCistPortPriority).Name);
            }
            else
            {
                string rowId = port.HardwarePortNumber.ToString() + "." + stpInstanceId.ToString();
                return new FullPropertyIdentifier(Address,
                                                  typeof(FsMstMstiPortTable).Name,
                                                  typeof(FsMstMstiPortPriorityTableProp).Name,
                                                  rowId);
            }
        }

        /// <summary>
        /// Return instance of port property monitoring link type for particluar port.
        /// </summary>
        /// <param name="port">Port for which to retrieved property identifier.</param>
        /// <returns>Property link type.</returns>
        public FullPropertyIdentifier GetPortLinkTypeMonitoringProperty(INCPort port)
        {
            return new FullPropertyIdentifier(port.Address,
                                              typeof(FsMstCistPortAdminP2P).Name);
        }

        /// <summary>
        /// Return instance of port property monitoring role in particluar STP instance for particluar port.
        /// </summary>
        /// <param name="port">Port for which to retrieved property identifier.</param>
        /// <param name="stpInstanceId">STP instance for which to retrieve property identifier.</param>
        /// <returns>Property port role.</returns>
        public FullPropertyIdentifier GetPortRoleMonitoringProperty(INCPort port, int stpInstanceId)
        {
            if (stpInstanceId == 0)
            {
                return new FullPropertyIdentifier(port.Address,
                                                  typeof(FsMstCistCurrentPortRole).Name);
            }
            else
            {
                string rowId = port.HardwarePortNumber.ToString() + "." + stpInstanceId.ToString();
                return new FullPropertyIdentifier(Address,
                                                  typeof(FsMstMstiPortTable).Name,
                                                  typeof(FsMstMstiCurrentPortRoleTableProp).Name,
                                                  rowId);
            }
        }

        #endregion STP properties monitoring support

        #region L2 properties monitoring support

        /// <summary>
        /// Return instance of network element property monitoring VLAN alias for specific VLAN node.
        /// </summary>
        /// <param name="vid">Index of VLAN interface in Vlan Virtual Ports table.</param>
        /// <param name="ifTableIndex">Index of VLAN interface in IfTable.</param>
        /// <returns>Property monitoring VLAN alias.</returns>
        public FullPropertyIdentifier GetVLANIdMonitoringProperty(int vid, int ifTableIndex)
        {
            // The vid argument is not used; the row comes only from ifTableIndex offset by
            // Vlan0Index, as in SetVirtualLanIpAddress.
            string rowId = (Vlan0Index + ifTableIndex).ToString();
            return new FullPropertyIdentifier(Address,
                                              typeof(IfXTable).Name,
                                              typeof(IfAlias).Name,
                                              rowId);
        }

        /// <summary>
        /// Return instance of network element property monitoring interface IP for specific IP interface on VLAN node.
        /// </summary>
        /// <param name="vid">Index of VLAN interface in Vlan Virtual Ports table.</param>
        /// <param name="ifTableIndex">Index of VLAN interface in IfTable.</param>
        /// <returns>Property monitoring interface IP.</returns>
        public FullPropertyIdentifier GetIPAddressMonitoringProperty(int vid, int ifTableIndex)
        {
            // Uses the same row offset as SetVirtualLanIpAddress, so this property watches the
            // address written there.
            string rowId = (Vlan0Index + ifTableIndex).ToString();
            return new FullPropertyIdentifier(Address,
                                              typeof(IfIpTable).Name,
                                              typeof(IfIpAddrTableProp).Name,
                                              rowId);
        }

        /// <summary>
        /// Returns an instance of a node propery indicating wether ip routing on VLAN node is enabled.
        /// </summary>
        /// <returns>Propety indicating ip forwarding.</returns>
        public FullPropertyIdentifier GetIPRoutingMonitoringProperty()
        {
            return new FullPropertyIdentifier(Address,
                                              typeof(IpForwarding).Name);
        }

        /// <summary>
        /// Return instance of port property port type for specific port.
        /// </summary>
        /// <param name="port">Port for which to retrieve port type.</param>
        /// <returns>Property port type for a port.</returns>
        public FullPropertyIdentifier GetPortTypeMonitoringProperty(INCPort port)
        {
            return new FullPropertyIdentifier(port.Address,
                                              typeof(Dot1qFutureVlanPortType).Name);
        }

        /// <summary>
        /// Return instance of accepted frames monitoring property for specific port.
        /// </summary>
        /// <param name="port">Port for which to retrieve accepted frames.</param>
        /// <returns>Property port accepted frames for a port.</returns>
        public FullPropertyIdentifier GetAcceptedFramesMonitoringProperty(INCPort port)
        {
            return new FullPropertyIdentifier(port.Address,
                                              typeof(FsDot1qPortAcceptableFrameTypes).Name);
        }

        #endregion L2 properties monitoring support
    }
}
