/*
 * Registers the services this process resolves from the shared container, each as a singleton,
 * when LoadBindings runs; the settings entries wrap a database-backed settings store in a caching
 * one.
 */
using Microsoft.Practices.Unity;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.IocContainer;

namespace BELROBEX.OmsProxy
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // An empty InjectionConstructor makes the container use the parameterless constructor.
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
            // Selects the client constructor that takes a single string.
            IoContainer.Container.RegisterSingleton<IWCFInventoryManager, WCFInventoryManagerClient>(new InjectionConstructor(typeof(string)));
            IoContainer.Container.RegisterSingleton<IEMNotificationHandlerStateChanges, EMNotificationHandlerStateChanges>();
            IoContainer.Container.RegisterSingleton<IRegisteredTypeCollection, RegisteredTypeCollection>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<INMStateNotificationHandler, NMStateNotificationHandler>();
            IoContainer.Container.RegisterSingleton<INMLinkNotificationHandler, NMLinkNotificationHandler>();
            IoContainer.Container.RegisterSingletonWithName<IAppSettings, DatabaseAppSettings>("UncachedAppSettings");
            // CachedAppSettings is built around the "UncachedAppSettings" registration, so
            // resolving IAppSettings gives the cached wrapper over DatabaseAppSettings.
            IoContainer.Container.RegisterSingleton<IAppSettings, CachedAppSettings>(new InjectionConstructor(new ResolvedParameter<IAppSettings>("UncachedAppSettings")));
            IoContainer.Container.RegisterSingleton<IThreadManager, ThreadManager>(new InjectionConstructor());
        }
    }
}
