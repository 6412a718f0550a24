using Microsoft.Practices.Unity;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

// In its part's namespace: the parts build in one core assembly, where BELROBEX.NetworkConfigurator.DefaultBindings is 055's.
namespace BELROBEX.Tdm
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
