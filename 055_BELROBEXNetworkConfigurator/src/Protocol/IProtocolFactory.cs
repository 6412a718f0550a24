using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    /// <summary>
    /// The protocol factory is able to create protocol objects
    /// </summary>
    public interface IProtocolFactory
    {
        /// <summary>
        /// Links a type name to its protocol class and default handler; CreateProtocol and
        /// GetProtocolTypeHandler look types up by this name.
        /// </summary>
        void RegisterProtocolType(String typeName, Type protocolClass, ProtocolType defaultHandler);

        /// <summary>
        /// Generates a new protocol instance for the given type and name.
        /// </summary>
        /// <param name="type">The type of the protocol to generate</param>
        /// <param name="neContainer">The network element container which will contain the protocol</param>
        /// <param name="name">The unique name of the protocol used for identification</param>
        /// <param name="guid">The guid of the protocol used for identification</param>
        /// <returns>An instance of the requested protocol</returns>
        T CreateProtocol<T>(String type, INetworkElementContainer neContainer, String name, Guid guid) where T : NCProtocol;

        /// <summary>
        /// Generates a new protocol instance for the given type and db id.
        /// </summary>
        /// <param name="type">The type of the protocol to generate</param>
        /// <param name="neContainer">The network element container which will contain the protocol</param>
        /// <param name="databaseId">The database id of the protocol used for identification</param>
        /// <returns>An instance of the requested protocol</returns>
        T CreateProtocol<T>(String type, INetworkElementContainer neContainer, int databaseId) where T : NCProtocol;

        /// <summary>
        /// Gets all the default protocols for the given element type. 
        /// This methods asks all protocol plugins for its default 
        /// protocols, so can contain 0,1 or more protocols
        /// </summary>
        /// <param name="newElement">The element to get the default protocols for</param>
        /// <returns>A list of new generated protocol objects</returns>
        List<INCProtocol> GetDefaultProtocolsForElement(IElementNc newElement);

        /// <summary>
        /// Gets the protocol type handler (interface) by using the protocol type as a key
        /// </summary>
        /// <param name="protocolType">The protocole name identifying a protocol type</param>
        /// <returns>The handlet to the protocol type, null if the type is not registered</returns>
        ProtocolType GetProtocolTypeHandler(string protocolType);
        
        /// <summary>
        /// Gets a list of all protocols registered at the factory
        /// </summary>
        List<ProtocolType> RegisteredProtocolTypes { get; }
    }
}
