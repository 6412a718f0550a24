/*
 * Builds per-node device scenarios for one service: every public method starts a Scenario
 * addressed to the given node, adds text comments and merges in sub-scenarios produced by the
 * service's connections, its ports or the node's CSM. The service passed to the constructor is
 * held for the creator's lifetime and is the desired state. ModifyConnections, ModifyQos and
 * UnloadQosForRemovedPorts compare it with a second, measured or old, service, matching
 * connections by Guid and nodes by address or equality. Several virtual hooks return empty
 * scenarios so that derived creators can add steps around pseudowire and external-service loading.
 */
using BELROBEX.Common;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    /// <summary>
    /// Generic creator for any IService; most methods are virtual so a derived creator can replace
    /// a single step while reusing the rest.
    /// </summary>
    public class ServiceScenarioCreator<T> : IServiceScenarioCreator
        where T : IService
    {
        /// <summary>
        /// The service.
        /// </summary>
        private T service;

        /// <summary>
        /// The service is stored without a null check, so a null service fails with a
        /// NullReferenceException at the first member access inside a method, not here.
        /// </summary>
        public ServiceScenarioCreator(T service)
        {
            this.service = service;
        }

        /// <summary>
        /// Gets the service instance.
        /// </summary>
        protected T Service
        {
            get { return this.service; }
        }

        /// <summary>
        /// Only connections whose runtime type is XtranConnection contribute; other connection
        /// types are skipped, and an empty connection list gives an empty scenario. Each Xtran
        /// connection receives the service's inserted ports filtered to those whose NodeAddress
        /// equals this node's address.
        /// </summary>
        public virtual Scenario SetPortsNotInService(INode node)
        {
            Scenario scenario = new Scenario(node.Address);

            T service = this.Service;
            foreach (IConnection connection in service.ConnectionList)
            {
                XtranConnection xtranConnection = connection as XtranConnection;
                if (xtranConnection != null)
                {
                    // Filter the list of all ports to get the ports on our node
                    scenario.Combine(
                        xtranConnection.SetPortsNotInService(
                            this.Service,
                            node,
                            this.Service.InsertedPorts.Where(p => p.NodeAddress.Equals(node.Address))));
                }
            }

            return scenario;
        }

        /// <summary>
        /// Hook that adds nothing; derived creators override it to add steps before pseudowires are
        /// loaded.
        /// </summary>
        public virtual Scenario PrePseudowireLoad(INode node)
        {
            return new Scenario(node.Address);
        }

        /// <summary>
        /// Returns an empty scenario when the node has no CSM or FindVfiId returns -1, which is the
        /// "no VFI" value; otherwise the id is cast to uint for the CSM call.
        /// </summary>
        public Scenario CreateVfi(INode node)
        {
            Scenario scenario = new Scenario(node.Address);
            ICSM csm = node.CSM;
            if (csm != null)
            {
                int vfiId = Service.FindVfiId(node);
                if (vfiId != -1)
                {
                    scenario.AddComment("LOAD: Creating VFI {0}", vfiId);
                    scenario.Combine(csm.CreateVplsInterface((uint)vfiId));

                    return scenario;
                }
            }

            return scenario;
        }

        /// <summary>
        /// Mirror of CreateVfi: the same CSM and -1 checks, but it removes the VPLS interface
        /// instead of creating it.
        /// </summary>
        public Scenario DeleteVfi(INode node)
        {
            Scenario scenario = new Scenario(node.Address);
            ICSM csm = node.CSM;
            if (csm != null)
            {
                int vfiId = Service.FindVfiId(node);
                if (vfiId != -1)
                {
                    scenario.AddComment("UNLOAD: Removing VFI {0}", vfiId);
                    scenario.Combine(csm.RemoveVplsInterface((uint)vfiId));

                    return scenario;
                }
            }

            return scenario;
        }

        /// <summary>
        /// Creates scenario for loading connections to service.
        /// </summary>
        /// <param name="node">The node to be updated.</param>
        /// <returns>The created scenario.</returns>
        public Scenario LoadConnections(INode node)
        {
            Scenario scenario = new Scenario(node.Address);

            // One MethodResult is passed by ref to every connection in turn, so a value set by one
            // connection is what the next connection receives; it is not read here after the loop.
            MethodResult methodResult = MethodResult.OK;
            foreach (IConnection connection in this.Service.ConnectionList)
            {
                scenario.AddComment("LOAD: Loading connection {0} to service {1}", connection, this.Service);
                scenario.Combine(connection.LoadConnectionToService(this.Service, node, ref methodResult));
            }

            return scenario;
        }

        /// <summary>
        /// Works in three passes, with unloads before loads. First, connections present in the
        /// measured service but absent from this service (by Guid) are unloaded. Second,
        /// connections of this service that touch the node and are absent from the measured service
        /// are loaded. Third, connections present in both and touching the node are modified
        /// against their measured counterpart. The first pass does not check whether the connection
        /// touches the node.
        /// </summary>
        public Scenario ModifyConnections(INode node, IService measuredService)
        {
            Scenario scenario = new Scenario(node.Address);
            MethodResult methodResult = MethodResult.OK;
            // Set when a removed connection was point-to-point. Before the first connection loaded
            // in the second pass, CreateVfi runs once and the flag is cleared. For example, if a
            // P2P connection A is replaced by a multipoint connection B, A is unloaded, the VFI is
            // created, then B is loaded. If nothing is loaded, no VFI is created.
            bool isVfiCreated = false;
            foreach (IConnection connection in measuredService.ConnectionList)
            {
                if (this.Service.ConnectionList.FirstOrDefault(conn => conn.Guid.Equals(connection.Guid)) == null)
                {
                    // Unloading uses the measured service's own node object when that service
                    // holds one equal to the given node, and falls back to the given node
                    // otherwise.
                    INode nodeToUse = measuredService.AllInvolvedNodes.FirstOrDefault(n => n.Equals(node)) ?? node;
                    
                    scenario.AddComment("MODIFY: Removing connection {0} from service {1}", connection, this.Service);
                    scenario.Combine(connection.UnloadConnectionFromService(measuredService, nodeToUse, ref methodResult));

                    IXtranConnection xtranConnection = connection as IXtranConnection;
                    if (xtranConnection != null && xtranConnection.TopologyType == NCDefinitions.TopologyTypes.Point2Point)
                    {
                        isVfiCreated = true;
                    }
                }
            }

            foreach (IConnection connection in this.Service.ConnectionList)
            {
                if (connection.ConnectedNodes.Contains(node) && measuredService.ConnectionList.FirstOrDefault(conn => conn.Guid.Equals(connection.Guid)) == null)
                {
                    scenario.AddComment("MODIFY: Loading connection {0} to service {1}", connection, this.Service);
                    if (isVfiCreated)
                    {
                        scenario.Combine(CreateVfi(node));
                        isVfiCreated = false;
                    }

                    scenario.Combine(connection.LoadConnectionToService(this.Service, node, ref methodResult));
                }
            }

            foreach (IConnection connection in this.Service.ConnectionList)
            {
                if (connection.ConnectedNodes.Contains(node))
                {
                    // Pairs each desired connection with its measured one by Guid; connections
                    // missing from the measured service were already loaded in the second pass and
                    // are skipped here.
                    var measuredConnection = measuredService.ConnectionList.FirstOrDefault(conn => conn.Guid.Equals(connection.Guid));
                    if (measuredConnection != null)
                    {
                        scenario.Combine(connection.ModifyConnectionForService(this.Service, measuredService, measuredConnection, node, ref methodResult));
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// Creates scenario for removing service from node
        /// </summary>
        /// <param name="node">The node to be updated.</param>
        /// <returns>The created scenario.</returns>
        public Scenario UnloadConnections(INode node)
        {
            Scenario scenario = new Scenario(node.Address);

            // As in LoadConnections, one MethodResult is shared by ref across all connections.
            MethodResult methodResult = MethodResult.OK;
            foreach (IConnection connection in this.Service.ConnectionList)
            {
                scenario.AddComment("UNLOAD: Removing connection {0} from service {1}", connection, this.Service);
                scenario.Combine(connection.UnloadConnectionFromService(this.Service, node, ref methodResult));
            }

            return scenario;
        }

        /// <summary>
        /// Collects this node's pseudowire indexes from the working (non-protection) LSPs of
        /// non-P2P Xtran connections, then binds them to the VFI and, in some cases, to the service
        /// VLAN. Returns an empty scenario when there is no CSM or no matching pseudowire.
        /// </summary>
        public Scenario SetVlanInterfaces(INode node)
        {
            Scenario scenario = new Scenario(node.Address);
            ICSM csm = node.CSM;
            if (csm != null)
            {
                int vfiId = -1;
                Dictionary<int, InterfaceType> pseudowireIdList = new Dictionary<int, InterfaceType>();
                // Only Xtran connections are considered; connections of any other type are
                // skipped.
                foreach (IXtranConnection xtranConnection in this.Service.ConnectionList.OfType<IXtranConnection>())
                {
                    if (xtranConnection.TopologyType != NCDefinitions.TopologyTypes.Point2Point)
                    {
                        foreach (ILSP lsp in xtranConnection.LSPs)
                        {
                            if (!lsp.IsProtectionLsp)
                            {
                                IPseudoWire pw = lsp.FindPseudowireForService(this.Service);
                                if (pw != null)
                                {
                                    // Node identity is checked with == on the interface
                                    // references, so the pseudowire's node object must be the same
                                    // instance as the given node.
                                    if (pw.SourceNode == node || pw.DestinationNode == node)
                                    {
                                        if (pw.SourceNode == node)
                                        {
                                            // The index taken is the one for the pseudowire end
                                            // that sits on this node. Dictionary.Add throws
                                            // ArgumentException if two pseudowires yield the same
                                            // index.
                                            pseudowireIdList.Add(pw.SourcePwIndex, InterfaceType.PseudoWire);
                                        }
                                        else
                                        {
                                            pseudowireIdList.Add(pw.DestinationPwIndex, InterfaceType.PseudoWire);
                                        }

                                        // The VFI id comes from the first matching pseudowire, on
                                        // this node's side; later pseudowires do not change it.
                                        if (vfiId == -1)
                                        {
                                            vfiId = (node == pw.SourceNode) ? pw.SourceVfiID : pw.DestinationVfiID;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (vfiId != -1)
                {
                    scenario.Combine(
                        csm.SetVlanInterfaces(vfiId, pseudowireIdList, PortMode.TaggedAndUntagged, VlanType.VfiVpls));

                    // The second binding, with VlanType.Vlan, is skipped for ServiceRaps services
                    // and when GetVlanIdForElement returns -1 or 4097; the method is called up to
                    // three times.
                    if (!(Service is ServiceRaps) 
                        && this.Service.GetVlanIdForElement(node) != -1 
                        && this.Service.GetVlanIdForElement(node) != 4097)
                    {
                        scenario.Combine(
                            csm.SetVlanInterfaces(this.Service.GetVlanIdForElement(node), pseudowireIdList, PortMode.TaggedAndUntagged, VlanType.Vlan));
                    }
                }
            }

            return scenario;
        }
      
        /// <summary>
        /// Each connection is enabled with a fresh MethodResult, unlike LoadConnections. Ports are
        /// raised only when afterErpsLoad is true, and only ports whose LoadOwner equals this node
        /// and that are on this node. A port with a null LoadOwner would throw in the filter.
        /// </summary>
        public virtual Scenario SetAllPortsUp(INode node, bool afterErpsLoad)
        {
            var scenario = new Scenario(node.Address);

            foreach (IConnection connection in this.Service.ConnectionList)
            {
                var methodResult = MethodResult.OK;
                scenario.Combine(connection.EnableConnectionOnService(this.service, node, null, ref methodResult, true));
            }

            if (afterErpsLoad)
            {
                foreach (INCPort port in this.service.PortList.Where(p => p.LoadOwner.Equals(node)))
                {
                    if (port.Node == node)
                    {
                        scenario.AddComment("LOAD: Set port {0} Up", port);
                        scenario.Combine(port.SetPortUp());
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// Uses the same port filter as SetAllPortsUp, but checks each port against the
        /// configurator's current model by address rather than against this service's port object.
        /// A port that is still used by some service there is left up.
        /// </summary>
        public virtual Scenario SetAllPortsDown(INode node, INetworkConfigurator nc)
        {
            var scenario = new Scenario(node.Address);

            foreach (INCPort port in this.service.PortList.Where(p => p.LoadOwner.Equals(node)))
            {
                if (port.Node == node)
                {
                    INCPort ncPort = nc.FindElement<INCPort>(port.Address);
                    if (ncPort == null || ncPort.Services.Count == 0) // If port does not exist (maybe it was removed from the node) or if the port has no services set port to down
                    {
                        scenario.AddComment("LOAD: Set port {0} Down", port);
                        scenario.Combine(port.SetPortDown());
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// Like the other empty hooks below, this returns a scenario with no steps unless a derived
        /// creator overrides it.
        /// </summary>
        public virtual Scenario PostPseudowireLoad(INode node)
        {
            return new Scenario(node.Address);
        }

        /// <summary>
        /// Unload-side hook; the configurator is passed so overrides can query the current model.
        /// </summary>
        public virtual Scenario PrePseudowireUnload(INode node, INetworkConfigurator nc)
        {
            return new Scenario(node.Address);
        }

        /// <summary>
        /// Hook for loading an external service on the node; no steps by default.
        /// </summary>
        public virtual Scenario ExternalServiceLoad(INode node)
        {
            return new Scenario(node.Address);
        }

        /// <summary>
        /// Hook for unloading an external service on the node; no steps by default.
        /// </summary>
        public virtual Scenario ExternalServiceUnload(INode node)
        {
            return new Scenario(node.Address);
        }

        /// <summary>
        /// Unload-side hook run after pseudowires are removed; no steps by default.
        /// </summary>
        public virtual Scenario PostPseudowireUnload(INode node, INetworkConfigurator nc)
        {
            return new Scenario(node.Address);
        }

        /// <summary>
        /// Acts only when the service needs QoS, the node has a CSM and the QoS data has at least
        /// one access port. Plain QoS is added first, then one HQoS mapping for each pseudowire
        /// item, keyed by the pseudowire ID. HQoS is never loaded when that access-port guard
        /// fails.
        /// </summary>
        public virtual Scenario LoadQoS(INode node)
        {
            Scenario scenario = new Scenario(node.Address);

            if (this.Service.NeedsQoS)
            {
                QosNodeData data = this.Service.GetQosDataForNode(node, true);
                ICSM csm = node.CSM;
                if (csm != null && data != null && data.AccessPortData.Count > 0)
                {
                    scenario.AddComment("LOAD: Loading QOS for service {0}", this.Service);
                    scenario.Combine(csm.AddQosForService(data));
                    
                    var hqosData = GetHQosDataForNode(this.Service, node).ToList();
                    if (hqosData.Any())
                    {
                        scenario.AddComment("LOAD: Loading HQOS for service {0}", this.Service);

                        foreach (var item in hqosData)
                        {
                            // The VPLS label follows the node's side: if the node is the
                            // pseudowire's source, LocalLabel is used, otherwise RemoteLabel.
                            int newVplsLabel = (item.Pseudowire.SourceNode == node) ? item.Pseudowire.LocalLabel : item.Pseudowire.RemoteLabel;
                            int queueSetId = XtranConnection.GetHQosQueueSetId(item.Port.HardwarePortNumber, item.Connection.HQosApplicationPriority);

                            scenario.Combine(csm.CreateHQosMapping(GetHQosUniqueId(item), (uint)newVplsLabel, (uint)queueSetId));
                        }
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// Holds one port, connection and pseudowire triple for HQoS mapping; its debugger display
        /// shows port, connection address and pseudowire id.
        /// </summary>
        [System.Diagnostics.DebuggerDisplay("{this.Port} - {this.Connection.Address} ({this.Pseudowire.PseudowireID})")]
        private class HQosDataClass
        {
            public INCPort Port { get; set; }
            public IXtranConnection Connection { get; set; }
            public IPseudoWire Pseudowire { get; set; }
        }

        /// <summary>
        /// Lazy iterator that yields nothing unless UseHQos is set. For each Xtran connection, it
        /// yields one item per port on the node, per LSP ending at that port, when the LSP has a
        /// pseudowire for the service. Protection LSPs are not excluded here. An LSP with both ends
        /// on the node yields two items with the same pseudowire. Callers use ToList so that it is
        /// enumerated only once.
        /// </summary>
        private IEnumerable<HQosDataClass> GetHQosDataForNode(IService service, INode node)
        {
            if (service.UseHQos)
            {
                foreach (var connection in service.ConnectionList.OfType<IXtranConnection>())
                {
                    // Only involved ports should be considered
                    var involvedPorts = connection.PortList.Where(p => p.Node == node);

                    foreach (var port in involvedPorts)
                    {
                        foreach (var lsp in connection.LSPs)
                        {
                            if (lsp.SourcePort == port || lsp.DestinationPort == port)
                            {
                                var pw = lsp.FindPseudowireForService(service);
                                if (pw != null)
                                {
                                    yield return new HQosDataClass { Connection = connection, Port = port, Pseudowire = pw };
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of LoadQoS with the same guards. HQoS mappings are removed by pseudowire ID
        /// alone, so no label or queue set is recomputed.
        /// </summary>
        public virtual Scenario UnloadQoS(INode node)
        {
            Scenario scenario = new Scenario(node.Address);

            if (this.Service.NeedsQoS)
            {
                QosNodeData data = this.Service.GetQosDataForNode(node, true);

                ICSM csm = node.CSM;
                if (csm != null && data != null && data.AccessPortData.Count > 0)
                {
                    scenario.AddComment("UNLOAD: Unloading QOS for service {0}", this.Service);
                    scenario.Combine(csm.RemoveQosForService(data));

                    var hqosData = GetHQosDataForNode(this.Service, node).ToList();
                    if (hqosData.Any())
                    {
                        scenario.AddComment("UNLOAD: Unloading HQOS for service {0}", this.Service);

                        foreach (var item in hqosData)
                        {
                            scenario.Combine(csm.RemoveHQosMapping(GetHQosUniqueId(item)));
                        }
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// The mapping key is the pseudowire ID, so items for the same pseudowire share a key on
        /// the CSM.
        /// </summary>
        private int GetHQosUniqueId(HQosDataClass data)
        {
            return data.Pseudowire.PseudowireID;
        }

        /// <summary>
        /// The old node is found by address in the old service and may be null if the node was not
        /// part of it. Plain QoS is rewritten only when the old and new data differ and either side
        /// has access ports. The HQoS update runs regardless of that comparison.
        /// </summary>
        public virtual Scenario ModifyQos(INode node, IService oldService)
        {
            var scenario = new Scenario(node.Address);

            if (this.service.NeedsQoS)
            {
                var oldNode = oldService.AllInvolvedNodes.FirstOrDefault(insertedNode => node.Address.Equals(insertedNode.Address));

                var oldQosData = oldService.GetQosDataForNode(oldNode, true);
                var newQosData = this.service.GetQosDataForNode(node, true);

                var csm = node.CSM;
                if (csm != null)
                {
                    if (!oldQosData.Equals(newQosData))
                    {
                        if (oldQosData.AccessPortData.Count > 0 || newQosData.AccessPortData.Count > 0)
                        {
                            scenario.AddComment("MODIFY: Updating QOS for service {0}", this.service);
                            scenario.Combine(csm.ModifyQosForService(newQosData, oldQosData));
                        }
                    }

                    // Handle H-QoS modification
                    if (this.service.UseHQos)
                    {
                        // Only pseudowires whose connection changed its HQoS application priority
                        // are returned; the queue set is recomputed from the hardware port number
                        // and the new priority, while the label stays unchanged.
                        var hqosData = GetModifiedHQosDataForNode(this.service, node, oldService, oldNode).ToList();
                        if (hqosData.Any())
                        {
                            scenario.AddComment("MODIFY: Updating HQOS for service {0}", this.service);

                            foreach (var item in hqosData)
                            {
                                int queueSetId = XtranConnection.GetHQosQueueSetId(item.Port.HardwarePortNumber, item.Connection.HQosApplicationPriority);

                                scenario.Combine(csm.ModifyHQosMapping(GetHQosUniqueId(item), (uint)queueSetId));
                            }
                        }
                    }
                }
            }
            return scenario;
        }

        private IEnumerable<HQosDataClass> GetModifiedHQosDataForNode(IService service, INode node, IService service2, INode node2)
        {
            var hqosDataService1 = GetHQosDataForNode(service, node);
            // The old service's items are materialized because they are searched once for each new
            // item; the new items are iterated lazily.
            var hqosDataService2 = GetHQosDataForNode(service2, node2).ToList();

            foreach (var data in hqosDataService1)
            {
                // A new pseudowire with no match in the old service is skipped; more than one
                // match in the old service throws.
                var data2 = hqosDataService2.SingleOrDefault(d => GetHQosUniqueId(d) == GetHQosUniqueId(data));
                // For example, if pseudowire 12 has priority 2 in the old service and 3 in the new
                // one, it is yielded; if the priority is unchanged, it is skipped.
                if (data2 != null && data.Connection.HQosApplicationPriority != data2.Connection.HQosApplicationPriority)
                {
                    yield return data;
                }
            }
        }

        /// <summary>
        /// Uses the same old/new QoS comparison and access-port guard as ModifyQos, but asks the
        /// CSM to unload QoS only for ports that were removed; HQoS mappings are not touched here.
        /// </summary>
        public virtual Scenario UnloadQosForRemovedPorts(INode node, IService oldService)
        {
            var scenario = new Scenario(node.Address);

            if (this.service.NeedsQoS)
            {
                var oldNode = oldService.AllInvolvedNodes.FirstOrDefault(insertedNode => node.Address.Equals(insertedNode.Address));

                var oldQosData = oldService.GetQosDataForNode(oldNode, true);
                var newQosData = this.service.GetQosDataForNode(node, true);

                var csm = node.CSM;
                if (csm != null && !oldQosData.Equals(newQosData))
                {
                    if (oldQosData.AccessPortData.Count > 0 || newQosData.AccessPortData.Count > 0)
                    {
                        scenario.AddComment("MODIFY: Unloading QOS for sercice {0}", this.service);
                        scenario.Combine(csm.UnloadQosForRemovedPortsForService(newQosData, oldQosData));
                    }
                }
            }
            return scenario;
        }

        /// <summary>
        /// Hook for service-specific parameter changes; no steps by default.
        /// </summary>
        public virtual Scenario ModifyServiceParameters(INode node, IService oldService)
        {
            return new Scenario(node.Address);
        }
    }
}
