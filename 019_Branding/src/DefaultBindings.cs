using BELROBEX.GuiRD;
using BELROBEX.IocContainer;

using Microsoft.Practices.Unity;

namespace Branding
{
    public class DefaultBindings : ContainerBindings
	{
        /// <summary>
        /// Loads the bindings for the Ioc container.
        /// </summary>
        public override void LoadBindings()
        {
            // The empty InjectionConstructor selects the parameterless constructor; every IBrand
            // resolve shares one Brand.
            IoContainer.Container.RegisterSingleton<IBrand, Brand>(new InjectionConstructor());
        }
	}
}
