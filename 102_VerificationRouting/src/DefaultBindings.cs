using Microsoft.Practices.Unity;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;

namespace VerificationRouting
{
    /// <summary>
    /// Registers the verification service in the IoC container.
    /// </summary>
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // Only the INetworkConfigurator constructor is chosen, so Verification must keep a
            // constructor taking exactly that type or resolution fails.
            IoContainer.Container.Register<IVerification, Verification>(new InjectionConstructor(typeof(INetworkConfigurator)));
        }
    }
}
