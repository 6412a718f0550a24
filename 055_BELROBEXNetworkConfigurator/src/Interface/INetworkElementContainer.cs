using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Connection;

namespace BELROBEX.NetworkConfigurator.Interface
{
  /// <summary>
  /// Interface for network element container
  /// </summary>
  public interface INetworkElementContainer
  {
    /// <summary>
    /// Gets the label manager.
    /// </summary>
    /// <param name="type">Type of the label manager</param>
    IReservationManager GetReservationManager(ReservationManagerTypes type);

    /// <summary>
    /// Finds the element that has the specified guid
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="guid">guid of the element</param>
    /// <returns>the element with the specified guid if it is found in the Networkconfigurator, null if it is not found</returns>
    T FindNetworkElement<T>(Guid guid) where T : class, IElementNc;

    /// <summary>
    /// Finds the element that has the specified address
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="address">address of the element</param>
    /// <returns>the element with the specified address if it is found in the Networkconfigurator, null if it is not found</returns>
    T FindNetworkElement<T>(Address address) where T : class, IElementNc;

    /// <summary>
    /// Finds a managed object that is normally in the list NetworkElements.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="elementAddress">Address of the protocol</param>
    /// <returns></returns>
    T FindElement<T>(Address elementAddress) where T : class, IElementNc;

    /// <summary>
    /// Finds a managed object by a database Belrobex_Networkelement.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dbElement">Database Belrobex_Networkelement</param>
    /// <param name="deserializationInfo">Data</param>
    /// <param name="database">database interface</param>
    /// <returns></returns>
    T FindElementByDatabaseId<T>(Belrobex_Networkelement dbElement, object[] deserializationInfo, IConfigDbAccess database) where T : class , IElementNc;

    /// <summary>
    /// Gets the protocol type handler.
    /// </summary>
    /// <param name="protocolType">Type of the protocol.</param>
    /// <returns></returns>
    IProtocolType GetProtocolTypeHandler(string protocolType);

    /// <summary>
    /// returns the list of a given interface type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    List<T> GetElements<T>() where T : class, IElementNc;

    /// <summary>
    /// Adds the element to the neworkconfigurator and all containers inside it
    /// </summary>
    /// <param name="element">element to add</param>
    /// <param name="result">the method result</param>
    void AddElement(IElementNc element, ref MethodResult result);

    /// <summary>
    /// list of available connections
    /// </summary>
    List<IConnection> ConnectionList { get; }

    /// <summary>
    /// list of available protocols used on navigation tree
    /// </summary>
    List<INCProtocol> ProtocolList { get; }

    /// <summary>
    /// List of available services
    /// </summary>
    List<IService> ServiceList { get; }

    /// <summary>
    /// get all ports for a given servicetype
    /// </summary>
    /// <typeparam name="TServiceType"></typeparam>
    /// <typeparam name="TPortType"></typeparam>
    /// <param name="node"></param>
    /// <returns></returns>
    List<TPortType> GetPortForServiceType<TServiceType, TPortType>(INode node)
      where TServiceType : class, IService
      where TPortType : class, INCPort;

    /// <summary>
    /// get the current node from the ncorchestrator
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    INode GetNode(int id);

    /// <summary>
    /// Registers the element in the NC to do post serialization actions.
    /// </summary>
    /// <param name="element">The element.</param>
    void RegisterElementForPostSerializationActions(IElementNc element);

    /// <summary>
    /// Unregisters the element in the NC to do post serialization actions.
    /// </summary>
    /// <param name="element">The element.</param>
    void UnregisterElementForPostSerializationActions(IElementNc element);
  }
}
