using Microsoft.Practices.Unity;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.IocContainer;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// What the inventory manager resolves from the container: the alarm server client (by its
    /// endpoint name), the thread manager, the route table, the local network interfaces and the
    /// settings. The manager registers itself as IInventoryManager when it is built.
    /// </summary>
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.RegisterSingleton<IWCFAlarmServer, WCFAlarmServerClient>(new InjectionConstructor(typeof(string)));
            IoContainer.Container.RegisterSingleton<IThreadManager, ThreadManager>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<IRouteTableHelper, RouteTableHelper>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<INicIpAddressResolver, NicIpAddressResolver>(new InjectionConstructor());
            IoContainer.Container.RegisterSingletonWithName<IAppSettings, DatabaseAppSettings>("UncachedAppSettings");
            IoContainer.Container.RegisterSingleton<IAppSettings, CachedAppSettings>(new InjectionConstructor(new ResolvedParameter<IAppSettings>("UncachedAppSettings")));
        }
    }
}
