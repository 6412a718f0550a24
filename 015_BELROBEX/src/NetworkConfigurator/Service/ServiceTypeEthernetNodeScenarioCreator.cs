/*
 * Builds the per-node Scenario step lists that bring a node's measured device state in line with
 * the configured network model around loading, unloading and modifying Ethernet services. Each
 * FixMismatches override takes the element, the measured model and the owning container, starts a
 * Scenario on the node's address, and combines sub-scenarios from the node's CSM for VLANs, ETree
 * VLAN ids, WAN shapers, WAN policers, ring pseudowire lists and port admin states. GetServices
 * sorts services into Unload, Load and Modify buckets by matching Guids between the configured
 * service list and the measured model, and each phase rebuilds that dictionary itself.
 * ScenarioSynchronisationStep pairs with START and STOP constants bracket each group of steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.BunkerHill;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.Scenarios;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Adds the node-level mismatch fixes on top of ServiceTypeEthernetScenarioCreator, and
    /// overrides the base class's hooks that supply configured services, measured services and VLAN
    /// id lists for an element.
    /// </summary>
    public class ServiceTypeEthernetNodeScenarioCreator : ServiceTypeEthernetScenarioCreator, IServiceTypeEthernetScenarioCreator
    {
        /// <summary>
        /// Source of the configured VLAN services read by GetConfiguredServicesForElement; it is
        /// set only in the constructor and never reassigned.
        /// </summary>
        private ServiceTypeEthernet serviceTypeEthernetHandler;

        /// <summary>
        /// Stores the handler as given, so a null handler only fails once
        /// GetConfiguredServicesForElement is called.
        /// </summary>
        public ServiceTypeEthernetNodeScenarioCreator(ServiceTypeEthernet serviceTypeEthernetHandler)
        {
            this.serviceTypeEthernetHandler = serviceTypeEthernetHandler;
        }
        /// <summary>
        /// Emits the steps that run before services are unloaded from the node. It takes ports out
        /// of service for modified services whose version changed and for services being unloaded,
        /// then rewrites the ERPS data pseudowire lists of rings on this node that lost services or
        /// were removed from the configuration.
        /// </summary>
        public override Scenario FixMismatchesBeforeServiceUnLoad(IElementNc element, IMeasuredModel measuredModel,
                                                                  INetworkElementContainer owner, ref MethodResult result)
        {
            Scenario scenario = new Scenario(element.Address, true);

            // The element must be an INode; any other element gives null here, and the
            // node.Address read on the next line then throws.
            INode node = element as INode;

            // The L3 START and STOP markers are added back to back and form an empty section. The
            // CSM ports section opened next stays open until every not-in-service step below has
            // been added.
            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_START_L3PORTS_NOTINSERVICE));
            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_STOP_L3PORTS_NOTINSERVICE));
            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_START_CSMPORTS_NOTINSERVICE));

            INetworkConfigurator nc = owner as INetworkConfigurator;
            // Passing true keeps RAPS services in the buckets.
            Dictionary<SubScenarioAction, List<IService>> serviceDict = GetServices(nc, node, measuredModel, true);

            // The Modify bucket holds both the configured and the measured copy of each matched
            // service. Filtering on IsMeasured picks the measured half, and the configured twin is
            // then found by Guid.
            foreach (IService measuredService in serviceDict[SubScenarioAction.Modify].Where(s => s.IsMeasured))
            {
                IService configuredService =
                    serviceDict[SubScenarioAction.Modify].FirstOrDefault(
                        s => !s.IsMeasured && s.Guid.Equals(measuredService.Guid));
                // The static object.Equals treats two null VersionGuids as equal, so only a real
                // version change takes the ports out of service.
                if (configuredService != null && !Equals(configuredService.VersionGuid, measuredService.VersionGuid))
                {
                    SetPortsNotInService(node, scenario, measuredService, configuredService);
                }
            }

            // The Unload bucket holds every measured service that no configured service involving
            // this node claimed, including measured services that never touched this node.
            foreach (IService measuredService in serviceDict[SubScenarioAction.Unload])
            {
                SetPortsNotInService(node, scenario, measuredService);
            }

            // Closes the CSM ports section before the ring steps, so the ring updates run after
            // all port changes.
            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_STOP_CSMPORTS_NOTINSERVICE));

            // Handles rings that are still configured on this node. Only when the measured copy
            // exists and has lost services are the pseudowire lists rebuilt, and services newly
            // added to the configured ring go in the ignore list because they are not yet on the
            // device.
            var configuredRings = owner.GetElements<RingXtranConnection>();
            foreach (RingXtranConnection configuredRing in configuredRings)
            {
                if (configuredRing.GetInvolvedNodesToLoad().Contains(node))
                {
                    RingXtranConnection measuredRing = measuredModel.FindNetworkElement<RingXtranConnection>(configuredRing.Guid);
                    if (measuredRing != null && HasRemovedServices(measuredRing, configuredRing, nc))
                    {
                        var servicesThatWereAddedToRing = GetServicesThatwereAddedToRing(measuredModel, configuredRing, measuredRing);
                        scenario.Combine(UpdateDataPwOnErps(node, configuredRing, servicesThatWereAddedToRing));
                    }
                }
            }

            // Handles rings that exist only in the measured model.
            foreach (RingXtranConnection measuredRing in measuredModel.GetElements<RingXtranConnection>())
            {
                if (measuredRing.GetInvolvedNodesToLoad().Contains(node) &&
                    owner.FindNetworkElement<RingXtranConnection>(measuredRing.Guid) == null)
                {
                    // The ignore list is the ring's own ConnectedServices, so UpdateDataPwOnErps
                    // skips every service. DataPwOnErps then receives two empty index lists for
                    // that ring.
                    scenario.Combine(UpdateDataPwOnErps(node, measuredRing, measuredRing.ConnectedServices.ToList()));
                }
            }

            return scenario;
        }

        public override Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel,
                                                                 INetworkElementContainer owner, ref MethodResult result)
        {
            // Runs after the unload and removes from the CSM each VLAN that GetNonConfiguredVids
            // reports for this node. The after-load path reuses the same logic through
            // RemoveNonConfiguredVlansFromCSM, but passes true instead of false.
            Scenario scenario = new Scenario(element.Address, true);
            INode node = element as INode;

            ICSM csm = node.CSM;
            // A node without a CSM gets an empty scenario from this phase.
            if (csm != null)
            {
                foreach (int vid in GetNonConfiguredVids(measuredModel, node, false))
                {
                    scenario.AddComment("UNLOAD: Removing VLAN {0}", vid);
                    scenario.Combine(csm.RemoveVlan(vid, 0));
                }
            }

            return scenario;
        }
        /// <summary>
        /// Emits the steps that run before services are loaded. It checks the default ETree VLAN
        /// ids for conflicts and aligns them, creates VLANs that are not yet measured, then adds
        /// shaper and policer steps inside a QoS section, each group switched on or off by an
        /// application setting.
        /// </summary>
        public override Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel,
                                                                INetworkElementContainer owner, ref MethodResult result)
        {
            Scenario scenario = new Scenario(element.Address, true);
            INode node = element as INode;

            ICSM csm = node.CSM;
            if (csm != null)
            {
                // The ETree conflict check only applies to BunkerHill nodes.
                var xtranNode = node as IBunkerHillNode;
                if (xtranNode != null)
                {
                    // If any service VLAN index already in use equals the default root or leaf id,
                    // the error carries both ids and the method returns at once. The scenario is
                    // still empty at that point, so no VLAN or QoS steps are produced. For
                    // example, with a root setting of 10, a leaf setting of 11 and a used index of
                    // 11, the error is raised.
                    if (xtranNode.UsedServiceVlanIndices.Any(s => s.Equals(NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId")) ||
                                                                   s.Equals(NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId"))))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.ETreeVlanIDsAlreadyInUse, NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId"),
                                            NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId")));
                        return scenario;
                    }
                }

                // Both ids are read back from the CSM, and SetEtreeVlanIds writes them as a pair
                // when either one differs. For example, a device at 100/101 with settings 100/102
                // gets a single call setting 100 and 102.
                if (node is IETreeEnabledNode)
                {
                    int vidRoot, vidLeaf;

                    csm.GetEtreeVlanIds(out vidRoot, out vidLeaf);
                    if (vidRoot != NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId") ||
                        vidLeaf != NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId"))
                    {
                        scenario.Combine(csm.SetEtreeVlanIds(NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId"),
                                                             NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId")));
                    }
                }

                // Each VLAN reported as not measured is created with zero and null for the
                // remaining arguments. The modify path uses the same call but passes true to
                // GetNonMeasuredVids.
                foreach (int vid in GetNonMeasuredVids(measuredModel, node, false))
                {
                    scenario.AddComment("LOAD: Creating VLAN {0}", vid);
                    scenario.Combine(csm.CreateVlan(vid, 0, 0, null, null, null));
                }
            }

            // The QoS section is opened even when the node has no CSM. UpdateShapers and
            // UpdatePolicers check the CSM themselves and return empty scenarios in that case.
            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_START_QOS));

            // Both settings are read on every call, so a changed setting takes effect the next
            // time a scenario is built.
            if (NetworkConfigurator.NC.AppSettings.GetSetting<bool>("LoadWanShaping"))
            {
                scenario.Combine(UpdateShapers(node, measuredModel));
            }

            if (NetworkConfigurator.NC.AppSettings.GetSetting<bool>("LoadWanPolicing"))
            {
                // The label-change pass from BeforeUpdatePolicers is combined ahead of the policer
                // create, modify and remove steps.
                scenario.Combine(BeforeUpdatePolicers(node, measuredModel));
                scenario.Combine(UpdatePolicers(node, measuredModel, owner as INetworkConfigurator));
            }

            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_STOP_QOS));

            return scenario;
        }
        /// <summary>
        /// Emits the steps that run before services are modified. For each modified service with a
        /// changed version that needs QoS, it unloads QoS for ports dropped from the service, then
        /// creates any VLANs the measured model does not yet have.
        /// </summary>
        public override Scenario FixMismatchesBeforeServiceModify(IElementNc element, IMeasuredModel measuredModel,
                                                                  INetworkElementContainer owner, ref MethodResult result)
        {
            Scenario scenario = new Scenario(element.Address, true);
            INode node = element as INode;

            INetworkConfigurator nc = owner as INetworkConfigurator;
            Dictionary<SubScenarioAction, List<IService>> serviceDict = GetServices(nc, node, measuredModel, true);

            // A lazily evaluated query over the Modify bucket; it is enumerated once by the loop
            // below.
            IEnumerable<IService> measuredServices = serviceDict[SubScenarioAction.Modify].Where(s => s.IsMeasured);

            ICSM csm = node.CSM;

            //1. Reverse QoS for modified services.
            foreach (IService measuredService in measuredServices)
            {
                IService configuredService = serviceDict[SubScenarioAction.Modify].FirstOrDefault(s => !s.IsMeasured
                                    && s.Guid.Equals(measuredService.Guid));
                if (configuredService != null && !Equals(configuredService.VersionGuid, measuredService.VersionGuid))
                {
                    if (configuredService.NeedsQoS)
                    {
                        // The measured service holds its own node objects, so this node is located
                        // in it by Address rather than by reference. The measured service's QoS
                        // data ends up in configuredNodeData, and the configured service's QoS
                        // data in configuredServiceNodeData.
                        INode configuredNode = measuredService.AllInvolvedNodes.FirstOrDefault(insertedNode => ((element as INode).Address).Equals(insertedNode.Address));
                        QosNodeData configuredNodeData = measuredService.GetQosDataForNode(configuredNode, true);

                        QosNodeData configuredServiceNodeData = configuredService.GetQosDataForNode(node, true);

                        // QoS is unloaded only when the two QoS data sets differ and at least one
                        // side has access ports. The configured data is passed first and the
                        // measured data second.
                        if (csm != null && !configuredNodeData.Equals(configuredServiceNodeData))
                        {
                            if (configuredNodeData.AccessPortData.Count > 0 || configuredServiceNodeData.AccessPortData.Count > 0)
                            {
                                scenario.AddComment("MODIFY: Unload QOS for sercice {0}", this);

                                scenario.Combine(csm.UnloadQosForRemovedPortsForService(configuredServiceNodeData, configuredNodeData));
                            }
                        }
                    }
                }
            }

            // VLAN creation comes after the QoS unload, so both land in the same scenario in that
            // order.
            if (csm != null)
            {
                foreach (int vid in GetNonMeasuredVids(measuredModel, node, true))
                {
                    scenario.AddComment("MODIFY: Creating VLAN {0}", vid);
                    scenario.Combine(csm.CreateVlan(vid, 0, 0, null, null, null));
                }
            }

            return scenario;
        }
        /// <summary>
        /// Emits the steps that run after services are loaded. It first rewrites ERPS pseudowire
        /// lists for rings whose measured state lacks a configured service, then disables ports
        /// with no remaining services, brings up ports of loaded and changed services, and finally
        /// removes VLANs that are not configured. The ports-down step comes before the ports-up
        /// step, and VLAN removal comes last.
        /// </summary>
        public override Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel,
                                                               INetworkElementContainer owner, ref MethodResult result)
        {
            Scenario scenario = new Scenario(element.Address, true);
            INode node = element as INode;

            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_START_RINGMGT));

            foreach (RingXtranConnection configuredRing in owner.GetElements<RingXtranConnection>())
            {
                if (configuredRing.GetInvolvedNodesToLoad().Contains(node))
                {
                    var measuredRing = measuredModel.FindNetworkElement<RingXtranConnection>(configuredRing.Guid);
                    // A ring counts as needing an update when it is missing from the measured
                    // model, or when any configured service is missing from the measured model or
                    // is not connected to the measured ring.
                    bool needsUnload = false;
                    if (measuredRing == null)
                    {
                        needsUnload = true;
                    }
                    else
                    {
                        foreach (IService configuredService in configuredRing.ConnectedServices)
                        {
                            IService measuredService = measuredModel.FindNetworkElement<IService>(configuredService.Guid);
                            // Once needsUnload is true it stays true; later services in the loop
                            // cannot reset it.
                            if (measuredService == null || !measuredRing.ConnectedServices.Contains(measuredService))
                            {
                                needsUnload = true;
                            }
                        }
                    }

                    if (needsUnload)
                    {
                        // An empty ignore list makes the rebuild count every non-RAPS service on
                        // the ring.
                        scenario.Combine(UpdateDataPwOnErps(node, configuredRing, new List<IService>()));
                    }
                }
            }

            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_STOP_RINGMGT));

            var nc = owner as INetworkConfigurator;
            // Each of these helpers calls GetServices again, so each one works from a fresh
            // Unload/Load/Modify split.
            SetAllUnusedPortsAdminStateDown(node, measuredModel, scenario, nc);
            SetAllPortsAdminStateUpAndEnableOnPwWhenPortConfigurationHasChanged(node, measuredModel, scenario, nc);

            RemoveNonConfiguredVlansFromCSM(node, measuredModel, scenario);

            return scenario;
        }

        /// <summary>
        /// Splits services into three buckets for an element. Unload starts as a copy of all
        /// measured top-level Xtran services. Each configured top-level service that involves the
        /// element then either goes to Load when no measured service has its Guid, or moves its
        /// measured twin out of Unload and adds both copies to Modify. For example, with measured
        /// {A,B} and configured {A,C}, both involving the node, the result is Unload {B}, Load {C}
        /// and Modify {A configured, A measured}.
        /// </summary>
        private Dictionary<SubScenarioAction, List<IService>> GetServices(INetworkConfigurator nc, IElementNc element,
                                                                          IMeasuredModel measuredModel, bool includeRaps)
        {
            // The filter result must be a List<IService>; any other type makes the as-cast yield
            // null, and the Where on the next line then throws.
            List<IService> measuredServices =
                XtranServiceBaseLoadHelper.FilterXtranServices(((INetworkElementContainer)measuredModel).GetElements<IService>(), includeRaps) as List
                                                                      <IService>;
            // Child services are dropped on both the measured side and the configured side before
            // any matching is done.
            measuredServices = measuredServices.Where(s => s.IsChildService == false).ToList();
            // Unload gets its own list instance, so the removals below do not alter
            // measuredServices.
            Dictionary<SubScenarioAction, List<IService>> serviceDict = new Dictionary<SubScenarioAction, List<IService>>
                                                                            {
                                                                                {
                                                                                    SubScenarioAction.Unload,
                                                                                    new List<IService>(measuredServices)
                                                                                    },
                                                                                {
                                                                                    SubScenarioAction.Load,
                                                                                    new List<IService>()
                                                                                    },
                                                                                {
                                                                                    SubScenarioAction.Modify,
                                                                                    new List<IService>()
                                                                                    }
                                                                            };

            foreach (IService configuredService in
                new List<IService>(XtranServiceBaseLoadHelper.FilterXtranServices(
                    nc.ServiceList, includeRaps)).Where(s => s.IsChildService == false).ToList())
            {
                // Configured services that do not involve the element are skipped. Their measured
                // twins are never claimed, so they stay in Unload.
                if (configuredService.GetInvolvedNodesToLoad().Contains(element))
                {
                    IService measuredService = measuredModel.FindNetworkElement<IService>(configuredService.Guid);
                    if (measuredService == null)
                    {
                        serviceDict[SubScenarioAction.Load].Add(configuredService);
                    }
                    else
                    {
                        // List.Remove drops the first entry equal to the object found in the
                        // measured model. If nothing matches, the service stays in Unload while
                        // also being added to Modify.
                        serviceDict[SubScenarioAction.Unload].Remove(measuredService);
                        serviceDict[SubScenarioAction.Modify].Add(configuredService);
                        serviceDict[SubScenarioAction.Modify].Add(measuredService);
                    }
                }
            }

            return serviceDict;
        }

        /// <summary>
        /// Takes a modified service's ports out of service when its version changed and its access
        /// ports shrank. If the QoS data sets are equal, the removed ports are the measured (Port,
        /// Id) pairs that have no configured pair with the same port address and Id. If they
        /// differ, every measured port counts as removed. The port set itself is only counted; the
        /// step is produced by the measured service's own creator for the whole node.
        /// </summary>
        private void SetPortsNotInService(INode node, Scenario scenario, IService measuredService,
                                          IService configuredService)
        {
            if (!Equals(configuredService.VersionGuid, measuredService.VersionGuid))
            {
                QosNodeData configuredNodeData = new QosNodeData();

                if (configuredService != null)
                {
                    configuredNodeData = configuredService.GetQosDataForNode(node, true);

                    // The measured service's copy of this node is matched by Address, as in
                    // FixMismatchesBeforeServiceModify.
                    INode measuredNode = measuredService.AllInvolvedNodes.FirstOrDefault(
                                insertedNode => ((node as INode).Address).Equals(insertedNode.Address));
                    QosNodeData measuredNodeData = measuredService.GetQosDataForNode(measuredNode, true);

                    var measuredPortIds = measuredNodeData.AccessPortData.Select(d => new { d.Port, d.Id }).ToList();
                    var configureddPortIds = configuredNodeData.AccessPortData.Select(d => new { d.Port, d.Id }).ToList();

                    IEnumerable<INCPort> removedPorts = null;
                    // When the measured service has no access ports on this node, nothing is
                    // emitted.
                    if (measuredPortIds.Count > 0)
                    {
                        if (configuredNodeData.Equals(measuredNodeData))
                        {
                            // For example, measured pairs {(P1,5),(P2,6)} against configured
                            // {(P1,5)} leave P2. The count is then 1, and the measured service's
                            // not-in-service step is added.
                            removedPorts =
                              measuredPortIds.Where(
                                mp => configureddPortIds.Where(cp => cp.Port.Address.Equals(mp.Port.Address) && cp.Id.Equals(mp.Id)).Any() == false).Select(
                                   mp => mp.Port);
                        }
                        else if (measuredPortIds.Count > 0)
                        {
                           
                            // When the QoS data differ, every measured port is treated as removed,
                            // so the count check below is always met.
                            removedPorts = measuredPortIds.Select(mp => mp.Port);
                        }

                        if (removedPorts.Count() > 0)
                        {
                            SetPortsNotInService(node, scenario, measuredService);
                        }
                    }
                }
                else
                {
                    SetPortsNotInService(node, scenario, measuredService);
                }
            }
        }

        /// <summary>
        /// Delegates to the scenario creator returned by the measured service itself, so the steps
        /// depend on that service's type.
        /// </summary>
        private void SetPortsNotInService(INode node, Scenario scenario, IService measuredService)
        {
            var serviceCreator = measuredService.GetScenarioCreator();
            scenario.Combine(serviceCreator.SetPortsNotInService(node));
        }

        /// <summary>
        /// Decides whether a changed VLAN service should have all its ports brought up on this
        /// node, using the configured service's creator. The flag dontHandle becomes true in either
        /// of two cases. In the first, only the VLAN translation setting changed, while the node's
        /// VLAN id and the set of hardware port numbers stay the same. In the second, an Xtran
        /// connection check below sets it. When the flag ends false, no step is emitted.
        /// </summary>
        private static void SetPortsInService(INode node, Scenario scenario, IVlanService measuredService,
                                              IVlanService configuredService)
        {
            if (!Equals(configuredService.VersionGuid, measuredService.VersionGuid))
            {
                bool dontHandle = false;

                //Ising doesnt need further actions, so dont handle this service.
                if (measuredService.HasVlanTranslation != configuredService.HasVlanTranslation && measuredService.GetVlanIdForElement(node) == configuredService.GetVlanIdForElement(node))
                {
                    // Distinct hardware port numbers are compared as sets, so order and repeated
                    // ports make no difference.
                    var configuredPortNumbers = configuredService.GetInsertedPorts(node).Select(p => p.HardwarePortNumber).Distinct();
                    var measuredPortNumbers = measuredService.GetInsertedPorts(node).Select(p => p.HardwarePortNumber).Distinct();

                    if (ICollectionExtension.IsEqualSet(configuredPortNumbers, measuredPortNumbers))
                    {
                        dontHandle = true;
                    }
                }

                if (!dontHandle)
                {
                    // The hitless-switching QoS data can be null; when present, its access ports
                    // are appended to the matching (Port, Id) list.
                    QosNodeData configuredNodeData = configuredService.GetQosDataForNode(node, true);
                    QosNodeData configuredServiceNodeData = configuredService.GetHitlessSwitchingQosDataForNode(node);
                    INode measuredNode = measuredService.AllInvolvedNodes.FirstOrDefault(
                        insertedNode =>
                        node.Address.Equals(insertedNode.Address));
                    QosNodeData measuredNodeData = measuredService.GetQosDataForNode(measuredNode, true);
                    QosNodeData measuredServiceNodeData = measuredService.GetHitlessSwitchingQosDataForNode(measuredNode);

                    var measuredPortIds = measuredNodeData.AccessPortData.Select(d => new { d.Port, d.Id }).ToList();
                    var configureddPortIds = configuredNodeData.AccessPortData.Select(d => new { d.Port, d.Id }).ToList();

                    if (measuredServiceNodeData != null)
                    {
                        measuredPortIds.AddRange(measuredServiceNodeData.AccessPortData.Select(d => new { d.Port, d.Id }).ToList());
                    }

                    if (configuredServiceNodeData != null)
                    {
                        configureddPortIds.AddRange(configuredServiceNodeData.AccessPortData.Select(d => new { d.Port, d.Id }).ToList());
                    }

                    // Only configured connections that include this node are checked, and only
                    // XtranConnections are evaluated. If none are found, dontHandle stays false.
                    foreach (NCConnection connection in configuredService.ConnectionList.Where(c => c.ConnectedNodes.Contains(node)))
                    {
                        var xtranConnection = connection as XtranConnection;
                        {
                            if (xtranConnection != null)
                            {
                                // The connection is matched by Guid in the measured service. A
                                // connection missing from the measured service sets the flag at
                                // once.
                                if (measuredService.ConnectionList.Any(c => c.Guid.Equals(xtranConnection.Guid)))
                                {
                                    if (configuredNodeData.Equals(measuredNodeData))
                                    {
                                        // The flag is true when either port list is wholly
                                        // contained in the other, matched by port address and Id.
                                        // For example, configured {(P1,5)} against measured
                                        // {(P1,5),(P2,6)} gives a count of 1 equal to 1, so it is
                                        // true.
                                        dontHandle = configureddPortIds.Count(cp => measuredPortIds.Where(mp => mp.Port.Address.Equals(cp.Port.Address) && mp.Id.Equals(cp.Id)).Any()) == configureddPortIds.Count ||
                                            measuredPortIds.Count(mp => configureddPortIds.Where(cp => cp.Port.Address.Equals(mp.Port.Address) && cp.Id.Equals(mp.Id)).Any()) == measuredPortIds.Count;
                                        if (dontHandle)
                                        {
                                            break;
                                        }
                                    }
                                    else if (configureddPortIds.Count > 0)
                                    {
                                        // When the QoS data differ, having any configured port is
                                        // enough to set the flag.
                                        dontHandle = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    dontHandle = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // SetAllPortsUp comes from the configured service's creator and is called with
                // true.
                if (dontHandle)
                {
                    var serviceCreator = configuredService.GetScenarioCreator();
                    scenario.Combine(serviceCreator.SetAllPortsUp(node, true));
                }
            }
        }

        /// <summary>
        /// Returns true at the first service on the measured ring that is either absent from the
        /// configuration or not connected to the configured ring. An empty measured ring yields
        /// false.
        /// </summary>
        private bool HasRemovedServices(RingXtranConnection measuredRing, RingXtranConnection configuredRing,
                                        INetworkConfigurator owner)
        {
            foreach (IService measuredService in measuredRing.ConnectedServices)
            {
                IService configuredService = owner.FindNetworkElement<IService>(measuredService.Guid);

                if (configuredService == null || !configuredRing.ConnectedServices.Contains(configuredService))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirror of HasRemovedServices: collects the configured ring's services that are missing
        /// from the measured model or not connected to the measured ring. The caller uses the
        /// result as the ignore list.
        /// </summary>
        private static List<IService> GetServicesThatwereAddedToRing(IMeasuredModel measuredModel,
                                                                     RingXtranConnection configuredRing,
                                                                     RingXtranConnection measuredRing)
        {
            List<IService> toReturn = new List<IService>();
            foreach (IService configuredService in configuredRing.ConnectedServices)
            {
                IService measuredService = measuredModel.FindNetworkElement<IService>(configuredService.Guid);
                if (measuredService == null || !measuredRing.ConnectedServices.Contains(measuredService))
                {
                    toReturn.Add(configuredService);
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Rebuilds a ring's input and no-input pseudowire index lists on this node and sends them
        /// to the CSM with DataPwOnErps under the RAPS service's ring id. The result is empty when
        /// the node has no CSM, when the ring is null, or when the ring is not connected to the
        /// node. Otherwise DataPwOnErps is issued even if both lists end up empty.
        /// </summary>
        private Scenario UpdateDataPwOnErps(INode node, RingXtranConnection ringXtranConnection, List<IService> ignoreList)
        {
            Scenario scenario = new Scenario(node.Address, true);

            ICSM csm = node.CSM;
            if (csm != null)
            {
                List<int> inputPwIndexes = new List<int>();
                List<int> noInputPwIndexes = new List<int>();
                if (ringXtranConnection != null && ringXtranConnection.ConnectedNodes.Contains(node))
                {
                    //The ringports are determined by the input pw-index in the ring services -> rebuild the list of the ringports
                    foreach (ServiceNC service in ringXtranConnection.ConnectedServices.Where(service => !(service is ServiceRaps)))
                    {
                        // Services in the ignore list are matched to ring services by Guid, not by
                        // reference.
                        if ((service is ServiceRaps) || ignoreList.Any(ignoreService => ignoreService.Guid == service.Guid))
                        {
                            continue;
                        }

                        // Only pseudowires whose LSP runs over this ring are kept, and their order
                        // decides the roles: the first becomes input and the second no-input.
                        var pws = service.GetPseudoWiresForNode(node).Where(pw => pw.UsedLSP.Connections.Contains(ringXtranConnection)).ToList();
                       
                        if (pws.Count == 2)
                        {
                            // The index is taken from whichever end of the pseudowire is this
                            // node. For example, if the node is the source, SourcePwIndex is used;
                            // otherwise DestinationPwIndex is used.
                            inputPwIndexes.Add(pws[0].SourceNode == node ? pws[0].SourcePwIndex : pws[0].DestinationPwIndex);
                            noInputPwIndexes.Add(pws[1].SourceNode == node ? pws[1].SourcePwIndex : pws[1].DestinationPwIndex);
                        }

                        // On a subring, a single pseudowire contributes an input index only. Any
                        // other count, such as zero or three, adds nothing.
                        if (pws.Count == 1 && ringXtranConnection.IsSubring)
                        {
                            inputPwIndexes.Add(pws[0].SourceNode == node ? pws[0].SourcePwIndex : pws[0].DestinationPwIndex);
                        }
                    }

                    scenario.AddComment("LOAD: Updating port list for ring {0}", ringXtranConnection);
                    scenario.Combine(csm.DataPwOnErps(ringXtranConnection.RapsService.RingId, inputPwIndexes, noInputPwIndexes));

                    // A clear command for the ring follows only when protection is non-revertive
                    // and this node is the ring's protect node.
                    if (!ringXtranConnection.IsProtectionRevertive
                        && node.Equals(ringXtranConnection.ProtectNode))
                    {
                        scenario.Combine(csm.SendRingClearCommand(ringXtranConnection.RapsService.RingId));
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// For each port that GetPortsWithoutService reports, the node's own port with the same
        /// address is looked up. The port is set down only if that node port exists and carries no
        /// services. The down step is taken from the reported port object, not from the node's
        /// port. Unloaded services reach this method with a null configuredService.
        /// </summary>
        private void SetRemovedPortsDownIfNoServicesOnPort(INode node, Scenario scenario, IService measuredService,
                                                           IService configuredService)
        {
            foreach (INCPort port in GetPortsWithoutService(node, measuredService, configuredService))
            {
                INCPort configuredPort = node.FindPort(port.Address);
                if (configuredPort != null && configuredPort.Services.Count == 0)
                {
                    scenario.Combine(port.SetPortDown());
                }
            }
        }

        /// <summary>
        /// Used by the after-load phase, and passes true, unlike the after-unload phase.
        /// </summary>
        private void RemoveNonConfiguredVlansFromCSM(INode node, IMeasuredModel measuredModel, Scenario scenario)
        {
            ICSM csm = node.CSM;
            if (csm != null)
            {
                foreach (int vid in GetNonConfiguredVids(measuredModel, node, true))
                {
                    scenario.AddComment("MODIFY: Removing VLAN {0}", vid);
                    scenario.Combine(csm.RemoveVlan(vid, 0));
                }
            }
        }

        /// <summary>
        /// Adds port-up steps inside the CSM ports section. Every service in Load gets
        /// SetAllPortsUp, and each modified VLAN service with a changed version goes through
        /// SetPortsInService. The L3 START and STOP markers that follow form an empty section.
        /// </summary>
        private void SetAllPortsAdminStateUpAndEnableOnPwWhenPortConfigurationHasChanged(INode node,
                                                                                         IMeasuredModel measuredModel,
                                                                                         Scenario scenario,
                                                                                         INetworkConfigurator nc)
        {
            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_START_CSMPORTS));

            Dictionary<SubScenarioAction, List<IService>> serviceDict = GetServices(nc, node, measuredModel, true);

            foreach (IService configuredService in serviceDict[SubScenarioAction.Load])
            {
                var serviceCreator = configuredService.GetScenarioCreator();
                scenario.Combine(serviceCreator.SetAllPortsUp(node, true));
            }

            // OfType keeps only modified services that are VLAN services. The configured twin is
            // cast with as, so a non-VLAN twin becomes null and is skipped.
            foreach (IVlanService measuredService in serviceDict[SubScenarioAction.Modify].Where(s => s.IsMeasured).OfType<IVlanService>())
            {
                IVlanService configuredService = serviceDict[SubScenarioAction.Modify].FirstOrDefault(
                    s => !s.IsMeasured && s.Guid.Equals(measuredService.Guid)) as IVlanService;
                if (configuredService != null && !Equals(configuredService.VersionGuid, measuredService.VersionGuid))
                {
                    SetPortsInService(node, scenario, measuredService, configuredService);
                }
            }

            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_STOP_CSMPORTS));

            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_START_L3PORTS));
            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_STOP_L3PORTS));
        }

        /// <summary>
        /// Sets down ports left without services, inside the ports-disable section. Modified
        /// services are paired with their configured twin by Address here, not by Guid as
        /// elsewhere. Unloaded services are passed with no configured twin.
        /// </summary>
        private void SetAllUnusedPortsAdminStateDown(INode node, IMeasuredModel measuredModel, Scenario scenario,
                                                     INetworkConfigurator nc)
        {
            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_START_PORTS_DISABLE));

            Dictionary<SubScenarioAction, List<IService>> serviceDict = GetServices(nc, node, measuredModel, true);

            foreach (IService measuredService in serviceDict[SubScenarioAction.Modify].Where(s => s.IsMeasured))
            {
                IService configuredService = serviceDict[SubScenarioAction.Modify].FirstOrDefault(
                    s =>
                    !s.IsMeasured &&
                    s.Address.Equals(measuredService.Address));
                if (configuredService != null)
                {
                    SetRemovedPortsDownIfNoServicesOnPort(node, scenario, measuredService, configuredService);
                }
            }

            foreach (IService measuredService in serviceDict[SubScenarioAction.Unload])
            {
                SetRemovedPortsDownIfNoServicesOnPort(node, scenario, measuredService, null);
            }

            scenario.AddStep(new ScenarioSynchronisationStep(node.Address, NetworkConfigurator.SYNC_STOP_PORTS_DISABLE));
        }

        /// <summary>
        /// Aligns WAN shapers on this node. For each configured front port with a WAN link, the
        /// eight priorities 0 to 7 are compared between configured and measured bandwidth, each
        /// including reserved hitless bandwidth, and a shaper is created, removed or modified for
        /// each priority that differs. Measured WAN ports whose configured port is missing or
        /// unlinked then have their shapers removed. Nothing is produced without a CSM.
        /// </summary>
        private Scenario UpdateShapers(INode configuredNode, IMeasuredModel measuredModel)
        {
            Scenario scenario = new Scenario(configuredNode.Address, true);
            INode measuredNode = measuredModel.FindElement<INode>(configuredNode.Address);
            ICSM csm = configuredNode.CSM;
            if (csm != null)
            {
                foreach (INCPort configuredPort in configuredNode.PortList)
                {
                    IFrontPort configureWanPort = configuredPort as IFrontPort;
                    IWanLink configureWanLink = null;
                    if (configureWanPort != null)
                    {
                        configureWanLink = configureWanPort.MyLink as IWanLink;
                    }

                    if (configureWanPort != null && configureWanLink != null)
                    {
                        IFrontPort measuredWanPort = measuredModel.FindElement<IFrontPort>(configureWanPort.Address);
                        IWanLink measuredWanLink = measuredWanPort == null ? null : measuredWanPort.MyLink as IWanLink;

                        // A DCN bandwidth decrease is applied before the shaper changes, and an
                        // increase after them. For example, measured 10 and configured 4 triggers
                        // the earlier call, measured 4 and configured 10 the later one, and equal
                        // values neither. A missing measured link triggers both calls.
                        if (measuredWanLink == null || measuredWanLink.DcnBandwidthProfile.GetBandWidth() >
                            configureWanLink.DcnBandwidthProfile.GetBandWidth())
                        {
                            scenario.Combine(UpdateDcnBandwidthProfile(csm, configureWanPort));
                        }

                        for (int priority = 0; priority <= 7; priority++)
                        {
                            // Despite its name, measuredBandwidthProfile is computed from the
                            // configured port. The reserve profile comes from the measured port
                            // and is Empty when that port is null.
                            BandwidthProfile measuredBandwidthProfile =
                                GetWanPortBandwidthByPriority(
                                configureWanPort, priority);
                            BandwidthProfile measuredBandwidthProfileReserve =
                                GetWanPortBandwidthByPriority(measuredWanPort,
                                                              priority);

                            // Reserved hitless bandwidth, converted with ToNetworkBandwidth, is
                            // always added on the configured side. On the measured side it is
                            // added only when the measured port exists and has a link.
                            BandwidthProfile hitlessReservedBandwidthProfile = csm.GetReservedShaperBandwidthProfile(configureWanPort, priority, true);
                            hitlessReservedBandwidthProfile = hitlessReservedBandwidthProfile.ToNetworkBandwidth();
                            measuredBandwidthProfile = measuredBandwidthProfile.Add(hitlessReservedBandwidthProfile);
                            if (measuredWanPort != null && measuredWanPort.MyLink != null)
                            {
                                BandwidthProfile measuredReservedBandwidthProfile = csm.GetReservedShaperBandwidthProfile(measuredWanPort, priority, true).ToNetworkBandwidth();
                                measuredBandwidthProfileReserve = measuredBandwidthProfileReserve.Add(measuredReservedBandwidthProfile);
                            }

                            if (!measuredBandwidthProfile.Equals(measuredBandwidthProfileReserve))
                            {
                                ShaperConfigurationData csmData = new ShaperConfigurationData();
                                csmData.Port = configureWanPort;
                                csmData.Priority = priority;
                                csmData.BandwidthProfile = measuredBandwidthProfile;
                                // Branch order: if the measured side is Empty, the shaper is
                                // created; if the configured side is Empty, it is removed;
                                // otherwise it is modified. Both sides being Empty cannot reach
                                // here, because they would be equal.
                                if (measuredBandwidthProfileReserve.Equals(BandwidthProfile.Empty))
                                {
                                    scenario.AddComment("LOAD: Creating shaper for port {0}, priority {1}", configureWanPort, priority);
                                    scenario.Combine(csm.ConfigureShaper(csmData));
                                }
                                else if (measuredBandwidthProfile.Equals(BandwidthProfile.Empty))
                                {
                                    scenario.AddComment("LOAD: Removing shaper for port {0}, priority {1}", configureWanPort, priority);
                                    scenario.Combine(csm.RemoveShaper(csmData));
                                }
                                else
                                {
                                    scenario.AddComment("LOAD: Updating shaper for port {0}, priority {1}", configureWanPort, priority);
                                    scenario.Combine(csm.ModifyShaper(csmData));
                                }
                            }
                        }

                        if (measuredWanLink == null || measuredWanLink.DcnBandwidthProfile.GetBandWidth() <
                            configureWanLink.DcnBandwidthProfile.GetBandWidth())
                        {
                            scenario.Combine(UpdateDcnBandwidthProfile(csm, configureWanPort));
                        }
                    }
                }

                // The second pass covers links that exist only in the measured model. Each
                // non-empty priority is removed using the measured port and its measured
                // bandwidth.
                if (measuredNode != null)
                {
                    foreach (INCPort port in measuredNode.PortList)
                    {
                        IFrontPort measuredWanPort = port as IFrontPort;
                        IWanLink measuredWanLink = null;
                        if (measuredWanPort != null)
                        {
                            measuredWanLink = measuredWanPort.MyLink as IWanLink;
                        }

                        if (measuredWanPort != null && measuredWanLink != null)
                        {
                            IFrontPort configuredWanPort = configuredNode.FindPort(measuredWanPort.Address) as IFrontPort;
                            if (configuredWanPort == null || configuredWanPort.MyLink == null)
                            {
                                for (int priority = 0; priority <= 7; priority++)
                                {
                                    BandwidthProfile measuredBandwidthProfileReserve =
                                        GetWanPortBandwidthByPriority(measuredWanPort,
                                                                      priority);
                                    BandwidthProfile measuredReservedBandwidthProfile = csm.GetReservedShaperBandwidthProfile(measuredWanPort, priority, true);
                                    measuredReservedBandwidthProfile = measuredReservedBandwidthProfile.ToNetworkBandwidth();
                                    measuredBandwidthProfileReserve = measuredBandwidthProfileReserve.Add(measuredReservedBandwidthProfile);

                                    if (!measuredBandwidthProfileReserve.Equals(BandwidthProfile.Empty))
                                    {
                                        ShaperConfigurationData csmData = new ShaperConfigurationData();
                                        csmData.Port = measuredWanPort;
                                        csmData.Priority = priority;
                                        csmData.BandwidthProfile = measuredBandwidthProfileReserve;
                                        scenario.AddComment("LOAD: Removing shaper for port {0}, priority {1} -- link has been deleted.", measuredWanPort, priority);
                                        scenario.Combine(csm.RemoveShaper(csmData));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// Reads the reserved CIR at priorities 1, 2, 4 and 7, passing false, and passes them to
        /// ConfigureDcnBandwidths in the order 7, 4, 2, 1. The scenario is keyed on the port's
        /// NodeAddress.
        /// </summary>
        private Scenario UpdateDcnBandwidthProfile(ICSM csm, IFrontPort wanPort)
        {
            Scenario scenario = new Scenario(wanPort.NodeAddress, true);
            scenario.AddComment("LOAD: change DCN bandwidth for WAN port {0}", wanPort.Address);

            int cirPriority1 = csm.GetReservedShaperBandwidthProfile(wanPort, 1, false).Cir;
            int cirPriority2 = csm.GetReservedShaperBandwidthProfile(wanPort, 2, false).Cir;
            int cirPriority4 = csm.GetReservedShaperBandwidthProfile(wanPort, 4, false).Cir;
            int cirPriority7 = csm.GetReservedShaperBandwidthProfile(wanPort, 7, false).Cir;

            scenario.Combine(csm.ConfigureDcnBandwidths(wanPort, cirPriority7, cirPriority4, cirPriority2,
                                                        cirPriority1));
            return scenario;
        }

        /// <summary>
        /// Walks every LSP on each configured WAN link, for priorities 0 to 7. Where both bandwidth
        /// profiles are non-empty and the LSP termination label name differs between the configured
        /// and the measured policer, it adds comment entries only; it makes no CSM calls.
        /// </summary>
        private Scenario BeforeUpdatePolicers(INode configuredNode, IMeasuredModel measuredModel)
        {
            Scenario scenario = new Scenario(configuredNode.Address, true);

            if (configuredNode.CSM != null)
            {
                foreach (INCPort port in configuredNode.PortList)
                {
                    IFrontPort wanPort = port as IFrontPort;
                    IWanLink wanLink = null;
                    if (wanPort != null)
                    {
                        wanLink = wanPort.MyLink as IWanLink;
                    }

                    if (wanPort != null && wanLink != null)
                    {
                        foreach (ILSP configuredLsp in wanLink.LSPs)
                        {
                            for (int priority = 0; priority <= 7; priority++)
                            {
                                //Get the bandwidth according to LSP
                                BandwidthProfile configuredBandwidthProfile = configuredLsp.GetWanPortBandwidth(wanPort, priority);

                                //Get the assigned portbandwidth
                                BandwidthProfile measuredBandwidthProfile = BandwidthProfile.Empty;
                                ILSP measuredLsp = GetMeasuredLsp(configuredLsp, measuredModel);
                                IFrontPort measuredWanPort = null;
                                // The measured side is considered only when the measured LSP
                                // exists and this node is one of the configured LSP's edge nodes.
                                // Otherwise the measured bandwidth stays Empty and no label
                                // comparison is made.
                                if (measuredLsp != null && configuredLsp.EdgeNodes.Contains(configuredNode))
                                {
                                    measuredWanPort =
                                                      measuredModel.FindElement<IFrontPort>(wanPort.Address);
                                    if (measuredWanPort != null && measuredWanPort.MyLink != null)
                                    {
                                        measuredBandwidthProfile = measuredLsp.GetWanPortBandwidth(measuredWanPort,
                                                                                                                priority);
                                    }
                                }

                                //Was the lspbased labelname changed
                                WanPolicerConfigurationData csmWanPolicer = configuredLsp.GetWanPolicerConfigurationData(wanPort, priority, configuredBandwidthProfile);
                                if (measuredLsp != null && measuredWanPort != null)
                                {
                                    if (!measuredBandwidthProfile.Equals(BandwidthProfile.Empty) && !configuredBandwidthProfile.Equals(BandwidthProfile.Empty))
                                    {
                                        WanPolicerConfigurationData measuredCsmWanPolicer = measuredLsp.GetWanPolicerConfigurationData(measuredWanPort, priority, measuredBandwidthProfile);

                                        if (csmWanPolicer.LspTermination.LabelName != measuredCsmWanPolicer.LspTermination.LabelName)
                                        {
                                            scenario.AddComment("MODIFY: Remove changed LSP labels for policer on port {0}, priority {1}, connection {2} ({3} --> {4}), indexes: {5} --> {6}", wanPort, priority, configuredLsp.ConnectionsString, measuredCsmWanPolicer.LspTermination.LabelName, csmWanPolicer.LspTermination.LabelName, measuredCsmWanPolicer.LspTermination.QosLspIndex, csmWanPolicer.LspTermination.QosLspIndex);
                                            scenario.AddComment("PLACEHOLDER");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// LSP-based policers are handled before pseudowire-based ones, and both only when the node
        /// has a CSM.
        /// </summary>
        private Scenario UpdatePolicers(INode node, IMeasuredModel measuredModel, INetworkConfigurator owner)
        {
            Scenario scenario = new Scenario(node.Address, true);

            ICSM csm = node.CSM;
            if (csm != null)
            {
                scenario.Combine(GetLspBasedPolicers(node, measuredModel, csm));
                scenario.Combine(GetPseudoWireBasedPolicers(node, measuredModel, csm));
            }

            return scenario;
        }

        /// <summary>
        /// Collects the pseudowires on the configured node and on the measured node, then splits
        /// them with PseudoWireEqualityComparer. Removed pseudowires are measured only; added ones
        /// are configured only; modified ones are in both and are taken from the configured side,
        /// because Intersect yields elements of its first sequence. Except and Intersect also
        /// collapse duplicates under the comparer. Removals are combined first, then modifications,
        /// then additions.
        /// </summary>
        private Scenario GetPseudoWireBasedPolicers(INode node, IMeasuredModel measuredModel, ICSM csm)
        {
            Scenario scenario = new Scenario(node.Address, true);

            var measuredNode = measuredModel.FindElement<INode>(node.Address);
            var confPseudoWiresOnNode = GetPseudoWiresForNode(node);
            // When the node is absent from the measured model, every configured pseudowire counts
            // as added.
            var measPseudoWiresOnNode = measuredNode == null ? new List<IPseudoWire>() : GetPseudoWiresForNode(measuredNode);

            var comparer = new PseudoWireEqualityComparer();
            var removedPws = measPseudoWiresOnNode.Except(confPseudoWiresOnNode, comparer);
            var modifiedPws = confPseudoWiresOnNode.Intersect(measPseudoWiresOnNode, comparer);
            var addedPws = confPseudoWiresOnNode.Except(measPseudoWiresOnNode, comparer);

            scenario.Combine(GetPseudoWireBasedPolicersForRemovedPseudowires(measuredNode, csm, removedPws));
            scenario.Combine(GetPseudoWireBasedPolicersForModifiedPseudowires(node, measuredModel, csm, modifiedPws));
            scenario.Combine(GetPseudoWireBasedPolicersForAddedPseudowires(node, csm, addedPws));

            return scenario;
        }

        private Scenario GetPseudoWireBasedPolicersForRemovedPseudowires(INode measuredNode, ICSM csm, IEnumerable<IPseudoWire> measuredPseudoWires)
        {
            // The empty Scenario here is built without a node address, unlike the other results.
            if (measuredNode == null)
            {
                return new Scenario();
            }
            Scenario scenario = new Scenario(measuredNode.Address, true);
            foreach (var pw in measuredPseudoWires)
            {
                // WAN ports are taken from the measured node, so the policers removed are the
                // measured ones. Policers with an Empty bandwidth profile are skipped.
                foreach (var wanPort in GetWanPortFromNodeForPseudoWire(measuredNode, pw))
                {
                    var csmWanPolicer = pw.GetWanPolicerConfigurationData(wanPort);
                    if (csmWanPolicer != null && !csmWanPolicer.BandwidthProfile.Equals(BandwidthProfile.Empty))
                    {
                        scenario.AddComment("UNLOAD: Removing PW policer for port {0}, priority {1}, PseudoWire={2}", wanPort, csmWanPolicer.Priority, pw);
                        scenario.Combine(csm.RemoveWanPolicer(csmWanPolicer));
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// Creates a policer on each of this node's WAN ports used by the pseudowire's LSP,
        /// skipping null or Empty-bandwidth policer data.
        /// </summary>
        private Scenario GetPseudoWireBasedPolicersForAddedPseudowires(INode node, ICSM csm, IEnumerable<IPseudoWire> pseudoWires)
        {
            Scenario scenario = new Scenario(node.Address, true);
            foreach (var pw in pseudoWires)
            {
                foreach (var wanPort in GetWanPortFromNodeForPseudoWire(node, pw))
                {
                    var csmWanPolicer = pw.GetWanPolicerConfigurationData(wanPort);
                    if (csmWanPolicer != null && !csmWanPolicer.BandwidthProfile.Equals(BandwidthProfile.Empty))
                    {
                        scenario.AddComment("LOAD: Creating PW policer for port {0}, priority {1}, PseudoWire={2}", wanPort, csmWanPolicer.Priority, pw);
                        scenario.Combine(csm.ConfigureWanPolicer(csmWanPolicer));
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// For each pseudowire present on both sides, the measured counterpart is found and each
        /// WAN port is compared. A policer is handled only when both sides exist with non-empty
        /// bandwidth. The first matching case wins: a connection needing a full reload, a changed
        /// LSP label, or a changed priority each remove the measured policer and configure the new
        /// one; a bandwidth change alone modifies it in place. Policers that are Empty on one side
        /// are not touched here.
        /// </summary>
        private Scenario GetPseudoWireBasedPolicersForModifiedPseudowires(INode node, IMeasuredModel measuredModel, ICSM csm,
                                                                  IEnumerable<IPseudoWire> pseudoWires)
        {
            Scenario scenario = new Scenario(node.Address, true);

            foreach (var pw in pseudoWires)
            {
                var wanPorts = GetWanPortFromNodeForPseudoWire(node, pw).ToList();
                var measuredNode = measuredModel.FindElement<INode>(node.Address);
                // The measured pseudowire must be found, since its UsedLSP is read right away.
                var measuredPw = measuredModel.FindPseudoWire(measuredNode, pw);
                bool anyConnectionNeedsFullReload = AnyConnectionNeedsFullReload(node, pw.UsedLSP, measuredPw.UsedLSP);
                foreach (var wanPort in wanPorts)
                {
                    // The measured port is looked up by the configured port's Address, so the
                    // measured policer is built against the measured model's port object.
                    var port = measuredModel.FindElement<IFrontPort>(wanPort.Address);
                    var confPolicer = pw.GetWanPolicerConfigurationData(wanPort);
                    var measPolicer = measuredPw.GetWanPolicerConfigurationData(port);

                    if (confPolicer != null && measPolicer != null && !confPolicer.BandwidthProfile.Equals(BandwidthProfile.Empty) && !measPolicer.BandwidthProfile.Equals(BandwidthProfile.Empty))
                    {
                        if (anyConnectionNeedsFullReload)
                        {
                            scenario.AddComment("MODIFY: Reload changed LSP labels for PW policer on port {0}, priority {1}, PseudoWire={2}", wanPort, confPolicer.Priority, pw);
                            scenario.Combine(csm.RemoveWanPolicer(measPolicer));
                            scenario.Combine(csm.ConfigureWanPolicer(confPolicer));
                        }
                        else if (IsLspLabelChanged(confPolicer, measPolicer))
                        {
                            scenario.AddComment("MODIFY: Recreate changed LSP labels for PW policer on port {0}, priority {1}, PseudoWire={2} ({3} --> {4})", wanPort, confPolicer.Priority, pw, measPolicer.LspTermination.LabelName, confPolicer.LspTermination.LabelName);
                            scenario.Combine(csm.RemoveWanPolicer(measPolicer));
                            scenario.Combine(csm.ConfigureWanPolicer(confPolicer));
                        }
                        else if (confPolicer.Priority != measPolicer.Priority)
                        {
                            scenario.AddComment("MODIFY: Recreate changed Priority for PW policer on port {0}, priority {1} --> {4}, PseudoWire={2} ({3})", wanPort, measPolicer.Priority, pw, confPolicer.BandwidthProfile, confPolicer.Priority);
                            scenario.Combine(csm.RemoveWanPolicer(measPolicer));
                            scenario.Combine(csm.ConfigureWanPolicer(confPolicer));
                        }
                        else if (!confPolicer.BandwidthProfile.Equals(measPolicer.BandwidthProfile))
                        {
                            scenario.AddComment("MODIFY: Updating PW policer for port {0}, priority {1}, PseudoWire={2} ({3} --> {4})", wanPort, confPolicer.Priority, pw, measPolicer.BandwidthProfile, confPolicer.BandwidthProfile);
                            scenario.Combine(csm.ModifyWanPolicer(confPolicer));
                        }
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// Compares label names with the string == operator, which is ordinal and treats two nulls
        /// as equal.
        /// </summary>
        private bool IsLspLabelChanged(WanPolicerConfigurationData confPolicer, WanPolicerConfigurationData measPolicer)
        {
            return !(confPolicer.LspTermination.LabelName == measPolicer.LspTermination.LabelName);
        }

        /// <summary>
        /// With an interface-typed node, == compares references, so only ports whose Node is this
        /// exact object qualify. Null entries in LinkPorts are skipped by the null-conditional
        /// operator.
        /// </summary>
        private IEnumerable<IFrontPort> GetWanPortFromNodeForPseudoWire(INode node, IPseudoWire pw)
        {
            return pw.UsedLSP.LinkPorts.Where(p => p?.Node == node);
        }

        /// <summary>
        /// Follows each front port's WAN link to its shared LSPs, keeps those whose UsedNodeIds
        /// contain this node's NodeId, and flattens their pseudowires. A pseudowire reached through
        /// two links appears twice; the Except and Intersect calls in GetPseudoWireBasedPolicers
        /// collapse such duplicates.
        /// </summary>
        private List<IPseudoWire> GetPseudoWiresForNode(INode node)
        {
            return node.PortList.OfType<IFrontPort>().Select(p => p.MyLink).OfType<IWanLink>()
                .SelectMany(link => link.LSPs.SharedLsps()).Where(lsp => IsNodeInvolvedForLsp(node, lsp))
                .SelectMany(lsp => lsp.PseudoWires).ToList();
        }

        private bool IsNodeInvolvedForLsp(INode node, ILSP lsp)
        {
            return lsp.UsedNodeIds.Contains(node.NodeId);
        }

        /// <summary>
        /// Aligns policers for the private LSPs on each WAN link, for priorities 0 to 7. When both
        /// sides are non-empty and a connection needs a full reload, the measured bandwidth is
        /// treated as Empty, so the create branch below reconfigures the policer without removing
        /// it first. When only the label changed, the policer is removed and configured here and
        /// marked as reloaded. Any other difference falls through to create, remove or modify.
        /// </summary>
        private Scenario GetLspBasedPolicers(INode node, IMeasuredModel measuredModel, ICSM csm)
        {
            Scenario scenario = new Scenario(node.Address, true);

            foreach (INCPort port in node.PortList)
            {
                IFrontPort wanPort = port as IFrontPort;
                IWanLink wanLink = null;
                if (wanPort != null)
                {
                    wanLink = wanPort.MyLink as IWanLink;
                }

                //So, this port is a wan port and has a wanlink
                if (wanPort != null && wanLink != null)
                {
                    foreach (ILSP lsp in wanLink.LSPs.PrivateLsps())
                    {
                        ILSP measuredLsp = GetMeasuredLsp(lsp, measuredModel);
                        IFrontPort measuredWanPort = null;
                        bool anyConnectionNeedsFullReload = false;
                        if (measuredLsp != null)
                        {
                            measuredWanPort =
                              measuredModel.FindElement<IFrontPort>(wanPort.Address);
                            // The full-reload check is made only when the measured LSP exists;
                            // otherwise it stays false.
                            anyConnectionNeedsFullReload = AnyConnectionNeedsFullReload(node, lsp, measuredLsp);
                        }

                        for (int priority = 0; priority <= 7; priority++)
                        {
                            BandwidthProfile configuredBandwidthProfile = lsp.GetWanPortBandwidth(wanPort, priority);
                            BandwidthProfile measuredBandwidthProfile = BandwidthProfile.Empty;
                            // measuredWanPort is set only when measuredLsp was found, so
                            // measuredLsp is non-null inside this block.
                            if (measuredWanPort != null && measuredWanPort.MyLink != null)
                            {
                                measuredBandwidthProfile = measuredLsp.GetWanPortBandwidth(measuredWanPort,
                                                                                           priority);
                            }
                            bool isReloaded = false;
                            
                            var confWanPolicer = lsp.GetWanPolicerConfigurationData(wanPort, priority, configuredBandwidthProfile);
                            if (measuredLsp != null && !configuredBandwidthProfile.Equals(BandwidthProfile.Empty) && !measuredBandwidthProfile.Equals(BandwidthProfile.Empty))
                            {
                                if (anyConnectionNeedsFullReload)
                                {
                                    scenario.AddComment("MODIFY: Reload changed LSP labels for LSP policer on port {0}, priority {1}, connection {2}", wanPort, priority, lsp.ConnectionsString);
                                    // For example, with configured bandwidth X and measured Y,
                                    // forcing the measured side to Empty makes the later
                                    // comparison differ. The create branch then issues
                                    // ConfigureWanPolicer.
                                    measuredBandwidthProfile = BandwidthProfile.Empty;
                                }
                                else
                                {
                                    var measuredWanPolicer = measuredLsp.GetWanPolicerConfigurationData(measuredWanPort, priority, measuredBandwidthProfile);
                                    if (confWanPolicer.LspTermination.LabelName != measuredWanPolicer.LspTermination.LabelName)
                                    {
                                        scenario.AddComment("MODIFY: Recreate changed LSP labels for LSP policer on port {0}, priority {1}, connection {2} (Services={3}) ({4} --> {5})", wanPort, priority, lsp.ConnectionsString, lsp.ServicesString, measuredWanPolicer.LspTermination.LabelName, confWanPolicer.LspTermination.LabelName);
                                        //Remove the measured policer and add the configured ones.
                                        scenario.Combine(csm.RemoveWanPolicer(measuredWanPolicer));
                                        scenario.Combine(csm.ConfigureWanPolicer(confWanPolicer));

                                        isReloaded = true;
                                    }
                                }
                            }

                            // The reloaded flag keeps a label-driven remove and configure from
                            // being followed by a second create or modify on the same priority.
                            if (!isReloaded && !configuredBandwidthProfile.Equals(measuredBandwidthProfile))
                            {
                                if (measuredBandwidthProfile.Equals(BandwidthProfile.Empty))
                                {
                                    scenario.AddComment("LOAD: Creating LSP policer for port {0}, priority {1}, connection {2} (Services={3})", wanPort, priority, lsp.ConnectionsString, lsp.ServicesString);
                                    scenario.Combine(csm.ConfigureWanPolicer(confWanPolicer));
                                }
                                else if (configuredBandwidthProfile.Equals(BandwidthProfile.Empty))
                                {
                                    scenario.AddComment("LOAD: Removing LSP  policer for port {0}, priority {1}, connection {2} (Services={3})", wanPort, priority, lsp.ConnectionsString, lsp.ServicesString);
                                    // Removal is issued with the configured policer data, which
                                    // was built with the configured Empty bandwidth profile.
                                    scenario.Combine(csm.RemoveWanPolicer(confWanPolicer));
                                }
                                else
                                {
                                    scenario.AddComment("LOAD: Updating LSP policer for port {0}, priority {1}, connection {2} (Services={3})", wanPort, priority, lsp.ConnectionsString, lsp.ServicesString);
                                    scenario.Combine(csm.ModifyWanPolicer(confWanPolicer));
                                }
                            }
                        }
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// Zip pairs connections by position and stops at the shorter list, so extra connections on
        /// either side are never checked. Two empty lists give false.
        /// </summary>
        private bool AnyConnectionNeedsFullReload(INode node, ILSP lsp, ILSP measLsp)
        {
            return lsp.Connections.Zip(measLsp.Connections, (x, y) => x.NeedsFullReloadForModification(node, y)).Any(needsReload => needsReload);
        }

        /// <summary>
        /// Finds the measured connection by the Guid of the configured LSP's Connection and asks it
        /// for the matching LSP. Returns null when the connection is not in the measured model.
        /// </summary>
        private ILSP GetMeasuredLsp(ILSP configuredlsp, IMeasuredModel measuredModel)
        {
            IXtranConnection measuredConnection = measuredModel.FindNetworkElement<IXtranConnection>(configuredlsp.Connection.Guid);

            if (measuredConnection != null)
            {
                return measuredConnection.FindLspFromOtherLsp(configuredlsp);
            }

            return null;
        }

        /// <summary>
        /// Sums the shaper bandwidth of every service on each LSP of the port's WAN link whose
        /// ServicePriority equals the given priority. Returns Empty for a null port or a port
        /// without a WAN link. Distinct applies per LSP, so a service on two LSPs adds its
        /// bandwidth once for each LSP. For example, with services at priority 3 of 2 and 5 on one
        /// LSP, priority 3 yields their sum of 7.
        /// </summary>
        private BandwidthProfile GetWanPortBandwidthByPriority(IFrontPort wanPort, int priority)
        {
            BandwidthProfile toReturn = BandwidthProfile.Empty;
            if (wanPort != null)
            {
                IWanLink wanLink = wanPort.MyLink as IWanLink;
                if (wanLink != null)
                {
                    foreach (ILSP lsp in wanLink.LSPs)
                    {
                        foreach (IService service in lsp.Connections.SelectMany(c => c.ConnectedServices).Distinct())
                        {
                            if (service.ServicePriority == priority)
                            {
                                toReturn = toReturn.Add(service.GetShaperBandwidthForWanPort(wanPort, lsp));
                            }
                        }
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Configured VLAN services from the handler that are not child services, not RAPS, and
        /// have a service endpoint on the element, passed through the Xtran filter with false.
        /// </summary>
        protected override List<VlanService> GetConfiguredServicesForElement(IElementNc element)
        {
            return XtranServiceBaseLoadHelper.FilterXtranServices(
                serviceTypeEthernetHandler.GetAllServices<VlanService>().Where(
                    service =>
                    !service.IsChildService &&
                    !(service is ServiceRaps) &&
                    service.GetInvolvedNodesWithServiceEndPoints().Contains(element)).ToList(), false).ToList();
        }

        /// <summary>
        /// Same selection as the configured side, but drawn from the measured model; the model must
        /// also be an INetworkElementContainer.
        /// </summary>
        protected override List<VlanService> GetMeasuredServicesForElement(IMeasuredModel measuredModel,
                                                                           IElementNc element)
        {
            return XtranServiceBaseLoadHelper.FilterXtranServices(
                (measuredModel as INetworkElementContainer).GetElements<VlanService>().Where(
                    service =>
                    !service.IsChildService &&
                    !(service is ServiceRaps) &&
                    service.GetInvolvedNodesWithServiceEndPoints().Contains(element)).ToList(), false).ToList();
        }

        /// <summary>
        /// Merges the VLAN ids each service uses on the element, skipping 4097 and keeping the
        /// first occurrence of each id in order. For example, services using {10,20} and
        /// {20,4097,30} give {10,20,30}. A null element gives an empty list, and the element is
        /// cast to INode for the lookup.
        /// </summary>
        protected override List<int> GetVids(IEnumerable<VlanService> serviceList, IElementNc element)
        {
            if (element == null)
            {
                return new List<int>();
            }
            List<int> toReturn = new List<int>();
            foreach (VlanService vService in serviceList)
            {
                foreach (int vid in vService.GetUsedVlanIdsFor(element as INode))
                {
                    if (vid != 4097)
                    {
                        toReturn.AddIfNotInList(vid);
                    }
                }
            }
            return toReturn;
        }
    }
}
