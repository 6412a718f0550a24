using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.SharedResourceManager;
using BELROBEX.UserFeedback;
using IService = BELROBEX.NetworkConfigurator.Service.IService;

namespace BELROBEX.NetworkConfigurator.Interface
{
  /// <summary>
  ///   Wcf interface of the NcOrchestrator
  /// </summary>
  public interface INetworkConfigurator : IWCFNetworkConfigurator, ILongRunningWcf,INetworkElementContainer
  {
    /// <summary>
    /// Gets the element manager id.
    /// </summary>
    /// <param name="elementManager">The element manager.</param>
    /// <returns></returns>
    int GetElementManagerId(IWCFElementManager elementManager);
    
    /// <summary>
    /// Gets the application settings.
    /// </summary>
    /// <value>
    /// The application settings.
    /// </value>
    IAppSettings AppSettings { get; }

    /// <summary>
    /// Gets the element manager.
    /// </summary>
    /// <param name="elementManagerId">The element manager id.</param>
    /// <returns></returns>
    IWCFElementManager GetElementManager(int elementManagerId);

    #region Properties

    /// <summary>
    ///   flag to read the dump table ddmib from the node when 
    /// true the dump table will be read from the nodes 
    /// </summary>
    bool ReadDumpDDMIB { get; set; }

    /// <summary>
    ///   List of VLans created in the Networkconoiguartor
    /// </summary>
    List<IVirtualLan> VirtualLanList { get; }

    #endregion

    /// <summary>
    /// finds the element in the NetworkElements list
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="elementGuid"></param>
    /// <returns></returns>
    T FindElement<T>(Guid elementGuid) where T : IElementNc;

    /// <summary>
    /// Finds the node with the specified address
    /// </summary>
    /// <param name="address">Adress of the node</param>
    /// <returns>The node with the specified address or null if no node is found.</returns>
    INode FindNode(Address address);

    /// <summary>
    /// Finds the port with the specified address
    /// </summary>
    /// <param name="address">Address of the port</param>
    /// <returns>The port with the specified address or null if no port is found.</returns>
    INCPort FindPort(Address address);

    /// <summary>
    /// returns a list with the available nodes
    /// </summary>
    List<INode> NodeList { get; }

    /// <summary>
    /// find all the network element nodes with the given type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    List<T> GetAllHardwareOfType<T>() where T : class, INetworkElementElementNc;

    /// <summary>
    /// Run the given scenarios and return the results
    /// </summary>
    /// <param name="elementsToLoad">Key value pair of scenario and metadata</param>
    /// <param name="feedback">Feedback data</param>
    /// <param name="cookie">Cookie</param>
    /// <param name="result">Method result</param>
    /// <returns>
    /// Dictionary of results where the key is the scenario and the value the result of the scenario
    /// </returns>
    Dictionary<Address, MethodResult> RunScenarios(IDictionary<IElementNc, Guid> elementsToLoad, FeedbackData feedback, Cookie cookie, ref MethodResult result);

    /// <summary>
    /// Gets the DDMIB factory
    /// </summary>
    DDMibFactory DDMibFactory { get;}

    /// <summary>
    /// Modifies the connection
    /// </summary>
    /// <param name="conn"></param>
    void ModifyConnection(IConnection conn);

    /// <summary>
    /// Gets the protocol factory
    /// </summary>
    Protocol.IProtocolFactory ProtocolFactory { get; }

    /// <summary>
    /// Attaches the default protocols to element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="result">The result.</param>
    void AttachDefaultProtocolsToElement(IElementNc element, ref MethodResult result);

    /// <summary>
    /// Fixes the elements that need serialization.
    /// </summary>
    /// <param name="transactionID">The transactionID.</param>
    /// <param name="result">The result.</param>
    void FixElementsThatNeedSerialization(int transactionID, ref MethodResult result);

    /// <summary>
    /// Gets the registered elements for post serialization actions.
    /// </summary>
    /// <value>
    /// The registered elements for post serialization actions.
    /// </value>
    IEnumerable<IElementNc> RegisteredElementsForPostSerializationActions { get; }

    /// <summary>
    /// Clears the registered elements for post serialization actions.
    /// </summary>
    void ClearRegisteredElementsForPostSerializationActions();

    /// <summary>
    /// Does the user have the correct user rights for the given element
    /// </summary>
    /// <param name="cookie">User cookie</param>
    /// <param name="involvedElement">Element to check</param>
    /// <param name="result">Methodresult</param>
    /// <returns>Is the user allowed for the given element</returns>
    bool CheckUserRights(Cookie cookie, IElementNc involvedElement, ref MethodResult result);

    /// <summary>
    /// Does the user have the correct user rights for the given element
    /// </summary>
    /// <param name="cookie">User cookie</param>
    /// <param name="involvedElements">Elements to check</param>
    /// <param name="result">Methodresult</param>
    /// <returns>Is the user allowed for the given elements</returns>
    bool CheckUserRights(Cookie cookie, ICollection<IElementNc> involvedElements, ref MethodResult result);

    /// <summary>
    /// Gets the UM server
    /// </summary>
    IWCFUserManagement UMServer { get; }

    /// <summary>
    /// Gets the inventory manager server
    /// </summary>
    IWCFInventoryManager InventoryManager { get; }

    /// <summary>
    /// Gets the license manager
    /// </summary>
    IWCFLicenseManager LicenseManager { get; }

    /// <summary>
    /// Gets the network monitor
    /// </summary>
    IWCFNetworkMonitor NetworkMonitor { get; }

    /// <summary>
    /// Gets the NC network element factory.
    /// </summary>
    /// <value>
    /// The NC network element factory.
    /// </value>
    INCNetworkElementFactory NetworkElementFactory { get; }

    /// <summary>
    /// Gets the root network element.
    /// </summary>
    INetworkElement RootNetworkElement { get; }

    /// <summary>
    /// List of links
    /// </summary>
    List<ILink> Links { get; }

    /// <summary>
    /// List of wan links
    /// </summary>
    List<IWanLink> WanLinks { get; }

    /// <summary>
    /// The factory to create external lan accesses.
    /// </summary>
    Service.IExtLanAccessFactory ExternalLanAccessFactory { get; }

    /// <summary>
    /// String with all avaiable services in name with description
    /// </summary>
    List<string> ServiceWizards { get; }

    /// <summary>
    /// The service factory used for serializing and creating services.
    /// </summary>
    Service.IServiceFactory ServiceFactory { get; }

    /// <summary>
    /// The link factory
    /// </summary>
    ILinkFactory LinkFactory { get;}

    /// <summary>
    /// The current name of the current database
    /// </summary>
    string CurrentDatabaseName { get; }

    /// <summary>
    /// Deletes the protocol from the network configurator
    /// </summary>
    /// <param name="protocol">The protocol.</param>
    /// <param name="result"></param>
    void DeleteProtocol(Protocol.NCProtocol protocol, ref MethodResult result);

    /// <summary>
    /// Deletes the service from the network configurator
    /// </summary>
    /// <param name="service">The service.</param>
    /// <param name="result"></param>
    List<Address> DeleteService(IService service, ref MethodResult result);

    /// <summary>
    /// Finds a network element that is normally in the list NetworkElements.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="elementAddress">Address of the protocol</param>
    /// <returns></returns>
    T FindNetworkElementCommon<T>(Address elementAddress) where T : class, INetworkElement;

    /// <summary>
    /// Finds the link.
    /// </summary>
    /// <param name="linkAddress">The link address.</param>
    /// <returns></returns>
    ILink FindLink(LinkAddress linkAddress);

    /// <summary>
    /// Gets the used tunnel ids.
    /// </summary>
    /// <value>
    /// The used tunnel ids.
    /// </value>
    List<int> UsedTunnelIds { get; }

    /// <summary>
    /// Gets the used mpls label.
    /// </summary>
    /// <value>
    /// The used mpls label.
    /// </value>
    List<int> UsedMplsLabels { get; }

    /// <summary>
    /// Gets the shared resource manager.
    /// </summary>
    /// <value>
    /// The shared resource manager.
    /// </value>
    ISharedResourceManager SharedResourceManager { get; }

    /// <summary>
    /// Gets all switch ports.
    /// </summary>
    /// <value>
    /// All switch ports.
    /// </value>
    List<INCPort> AllSwitchPorts { get; }

    /// <summary>
    /// Gets all the back-end switch ports.
    /// </summary>
    /// <value>
    /// All back-end switch ports.
    /// </value>
    List<INCPort> AllBackendSwitchPorts { get; }

    /// <summary>
    /// Gets all virtual ports.
    /// </summary>
    /// <value>
    /// All virtual  ports.
    /// </value>
    List<INCPort> AllVirtualPorts { get; }

    /// <summary>
    /// Performs the network verification.
    /// </summary>
    /// <param name="newElements">The new elements.</param>
    /// <param name="result">The method result</param>
    /// <returns></returns>
    void PerformNetworkVerification(IEnumerable<IElementNc> newElements, ref MethodResult result);

    /// <summary>
    /// Validates the shared resources (MPLS-TP ID and VlanID) before an element is added to the node groups.
    /// </summary>
    /// <param name="elementToAdd">The element to add.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    void ValidateSharedResources(IElementNc elementToAdd, ref MethodResult result);

    /// <summary>
    /// Performs the network verification.
    /// </summary>
    /// <param name="result">The local result object.</param>
    void PerformNetworkVerification(ref MethodResult result);

    /// <summary>
    /// Perform a netowrk verification to see if there is a node group conflict
    /// </summary>
    /// <param name="elements"></param>
    void ElementsChanged(IEnumerable<IElementNc> elements);

    /// <summary>
    /// Adds the node for deserializing measured model.
    /// </summary>
    /// <param name="node">The node.</param>
    void AddNodeForDeserializingMeasuredModel(INode node);

    /// <summary>
    /// Waits for the measured model of the node to be serialized
    /// </summary>
    /// <param name="node">The node.</param>
    void WaitTillMeasuredModelIsDeserializedForNode(INode node);

    /// <summary>
    /// Gets the database parameter
    /// </summary>
    /// <param name="parameterName">name of database parameter</param>
    /// <returns></returns>
    int GetDatabaseParameter(string parameterName);
  }
}
