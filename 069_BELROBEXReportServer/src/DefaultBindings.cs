/*
 * Maps report data source interfaces and shared services to their implementations in the
 * application-wide container, so that once LoadBindings runs, later resolutions of these
 * interfaces get the types registered here.
 */
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.Common.AppSettings;
using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;

using TXCare_Script;

namespace BELROBEX.ReportServer
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.Register<IEventReportDataSource, EventReportScriptingDataSource>();
            IoContainer.Container.Register<IHardwareInventoryReportDataSource, HardwareInventoryReportDataSource>();
            // The scripting context is created once, when bindings load, and that same instance is
            // returned for every IScriptingContext resolution.
            IoContainer.Container.RegisterInstance<IScriptingContext>(new ScriptingContext());
            IoContainer.Container.Register<ILinkConfigurationReportDataSource, LinkConfigurationReportDataSource>();
            IoContainer.Container.Register<IServiceConfigurationReportDataSource, ServiceConfigurationReportDataSource>();
            IoContainer.Container.Register<IFiberOpticsReportDataSource, FiberOpticsReportDataSource>();
            IoContainer.Container.Register<ITunnelConfigurationReportDataSource, TunnelConfigurationReportDataSource>();
            IoContainer.Container.Register<IPortOccupancyReportDataSource, PortOccupancyReportDataSource>();

            // An empty InjectionConstructor makes Unity build ConfigDbAccess through its
            // parameterless constructor.
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
            IoContainer.Container.RegisterWithName<IAppSettings, DatabaseAppSettings>("UncachedAppSettings");
            // CachedAppSettings wraps the named database-backed registration: its constructor
            // receives the IAppSettings resolved under "UncachedAppSettings", so both names must
            // match.
            IoContainer.Container.Register<IAppSettings, CachedAppSettings>(new InjectionConstructor(new ResolvedParameter<IAppSettings>("UncachedAppSettings")));

            IoContainer.Container.RegisterInstance<IWCFAppScheduler>(new WCFAppSchedulerClient("WCFAppSchedulerClientConfig"));

            IoContainer.Container.Register<ISyncEReportDataSource, SyncEReportDataSource>();
            IoContainer.Container.Register<ISoftwareReportDataSource, SoftwareReportDataSource>();
            IoContainer.Container.Register<ITimedEventReportDataSource, TimedEventReportScriptingDataSource>();
        }
    }
}
