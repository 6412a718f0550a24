using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    /// <summary>
    /// Handler shared by all protocols of one type, for defaults, lookup and load scenarios.
    /// </summary>
    public interface IProtocolType :
        IElementNc
    {
        /// <summary>
        /// Container holding the protocols of this type.
        /// </summary>
        INetworkElementContainer NetworkConfigurator { get; }

        /// <summary>
        /// Name under which this type is registered in the factory.
        /// </summary>
        String ProtocolTypeName { get; }


        /// <summary>
        /// Gets all default protocols for the given 
        /// </summary>
        /// <param name="newElement"></param>
        /// <returns></returns>
        List<INCProtocol> GetDefaultProtocol(IElementNc newElement);


        /// <summary>
        /// Returns the existing protocol that matches the saved one.
        /// </summary>
        INCProtocol GetExistingProtocolForSavedProtocol(INCProtocol savedProtocol);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="cookie">Not used at the moment by this implementation.</param>
        /// <param name="result"></param>
        WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Builds the load scenario for the element.
        /// </summary>
        Scenario LoadElement(ILoadableElementNC element);

        /// <summary>
        /// Finds protocols of the given type, cast to T.
        /// </summary>
        List<T> FindProtocols<T>(string protocolType) where T : class, INCProtocol;

        /// <summary>
        /// Checks the protocol name and reports problems through result.
        /// </summary>
        void CheckProtocolName(INCProtocol protocol, ref MethodResult result);

        /// <summary>
        /// Get preload scenario for service. This function gets the expected load scenario
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        Scenario GetPreLoadScenario(ILoadableElementNC element, IMeasuredModel measuredModel);

        /// <summary>
        /// Get postload scenario for protocol. This function gets the expected load scenario
        /// </summary>
        /// <param name="measuredProtocol"></param>
        /// <param name="measuredModel"></param>
        /// <returns></returns>
        Scenario GetPostLoadScenario(ILoadableElementNC element, IMeasuredModel measuredModel);
    }
}
