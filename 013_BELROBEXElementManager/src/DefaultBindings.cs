// Written for the element manager, whose bindings are not in the sources: its poller threads resolve
// their thread manager by name (PollerThread.ThreadManagerName), which nothing registered.
using Microsoft.Practices.Unity;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Registers the element manager's components in the container: the one thread manager that
    /// the poller threads of its element pollers share.
    /// </summary>
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.RegisterSingletonWithName<IThreadManager, ThreadManager>(PollerThread.ThreadManagerName, new InjectionConstructor());
        }
    }
}
