using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

// In its part's namespace: the parts build in one core assembly, where BELROBEX.NetworkConfigurator.DefaultBindings is 055's.
namespace OpticalLowSpeedSerialService.NetworkConfigurator
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // Builds the scenario creator through the constructor that takes the service
            // interface, resolved from the container.
            IoContainer.Container.Register<IServiceOpticalLowSpeedSerialScenarioCreator, ServiceOpticalLowSpeedSerialScenarioCreator>(
                new InjectionConstructor(typeof(BELROBEX.NetworkConfigurator.Service.IServiceOpticalLowSpeedSerial)));
            // A VLAN service's auto VLAN checker is resolved by its class name; the line shares one VLAN over its
            // nodes, as a circuit emulation does.
            IoContainer.Container.RegisterWithName<BELROBEX.NetworkConfigurator.Service.IAutoVlanIdChecker, BELROBEX.NetworkConfigurator.Service.CircuitEmulationAutoVlanIdChecker>("OpticalLowSpeedSerial");
        }
    }
}
