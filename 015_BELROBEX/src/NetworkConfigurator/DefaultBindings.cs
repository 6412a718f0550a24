/*
 * Registers the Ethernet scenario creators in the shared Unity container when LoadBindings runs.
 * Two are plain interface mappings, and two are named variants of one interface, each built from a
 * fixed constructor parameter type.
 */
using EthernetService.NetworkConfigurator.Service;
using Microsoft.Practices.Unity;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

// In its part's namespace: the parts build in one core assembly, where BELROBEX.NetworkConfigurator.DefaultBindings is 055's.
namespace EthernetService.NetworkConfigurator
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // InjectionConstructor makes Unity pick the constructor taking an IServiceEthernet and
            // resolve that argument from the container.
            IoContainer.Container.Register<IServiceEthernetScenarioCreator, ServiceEthernetScenarioCreator>(
                new InjectionConstructor(typeof(IServiceEthernet)));
            IoContainer.Container.Register<IL3ServiceEthernetScenarioCreator, ServiceEthernetCardScenarioCreator>(
                new InjectionConstructor(typeof(IServiceEthernet)));
            // The two IServiceTypeEthernetScenarioCreator registrations differ only by name,
            // "Node" and "L3Card", so callers must resolve by name to choose one.
            IoContainer.Container.RegisterWithName<IServiceTypeEthernetScenarioCreator, ServiceTypeEthernetNodeScenarioCreator>("Node",
                new InjectionConstructor(typeof(ServiceTypeEthernet)));
            IoContainer.Container.RegisterWithName<IServiceTypeEthernetScenarioCreator, ServiceTypeEthernetCardScenarioCreator>("L3Card",
                new InjectionConstructor(typeof(ServiceTypeEthernet)));
        }
    }
}
