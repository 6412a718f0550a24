/*
 * Registers ThreadManager as the single shared IThreadManager in the common container when the
 * bindings are loaded, built through its parameterless constructor.
 */
using Microsoft.Practices.Unity;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;

namespace BELROBEX.UserManager
{
    /// <summary>
    /// The class that implements <see cref="ContainerBindings"/>.
    /// </summary>
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.RegisterSingleton<IThreadManager, ThreadManager>(new InjectionConstructor());
        }
    }
}
