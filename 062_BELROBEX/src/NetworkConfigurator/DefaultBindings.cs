using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

namespace BELROBEX.NetworkConfigurator
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // Builds the scenario creator through the constructor that takes the service
            // interface, resolved from the container.
            IoContainer.Container.Register<IServiceOpticalLowSpeedSerialScenarioCreator, ServiceOpticalLowSpeedSerialScenarioCreator>(
                new InjectionConstructor(typeof(Service.IServiceOpticalLowSpeedSerial)));
        }
    }
}
