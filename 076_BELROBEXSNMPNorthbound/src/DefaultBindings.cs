/*
 * Registers the service implementations this module resolves from the shared container: service
 * clients, the agent, database access, a notification handler and application settings.
 */
using Microsoft.Practices.Unity;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.Common.AppSettings;
using BELROBEX.IocContainer;

namespace BELROBEX.SNMPNorthbound
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            #region Services
            // These clients are built through their constructor that takes a single string.
            IoContainer.Container.Register<IWCFElementManager, WCFElementManagerClient>(new InjectionConstructor(typeof(string)));
            IoContainer.Container.Register<IWCFNetworkMonitor, WCFNetworkMonitorClient>(new InjectionConstructor(typeof(string)));
            IoContainer.Container.Register<IAgent, SnmpNorthboundAgent>();
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<IWCFInventoryManager, WCFInventoryManagerClient>(new InjectionConstructor(typeof(string)));
            IoContainer.Container.RegisterSingleton<IWCFNetworkConfigurator, WCFNetworkConfiguratorClient>(new InjectionConstructor(typeof(string)));
            IoContainer.Container.RegisterSingleton<ISNCountersNotificationHandler, SNCountersNotificationHandler>();
            // The database-backed settings are registered under a name so that the cached
            // implementation below receives them as its constructor argument; this named
            // registration must precede the one that references it.
            IoContainer.Container.RegisterSingletonWithName<IAppSettings, DatabaseAppSettings>("UncachedAppSettings");
            IoContainer.Container.RegisterSingleton<IAppSettings, CachedAppSettings>(new InjectionConstructor(new ResolvedParameter<IAppSettings>("UncachedAppSettings")));

            #endregion
        }
    }
}
