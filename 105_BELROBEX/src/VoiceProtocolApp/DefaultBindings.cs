/*
 * Registers VoiceProtocolAppWizardDataSerializer as an IProtocolWizardDataSerializable in the
 * container, under the class name of the configurator's VoiceProtocolApp type.
 */
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;

namespace BELROBEX.VoiceProtocolApp
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {

            IoContainer.Container.RegisterWithName<IProtocolWizardDataSerializable, VoiceProtocolAppWizardDataSerializer>(typeof(NetworkConfigurator.VoiceProtocolApp.VoiceProtocolApp).Name);
        }
    }
}
