using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Handles all services of one type. Each FixMismatches hook returns a Scenario that is run at
    /// its named point in the load, unload, modify or protocol process, to bring the measured model
    /// in line with the configuration.
    /// </summary>
    public interface IServiceTypeHandler : IElementNc
    {
        /// <summary>
        /// Gets the type name of the service
        /// </summary>
        string ServiceTypeName { get; }

        /// <summary>
        /// The network element container that owns this handler.
        /// </summary>
        INetworkElementContainer Owner { get; }

        List<T> GetAllServices<T>() where T : class, IService;

        /// <summary>
        /// This Method is executed during the loading process of a network elemet the service is connected to over the network
        /// </summary>
        /// <param name="element">The reference to the element we want to load the service to</param>
        /// <param name="measuredModel">The measured modell</param>
        /// <param name="result">The result</param>
        Scenario FixMismatchesBeforeServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result);

        /// <summary>
        /// This method is executed during the loading process of a network elemet the service is connected to over the network
        /// </summary>
        /// <param name="element">The reference to the element we want to load the service to</param>
        /// <param name="measuredModel">The measured modell</param>
        /// <param name="result">The result</param>
        Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result);

        /// <summary>
        /// This Method is executed during the loading process of a network elemet the service is connected to over the network
        /// </summary>
        /// <param name="element">The reference to the element we want to load the service to</param>
        /// <param name="measuredModel">The measured modell</param>
        /// <param name="result">The result</param>
        Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result);

        /// <summary>
        /// This method is executed during the loading process of a network elemet the service is connected to over the network
        /// </summary>
        /// <param name="element">The reference to the element we want to load the service to</param>
        /// <param name="measuredModel">The measured modell</param>
        /// <param name="result">The result</param>
        Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result);

        /// <summary>
        /// This method is executed during the loading process of a network elemet the service is connected to over the network
        /// </summary>
        /// <param name="element">The reference to the element we want to load the service to</param>
        /// <param name="measuredModel">The measured modell</param>
        /// <param name="result">The result</param>
        Scenario FixMismatchesAfterProtocolLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result);

        /// <summary>
        /// This method is executed during the loading process of a network elemet the service is connected to over the network
        /// </summary>
        /// <param name="element">The reference to the element we want to load the service to</param>
        /// <param name="measuredModel">The measured modell</param>
        /// <param name="result">The result</param>
        Scenario FixMismatchesBeforeProtocolUnload(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result);

        /// <summary>
        /// This method is executed during the loading process of a network elemet the service is connected to over the network
        /// </summary>
        /// <param name="element">The reference to the element we want to load the service to</param>
        /// <param name="measuredModel">The measured modell</param>
        /// <param name="result">The result</param>
        Scenario FixMismatchesBeforeServiceModify(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result);

        /// <summary>
        /// This method is executed during the loading process of a network elemet the service is connected to over the network
        /// </summary>
        /// <param name="element">The reference to the element we want to load the service to</param>
        /// <param name="measuredModel">The measured modell</param>
        /// <param name="result">The result</param>
        Scenario FixMismatchesAfterServiceModify(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result);
    }
}
