using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator.Service
{
    // <summary>
    // The Helper to deal with Service-Scenarios related to an L3Card <-> Xtran connection whereby the xtran belongs to a Mpls network.
    // </summary>
    public class L3CardXtranServiceLoadHelper : IXtranServiceLoadHelper
    {
        /// <summary>
        /// The method to create a Scenario for modifing the Service between an L3Card and an xtran.
        /// </summary>
        /// <param name="element">The Element for which the Scenario should be created.</param>
        /// <param name="configuredService">The Configured Service.</param>
        /// <param name="measuredService">The Measured Service.</param>
        /// <returns>The Scenario.</returns>
        public Scenario ModifyXtranService(IElementNc element, IService configuredService, IService measuredService)
        {
            // Modifying a service needs no card-side steps, so an empty scenario is returned.
            var scenario = new Scenario(element.Address, true);
            return scenario;
        }

        /// <summary>
        /// The method to create a Scenario for loading a Service between an L3Card and an xtran.
        /// Here the result will always be successful.
        /// </summary>
        /// <param name="element">The Element for which the Scenario should be created.</param>
        /// <param name="service">The Service.</param>
        /// <param name="result">The Method Result.</param>
        /// <returns>The Scenario.</returns>
        public Scenario LoadService(IElementNc element, IService service, ref MethodResult result)
        {
            // The element is expected to be an IL2Card. Any other type becomes null after the cast
            // and throws on card.Address.
            var card = element as IL2Card;
            var serviceScenarioCreator = service.GetL3ScenarioCreator();
            var scenario = new Scenario(card.Address, true);
            // The load marker sub-scenario is added before the steps that come from the L3
            // scenario creator.
            scenario.AddSubScenario(new SubScenario(card.Address, SubScenarioAction.Load, service.Address));
            scenario.Combine(serviceScenarioCreator.Load(card));
            return scenario;
        }

        /// <summary>
        /// The method to create a Scenario to unload a Service between an L3Card and a Xtran.
        /// Here the method will always be successful.
        /// </summary>
        /// <param name="measuredElement">The Element for which the Scenario should be created.</param>
        /// <param name="service">The Service.</param>
        /// <param name="nc">The Netork Configurator.</param>
        /// <returns>The Scenario.</returns>
        public Scenario UnloadService(IElementNc measuredElement, IService service, INetworkConfigurator nc)
        {
            // The same IL2Card cast rule applies as in LoadService.
            var card = measuredElement as IL2Card;
            var serviceScenarioCreator = service.GetL3ScenarioCreator();
            var scenario = new Scenario(card.Address, true);
            scenario.AddSubScenario(new SubScenario(card.Address, SubScenarioAction.Unload, service.Address));
            scenario.Combine(serviceScenarioCreator.UnLoad(card, nc));
            return scenario;
        }

        /// <summary>
        /// The method to get those elements that are involved to load the given service, here we need to load also the service on L3Cards, so they also the involved elements.
        /// </summary>
        /// <param name="service">The Service.</param>
        /// <returns>The List of involved Elements.</returns>
        public List<ILoadableElementNC> GetInvolvedElementsToLoadForService(IService service)
        {
            // The modules that get the service loaded come from the service itself.
            return service.GetInvolvedModulesToLoad();
        }

        /// <summary>
        /// The method to get Related Services that can be used to create the Scenario.
        /// </summary>
        /// <param name="services">The Service-List.</param>
        /// <returns>The IEnumerable with Services.</returns>
        public IEnumerable<IService> FilterRelatedServices(List<IService> services)
        {
            // Only non-parent services are handled by this helper, while the node helper keeps
            // only non-child services.
            return services.Where(s => s.IsParentService == false);
        }
    }
}
