using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    /// <summary>
    /// Creates Service Load/Unload Scenarios for Circuit Emulation Services.
    /// </summary>
    public class CircuitEmulationScenarioCreator : ServiceScenarioCreator<ITdmService>, ICircuitEmulationScenarioCreator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CircuitEmulationScenarioCreator"/> class
        /// </summary>
        /// <param name="service">The service for which to create load/unload scenarios.</param>
        public CircuitEmulationScenarioCreator(ITdmService service)
            : base(service)
        {
        }

        /// <summary>
        /// Creates scenario to load QOS settings, for the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>A scenario that loads QOS settings for the given service.</returns>
        public override Scenario LoadQoS(INode node)
        {
            // Base QoS steps come first; hitless switching QoS is only appended on top of them,
            // never instead of them.
            Scenario scenario = base.LoadQoS(node);

            if (Service.HitlessSwitching)
            {
                // Null or empty access-port data means this node has no hitless switching access
                // port, so nothing is loaded here.
                QosNodeData qos = Service.GetHitlessSwitchingQosDataForNode(node);
                var csm = node.CSM;

                // Check qos data availability.
                if (csm != null && qos != null && qos.AccessPortData.Count > 0)
                {
                    // The comment is added only inside the guard, so a node with no hitless
                    // switching QoS gets no log line either.
                    scenario.AddComment("LOAD: Loading QOS for TDM {0} HS Port", Service);
                    scenario.Combine(csm.AddQosForService(qos));
                }
            }

            return scenario;
        }

        /// <summary>
        /// Creates scenario to the service, for the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="oldService">An old service used to create a scenario to replace it with the new service.</param>
        /// <returns>A scenario that modifies QOS settings for the given service.</returns>
        public override Scenario ModifyQos(INode node, IService oldService)
        {
            // All hitless switching changes below are combined onto the base modify scenario,
            // after its steps.
            var modifyQos = base.ModifyQos(node, oldService);

            // hitless switching added or removed.
            QosNodeData nodeQos = Service.GetHitlessSwitchingQosDataForNode(node);
            // When the old service is not a TDM service, no hitless switching QoS change is
            // produced and only the base scenario is returned.
            ITdmService oldTdm = oldService as ITdmService;

            var csm = node.CSM;

            // Check qos data availability.
            if (csm != null && oldTdm != null)
            {
                // The old service's node is matched by address, not by reference, because the old
                // and new services hold separate node objects. If no node matches, oldNode is null
                // and is still passed on.
                INode oldNode = oldService.AllInvolvedNodes.FirstOrDefault(insertedNode =>
                        node.Address.Equals(insertedNode.Address));

                QosNodeData oldNodeQos = oldService.GetHitlessSwitchingQosDataForNode(oldNode);

                // Steps are needed when the hitless switching flag flipped, or when both QoS sets
                // exist, differ, and at least one has access ports. Two differing but empty sets
                // produce no steps.
                if (Service.HitlessSwitching != oldTdm.HitlessSwitching || (oldNodeQos != null && nodeQos != null && !oldNodeQos.Equals(nodeQos) && (oldNodeQos.AccessPortData.Count > 0 || nodeQos.AccessPortData.Count > 0)))
                {
                    if (Service.HitlessSwitching)
                    {
                        // With hitless switching on both before and after, the QoS is modified in
                        // place from the old data rather than removed and re-added.
                        if (oldTdm.HitlessSwitching)
                        {
                            modifyQos.AddComment("MODIFY: Updating QOS for TDM {0} HS Tunnel", Service);
                            modifyQos.Combine(csm.ModifyQosForService(nodeQos, oldNodeQos));
                        }
                        else
                        {
                            modifyQos.AddComment("MODIFY: Loading QOS for TDM {0} HS Tunnel", Service);
                            modifyQos.Combine(csm.AddQosForService(nodeQos));
                        }
                    }
                    else if (oldTdm.HitlessSwitching)
                    {
                        // The old node's QoS data is what gets removed, since the new service no
                        // longer carries hitless switching data.
                        modifyQos.AddComment("MODIFY: Unloading QOS for TDM {0} HS Tunnel", Service);
                        modifyQos.Combine(csm.RemoveQosForService(oldNodeQos));
                    }
                }
            }

            return modifyQos;
        }

        /// <summary>
        /// Creates scenario to the service.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="oldService">An old service used to create a scenario to replace it with the new service.</param>
        /// <returns>A scenario that modifies service parameters for the given service.</returns>
        public override Scenario ModifyServiceParameters(INode node, IService oldService)
        {
            var modifyScenario = base.ModifyServiceParameters(node, oldService);

            // The cast targets the concrete CircuitEmulation type. Any other old service skips all
            // port work, but a commit can still follow if the base scenario added steps.
            CircuitEmulation oldTdmService = oldService as CircuitEmulation;
            var csm = node.CSM;

            if (oldTdmService != null)
            {
                // remove ports from VLAN if not in new service
                foreach (ITdmServicePort oldPort in oldService.InsertedPorts.OfType<ITdmServicePort>().Where(port => node.Address.Equals(port.Node.Address)))
                {
                    // A port counts as kept when its address appears in the new service. Only
                    // ports missing from it are unloaded.
                    if (Service.InsertedPorts.OfType<ITdmServicePort>().FirstOrDefault(tdmPort => tdmPort.Address.Equals(oldPort.Address)) == null)
                    {
                        modifyScenario.AddComment("MODIFY: Unloading TDM {0} from port {1}", oldTdmService, oldPort);
                        // The TDM termination is unloaded before the port leaves its VLANs.
                        modifyScenario.Combine(oldPort.UnloadTdmService(oldTdmService.GetServiceTermination(oldPort)));

                        modifyScenario.AddComment("MODIFY: Loading TDM {0} port {1} to VLAN {2}", oldTdmService, oldPort, oldTdmService.SecondaryVlan);
                        // The VLAN id is taken from the old service, because the port was added to
                        // the old service's VLAN.
                        modifyScenario.Combine(csm.RemovePortFromVlan(oldPort, oldTdmService.GetVlanIdForElement(node), oldTdmService.IsVlanBased));

                        // This checks the old service's flag while removing the port from the old
                        // secondary VLAN. A removed port is therefore taken out of the secondary
                        // VLAN only when the old service used hitless switching.
                        if (oldTdmService.HitlessSwitching)
                        {
                            modifyScenario.AddComment("MODIFY: Loading TDM {0} HS port {1} to VLAN {2}", oldTdmService, oldPort, oldTdmService.SecondaryVlan);
                            modifyScenario.Combine(csm.RemovePortFromVlan(oldPort, oldTdmService.SecondaryVlan, oldTdmService.IsVlanBased));
                        }
                    }
                }

                // add ports to vlan if in new service and were not before
                foreach (ITdmServicePort newPort in Service.InsertedPorts.OfType<ITdmServicePort>().Where(port => port.Node == node))
                {
                    var oldPort = oldService.InsertedPorts.OfType<ITdmServicePort>().FirstOrDefault(tdmPort => tdmPort.Address.Equals(newPort.Address));
                    var termination = Service.GetServiceTermination(newPort);
                    if (oldPort != null)
                    {
                        // oldTdmService cannot be null here because this loop runs only inside the
                        // null check above.
                        TdmServiceTermination oldTermination = oldTdmService.GetServiceTermination(oldPort);
                        // Nothing is sent for a port whose termination is unchanged. Secondary
                        // VLAN membership is revisited only when the termination changed.
                        if (!termination.Equals(oldTermination))
                        {
                            modifyScenario.AddComment("MODIFY: Updating TDM {0} for port {1}", Service, newPort);
                            // The true argument is passed for a port that already carries the
                            // service, unlike LoadTdmService, which is used for new ports.
                            modifyScenario.Combine(newPort.LoadTdmParameters(termination, true));

                            if (Service.HitlessSwitching && !oldTdmService.HitlessSwitching)
                            {
                                modifyScenario.AddComment("MODIFY: Loading TDM {0} HS port {1} to VLAN {2}", Service, newPort, Service.SecondaryVlan);
                                modifyScenario.Combine(csm.LoadPortToVLan(newPort, Service.SecondaryVlan, true));
                            }
                            else if (oldTdmService.HitlessSwitching && !Service.HitlessSwitching)
                            {
                                modifyScenario.AddComment("MODIFY: Loading TDM {0} HS port {1} to VLAN {2}", Service, newPort, Service.SecondaryVlan);
                                modifyScenario.Combine(csm.RemovePortFromVlan(oldPort, oldTdmService.SecondaryVlan, oldTdmService.IsVlanBased));
                            }
                        }
                    }
                    else
                    {
                        // A new port gets its service, then the primary VLAN, then the secondary
                        // VLAN when hitless switching is on. This mirrors the order used in
                        // PrePseudowireLoad and PostPseudowireLoad.
                        modifyScenario.AddComment("MODIFY: Loading TDM {0} to port {1}", Service, newPort);
                        modifyScenario.Combine(newPort.LoadTdmService(termination));

                        modifyScenario.AddComment("MODIFY: Loading TDM {0} port {1} to VLAN {2}", Service, newPort, Service.SecondaryVlan);
                        modifyScenario.Combine(csm.LoadPortToVLan(newPort, Service.GetVlanIdForElement(node), true));

                        if (Service.HitlessSwitching)
                        {
                            modifyScenario.AddComment("MODIFY: Loading TDM {0} HS port {1} to VLAN {2}", Service, newPort, Service.SecondaryVlan);
                            modifyScenario.Combine(csm.LoadPortToVLan(newPort, Service.SecondaryVlan, true));
                        }
                    }
                }
            }

            // Add a commit element when a commit it needed.
            if (modifyScenario.StepsCount != 0)
            {
                // The commit is appended last, so it follows every step above. A scenario with no
                // steps gets no commit.
                modifyScenario.Combine(AddCommitStep(node));
            }

            return modifyScenario;
        }

        /// <summary>
        /// Adds the commit step.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>Scenario of commit step.</returns>
        private Scenario AddCommitStep(INode node)
        {
            // The scenario is addressed to the node so the commit runs on that element.
            Scenario scenario = new Scenario(node.Address, true);
            scenario.AddStep(new CommitElementStep(node.Address));

            return scenario;
        }

        /// <summary>
        /// Create Tdm service to load from the ports which were configured in the Service Wizard.
        /// Associate the load tdm service to the primary Vlan on each port.
        /// Associate the load tdm hitless switching to the secondary Vlan on each port.
        /// </summary>
        /// <param name="node">Node that will contain the pseudowire before the pseudowire is created.</param>
        /// <returns>Scenario that creates service on port and associates port to primary and secondary VLAN.</returns>
        public override Scenario PrePseudowireLoad(INode node)
        {
            var scenario = base.PrePseudowireLoad(node);
            var csm = node.CSM;
            if (csm != null)
            {
                MethodResult result = MethodResult.OK;

                // Load Tdm ports on the unit port node port instead of the direct node port
                // since when loading an ISA device, it will conflict with other possible services
                // attached to the direct node port.
                foreach (var port in Service.InsertedPorts.Where(p => p.Node == node)
                                                          .Select(p => p.Parent.GetChildById<INCPort>(1, ref result)))
                {
                    scenario.AddComment("LOAD: Loading TDM {0} port {1} to VLAN {2}", Service, port, Service.SecondaryVlan);
                    // VLAN membership is set up before the pseudowire exists. The TDM service
                    // itself is loaded only in PostPseudowireLoad.
                    scenario.Combine(csm.LoadPortToVLan(port, Service.GetVlanIdForElement(node), true));
                    if (Service.HitlessSwitching)
                    {
                        scenario.AddComment("LOAD: Loading TDM {0} HS port {1} to VLAN {2}", Service, port, Service.SecondaryVlan);
                        scenario.Combine(csm.LoadPortToVLan(port, Service.SecondaryVlan, true));
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// This function adds a Tdm service to the loaded scenario.
        /// </summary>
        /// <param name="node">Node that has the pseudowire after the pseudowire was created.</param>
        /// <returns>Scenario that creates service on port.</returns>
        public override Scenario PostPseudowireLoad(INode node)
        {
            var scenario = base.PostPseudowireLoad(node);

            // Load tdm on inserted tdm ports.
            foreach (ITdmServicePort port in Service.GetInsertedPorts(node, false).OfType<ITdmServicePort>())
            {
                scenario.AddComment("LOAD: Creating TDM {0} for port {1}", Service, port);
                scenario.Combine(port.LoadTdmService(Service.GetServiceTermination(port)));
            }

            // Add a commit element when a commit it needed.
            if (scenario.StepsCount != 0)
            {
                // The commit follows the TDM loads so they are applied together on the node.
                scenario.Combine(AddCommitStep(node));
            }

            return scenario;
        }

        /// <summary>
        /// This function adds a delete pseudowire service to the loaded scenario.
        /// Remove tdm service on the UCIT instances.
        /// </summary>
        /// <param name="node">Node that has the pseudowire to be deleted.</param>
        /// <param name="nc">Network configurator interface.</param>
        /// <returns>Scenario that deletes service on port and removes the port from VLANs.</returns>
        public override Scenario PrePseudowireUnload(INode node, INetworkConfigurator nc)
        {
            var scenario = base.PrePseudowireUnload(node, nc);
            foreach (ITdmServicePort tdmPort in Service.GetInsertedPorts(node, false).OfType<ITdmServicePort>())
            {
                // ignore PortCards which have conflicting card types as the console
                // ends up locked waiting for them to be activated which never happens
                // due to the conflicting card types.
                if (!tdmPort.Card.HasConflictingCardTypes())
                {
                    // The termination is looked up using the node's own port with the same
                    // address. If no such port exists, null is passed to GetServiceTermination.
                    ITdmServicePort actualTdmPort = node.PortList.OfType<ITdmServicePort>().FirstOrDefault(p => p.Address.Equals(tdmPort.Address));
                    scenario.AddComment("UNLOAD: Removing TDM {0} from port {1}", Service, tdmPort);
                    // Unloading runs before the pseudowire is deleted, reversing the load order.
                    scenario.Combine(tdmPort.UnloadTdmService(Service.GetServiceTermination(actualTdmPort)));
                }
                else
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Skipping PrePseudowireUnLoad on port {0} because of conflicting card types", tdmPort);
                }
            }

            return scenario;
        }

        /// <summary>
        /// Creates scenario to unload QOS settings, for the given node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>A scenario that unloads QOS settings for the given service.</returns>
        public override Scenario UnloadQoS(INode node)
        {
            Scenario scenario = base.UnloadQoS(node);

            if (Service.HitlessSwitching)
            {
                QosNodeData qos = Service.GetHitlessSwitchingQosDataForNode(node);
                var csm = node.CSM;

                // Check qos data availability.
                if (csm != null && qos != null && qos.AccessPortData.Count > 0)
                {
                    scenario.AddComment("LOAD: Unloading QOS for TDM {0} HS Tunnel", Service);
                    // The data removed is the same per-node hitless switching data that LoadQoS
                    // added, so load and unload stay symmetric.
                    scenario.Combine(csm.RemoveQosForService(qos));
                }
            }

            return scenario;
        }
    }
}
