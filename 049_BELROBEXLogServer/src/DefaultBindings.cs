/*
 * Registers the container bindings for this service: one shared configuration database access
 * object, built with its parameterless constructor, and app settings that read through a cache. A
 * plain DatabaseAppSettings is registered under the name "UncachedAppSettings", and that named
 * instance is injected into the CachedAppSettings registered as the default IAppSettings.
 */
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.Common.AppSettings;
using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;

namespace BELROBEX.LogServer
{
  public class DefaultBindings : ContainerBindings
  {
    public override void LoadBindings()
    {
      IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
      IoContainer.Container.RegisterSingletonWithName<IAppSettings, DatabaseAppSettings>("UncachedAppSettings");

      IoContainer.Container.RegisterSingleton<IAppSettings, CachedAppSettings>(
        new InjectionConstructor(new ResolvedParameter<IAppSettings>("UncachedAppSettings")));
    }
  }
}
