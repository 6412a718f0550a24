using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{

    /// <summary>
    /// The interface for all service factories
    /// </summary>
    public interface IServiceFactory
    {

        /// <summary>
        /// Adds a service type
        /// </summary>
        /// <param name="type">The service type</param>
        void AddServiceType(Type type, Type serviceTypeHandler);

        /// <summary>
        /// Registers an add-on type, in the same way AddServiceType registers a service type.
        /// </summary>
        void AddServiceAddonType(Type type, Type serviceAddonType);

        /// <summary>
        /// Constructs a new service with the given name
        /// </summary>
        /// <param name="serviceTypeName">The type of the service</param>
        /// <param name="nc">the network configurator</param>
        /// <param name="serviceName">The name of the service</param>
        /// <param name="result">The result</param>
        /// <returns>The service</returns>
        T ConstructNewService<T>(string serviceTypeName,
            INetworkElementContainer nc, 
            string serviceName,
            ref MethodResult result)
            where T : class, IService;
        /// <summary>
        /// Constructs a new service with the given database id. Do not use this during the configuration process, because
        /// the id will be given by the database. Use this with cuaton because you want to retrieve informations.
        /// </summary>
        /// <param name="serviceTypeName">The service type name</param>
        /// <param name="nc">the network configurator</param>
        /// <param name="databaseID">The database id</param>
        /// <param name="result">The result</param>
        /// <returns>The service</returns>
        T ConstructNewService<T>(string serviceTypeName,
            INetworkElementContainer nc,
            int databaseID, 
            ref MethodResult result)
            where T : class, IService;

        /// <summary>
        /// Cretaes a service type handler for a given service type
        /// </summary>
        /// <param name="serviceType">The service type</param>
        /// <param name="owner">The owner</param>
        /// <returns>the service type handler</returns>
        IServiceTypeHandler CreateServiceTypeHandler(string serviceType, INetworkElementContainer owner);

        /// <summary>
        /// Gets a configured service type handler for the given service type
        /// </summary>
        /// <param name="serviceType">The service type</param>
        /// <param name="nc">the network configurator</param>
        /// <returns>The service type handler</returns>
        IServiceTypeHandler GetConfiguredServiceTypeHandler(string serviceType, INetworkConfigurator nc);

        /// <summary>
        /// Returns the handlers for every service type configured for the given network
        /// configurator.
        /// </summary>
        List<IServiceTypeHandler> GetAllConfiguredServiceTypeHandlers(INetworkConfigurator nc);
    }
}
