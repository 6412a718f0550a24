/*
 * Registers the boot daemon's interface-to-implementation bindings in the shared IoContainer; code
 * such as AutoDatabaseBackupHelper and BootDaemon later resolves them with GetInstanceOf. The four
 * WCF clients are bound to their single-string constructor. The generic device manager, the thread
 * and route helpers, the two database accesses and the settings are registered as singletons; the
 * rest are plain registrations.
 */
using Microsoft.Practices.Unity;
using BELROBEX.BootDaemon.Models;
using BELROBEX.CodeGeneration.GenericDeviceGeneration;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Util;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.IocContainer;
using BELROBEX.UserDatabaseAccess;

namespace BELROBEX.BootDaemon
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // InjectionConstructor(typeof(string)) selects the constructor that takes a single
            // string.
            IoContainer.Container.Register<IWCFUserManagementClient, WCFUserManagementClient>(
                new InjectionConstructor(typeof(string)));
            IoContainer.Container.Register<IWCFDatabaseServerClient, WCFDatabaseServerClient>(
                new InjectionConstructor(typeof(string)));
            IoContainer.Container.Register<IWCFMasterBootDaemonClient, WCFMasterBootDaemonClient>(
                new InjectionConstructor(typeof(string)));
            IoContainer.Container.Register<IWCFLicenseManagerClient, WCFLicenseManagerClient>(
                new InjectionConstructor(typeof(string)));
            // A singleton, so the instance BootDaemon resolves and disposes is the shared one.
            IoContainer.Container.RegisterSingleton<IGenericDeviceManager, GenericDeviceManager>();
            IoContainer.Container.Register<IProcess, Process>();
            IoContainer.Container.Register<IAutoDatabaseBackupHelper, AutoDatabaseBackupHelper>();
            IoContainer.Container.Register<IIOHelper, IOHelper>();
            // An empty InjectionConstructor makes the container use the parameterless constructor.
            IoContainer.Container.Register<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());

            IoContainer.Container.RegisterSingleton<IThreadManager, ThreadManager>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<IRouteTableHelper, RouteTableHelper>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<ICommonDbAccess, CommonDbAccess>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<IUserDbAccess, UserDbAccess>(new InjectionConstructor());

            // The database-backed settings are registered under the name UncachedAppSettings, and
            // the unnamed IAppSettings binding builds CachedAppSettings with that named instance
            // as its constructor argument. Plain IAppSettings lookups therefore get
            // CachedAppSettings wrapping DatabaseAppSettings.
            IoContainer.Container.RegisterSingletonWithName<IAppSettings, DatabaseAppSettings>("UncachedAppSettings");
            IoContainer.Container.RegisterSingleton<IAppSettings, CachedAppSettings>(
                new InjectionConstructor(new ResolvedParameter<IAppSettings>("UncachedAppSettings")));
        }
    }


}
