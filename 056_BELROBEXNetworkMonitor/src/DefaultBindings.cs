/*
 * Registers the network monitor's interface-to-class mappings with the shared IoC container. Plain
 * registrations are listed first, then singletons, two of which are also registered under names.
 * The InjectionConstructor arguments pick which constructor the container calls, by parameter
 * types.
 */
using Microsoft.Practices.Unity;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.IocContainer;
using BELROBEX.NetworkMonitor.Assurance;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkMonitor
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            #region internal stuff
            IoContainer.Container.Register<IMeasurementSerializer, MeasurementSerializer>();
            // Each measurement state class is built through its constructor that takes one
            // IMeasurement, so a state belongs to the measurement it is given.
            IoContainer.Container.Register<IMeasurementStateIdle, MeasurementStateIdle>(new InjectionConstructor(typeof(IMeasurement)));
            IoContainer.Container.Register<IMeasurementStateRunning, MeasurementStateRunning>(new InjectionConstructor(typeof(IMeasurement)));
            IoContainer.Container.Register<IMeasurementStateFailed, MeasurementStateFailed>(new InjectionConstructor(typeof(IMeasurement)));
            IoContainer.Container.Register<IMeasurementStateConnectionLost, MeasurementStateConnectionLost>(new InjectionConstructor(typeof(IMeasurement)));
            IoContainer.Container.Register<IMeasurementStateInvalid, MeasurementStateInvalid>(new InjectionConstructor(typeof(IMeasurement)));
            IoContainer.Container.Register<IServiceWizardDataHandler, ServiceWizardDataHandler>(new InjectionConstructor(typeof(WCFWizardData)));
            #endregion
            #region Groups

            IoContainer.Container.Register<IGroupManager, GroupManager>();
            IoContainer.Container.Register<IGroupFactory, GroupFactory>();

            #endregion

            #region singleton

            IoContainer.Container.RegisterSingleton<INetworkMonitor, NetworkMonitor>(new InjectionConstructor(typeof(int)));
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<IResultFactory, ResultFactory>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<INMAssuranceNotificationHandler, NMAssuranceNotificationHandler>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<INMGroupNotificationHandler, NMGroupNotificationHandler>();
            IoContainer.Container.RegisterSingleton<INMLinkNotificationHandler, NMLinkNotificationHandler>();
            IoContainer.Container.RegisterSingleton<INMStateNotificationHandler, NMStateNotificationHandler>();
            // Two named registrations, besides the default one, give separate state notification
            // handlers; LinkManager resolves the one named "LinkStateChanges".
            IoContainer.Container.RegisterSingletonWithName<INMStateNotificationHandler, NMStateNotificationHandler>("GroupStateChanges");
            IoContainer.Container.RegisterSingletonWithName<INMStateNotificationHandler, NMStateNotificationHandler>("LinkStateChanges");
            IoContainer.Container.RegisterSingleton<IWCFAlarmServer, WCFAlarmServerClient>(new InjectionConstructor(typeof(string)));
            IoContainer.Container.RegisterSingleton<IThreadManager, ThreadManager>(new InjectionConstructor());
            IoContainer.Container.RegisterSingleton<IGroupStateCalculator, DefaultGroupStateCalculator>();
            // Picks LinkManager's constructor that takes an endpoint provider delegate and a
            // component id.
            IoContainer.Container.RegisterSingleton<ILinkManager, LinkManager>(new InjectionConstructor(typeof(LinkEndPointProvider), typeof(int)));
            // The database-backed settings are registered only under a name, so resolving
            // IAppSettings without a name gives CachedAppSettings. That class is built around the
            // named instance, and only code asking for "UncachedAppSettings" reaches the database
            // class directly.
            IoContainer.Container.RegisterSingletonWithName<IAppSettings, DatabaseAppSettings>("UncachedAppSettings");
            IoContainer.Container.RegisterSingleton<IAppSettings, CachedAppSettings>(new InjectionConstructor(new ResolvedParameter<IAppSettings>("UncachedAppSettings")));

            #endregion

        }
    }
}
