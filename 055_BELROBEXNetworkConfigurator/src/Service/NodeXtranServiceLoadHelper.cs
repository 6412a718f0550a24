using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator.Service
{
    // <summary>
    // The Helper to deal with Service-Scenarios related to any element and a Node <-> Xtran connection.
    // </summary>
    public class NodeXtranServiceLoadHelper : IXtranServiceLoadHelper
    {
        /// <summary>
        /// The method to create a Scenario for modifing the Service between a Node and an xtran.
        /// </summary>
        /// <param name="element">The Element for which the Scenario should be created.</param>
        /// <param name="configuredService">The Configured Service.</param>
        /// <param name="measuredService">The Measured Service.</param>
        /// <returns>The Scenario.</returns>
        public Scenario ModifyXtranService(IElementNc element, IService configuredService, IService measuredService)
        {
            // The element must be an INode, otherwise node.Address throws.
            var node = element as INode;
            var scenario = new Scenario(node.Address, true);
            var serviceScenarioCreator = configuredService.GetScenarioCreator();
            // The order of the steps is connections, then parameters, then QoS, then each addon.
            // Each step is compared against the measured service.
            scenario.Combine(serviceScenarioCreator.ModifyConnections(node, measuredService));
            scenario.Combine(serviceScenarioCreator.ModifyServiceParameters(node, measuredService));
            scenario.Combine(serviceScenarioCreator.ModifyQos(node, measuredService));
            foreach (var addon in configuredService.ServiceAddons)
            {
                scenario.Combine(addon.ServiceAddonLoad(node, measuredService));
            }
            return scenario;
        }

        /// <summary>
        /// The method to create a Scenario for loading a Service between a Node and an xtran.
        /// Here the result will always be successful.
        /// </summary>
        /// <param name="element">The Element for which the Scenario should be created.</param>
        /// <param name="service">The Service.</param>
        /// <param name="result">The Method Result.</param>
        /// <returns>The Scenario.</returns>
        public Scenario LoadService(IElementNc element, IService service, ref MethodResult result)
        {
            var node = element as INode;
            var scenario = new Scenario(element.Address, true);
            // A service with xtran connections gets the full pseudowire, VFI and QoS sequence. Any
            // other service gets only the external load step.
            if (service.HasXtranConnections)
                scenario.Combine(AddConfiguredXtranService(node, service, ref result));
            else
                scenario.Combine(AddConfiguredExternalService(node, service, ref result));
            return scenario;
        }

        /// <summary>
        /// The method to create a Scenario to unload a Service between a Node and an xtran.
        /// Here the method will always be successful.
        /// </summary>
        /// <param name="measuredElement">The Element for which the Scenario should be created.</param>
        /// <param name="service">The Service.</param>
        /// <returns>The Scenario.</returns>
        public Scenario UnloadService(IElementNc measuredElement, IService service, INetworkConfigurator nc)
        {
            var node = measuredElement as INode;
            var scenario = new Scenario(measuredElement.Address, true);
            if (service.HasXtranConnections)
            {
                // Nodes without service endpoints get an empty scenario.
                if (service.GetInvolvedNodesWithServiceEndPoints().Contains(measuredElement))
                    scenario.Combine(RemoveMeasuredXtranService(node, service, nc));
            }
            else
            {
                if (service.GetInvolvedNodesWithServiceEndPoints().Contains(measuredElement))
                    scenario.Combine(RemoveMeasuredExternalService(node, service));
            }
            return scenario;
        }

        /// <summary>
        /// The method to get those elements that are involved to load the given service, here we need to load also the service on nodes, so they are the involved elements.
        /// </summary>
        /// <param name="service">The Service.</param>
        /// <returns>The List of involved Elements.</returns>
        public List<ILoadableElementNC> GetInvolvedElementsToLoadForService(IService service)
        {
            // Only involved endpoint nodes that are also ILoadableElementNC are returned. Any
            // others are dropped.
            return service.GetInvolvedNodesWithServiceEndPoints().OfType<ILoadableElementNC>().ToList();
        }

        /// <summary>
        /// The method to get Related Services that can be used to create the Scenario.
        /// </summary>
        /// <param name="services">The Service-List.</param>
        /// <returns>The IEnumerable with Services.</returns>
        public IEnumerable<IService> FilterRelatedServices(List<IService> services)
        {
            return services.Where(s => s.IsChildService == false);
        }

        /// <summary>
        /// The load order matters. Pre-pseudowire setup comes first, then the VFI must exist before
        /// connections attach to it. VLAN interfaces and the post-pseudowire step follow the
        /// connections, and QoS and addons come last.
        /// </summary>
        private static Scenario AddConfiguredXtranService(INode node, IService service, ref MethodResult result)
        {
            var serviceScenarioCreator = service.GetScenarioCreator();
            var scenario = new Scenario(node.Address, true);
            scenario.AddSubScenario(new SubScenario(node.Address, SubScenarioAction.Load, service.Address));
            scenario.Combine(serviceScenarioCreator.PrePseudowireLoad(node));
            scenario.Combine(serviceScenarioCreator.CreateVfi(node));
            scenario.Combine(serviceScenarioCreator.LoadConnections(node));
            scenario.Combine(serviceScenarioCreator.SetVlanInterfaces(node));
            scenario.Combine(serviceScenarioCreator.PostPseudowireLoad(node));
            scenario.Combine(serviceScenarioCreator.LoadQoS(node));
            foreach (var addon in service.ServiceAddons)
            {
                // A null measured service tells each addon that this is a fresh load and not a
                // modification.
                scenario.Combine(addon.ServiceAddonLoad(node, null));
            }
            return scenario;
        }

        private static Scenario AddConfiguredExternalService(INode node, IService service, ref MethodResult result)
        {
            var serviceScenarioCreator = service.GetScenarioCreator();
            var scenario = new Scenario(node.Address, true);
            scenario.AddSubScenario(new SubScenario(node.Address, SubScenarioAction.Load, service.Address));
            scenario.Combine(serviceScenarioCreator.ExternalServiceLoad(node));
            return scenario;
        }

        private static Scenario RemoveMeasuredExternalService(INode node, IService service)
        {
            var serviceScenarioCreator = service.GetScenarioCreator();
            var scenario = new Scenario(node.Address, true);
            // This step is marked SubScenarioAction.Unload since it removes the service,
            // like the Unload marker used in RemoveMeasuredXtranService.
            scenario.AddSubScenario(new SubScenario(node.Address, SubScenarioAction.Unload, service.Address));
            scenario.Combine(serviceScenarioCreator.ExternalServiceUnload(node));
            return scenario;
        }

        /// <summary>
        /// Removal runs roughly in the reverse order of loading. Ports are set down first, then QoS
        /// is removed, then pseudowires are torn down, then connections are unloaded before their
        /// VFI is deleted.
        /// </summary>
        private static Scenario RemoveMeasuredXtranService(INode node, IService service, INetworkConfigurator nc)
        {
            var serviceScenarioCreator = service.GetScenarioCreator();
            var scenario = new Scenario(node.Address, true);
            scenario.AddSubScenario(new SubScenario(node.Address, SubScenarioAction.Unload, service.Address));
            scenario.Combine(serviceScenarioCreator.SetAllPortsDown(node, nc));
            scenario.Combine(serviceScenarioCreator.UnloadQoS(node));
            scenario.Combine(serviceScenarioCreator.PrePseudowireUnload(node, nc));
            scenario.Combine(serviceScenarioCreator.UnloadConnections(node));
            scenario.Combine(serviceScenarioCreator.DeleteVfi(node));
            scenario.Combine(serviceScenarioCreator.PostPseudowireUnload(node, nc));
            return scenario;
        }
    }
}
