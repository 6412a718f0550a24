/*
 * Maps the interfaces the licence code resolves to their implementations: the config database and
 * alarm-server client by type, the common database as a singleton, and one license-manager client
 * built up front from a named endpoint configuration.
 */
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;
using BELROBEX.LicenseManager;

namespace BELROBEX.LicenseManager
{
    /// <summary>
    /// Class defining the IOC-mappings.
    /// </summary>
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.Register<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
            // The string constructor argument comes at resolve time; LicenseAlarmState passes it
            // as endpointName.
            IoContainer.Container.Register<IWCFAlarmServer, WCFAlarmServerClient>(new InjectionConstructor(typeof(string)));
            IoContainer.Container.RegisterSingleton<ICommonDbAccess, CommonDbAccess>(new InjectionConstructor());
            IoContainer.Container.RegisterInstance<IWCFLicenseManager>(new WCFLicenseManagerClient("WCFLicenseManagerClientConfig"));
        }
    }
}
