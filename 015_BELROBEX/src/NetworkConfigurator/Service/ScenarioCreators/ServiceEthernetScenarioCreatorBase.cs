/*
 * Builds Scenario step lists that attach an Ethernet service's ports on a node to the service
 * VLAN, or set them to admit all frames when the service is not VLAN-based, and that undo this on
 * teardown. Most public overrides first take the generic steps from ServiceScenarioCreator and
 * then combine the Ethernet-specific ones; SetPortsNotInService instead puts VLAN removal ahead of
 * the base steps. The VLAN and tagging steps touch only inserted Ethernet service ports whose
 * LoadOwner is the given node, and they add nothing when the node has no CSM.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using static BELROBEX.NetworkConfigurator.Layer2.ExternalLan;
using BELROBEX.NetworkConfigurator.Service;
using static BELROBEX.NetworkConfigurator.Service.EthernetDefines;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    /// <summary>
    /// The type parameter lets subclasses work with a more specific Ethernet service interface
    /// while still reading the tag/untag map through Service.
    /// </summary>
    public abstract class ServiceEthernetScenarioCreatorBase<TIServiceEthernet> : ServiceScenarioCreator<TIServiceEthernet> where TIServiceEthernet : IServiceEthernet
    {
        public ServiceEthernetScenarioCreatorBase(TIServiceEthernet service)
            : base(service)
        {
        }

        /// <summary>
        /// Filters the service's inserted ports down to INCPortServiceEthernet instances. Callers
        /// cast each one back to that type in their foreach loops, which is safe because the filter
        /// already guarantees the type.
        /// </summary>
        private IEnumerable<INCPort> InsertedEthernetPorts
        {
            get
            {
                return Service.InsertedPorts.OfType<INCPortServiceEthernet>();
            }
        }

        /// <summary>
        /// Set all service ports not. in service.
        /// </summary>
        public override Scenario SetPortsNotInService(INode node)
        {
            // The VLAN-removal steps are combined before the base steps, so the base's port
            // changes come after the ports have left the VLAN.
            var scenario = new Scenario(node.Address, true);

            scenario.Combine(RemoveAllPortsFromVlan(node));
            scenario.Combine(base.SetPortsNotInService(node));

            return scenario;
        }

        /// <summary>
        /// Produces an empty scenario for the node when the service is not VLAN-based or the node
        /// has no CSM. Otherwise it adds one removal per matching port, using the VLAN ID that the
        /// service resolves for this node.
        /// </summary>
        public Scenario RemoveAllPortsFromVlan(INode node)
        {
            var scenario = new Scenario(node.Address, true);
            if (Service.IsVlanBased)
            {
                ICSM csm = node.CSM;
                if (csm != null)
                {
                    var ports = InsertedEthernetPorts.Where(port => port.LoadOwner.Equals(node));
                    foreach (INCPortServiceEthernet port in ports)
                    {
                        scenario.AddComment("LOAD: Adding port {0} to VLAN {1}", port, Service.GetVlanIdForElement(node));

                        scenario.Combine(csm.RemovePortFromVlan(port, Service.GetVlanIdForElement(node), !Service.IsVlanBased));
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// The base steps come first; only after them are the node's ports placed in the VLAN or
        /// set to admit all.
        /// </summary>
        public override Scenario SetAllPortsUp(INode node, bool afterErpsLoad)
        {
            var scenario = base.SetAllPortsUp(node, afterErpsLoad);

            scenario.Combine(LoadPortToVlan(node));

            return scenario;
        }

        public override Scenario SetAllPortsDown(INode node, INetworkConfigurator nc)
        {
            Scenario scenario = base.SetAllPortsDown(node, nc);

            // AdmitAll port is needed to remove them from the VLAN after service.
            scenario.Combine(SetAdmitAllForPortsWithoutVlanForRemovedService(node, nc));

            return scenario;
        }

        /// <summary>
        /// Sets the port to admitt all.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="nc">The nc.</param>
        private Scenario SetAdmitAllForPortsWithoutVlanForRemovedService(INode node, INetworkConfigurator nc)
        {
            var scenario = new Scenario(node.Address, true);

            // Only vlan-based service need to remove ports from vlan.
            if (Service.IsVlanBased)
            {
                // Only set admit all for element ports involved in vlan service.
                foreach (INCPort port in Service.AllInvolvedPorts.Where(p => p.LoadOwner.Equals(node)))
                {
                    // Ports with no ConfiguredPort are skipped. Ports that still carry a user
                    // VLAN-based service also keep their current acceptable frame type.
                    if (port.ConfiguredPort != null &&
                        !port.ConfiguredPort.HasUserVlanBasedServiceConfigured())
                    {
                        // Only ports without a user vlan-based service configured.
                        scenario.Combine(port.SetAcceptableFrameType(TrunkingMode.All));
                    }
                }
            }
            return scenario;
        }

        /// <summary>
        /// Chooses between two paths by IsVlanBased. A VLAN-based service adds each port to the
        /// VLAN and then loads its tag/untag conversion settings. A non-VLAN-based service only
        /// sets each port to admit all frames.
        /// </summary>
        private Scenario LoadPortToVlan(INode node)
        {
            var scenario = new Scenario(node.Address, true);

            TIServiceEthernet service = Service;

            if (service.IsVlanBased)
            {
                ICSM csm = node.CSM;
                if (csm != null)
                {
                    var ports = InsertedEthernetPorts.Where(port => port.LoadOwner.Equals(node));
                    foreach (INCPortServiceEthernet port in ports)
                    {
                        scenario.AddComment("LOAD: Adding port {0} to VLAN {1}", port, Service.GetVlanIdForElement(node));

                        // VLAN membership is loaded before the tagging options, so the conversion
                        // settings below target a VLAN the port already belongs to.
                        scenario.Combine(csm.LoadPortToVLan(port, Service.GetVlanIdForElement(node), true));

                        // CSM must also configure priority and untagging properties on ports
                        scenario.AddComment("Load VLAN Tagging/Untagging options for port {0}", port);
                        scenario.Combine(VlanTaggingUntaggingLoad(csm, node, port));
                    }
                }
            }
            else
            {
                ICSM csm = node.CSM;
                // Not Vlan-based
                if (csm != null)
                {
                    // This branch matches ports by reference equality on LoadOwner, while the VLAN
                    // branch above uses Equals.
                    var ports = InsertedEthernetPorts.Where(port => port.LoadOwner == node);
                    foreach (INCPortServiceEthernet port in ports)
                    {
                        // P-service will always admit all frames on port.
                        scenario.AddComment("LOAD: Set port {0} allowed Frame Type to Admit All", port);

                        scenario.Combine(csm.SetPortAdmitAll(port));
                    }
                }
            }

            return scenario;
        }

        /// <summary>
        /// For a port with an entry in the service's tag/untag map, the service first updates that
        /// config for disabled options, and then the config's ingress untag and priority-tag modes
        /// are sent through the CSM with this node's VLAN ID.
        /// </summary>
        private Scenario VlanTaggingUntaggingLoad(ICSM csm, INode node, INCPort port)
        {
            if (Service.VlanTagUntagConfigPerPortAddress.ContainsKey(port.Address))
            {
                VlanServiceTagUntagConversionConfig config = Service.VlanTagUntagConfigPerPortAddress[port.Address];
                Service.VlanTagUntagUpdateForDisabledOptions(port, config);

                return csm.LoadPortVlanTaggingUntaggingConfig(port, Service.GetVlanIdForElement(node),
                                                              config.IngressUntagConversion, config.IngressPriorityTagConversion);
            }
            else
            {
                // A port without a map entry yields an empty scenario addressed to the service's
                // parent address, not to the node.
                return new Scenario(Service.Address.ParentAddress, true);
            }
        }

        /// <summary>
        /// Resets a port's conversion settings by sending the same CSM call with replacement modes,
        /// and does not consult the disabled-options update.
        /// </summary>
        private Scenario VlanTaggingUntaggingUnload(ICSM csm, INode node, INCPort port)
        {
            if (Service.VlanTagUntagConfigPerPortAddress.ContainsKey(port.Address))
            {
                // Each mode maps independently: Tag becomes ControlledByOtherService and any other
                // value becomes Drop. For example, untag=Tag with priority=Drop is unloaded as
                // untag=ControlledByOtherService and priority=Drop.
                VlanServiceTagUntagConversionConfig config = Service.VlanTagUntagConfigPerPortAddress[port.Address];

                // Removing Vlan tagging/untagging config.
                var untagMode = config.IngressUntagConversion == IngressConvertMode.Tag
                                    ? IngressConvertMode.ControlledByOtherService
                                    : IngressConvertMode.Drop;
                var priorityTag = config.IngressPriorityTagConversion == IngressConvertMode.Tag
                                      ? IngressConvertMode.ControlledByOtherService
                                      : IngressConvertMode.Drop;

                return csm.LoadPortVlanTaggingUntaggingConfig(port, Service.GetVlanIdForElement(node), untagMode, priorityTag);
            }
            else
            {
                return new Scenario(Service.Address.ParentAddress, true);
            }
        }

        /// <summary>
        /// Mirrors the tagging half of LoadPortToVlan for each inserted Ethernet port owned by the
        /// node. It does not check IsVlanBased, so ports of a non-VLAN service are handled too, and
        /// any port without a map entry contributes only an empty scenario.
        /// </summary>
        public override Scenario PostPseudowireUnload(INode node, INetworkConfigurator nc)
        {
            var scenario = new Scenario(node.Address, true);

            ICSM csm = node.CSM;
            if (csm != null)
            {
                var ports = InsertedEthernetPorts.Where(port => port.LoadOwner.Equals(node));
                foreach (INCPortServiceEthernet port in ports)
                {
                    // UNLOAD in accordance with LOAD
                    scenario.AddComment("UNLOAD: Resetting VLAN Tagging/untagging settings from port {0}", port);
                    scenario.Combine(VlanTaggingUntaggingUnload(csm, node, port));
                }
            }

            return scenario;
        }
    }

    // Ethernet Service
    public class ServiceEthernetScenarioCreator : ServiceEthernetScenarioCreatorBase<IServiceEthernet>, IServiceEthernetScenarioCreator
    {
        /// <summary>
        /// Closes the generic base over IServiceEthernet and exposes it as
        /// IServiceEthernetScenarioCreator, adding no members of its own.
        /// </summary>
        public ServiceEthernetScenarioCreator(IServiceEthernet service)
            : base(service)
        {
        }
    }
}
