/*
 * Builds per-card scenarios of VLAN and port steps that bring a layer-2 card's measured state in
 * line with the configured services, one scenario for each phase around service and protocol load
 * and unload. Each public hook casts the element to IL2Card, creates a Scenario and fills it with
 * pairs of synchronisation steps, VLAN create or remove steps and port admin-state or in-service
 * steps. GetServices sorts services into Unload, Load and Modify buckets, and the protocol hooks
 * use these to pick the ports to take down before unload and bring up after load. The protected
 * overrides return the configured and measured VlanService lists and their VLAN ids. The only
 * state is the ServiceTypeEthernet handler given to the constructor, which is read when listing
 * configured services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Every public hook requires an IL2Card element and throws a plain Exception for any other
    /// type, including null.
    /// </summary>
    public class ServiceTypeEthernetCardScenarioCreator : ServiceTypeEthernetScenarioCreator, IServiceTypeEthernetScenarioCreator
    {

        #region Fields

        /// <summary>
        /// Source of the configured VlanService list in GetConfiguredServicesForElement; it is set
        /// once in the constructor.
        /// </summary>
        private ServiceTypeEthernet serviceTypeEthernetHandler;

        #endregion

        #region Constructors

        public ServiceTypeEthernetCardScenarioCreator(ServiceTypeEthernet serviceTypeEthernetHandler)
        {
            this.serviceTypeEthernetHandler = serviceTypeEthernetHandler;
        }

        #endregion

        #region Public

        #region IServiceTypeEthernetScenarioCreator implementation

        /// <summary>
        /// Adds only an empty start/stop synchronisation pair for the not-in-service CSM ports
        /// phase, so that steps from other creators can be ordered around it.
        /// </summary>
        public override Scenario FixMismatchesBeforeServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            IL2Card il2Card = (element as IL2Card);
            if (il2Card == null){throw new Exception("element is not of type IL3Card");}
            Scenario scenario = new Scenario(il2Card.GetScenarioAddress(), true);
            
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_START_CSMPORTS_NOTINSERVICE));
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_STOP_CSMPORTS_NOTINSERVICE));
            return scenario;
        }

        /// <summary>
        /// This scenario is addressed with element.Address, not GetScenarioAddress, and is built
        /// before the type check, so a null element fails with a NullReferenceException here rather
        /// than the explicit exception.
        /// </summary>
        public override Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            Scenario scenario = new Scenario(element.Address, true);
            IL2Card il2Card = (element as IL2Card);
            if (il2Card == null){throw new Exception("element is not of type IL3Card");}
       
            // Removal runs after unload, so VLANs are taken off only once the services using them
            // are gone.
            RemoveOldVlans(measuredModel, il2Card, scenario);

            return scenario;
        }
        
        /// <summary>
        /// Unload starts as every measured service that passes the filter, whichever element it
        /// touches. Each configured, non-parent service involving this element is then matched
        /// against the measured model by Guid. For example, with measured A and B and configured A
        /// and C (both on this card), the result is Unload=[B], Load=[C] and Modify=[configured A,
        /// measured A]. Modify therefore holds both copies of each matched service, and callers
        /// tell them apart by IsMeasured.
        /// </summary>
        private Dictionary<SubScenarioAction, List<IService>> GetServices(INetworkConfigurator nc, IElementNc element, IMeasuredModel measuredModel, bool includeRaps)
        {
            // The as-cast needs FilterXtranServices to return a List; any other type would give
            // null, and the copy into the Unload list would then throw.
            List<IService> configuredServices = XtranServiceBaseLoadHelper.FilterXtranServices(measuredModel.GetElements<IService>(), includeRaps) as List<IService>;
            Dictionary<SubScenarioAction, List<IService>> services = new Dictionary<SubScenarioAction, List<IService>>
                                                                            {
                                                                                { SubScenarioAction.Unload, new List<IService>(configuredServices) },
                                                                                { SubScenarioAction.Load, new List<IService>() },
                                                                                { SubScenarioAction.Modify, new List<IService>() }
                                                                            };

            // Parent services are skipped, so only leaf services become Load or Modify entries.
            IEnumerable<IService> newServices = new List<IService>(XtranServiceBaseLoadHelper.FilterXtranServices(nc.ServiceList, includeRaps)).Where(s => !s.IsParentService).ToList();
            foreach (IService newService in newServices)
            {
                if (newService.GetInvolvedModulesToLoad().Contains(element))
                {
                    // The match is by Guid, so a renamed or changed service is still treated as a
                    // modify, not as an unload plus a load.
                    IService configuredService = measuredModel.FindNetworkElement<IService>(newService.Guid);
                    if (configuredService == null)
                    {
                        services[SubScenarioAction.Load].Add(newService);
                    }
                    else
                    {
                        // A matched service leaves Unload, so its ports and VLANs are handled
                        // through the Modify pair and not torn down.
                        services[SubScenarioAction.Unload].Remove(configuredService);
                        services[SubScenarioAction.Modify].Add(newService);
                        services[SubScenarioAction.Modify].Add(configuredService);
                    }
                }
            }

            return services;
        }

        /// <summary>
        /// Each VLAN id from the inherited GetNonConfiguredVids with the flag false gets a comment
        /// and the card's RemoveVlan steps.
        /// </summary>
        private void RemoveOldVlans(IMeasuredModel measuredModel, IL2Card il2Card, Scenario scenario)
        {
            foreach (int vid in GetNonConfiguredVids(measuredModel, il2Card, false))
            {
                scenario.AddComment("UNLOAD: Removing VLAN {0}", vid);
                scenario.Combine(il2Card.RemoveVlan(vid));
            }
        }

        /// <summary>
        /// VLANs are created before the QOS synchronisation pair, so QOS steps ordered at that pair
        /// can refer to VLANs that already exist.
        /// </summary>
        public override Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            Scenario scenario = new Scenario(element.Address, true);

            IL2Card il2Card = (element as IL2Card);
            if (il2Card == null) { throw new Exception("element is not of type IL3Card"); }

            LoadNewVlans(measuredModel, il2Card, scenario);
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.Address, NetworkConfigurator.SYNC_START_QOS));
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.Address, NetworkConfigurator.SYNC_STOP_QOS));
            return scenario;
        }
        
        /// <summary>
        /// Returns this card's ports from configured services whose address appears in no measured
        /// service, that is, ports that will join a VLAN for the first time. Distinct uses default
        /// equality, while Except compares by address.
        /// </summary>
        private IEnumerable<INCPort> GetPortsAddedToVlanForFirstTime(IMeasuredModel measuredModel, IL2Card il2Card)
        {
            AddressableEqualityComparer<INCPort> comparer = new AddressableEqualityComparer<INCPort>();
            IEnumerable<INCPort> insertedPorts = measuredModel.ServiceList.SelectMany(s => s.GetInsertedPhysicalPorts()).Distinct();
            IEnumerable<INCPort> configuredProts = GetConfiguredServicesForElement(il2Card).SelectMany(s => s.GetInsertedPhysicalPorts().Where(p => p.LoadOwner.Equals(il2Card))).Distinct();
            // For example, with configured ports 1 and 2 on this card and measured ports 2 and 7,
            // the result is port 1.
            IEnumerable<INCPort> measuredPorts = configuredProts.Except(insertedPorts, comparer);
            return measuredPorts;
        }

        /// <summary>
        /// Returns ports that are in some measured service but in no configured service on this
        /// card, limited to the card owner's port list. These are ports that will be in no VLAN
        /// once the new services are loaded.
        /// </summary>
        private IEnumerable<INCPort> GetPortsRemovedFromLastVlan(IMeasuredModel measuredModel, IL2Card il2Card)
        {
            AddressableEqualityComparer<INCPort> comparer = new AddressableEqualityComparer<INCPort>();
            IEnumerable<INCPort> insertedPorts = measuredModel.ServiceList.SelectMany(s => s.GetInsertedPhysicalPorts()).Distinct();
            IEnumerable<INCPort> configuredProts = GetConfiguredServicesForElement(il2Card).SelectMany(s => s.GetInsertedPhysicalPorts().Where(p => p.LoadOwner == il2Card)).Distinct();
            // The comparison is by address, because measured and configured port objects are
            // different instances for the same port.
            IEnumerable<INCPort> restPorts = insertedPorts.Except(configuredProts, comparer);
            // Measured ports that belong to other cards are dropped here, so only this card's
            // ports are returned.
            restPorts = restPorts.Intersect(il2Card.LoadOwner.PortList, comparer);
            return restPorts;
        }

        /// <summary>
        /// Each VLAN id from the inherited GetNonMeasuredVids with the flag false gets a comment
        /// and the card's CreateVlan steps.
        /// </summary>
        private void LoadNewVlans(IMeasuredModel measuredModel, IL2Card il2Card, Scenario scenario)
        {
            foreach (int vid in GetNonMeasuredVids(measuredModel, il2Card, false))
            {
                scenario.AddComment("LOAD: Creating VLAN {0}", vid);
                scenario.Combine(il2Card.CreateVlan(vid));
            }
        }

        /// <summary>
        /// The modify phase creates missing VLANs with the flag set to true, while VLANs left over
        /// are removed later in FixMismatchesAfterServiceLoad.
        /// </summary>
        public override Scenario FixMismatchesBeforeServiceModify(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            Scenario scenario = new Scenario(element.Address, true);
            INetworkConfigurator nc = (owner as INetworkConfigurator);
            IL2Card il2Card = (element as IL2Card);
            if (il2Card == null){throw new Exception("element is not of type IL3Card");}
            Dictionary<SubScenarioAction, List<IService>> services = GetServices(nc, il2Card, measuredModel, true);  
                  
            // VLANs are created here, before the services are modified, so the modified services
            // can use them.
            foreach (int vid in GetNonMeasuredVids(measuredModel, il2Card, true))
            {
                scenario.AddComment("MODIFY: Creating VLAN {0}", vid);
                scenario.Combine(il2Card.CreateVlan(vid));
            }
            return scenario;
        }
        
        /// <summary>
        /// Adds three empty synchronisation pairs (ring management, port disable, CSM ports) and
        /// only then the VLAN removals, so the removals come after every step ordered inside those
        /// pairs.
        /// </summary>
        public override Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {            
            IL2Card il2Card = (element as IL2Card);
            if (il2Card == null){throw new Exception("element is not of type IL3Card");}
            Scenario scenario = new Scenario(il2Card.GetScenarioAddress(), true);

            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_START_RINGMGT));
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_STOP_RINGMGT));
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_START_PORTS_DISABLE));
            // This stop marker uses il2Card.Address, whereas the other markers in this method use
            // GetScenarioAddress.
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.Address, NetworkConfigurator.SYNC_STOP_PORTS_DISABLE));
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_START_CSMPORTS));
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_STOP_CSMPORTS));

            RemoveNonConfiguredVlansFromL3Card(il2Card, measuredModel, scenario);

            return scenario;
        }

        /// <summary>
        /// Each VLAN id from the inherited GetNonConfiguredVids with the flag set to true gets a
        /// comment and the card's RemoveVlan steps.
        /// </summary>
        private void RemoveNonConfiguredVlansFromL3Card(IL2Card il2Card, IMeasuredModel measuredModel, Scenario scenario)
        {
            foreach (int vid in GetNonConfiguredVids(measuredModel, il2Card, true))
            {
                scenario.AddComment("MODIFY: Removing VLAN {0}", vid);
                scenario.Combine(il2Card.RemoveVlan(vid));
            }
        }

        /// <summary>
        /// Requires owner to be an INetworkConfigurator; otherwise nc is null, and GetServices
        /// dereferences it.
        /// </summary>
        public override Scenario FixMismatchesAfterProtocolLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            IL2Card il2Card = (element as IL2Card);
            if (il2Card == null) { throw new Exception("element is not of type IL3Card"); }
            Scenario scenario = new Scenario(il2Card.GetScenarioAddress(), true);

            INetworkConfigurator nc = (owner as INetworkConfigurator);
            SetAllPortsAdminStateUp(il2Card, measuredModel, scenario, nc);
            return scenario;
        }

        /// <summary>
        /// All port steps sit between the start and stop markers of the not-in-service L3 ports
        /// phase. The order is: ports left in no VLAN go down, ports whose services all change go
        /// down, modified and unloaded services are taken out of service, and ring-protection ports
        /// whose service is no longer configured go down.
        /// </summary>
        public override Scenario FixMismatchesBeforeProtocolUnload(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            IL2Card il2Card = (element as IL2Card);
            if (il2Card == null) { throw new Exception("element is not of type IL3Card"); }
            Scenario scenario = new Scenario(il2Card.GetScenarioAddress(), true);
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_START_L3PORTS_NOTINSERVICE));
           
            INetworkConfigurator nc = (owner as INetworkConfigurator);
            Dictionary<SubScenarioAction, List<IService>> services = GetServices(nc, il2Card, measuredModel, true);
            
            SetAllUnusedPortsAdminStateDown(il2Card, measuredModel, scenario, nc);
            SetAllPortsWithOnlyNewServicesAdminStateDown(il2Card, measuredModel, scenario, nc);            

            // Each measured copy in Modify is paired with the configured copy that has the same
            // Guid; a pair with no configured copy is skipped.
            foreach (IService measuredService in services[SubScenarioAction.Modify].Where(s => s.IsMeasured))
            {
                IService configuredService = services[SubScenarioAction.Modify].Where(s => s.IsMeasured == false && s.Guid.Equals(measuredService.Guid)).FirstOrDefault();
                if (configuredService != null)
                {
                    SetPortsNotInService(il2Card, scenario, measuredService, configuredService);
                }
            }

            // Services that are only measured are taken out of service as a whole, through their
            // L3 scenario creator.
            foreach (IService removeParentService in services[SubScenarioAction.Unload])
            {
                SetPortsNotInService(il2Card, scenario, removeParentService);
            }
            
            // Picks measured services that have an enabled ring-protection protocol whose Service
            // is that same service.
            foreach (IService parentProtectionService in measuredModel.ServiceList.Where(s => s.GetAllEnabledProtocols().Any(p => p.IsRingProtectionProtocol && (p as IRingProtection).Service.Equals(s))))
            {
                // For a child service the check is made against its parent's Guid, because the
                // configured list is searched at parent level.
                Guid serviceGuid = parentProtectionService.IsChildService ? parentProtectionService.ParentServiceGuid : parentProtectionService.Guid;
                // The ports are taken down only when no configured service with that Guid exists
                // in owner.ServiceList. Back-end ports are left as they are.
                if (!owner.ServiceList.Any(s => s.Guid.Equals(serviceGuid)))
                {
                    scenario.AddComment("Set ports of protection service {0} admin down because of ring protection protocol", parentProtectionService.Address.ToString());
                    foreach (INCPort port in parentProtectionService.InsertedPorts.Where(p => !p.IsBackEndPort ))
                    {
                        scenario.Combine(port.SetPortDown());
                    }
                }
            }

            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_STOP_L3PORTS_NOTINSERVICE));
            return scenario;
        }

        /// <summary>
        /// Collects the ports to bring up: this card's ports of newly loaded services, plus ports
        /// of measured ring-protection child services whose parent is no longer configured.
        /// Back-end ports come up before front-end ports, and modified services whose configured
        /// ports are not all measured are then put in service. All of this happens inside the L3
        /// ports synchronisation pair.
        /// </summary>
        private void SetAllPortsAdminStateUp(IL2Card il2Card, IMeasuredModel measuredModel, Scenario scenario, INetworkConfigurator nc)
        {
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_START_L3PORTS));
            Dictionary<SubScenarioAction, List<IService>> services = GetServices(nc, il2Card, measuredModel, true);
            List<INCPort> portsToSetAdminStateUp = new List<INCPort>();
            foreach (IService addService in services[SubScenarioAction.Load])
            {
                // ToList runs before AddRange, so Contains checks only against ports added by
                // earlier services, and not against earlier ports of the same service.
                portsToSetAdminStateUp.AddRange(addService.GetInsertedPhysicalPorts().Where(p => p.LoadOwner.Equals(il2Card) && !portsToSetAdminStateUp.Contains(p)).ToList());
            }
            // Measured child services with ring protection have their ports brought up here when
            // their parent service is absent from nc.ServiceList.
            foreach (IService protectionService in measuredModel.ServiceList.Where(s => s.IsChildService && s.GetAllEnabledProtocols().Any(p => p.IsRingProtectionProtocol)))
            {
                Guid measuredParentServiceGuid = protectionService.ParentServiceGuid;
                if (!nc.ServiceList.Any(s => s.Guid.Equals(measuredParentServiceGuid)))
                {
                    portsToSetAdminStateUp.AddRange(protectionService.InsertedPorts.Where(p => p.LoadOwner.Equals(il2Card) && !portsToSetAdminStateUp.Contains(p)).ToList());
                }
            }
            // Enable backend ports first, because members of portchannel 
            // does become administrative down if port channel is administrative down
            foreach (INCPort port in portsToSetAdminStateUp.Where(p => p.IsBackEndPort))
            {
                scenario.Combine(SetPortUp(il2Card, port));
            }
            foreach (INCPort port in portsToSetAdminStateUp.Where(p => !p.IsBackEndPort))
            {
                scenario.Combine(SetPortUp(il2Card, port));
            }
            // Only the measured copy starts each pair, so each modified service is handled once.
            foreach (IService measuredService in services[SubScenarioAction.Modify].Where(s => s.IsMeasured))
            {
                IService configuredService = services[SubScenarioAction.Modify].Where(s => s.IsMeasured == false && s.Guid.Equals(measuredService.Guid)).FirstOrDefault();
                if (configuredService != null)
                {
                    SetPortsInService(il2Card, scenario, measuredService, configuredService);
                }
            }
            scenario.AddStep(new ScenarioSynchronisationStep(il2Card.GetScenarioAddress(), NetworkConfigurator.SYNC_STOP_L3PORTS));
        }

        /// <summary>
        /// Wraps the port's up steps in a sub-scenario with a comment naming the port.
        /// </summary>
        private Scenario SetPortUp(IL2Card il2Card, INCPort port)
        {
            Scenario scenario = new Scenario(il2Card.GetScenarioAddress(), true);
            scenario.AddComment("LOAD: Set port {0} Up", port);
            scenario.Combine(port.SetPortUp());
            return scenario;
        }

        /// <summary>
        /// Wraps the port's down steps in a sub-scenario with a comment naming the port; the LOAD
        /// prefix is used on every path that calls this.
        /// </summary>
        private Scenario SetPortDown(IL2Card il2Card, INCPort port)
        {
            Scenario scenario = new Scenario(il2Card.GetScenarioAddress(), true);
            scenario.AddComment("LOAD: Set port {0} Down", port);
            scenario.Combine(port.SetPortDown());
            return scenario;
        }

        /// <summary>
        /// Front-end ports go down before back-end ports, the reverse of the order in
        /// SetAllPortsAdminStateUp. Each port goes through SetPortOrLagDown, which keeps members of
        /// configured LAGs and ports still used by configured services.
        /// </summary>
        private void SetAllUnusedPortsAdminStateDown(IL2Card il2Card, IMeasuredModel measuredModel, Scenario scenario, INetworkConfigurator nc)
        {
            // Configured LAGs are taken from the card owner's port list; SetPortOrLagDown uses
            // them to skip their member ports.
            List<INCPort> configuredLags = il2Card.LoadOwner.PortList.Where(p => p.IsLag).ToList();            
            IEnumerable<INCPort> removedPorts = GetPortsRemovedFromLastVlan(measuredModel, il2Card);

            foreach (INCPort port in removedPorts.Where(p => !p.IsBackEndPort))
            {
                SetPortOrLagDown(il2Card, scenario, nc, port, configuredLags);
            }
            foreach (INCPort port in removedPorts.Where(p => p.IsBackEndPort))
            {
                SetPortOrLagDown(il2Card, scenario, nc, port, configuredLags);
            }

            AddressableEqualityComparer<INCPort> comparer = new AddressableEqualityComparer<INCPort>();
            // Measured LAGs whose address matches no configured LAG are treated as dissolved, and
            // each original member address becomes a port to take down.
            foreach (Address portAddress in (measuredModel.ServiceList.SelectMany(s => s.GetInsertedPhysicalPorts()).Distinct()).Where(p => p.IsLag).Except(configuredLags, comparer).SelectMany(p => p.AggregatedPortOriginalAddresses))
            {
                // Single throws if the member address matches no port, or more than one port, in
                // the card owner's port list.
                SetPortOrLagDown(il2Card, scenario, nc, il2Card.LoadOwner.PortList.Where(p => p.Address.Equals(portAddress)).Single(), configuredLags);
            }
        }

        /// <summary>
        /// Takes down front-end, non-LAG ports whose measured services and configured services on
        /// this card have no Guid in common. For example, a port measured in G1 and configured only
        /// in G2 goes down, while one configured in G1 and G2 stays up. A port with no configured
        /// services is left to SetAllUnusedPortsAdminStateDown.
        /// </summary>
        private void SetAllPortsWithOnlyNewServicesAdminStateDown(IL2Card il2Card, IMeasuredModel measuredModel, Scenario scenario, INetworkConfigurator nc)
        {
            // Measured side: keys are the port objects, so lookups use their default equality; the
            // ports are not limited to this card here.
            Dictionary<INCPort, List<IService>> newServicePortsRelation = new Dictionary<INCPort, List<IService>>();
            foreach (IService measuredService in measuredModel.ServiceList)
            {
                foreach (INCPort port in measuredService.GetInsertedPhysicalPorts())
                {
                    if (port.IsFrontEndPort)
                    {
                        if (!newServicePortsRelation.ContainsKey(port))
                        {
                            newServicePortsRelation[port] = new List<IService>();
                        }
                        newServicePortsRelation[port].Add(measuredService);
                    }
                } 
            }
            // Configured side: keys are addresses, so a configured port can be matched with the
            // measured port object at the same address.
            Dictionary<Address, List<IService>> configuredServicePortsRelation = new Dictionary<Address, List<IService>>();
            foreach (IService configuredService in GetConfiguredServicesForElement(il2Card))
            {
                foreach (INCPort port in configuredService.GetInsertedPhysicalPorts().Where(p => p.LoadOwner.Equals(il2Card)))
                {
                    if (port.IsFrontEndPort)
                    {
                        if (!configuredServicePortsRelation.ContainsKey(port.Address))
                        {
                            configuredServicePortsRelation[port.Address] = new List<IService>();
                        }
                        configuredServicePortsRelation[port.Address].Add(configuredService);
                    }
                }
            }
            ElementGuidEqualityComparer<IService> comparer = new ElementGuidEqualityComparer<IService>();
            foreach (INCPort port in newServicePortsRelation.Keys)
            {
                // A measured port on another card never matches, because the configured map holds
                // only this card's ports.
                if (!port.IsLag && configuredServicePortsRelation.ContainsKey(port.Address) && 
                    !newServicePortsRelation[port].Intersect(configuredServicePortsRelation[port.Address], comparer).Any())
                {
                    scenario.Combine(SetPortDown(il2Card, port));
                }
            }
        }

        /// <summary>
        /// Despite the name, only single ports are ever set down here.
        /// </summary>
        private void SetPortOrLagDown(IL2Card il2Card, Scenario scenario, INetworkConfigurator nc, INCPort port, List<INCPort> lags)
        {            
            INCPort existingPort = nc.FindElement<INCPort>(port.Address);
            // Membership is checked by PortNumber. For example, port 5 inside any configured LAG
            // is skipped, even if the address differs.
            if (!lags.Any(l => l.AggregatedPorts.Any(ap => ap.PortNumber == port.PortNumber)))
            {
                // The port goes down only if the configurator lacks it or it carries no services
                // there.
                if (existingPort == null || existingPort.Services.Count == 0)        
                {
                    scenario.Combine(SetPortDown(il2Card, port));
                }
            }
        }

        /// <summary>
        /// Configured VlanServices from the handler that involve this element, leaving out parent
        /// services and ServiceRaps; RAPS is also excluded by the filter flag false.
        /// </summary>
        protected override List<VlanService> GetConfiguredServicesForElement(IElementNc element)
        {
            return XtranServiceBaseLoadHelper.FilterXtranServices<VlanService>(
                                        serviceTypeEthernetHandler.GetAllServices<VlanService>().Where(
                                            service => !service.IsParentService &&
                                            !(service is ServiceRaps) &&
                                            service.GetInvolvedModulesToLoad().Contains(element)).ToList(),
                                            false).ToList();
        }

        /// <summary>
        /// Same rules as GetConfiguredServicesForElement, applied to the VlanServices of the
        /// measured model.
        /// </summary>
        protected override List<VlanService> GetMeasuredServicesForElement(IMeasuredModel measuredModel, IElementNc element)
        {
            return XtranServiceBaseLoadHelper.FilterXtranServices(measuredModel.GetElements<VlanService>().Where(
                                                service => !service.IsParentService &&
                                                !(service is ServiceRaps) &&
                                                service.GetInvolvedModulesToLoad().Contains(element)).ToList(), false).ToList();            
        }

        /// <summary>
        /// Collects each service's VLAN id for this element through AddIfNotInList, in the order
        /// the services are listed.
        /// </summary>
        protected override List<int> GetVids(IEnumerable<VlanService> serviceList, IElementNc element)
        {
            // A null element gives an empty list and no VLAN steps.
            if (element == null) { return new List<int>(); }
            List<int> vids = new List<int>();
            foreach (VlanService service in serviceList)
            {
                vids.AddIfNotInList(service.GetVlanIdForElement(element));
            }
            return vids;
        }

        /// <summary>
        /// Delegates to the service's own L3 scenario creator, which supplies the card-specific
        /// not-in-service steps.
        /// </summary>
        private void SetPortsNotInService(IL2Card il2Card, Scenario scenario, IService measuredService)
        {            
            IL3ServiceScenarioCreator scenarioCreator = measuredService.GetL3ScenarioCreator();
            scenario.Combine(scenarioCreator.SetPortsNotInService(il2Card));
        }

        /// <summary>
        /// A measured service is taken out of service only when some of its ports on this card are
        /// missing from the configured copy. For example, measured {p1, p2} and configured {p1}
        /// give an intersection count of 1, not 2, so the ports go out. An empty measured set does
        /// nothing.
        /// </summary>
        private void SetPortsNotInService(IL2Card il2Card, Scenario scenario, IService measuredService, IService configuredService)
        {
            if (configuredService != null)
            {
                List<Address> measuredPorts = measuredService.AllInvolvedPorts.Where(p => p.LoadOwner.Equals(il2Card)).Select(p => p.Address).ToList();
                List<Address> configuredPorts = configuredService.AllInvolvedPorts.Where(p => p.LoadOwner.Equals(il2Card)).Select(p => p.Address).ToList();
                if (measuredPorts.Count > 0 && measuredPorts.Intersect(configuredPorts).Count() != measuredPorts.Count)
                {
                    SetPortsNotInService(il2Card, scenario, measuredService);
                }
            }
            else
            {
                SetPortsNotInService(il2Card, scenario, measuredService);
            }
        }

        /// <summary>
        /// Mirror of the not-in-service check: the configured service is put in service when some
        /// of its ports on this card are not measured. A null measured service puts it in service
        /// directly.
        /// </summary>
        private void SetPortsInService(IL2Card il2Card, Scenario scenario, IService measuredService, IService configuredService)
        {
            if (measuredService != null)
            {
                List<Address> measuredPorts = measuredService.AllInvolvedPorts.Where(p => p.LoadOwner.Equals(il2Card)).Select(p => p.Address).ToList();
                List<Address> configuredPorts = configuredService.AllInvolvedPorts.Where(p => p.LoadOwner.Equals(il2Card)).Select(p => p.Address).ToList();
                // For example, configured {p1, p3} and measured {p1} give an intersection count of
                // 1, not 2, so the configured ports are put in service.
                if (configuredPorts.Count > 0 && configuredPorts.Intersect(measuredPorts).Count() != configuredPorts.Count)
                {
                    SetPortsInService(il2Card, scenario, configuredService);
                }
            }
            else
            {
                SetPortsInService(il2Card, scenario, configuredService);
            }
        }

        /// <summary>
        /// Delegates to the configured service's L3 scenario creator, which supplies the
        /// card-specific in-service steps.
        /// </summary>
        private void SetPortsInService(IL2Card il2Card, Scenario scenario, IService configuredService)
        {
            IL3ServiceScenarioCreator scenarioCreator = configuredService.GetL3ScenarioCreator();
            scenario.Combine(scenarioCreator.SetPortsInService(il2Card));
        }

        #endregion

        #endregion
    }
}
