/*
 * Registers MSTP as a protocol type and works out what an MSTP preload must change on a node.
 * GetDefaultProtocol creates no protocol, but it attaches each new child VLAN service to the CIST
 * instances that already carry its parent. GetPreLoadScenario compares the configured model with
 * the measured model for one L2CP-capable node. It gathers ring protection ports from each side,
 * and WAN port labels through GetWanPortLabels. It then loads or unloads only the differences on
 * the configured node.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Scenarios;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    public class MstpType : ProtocolType
    {   
        public MstpType(BELROBEX.NetworkConfigurator.Interface.INetworkElementContainer nc)
            : base(nc, MSTP.ProtocolTypeName)
        {
        }

        /// <summary>
        /// Work happens only when newElement is a service-address element that is a child
        /// IVlanService with a non-null parent. The returned list is empty in every case, so the
        /// method acts only through AddVlanService.
        /// </summary>
        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            if(newElement.AddressType == AddressType.ServiceAddress)
            {
                IVlanService newVlanService = newElement as IVlanService;

                if (newVlanService != null && newVlanService.IsChildService)
                {
                    MethodResult result = MethodResult.OK;
                    IService parentService = newVlanService.ParentService;
                    if(parentService != null)
                    {
                        // ToList fixes the set of matching MSTP instances before any
                        // AddVlanService call runs, so changes to ProtocolList during the loop do
                        // not disturb the enumeration.
                        foreach (MSTP mstp in NetworkConfigurator.ProtocolList.OfType<MSTP>().Where(p => p.CIST && p.ProtocolServices.Contains(parentService)).ToList())
                        {
                            mstp.AddVlanService(newVlanService, ref result, null);
                        }
                    }
                }
            }
            
            return new List<INCProtocol>();
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            return null;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            return new Scenario(node.Address, true);
        }
        
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }

        /// <summary>
        /// The scenario holds only the PreLoad sub-scenario and whatever the load and unload calls
        /// combine into it. An element that is not an IL2CPEnabledElement gets the bare scenario
        /// with no sub-scenarios.
        /// </summary>
        public override Scenario GetPreLoadScenario(ILoadableElementNC element, IMeasuredModel measuredModel)
        {
            Scenario result = new Scenario(element.Address, true);

            IL2CPEnabledElement configuredNode = element as IL2CPEnabledElement; //we must call element type specific methods
            if (configuredNode != null)
            {
                MethodResult methodResult = MethodResult.OK;
                result.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.PreLoad, Address));

                var mstpInstances = NetworkConfigurator.ProtocolList.OfType<MSTP>().Where(p => p.IsRelatedToLoadableElement(element)).ToList();

                // Each service of the configured CIST instances is counted once when the
                // configured-side labels are built.
                var cistServicesToChange = mstpInstances.Where(p => p.CIST).ToList().SelectMany(r => r.ProtocolServices).Distinct().ToList();
                var oldWanPortLabels = GetWanPortLabels(configuredNode, cistServicesToChange);

                var ringProtectionOldPorts = mstpInstances.SelectMany(p => p.L2CpBePorts).Union(mstpInstances.SelectMany(p => p.L2CpPorts)).Distinct().
                    Where(e => e.IsL2CPPortForOwner(configuredNode)).ToList();

                var measuredNode = measuredModel.FindElement<INode>(configuredNode.Address);

                // If measuredNode is null, GetWanPortLabels below returns an empty list for the
                // measured side.
                var measuredMstpInstances = measuredModel.ProtocolList.OfType<MSTP>().Where(p => p.IsRelatedToLoadableElement((ILoadableElementNC)measuredNode)).ToList();

                var cistMeasuredMstpInstances = measuredMstpInstances.Where(p => p.CIST).ToList();
                List<Guid> cistServicesGuidToLoad = new List<Guid>();
                if (cistMeasuredMstpInstances.Any())
                {
                    // Child services that are not also parents are dropped, and the remaining
                    // GUIDs are resolved back into services of the measured model.
                    cistServicesGuidToLoad = cistMeasuredMstpInstances.SelectMany(p => p.GetDependentNetworkElements<IService>(AddressType.ServiceAddress)).
                        Where(s => (s.IsParentService || !s.IsChildService)).Select(s => s.Guid).Distinct().ToList();
                }
                List<IService> cistServicesToDelete = measuredModel.FindElements<IService>(cistServicesGuidToLoad, ref methodResult);
                var newWanPortLabels = GetWanPortLabels(measuredNode, cistServicesToDelete);
                var ringProtectionNewPorts = measuredMstpInstances.SelectMany(p => p.L2CpBePorts).Union(measuredMstpInstances.SelectMany(p => p.L2CpPorts)).Distinct().
                    Where(e => e.IsL2CPPortForOwner(measuredNode)).ToList();

                // Labels are compared by PortLabels equality. With configured labels {A, B} and
                // measured labels {B, C}, A is loaded, C is unloaded and B is left alone.
                List<PortLabels> wanPortLabelsToLoad = oldWanPortLabels.Except(newWanPortLabels).ToList();
                List<PortLabels> wanPortLabelsToUnload = newWanPortLabels.Except(oldWanPortLabels).ToList();

                if (!ringProtectionOldPorts.ToAddressList().IsEqualCollection(ringProtectionNewPorts.ToAddressList())) //different ring, ringbe portlist, we must load ring protection on the node before we delete any MSTP instance
                {
                    result.Combine(configuredNode.LoadMSTPRingProtection(ringProtectionOldPorts, new List<PortLabels>()));
                }

                // Stale measured labels are unloaded before the configured ones are loaded, and
                // both steps follow any ring protection load.
                if (wanPortLabelsToUnload.Any())
                {
                    result.Combine(configuredNode.UnloadMSTPWanPortLabels(wanPortLabelsToUnload));
                }
                
                if(wanPortLabelsToLoad.Any())
                {
                    result.Combine(configuredNode.LoadMSTPWanPortLabels(wanPortLabelsToLoad));
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one PortLabels entry per pseudo-wire for each connection port of node that sits
        /// on a WAN link, scanning only services that support L2CP. A null node gives an empty
        /// list.
        /// </summary>
        private List<PortLabels> GetWanPortLabels(INode node, List<IService> services)
        {
            var result = new List<PortLabels>();

            if(node == null)
            {
                return result;
            }

            foreach (var service in services.Where(s => s.SupportsL2CP()).ToList())
            {

                foreach (var port in service.GetConnectionPortsInNode(node))
                {

                    foreach (var pw in service.GetPseudoWiresForPort(port))
                    {
                        // A port that is not a front port, or whose link is not an IWanLink,
                        // produces no entry.
                        IFrontPort frontPort = port as IFrontPort;
                        IWanLink wanLink = null;

                        if (frontPort != null)
                        {
                            wanLink = frontPort.MyLink as IWanLink;
                        }

                        if (wanLink != null)
                        {
                            // The label taken depends on direction: when node is the pseudo-wire's
                            // source the remote label is used, otherwise the local one.
                            int pwLabel = pw.SourceNode == node ? pw.RemoteLabel : pw.LocalLabel;
                            int lspLabel = pw.UsedLSP.GetIncomingLabel(wanLink, port.Node);
                            // An incoming label of -1 on the used LSP falls back to its protection
                            // LSP. If there is no protection LSP, the entry is still added with
                            // -1.
                            if(lspLabel == -1 )
                            {
                                var protectionLsp = pw.UsedLSP.ProtectionLsp;
                                if (protectionLsp != null)
                                {
                                    lspLabel = protectionLsp.GetIncomingLabel(wanLink, port.Node);
                                }
                            }

                            result.Add(new PortLabels()
                            {
                                Port = port,
                                PwLabel = pwLabel,
                                LspLabel = lspLabel
                            });
                        }

                    }
                }
            }

            return result;
        }
    }
}
