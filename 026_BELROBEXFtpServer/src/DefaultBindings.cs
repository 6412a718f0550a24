/*
 * Registers the FTP server's default dependencies: one shared configuration-database accessor, and
 * app settings where a caching layer wraps a database-backed implementation.
 */
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.FtpServer
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // The empty InjectionConstructor makes the container build ConfigDbAccess with its
            // parameterless constructor.
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new Microsoft.Practices.Unity.InjectionConstructor());
            IoContainer.Container.RegisterWithName<Common.AppSettings.IAppSettings, ConfigurationDatabaseAccess.AppSettings.DatabaseAppSettings>("UncachedAppSettings");
            // The constructor receives the registration named on the line above, so both name
            // strings must stay identical.
            IoContainer.Container.Register<Common.AppSettings.IAppSettings, Common.AppSettings.CachedAppSettings>(new Microsoft.Practices.Unity.InjectionConstructor(new Microsoft.Practices.Unity.ResolvedParameter<Common.AppSettings.IAppSettings>("UncachedAppSettings")));
        }
    }
}
