using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.Service;

// In its part's namespace: the parts build in one core assembly, where BELROBEX.NetworkConfigurator.DefaultBindings is 055's.
namespace SerialEthernetService.NetworkConfigurator
{
    /// <summary>
    /// Default dependencies container bindings for modular program. Contains bindings for Network Configurator service and binding to Serial Ethernet Service
    /// </summary>
    public class DefaultBindings : ContainerBindings
    {
        /// <summary>
        /// Loads bindings for Network Configurator service
        /// </summary>
        public override void LoadBindings()
        {
            // Requests for the scenario creator interface are resolved to
            // SerialEthernetServiceScenarioCreator. Unity builds it through the constructor taking
            // an IServiceSerialEthernet, which the container must be able to resolve.
            IoContainer.Container.Register<ISerialEthernetServiceScenarioCreator, SerialEthernetServiceScenarioCreator>(new InjectionConstructor(typeof(IServiceSerialEthernet)));
        }
    }
}
