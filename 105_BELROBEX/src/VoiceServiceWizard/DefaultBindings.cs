/*
 * Registers VoiceServiceScenarioCreator for IVoiceServiceScenarioCreator, and Unity's
 * InjectionConstructor makes the container use the constructor that takes an IVoiceService.
 */
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.VoiceService;


namespace VoiceServiceWizard
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.Register<IVoiceServiceScenarioCreator, VoiceServiceScenarioCreator>(new Microsoft.Practices.Unity.InjectionConstructor(typeof(IVoiceService)));
        }
    }
}
