/*
 * Keeps registries of service types, their add-on types and their type handler types, all keyed by
 * simple type name, and builds instances from them through reflection. Types are registered first
 * with AddServiceType and AddServiceAddonType. ConstructNewService then looks up the type by name,
 * invokes its constructor, attaches add-ons gathered along the base class chain and has the
 * service reorder them by prerequisites. Type handlers are created on demand, and
 * GetConfiguredServiceTypeHandler caches one per service type name behind a lock. An unknown name
 * or a failed cast is reported through the MethodResult together with a null return.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class ServiceFactory : IServiceFactory
    {
        /// <summary>
        /// Both constructor shapes must exist for the type to be registered, because each
        /// ConstructNewService overload uses one of them. A name that is already registered is
        /// skipped, so a second type with the same simple Name is ignored. The handler is checked
        /// and registered on its own, even when the service type itself was rejected.
        /// </summary>
        public void AddServiceType(Type type, Type serviceTypeHandler)
        {
            if (!knownServiceTypes.ContainsKey(type.Name))
            {
                var constructorInfo = type.GetConstructor(new Type[] { typeof(INetworkConfigurator), typeof(string) });
                var guidCtor = type.GetConstructor(new Type[] { typeof(INetworkConfigurator), typeof(int) });
                if (constructorInfo != null && guidCtor != null)
                {
                    knownServiceTypes.Add(type.Name, type);
                }
                if (serviceTypeHandler != null && serviceTypeHandler.GetConstructor(new Type[] { typeof(INetworkElementContainer), typeof(string) }) != null)
                {
                    knownServiceTypeHandlers.Add(type.Name, serviceTypeHandler);
                }
            }
        }

        /// <summary>
        /// The per-name list is created even when the add-on is then rejected for lacking a
        /// constructor that takes an IService. An add-on type already in the list is not added
        /// twice.
        /// </summary>
        public void AddServiceAddonType(Type type, Type serviceAddonType)
        {
            if (!knownServiceAddonTypes.ContainsKey(type.Name))
            {
                knownServiceAddonTypes.Add(type.Name, new List<Type>());
            }
            if (!knownServiceAddonTypes[type.Name].Contains(serviceAddonType))
            {
                if (serviceAddonType.GetConstructor(new Type[] { typeof(IService) }) != null) {
                    knownServiceAddonTypes[type.Name].Add(serviceAddonType);
                }
            }
        }

        /// <summary>
        /// Returns null when no handler type is registered under the name, or when the created
        /// object is not an IServiceTypeHandler.
        /// </summary>
        public IServiceTypeHandler CreateServiceTypeHandler(string serviceType, INetworkElementContainer owner)
        {
            IServiceTypeHandler serviceTypeHandler = null;
            if (knownServiceTypeHandlers.ContainsKey(serviceType))
            {
                var constructorInfo = knownServiceTypeHandlers[serviceType].GetConstructor(new Type[] { typeof(INetworkElementContainer), typeof(string) });
                if (constructorInfo != null)
                {
                    serviceTypeHandler = constructorInfo.Invoke(new object[] { owner, serviceType }) as IServiceTypeHandler;
                }
            }
            return serviceTypeHandler;
        }

        /// <summary>
        /// The first call for a name creates the handler with the given configurator and stores the
        /// result, even when it is null. Later calls return the stored entry whatever nc they pass.
        /// </summary>
        public IServiceTypeHandler GetConfiguredServiceTypeHandler(string serviceType, INetworkConfigurator nc)
        {
            lock (configuredTypeHandlers)
            {
                if (!configuredTypeHandlers.ContainsKey(serviceType))
                {
                    IServiceTypeHandler newHandler = CreateServiceTypeHandler(serviceType, nc);
                    configuredTypeHandlers.Add(serviceType, newHandler);
                }

                return configuredTypeHandlers[serviceType];
            }
        }

        /// <summary>
        /// Yields one entry per registered service type name, so a type with no registered handler
        /// contributes a null entry.
        /// </summary>
        public List<IServiceTypeHandler> GetAllConfiguredServiceTypeHandlers(INetworkConfigurator nc)
        {
            lock (knownServiceTypes)
            {
                var result = new List<IServiceTypeHandler>();
                foreach (string knownServiceType in knownServiceTypes.Keys)
                {
                    result.Add(GetConfiguredServiceTypeHandler(knownServiceType, nc));
                }
                return result;
            }
        }

        private Type GetServiceType(string serviceTypeName)
        {
            Type serviceType = null;

            if (knownServiceTypes.ContainsKey(serviceTypeName))
            {
                serviceType = knownServiceTypes[serviceTypeName];
            }

            return serviceType;
        }

        /// <summary>
        /// Collects the add-on types of the given type first and then recurses into its base class.
        /// For C deriving from B deriving from ServiceNC, this yields C's add-ons, then B's, then
        /// ServiceNC's, and the walk stops there, at ServiceRaps, or where no base class exists.
        /// </summary>
        private List<Type> GetServiceAddonTypes(Type serviceType)
        {
            var serviceAddonTypes = new List<Type>();

            string typeName = serviceType.Name;
            if (knownServiceAddonTypes.ContainsKey(typeName))
            {
                serviceAddonTypes.AddRange(knownServiceAddonTypes[typeName]);
            }

            if (serviceType != typeof(ServiceNC) && serviceType != typeof(ServiceRaps) && serviceType.BaseType != null) {
                serviceAddonTypes.AddRange(GetServiceAddonTypes(serviceType.BaseType));
            }
            
            return serviceAddonTypes;
        }

        public T ConstructNewService<T>(string serviceTypeName, INetworkElementContainer nc, string serviceName, ref MethodResult result) where T : class, IService
        {
            T newService = null;
            Type serviceType = GetServiceType(serviceTypeName);
            if (serviceType == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceFactoryUnknownServiceType, serviceTypeName));
            }
            else
            {
                var constructorInfo = serviceType.GetConstructor(new Type[] { typeof(INetworkConfigurator), typeof(string) });
                if (constructorInfo != null)
                {
                    // The as cast leaves newService null when the object is not a T, and the
                    // creation-failed error below then reports it.
                    newService = constructorInfo.Invoke(new object[] { nc, serviceName }) as T;
                    // Add-ons are created before the null check below. If the cast to T fails,
                    // no add-on is created.
                    foreach (Type serviceAddonType in GetServiceAddonTypes(serviceType))
                    {
                        if (newService != null) CreateServiceAddon(newService, serviceAddonType);
                    }

                    if (newService != null)
                    {
                        // Runs only after every add-on is registered, so the reordering sees the
                        // complete set.
                        newService.FixAddonPrerequisiteOrder();                        
                    }

                    // Adds a handler to the container only when none exists at the service's
                    // ServiceTypeAddress, so the first service of a type brings its handler along.
                    if (newService != null && nc.FindElement<IServiceTypeHandler>(newService.ServiceTypeAddress) == null)
                    {
                        IServiceTypeHandler serviceTypeHandler = CreateServiceTypeHandler(serviceTypeName, nc);
                        nc.AddElement(serviceTypeHandler, ref result);
                    }
                }
                if (newService == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceFactoryCreationFailed, serviceName, serviceTypeName));
                }
            }
            return newService;
        }

        /// <summary>
        /// Registers the add-on with the service straight after construction. An add-on type
        /// without an IService constructor is skipped and null is returned.
        /// </summary>
        private IServiceAddon CreateServiceAddon<T>(T constructedService, Type addonType) where T : class, IService
        {
            IServiceAddon serviceAddon = null;
            var constructorInfo = addonType.GetConstructor(new Type[] { typeof(IService) });
            if (constructorInfo != null)
            {
                serviceAddon = constructorInfo.Invoke(new object[] { constructedService }) as IServiceAddon;
                constructedService.RegisterServiceAddon(serviceAddon);
            }
            return serviceAddon;
        }
        
        /// <summary>
        /// Works like the name-based overload, but uses the constructor that takes a database ID
        /// and does not add a service type handler to the container.
        /// </summary>
        public T ConstructNewService<T>(string serviceTypeName, INetworkElementContainer nc, int databaseID, ref MethodResult result) where T : class, IService
        {
            T newService = null;
            Type serviceType = GetServiceType(serviceTypeName);
            if (serviceType == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceFactoryUnknownServiceType, serviceTypeName));
            }
            else
            {
                var constructorInfo = serviceType.GetConstructor(new Type[] { typeof(INetworkConfigurator), typeof(int) });
                if (constructorInfo != null)
                {
                    newService = constructorInfo.Invoke(new object[] { nc, databaseID }) as T;
                    foreach (Type serviceAddonType in GetServiceAddonTypes(serviceType))
                    {
                        if (newService != null) CreateServiceAddon(newService, serviceAddonType);
                    }
                    
                    if (newService != null)
                    {
                        newService.FixAddonPrerequisiteOrder();
                    }
                }
                if (newService == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceFactoryCreationFailed, databaseID, serviceTypeName));
                }
            }
            return newService;
        }

        /// <summary>
        /// Only types that have both required constructors are stored here.
        /// </summary>
        private readonly Dictionary<string, Type> knownServiceTypes = new Dictionary<string, Type>();
        private readonly Dictionary<string, List<Type>> knownServiceAddonTypes = new Dictionary<string, List<Type>>();
        private readonly Dictionary<string, Type> knownServiceTypeHandlers = new Dictionary<string, Type>();
        /// <summary>
        /// Handler instances per service type name, guarded by locking on this dictionary.
        /// </summary>
        private readonly Dictionary<string, IServiceTypeHandler> configuredTypeHandlers = new Dictionary<string, IServiceTypeHandler>();
    }
}
