/*
 * Sorts services into those to load, unload and compare for one element by matching the configured
 * services against a measured model. It also exposes the service factory's configured type
 * handlers and a filter that drops ServiceRaps services. Derived helpers build their scenarios
 * from the resulting LoadUnloadCompare.
 */
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.DDMib;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Service
{
    public abstract class XtranServiceBaseLoadHelper : DDMibFactoryHelper
    {
        public XtranServiceBaseLoadHelper(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// The IoC helper is chosen by element kind: a node uses the one named Node, and any other
        /// element uses the one named L3Card.
        /// </summary>
        protected LoadUnloadCompare GetServicesToLoadUnloadCompare(Interface.ILoadableElementNC element, IMeasuredModel measuredModel)
        {
            IXtranServiceLoadHelper helper;
            if (element is INode)
            {
                helper = IoContainer.Container.GetInstanceOfTypeByName<IXtranServiceLoadHelper>("Node");
            }
            else
            {
                helper = IoContainer.Container.GetInstanceOfTypeByName<IXtranServiceLoadHelper>("L3Card");
            }

            var expectedServices = new List<IService>(FilterXtranServices(NetworkConfigurator.ServiceList, false));
            var servicesToLoad = new List<IService>();
            var servicesFromMeasuredModel = new List<IService>(FilterXtranServices(measuredModel.GetElements<IService>(), false));
            var servicesToCompare = new Dictionary<IService, IService>();

            // prefiltering of all services
            // convert IEnumerable to List to avoid that all calls to linq will use different behavior
            expectedServices = helper.FilterRelatedServices(expectedServices).ToList();

            // Only services that involve this element are considered. A service missing from the
            // measured model, or one that needs a full reload, goes to the load list. Otherwise
            // its measured counterpart is taken out of the unload candidates and the pair is kept
            // for comparison.
            foreach (var expectedService in expectedServices)
            {
                if (helper.GetInvolvedElementsToLoadForService(expectedService).Contains(element))
                {
                    var measuredService = measuredModel.FindNetworkElement<IService>(expectedService.Guid);
                    // After a full-reload verdict, the measured counterpart stays among the unload
                    // candidates, so the service can be unloaded and then loaded again.
                    if (measuredService == null || expectedService.NeedsFullReloadForModification(element, measuredService))
                    {
                        servicesToLoad.Add(expectedService);
                    }
                    else
                    {
                        servicesFromMeasuredModel.Remove(measuredService);
                        servicesToCompare.Add(expectedService, measuredService);
                    }
                }
            }

            // prefiltering of target model services
            // convert IEnumerable to List to avoid that all calls to linq will use different behavior
            servicesFromMeasuredModel = helper.FilterRelatedServices(servicesFromMeasuredModel).ToList();

            return new LoadUnloadCompare
            {
                ServicesToLoad = servicesToLoad,
                ServicesToUnLoad = servicesFromMeasuredModel,
                ServicesToCompare = servicesToCompare
            };
        }

        protected List<IServiceTypeHandler> ConfiguredTypeHandlers
        {
            get
            {
                // Builds a new list on each access, and it can contain null for service types that
                // have no registered handler.
                return NetworkConfigurator.ServiceFactory.GetAllConfiguredServiceTypeHandlers(NetworkConfigurator).ToList();
            }
        }

        /// <summary>
        /// Copies eagerly into a new list. ServiceRaps instances, subclasses included, are dropped
        /// unless includeRaps is true.
        /// </summary>
        public static IEnumerable<T> FilterXtranServices<T>(IEnumerable<T> serviceList, bool includeRaps = false) where T : IService
        {
            List<T> result = new List<T>();
            foreach (T service in serviceList)
            {
                if (!includeRaps && service is ServiceRaps)
                {
                    continue;
                }
                result.Add(service);
            }
            return result;
        }


        protected class LoadUnloadCompare
        {
            public List<IService> ServicesToLoad { get; set; }

            public List<IService> ServicesToUnLoad { get; set; }

            public Dictionary<IService, IService> ServicesToCompare { get; set; }
        }
    }
}
