/*
 * Registers the network configurator's implementations with the shared IoContainer by mapping each
 * interface to a concrete type. Some mappings carry a name, so a caller picks a variant with a
 * string key. Others are singletons or one prebuilt instance, so every resolve shares that object.
 * An InjectionConstructor fixes which constructor the container calls. The default IAppSettings is
 * built on the named "UncachedAppSettings" registration.
 */
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.UniqueRanges;
using System;
using System.ComponentModel;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Supplies the network configurator's entries to the container through the LoadBindings
    /// override of ContainerBindings.
    /// </summary>
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // Passing types to InjectionConstructor selects the constructor whose parameters are
            // an IService and an IElementNc, and the container resolves both when building the
            // object.
            IoContainer.Container.Register<IServiceNetworkElementProperties, ServiceNetworkElementProperties>(
                new Microsoft.Practices.Unity.InjectionConstructor(typeof(IService), typeof(IElementNc))
                );
            // Selects UniqueNumberGenerator's constructor by its (String, Int32, Int32) parameter
            // types rather than letting the container choose one.
            IoContainer.Container.Register<IUniqueNumberGenerator, UniqueNumberGenerator>(
                new Microsoft.Practices.Unity.InjectionConstructor(typeof(String), typeof(Int32), typeof(Int32))
                );
            IoContainer.Container.Register<IUniquePortIdGenerator, UniquePortIdGenerator>();

            // The key "ddmib" gives the plain Xtran load helper and "l3ddmib" gives the L3 one.
            // Both are built through the same three-parameter constructor signature.
            IoContainer.Container.RegisterWithName<ILoadHelper, XtranLoadHelper>("ddmib", new Microsoft.Practices.Unity.InjectionConstructor(typeof(NetworkElementNC), typeof(DDMibFactory), typeof(NetworkConfigurator)));
            IoContainer.Container.RegisterWithName<ILoadHelper, XtranL3LoadHelper>("l3ddmib", new Microsoft.Practices.Unity.InjectionConstructor(typeof(NetworkElementNC), typeof(DDMibFactory), typeof(NetworkConfigurator)));

            //Measured model
            IoContainer.Container.Register<IMeasuredModel, MeasuredModel>(new Microsoft.Practices.Unity.InjectionConstructor());

            //Handler of changes
            IoContainer.Container.Register<INCElementNotificationHandlerPropertyChanges, NCElementNotificationHandlerPropertyChanges>();
            IoContainer.Container.Register<INCElementNotificationHandlerCompositionChanges, NCElementNotificationHandlerCompositionChanges>();

            //Protocol factory
            IoContainer.Container.Register<IProtocolFactory, ProtocolFactory>();

            //Unique value handler
            IoContainer.Container.RegisterSingleton<IUniqueRangeHandler, UniqueRangeHandler>(new Microsoft.Practices.Unity.InjectionConstructor());

            //auto vlan
            IoContainer.Container.RegisterWithName<IAutoVlanIdChecker, VlanAutoVlanIdChecker>("Ethernet");
            // Auto VLAN checkers are keyed by service kind name, so resolving with the kind's name
            // gives its checker.
            IoContainer.Container.RegisterWithName<IAutoVlanIdChecker, RapsAutoVlanIdChecker>("ServiceRaps");
            IoContainer.Container.RegisterWithName<IAutoVlanIdChecker, SerialEthernetAutoVlanIdChecker>("SerialEthernet");
            IoContainer.Container.RegisterWithName<IAutoVlanIdChecker, CircuitEmulationAutoVlanIdChecker>("CircuitEmulation");
            // "VoiceService" maps to the same VlanAutoVlanIdChecker type as "Ethernet", so both
            // kinds get the same checking logic.
            IoContainer.Container.RegisterWithName<IAutoVlanIdChecker, VlanAutoVlanIdChecker>("VoiceService");
            IoContainer.Container.Register<ISharedAutoVlanIdCalculator, SharedAutoVlanIdCalculator>();


            IoContainer.Container.Register<ISubRingLevelCalculator, SubRingLevelCalculator>();
            IoContainer.Container.Register<ISubRingConnectionVerifier, SubRingConnectionVerifier>();
            // One LinkListValidator is created here, and that same object is returned by every
            // resolve of ILinkListValidator.
            IoContainer.Container.RegisterInstance<ILinkListValidator>(new LinkListValidator());

            // This singleton is built through its parameterless constructor, so one ConfigDbAccess
            // serves the whole container.
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new Microsoft.Practices.Unity.InjectionConstructor());

            // NcCacheManager reads CacheTimeoutSeconds in its constructor, and as a singleton it
            // keeps that timeout for as long as the instance lives.
            IoContainer.Container.RegisterSingleton<ICacheManager, NcCacheManager>(new Microsoft.Practices.Unity.InjectionConstructor());

            //Register them with names so that devs can just asck for a new IReservationManager such as an IReservationManager with the name "MplsLabelManager"
            IoContainer.Container.RegisterSingletonWithName<IReservationManager, MplsLabelManager>("MplsLabelManager");
            // Reservation managers are named singletons, so each name always yields the same
            // manager instance.
            IoContainer.Container.RegisterSingletonWithName<IReservationManager, RapsMaintenanceIdManager>("RapsMaintenanceIdManager");


            // The database-backed settings are registered under a name so that only the cached
            // registration below asks for them.
            IoContainer.Container.RegisterSingletonWithName<IAppSettings, DatabaseAppSettings>("UncachedAppSettings");
            // An unnamed IAppSettings resolve gives CachedAppSettings, whose constructor receives
            // the "UncachedAppSettings" instance. Resolving by that name reaches the database
            // settings directly.
            IoContainer.Container.RegisterSingleton<IAppSettings, CachedAppSettings>(
                new Microsoft.Practices.Unity.InjectionConstructor(new Microsoft.Practices.Unity.ResolvedParameter<IAppSettings>("UncachedAppSettings")));

            // The generic creator is closed over IService and built through its constructor that
            // takes an IService.
            IoContainer.Container.Register<IServiceScenarioCreator, ServiceScenarioCreator<IService>>(new Microsoft.Practices.Unity.InjectionConstructor(typeof(IService)));
            IoContainer.Container.Register<IServiceRapsScenarioCreator, ServiceRapsScenarioCreator>(new Microsoft.Practices.Unity.InjectionConstructor(typeof(IServiceRaps)));

            // "Node" and "L3Card" are reused as keys for both IXtranServiceLoadHelper and
            // IXtranProtocolLoadHelper. Names are scoped per interface, so the two sets do not
            // clash.
            IoContainer.Container.RegisterWithName<IXtranServiceLoadHelper, NodeXtranServiceLoadHelper>("Node");
            IoContainer.Container.RegisterWithName<IXtranServiceLoadHelper, L3CardXtranServiceLoadHelper>("L3Card");

            // One hierarchical manager of card and service ids, shared under the name "VLANId".
            IoContainer.Container.RegisterSingletonWithName<IHierarchicalIdManager<ICard, IService>, HierarchicalIdManager<ICard, IService>>("VLANId");

            IoContainer.Container.RegisterWithName<IXtranProtocolLoadHelper, NodeXtranProtocolLoadHelper>("Node");
            IoContainer.Container.RegisterWithName<IXtranProtocolLoadHelper, L3CardXtranProtocolLoadHelper>("L3Card");

            // Each resolve creates a new SimpleRangeManager through its constructor that takes two
            // ints.
            IoContainer.Container.Register<ISimpleRangeManager, SimpleRangeManager>(new Microsoft.Practices.Unity.InjectionConstructor(typeof(int), typeof(int)));
        }
    }
}
