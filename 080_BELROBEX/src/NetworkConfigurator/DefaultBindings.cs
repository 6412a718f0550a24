using Microsoft.Practices.Unity;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Infrastructure;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

namespace BELROBEX.NetworkConfigurator
{
   public class DefaultBindings : ContainerBindings
   {
      public override void LoadBindings()
      {
         // Makes the container construct CircuitEmulationScenarioCreator through its constructor
         // that takes an ITdmService.
         IoContainer.Container.Register<ICircuitEmulationScenarioCreator, CircuitEmulationScenarioCreator>(new InjectionConstructor(typeof(ITdmService)));
      }
   }
}
