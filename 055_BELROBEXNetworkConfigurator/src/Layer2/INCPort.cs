using System.Collections.Generic;
using BELROBEX.Common.Model;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;
using IService = BELROBEX.NetworkConfigurator.Service.IService;

namespace BELROBEX.NetworkConfigurator.Layer2
{
  /// <summary>
  ///   Port interface describing the properties of a port.
  /// </summary>
  public interface INCPort : INetworkElementElementNc
  {
    /// <summary>
    ///   different addresses of the aggregated ports resolved from the model collection
    /// </summary>
    List<Address> AggregatedPortAddresses { get; }

    /// <summary>
    ///   different original addresses of the aggregated ports resolved from the model collection
    /// </summary>
    List<Address> AggregatedPortOriginalAddresses { get; }

    /// <summary>
    ///   list of the ports that are in a lag
    /// </summary>
    List<INCPort> AggregatedPorts { get; }
    /// <summary>
    ///   helper function for creating a port with the same properties as this port
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    INCPort CopyPort(ref MethodResult result);
    /// <summary>
    /// port's parent node
    /// </summary>
    INode Node { get; }
    /// <summary>
    /// The port number
    /// </summary>
    int PortNumber { get; }

    /// <summary>
    /// returns the port type
    /// </summary>
    string PortType { get; }

    /// <summary>
    /// connections that use this port
    /// </summary>
    List<IConnection> Connections { get; }

    /// <summary>
    /// adds a connection to connections used   
    /// </summary>
    /// <param name="connection"></param>
    void AddConnection(IConnection connection);

    /// <summary>
    /// removes a connection to used connections
    /// </summary>
    /// <param name="connection"></param>
    void RemoveConnection(IConnection connection);

    /// <summary>
    /// returns if this port can be deleted.
    /// A port can not be deleted, if it has some configured data
    /// </summary>
    /// <param name="result">method result</param>
    /// <returns></returns>
    bool CanBeDeleted(ref MethodResult result);

    /// <summary>
    /// allows this port to be used or not.
    /// </summary>
    bool IsAvailable { get; }

    /// <summary>
    /// Gets the hardware port number if this port is available.
    /// </summary>
    int HardwarePortNumber { get; }

    /// <summary>
    /// Is supports the trunking vlan.
    /// </summary>
    bool Trunking { get; }

    /// <summary>
    /// Gets the acceptable frame types.
    /// </summary>
    /// <value>
    /// The acceptable frame types.
    /// </value>
    ExternalLan.TrunkingMode AcceptableFrameTypes { get; }

    /// <summary>
    /// Gets all the services configured using the specified port type.
    /// </summary>
    /// <value>
    /// All the services.
    /// </value>
    List<T> GetAllConfiguredServicesOnCard<T>() where T : class, IService;
    /// <summary>
    /// Gets all the services configured using the specified port type.
    /// </summary>
    /// <value>
    /// All the services.
    /// </value>
    List<T> GetAllConfiguredServices<T>() where T : class, IService;

    /// <summary>
    /// Gets all the services configured on this backend port
    /// </summary>
    IEnumerable<T> GetServicesOnBackendPort<T>() where T : class, IService;

    /// <summary>
    ///  Gets the Hardware port numbers as collection
    /// </summary>
    ICollection<int> GetPortNumbers();

    /// <summary>
    /// Checks this port with the information from the cloud port.
    /// </summary>
    bool IsCompatibleWith(INCPort cloudPort);

    /// <summary>
    /// Checks this port with the information from the different csm ports.
    /// </summary>
    bool IsCompatibleWith(NCDefinitions.ConnectionTypes externallanType);

    /// <summary>
    /// deletes a port from the database
    /// </summary>
    /// <param name="database">database interface</param>
    /// <param name="transactionId">transaction id</param>
    /// <param name="methodResult">result of performed delete action</param>
    /// <param name="arguments">extra argements for deletion</param>
    void Delete(IConfigDbAccess database, int transactionId, ref MethodResult methodResult, params object[] arguments);

    /// <summary>
    /// The child with the specified address
    /// </summary>
    /// <param name="childAddress">Address of the child</param>
    T FindChild<T>(Address childAddress) where T : IElementNc;

    /// <summary>
    /// Gets all configured services that are directly connected to this port.
    /// </summary>
    /// <returns></returns>
    List<IService> GetAllConnectedServices();

    /// <summary>
    /// Gets the node address.
    /// </summary>
    /// <value>
    /// The node address.
    /// </value>
    Address NodeAddress { get; }

    /// <summary>
    /// Gets the vid required to use in services that need to tag frames to this port.
    /// </summary>
    int VidForTagging { get; }
    /// <summary>
    /// Is the port in an external lan or not.
    /// </summary>
    /// <value>
    /// <c>true</c> if [is in external lan]; otherwise, <c>false</c>.
    /// </value>
    bool IsInExternalLan { get; }

    /// <summary>
    /// Gets a value indicating whether this port is part of a lag.
    /// </summary>
    bool IsLag { get; }

    /// <summary>
    /// returns true is this port is an aggregated port
    /// </summary>
    bool IsAggregatedPort { get; }

    /// <summary>
    /// Is it used as a Router port or not.
    /// </summary>
    /// <value>
    /// <c>true</c> if Router port; otherwise, <c>false</c>.
    /// </value>
    bool IsRouterPort { get; set; }

    /// <summary>
    /// Gets or sets the card.
    /// </summary>
    ICard Card { get; }

    /// <summary>
    /// gets the number of services configured on this port
    /// </summary>
    int NumberOfServices { get; }

    /// <summary>
    /// gets the configured port linked to this port
    /// </summary>
    INCPort ConfiguredPort { get; }

    /// <summary>
    /// Get or set the flag
    /// </summary>
    bool IsWanPort { get; set; }

    /// <summary>
    /// new to string method for debugging purpose of the element manager
    /// </summary>
    /// <returns></returns>
    string ToString();

    /// <summary>
    /// this method will check if the given vlan needs to be tagged before transmitting a frame
    /// </summary>
    /// <param name="vlanId"></param>
    /// <returns></returns>
    bool MustTagUntaggedToVlan(int vlanId);

    /// <summary>
    /// sets the port up
    /// </summary>
    Scenario SetPortUp();

    /// <summary>
    /// sets the port down
    /// </summary>
    Scenario SetPortDown();

    /// <summary>
    /// sets the frame type setting on this port.
    /// </summary>
    /// <param name="frameType">type of frame, only works for wan ports</param>
    Scenario SetAcceptableFrameType(ExternalLan.TrunkingMode frameType);

    /// <summary>
    /// Configure the MTU value for this port
    /// </summary>
    /// <param name="mtu">The MTU value. This value is different for node types, but always smaller than the value on the port itself</param>
    /// <param name="result"></param>
    void ConfigurePortMtu(int mtu, ref MethodResult result);

    /// <summary>
    /// Returns whether this port has a user vlan based service configured on it; other members let
    /// callers decide from this whether the port is still in use.
    /// </summary>
    bool HasUserVlanBasedServiceConfigured();

    /// <summary>
    /// Gets the value if the port can be used to test interface or service.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is front end port; otherwise, <c>false</c>.
    /// </value>
    bool IsFrontEndPort { get; }

    /// <summary>
    /// this method will check if the given type of link is compatible with this port 
    /// </summary>
    /// <param name="linkType">type of the link</param>
    /// <param name="destinationPort">port from the other end of the link or null to check for all connected ports</param>
    /// <returns></returns>
    bool IsValidLinkForPort(string linkType, IFrontPort destinationPort = null);

    /// <summary>
    /// Gets the valid links for a port type.
    /// </summary>
    /// <param name="portType">Type of the port.</param>
    /// <returns>The valid links supported for this port type.</returns>
    List<string> GetValidLinksForPort(string portType);

    /// <summary>
    /// Gets the value if the port can be used to test node or service.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is back end port; otherwise, <c>false</c>.
    /// </value>
    bool IsBackEndPort { get; }

    /// <summary>
    /// Gets the value if this port can only be used in a vlan service.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance uses vlan services instance, otherwise, <c>false</c>.
    /// </value>
    bool CanOnlyBeUsedInVlanService { get; }

    /// <summary>
    /// Gets a value indicating whether [enable crmi check] if true a crmi can only be added if the port is free
    /// </summary>
    /// <value>
    ///   <c>true</c> if [enable crmi check]; otherwise, <c>false</c>.
    /// </value>
    bool EnableCrmiCheck { get; }

    /// <summary>
    /// Gets a value indicating whether [qos configurable].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [qos configurable]; otherwise, <c>false</c>.
    /// </value>
      bool QosConfigurable { get; }

    /// <summary>
    /// Gets a value indicating whether this instance is virtual port.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is virtual port; otherwise, <c>false</c>.
    /// </value>
    bool IsVirtualPort { get; }

    /// <summary>
    /// Gets a value indicating whether this instance is virtual port used in loop back service.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is virtual port used in loop back service; otherwise, <c>false</c>.
    /// </value>
    bool IsLoopbackPort { get; }

    /// <summary>
    /// Gets a value indicating whether this instance is user selectable.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is user selectable; otherwise, <c>false</c>.
    /// </value>
    bool IsUserSelectable { get; }

    /// <summary>
    /// Gets a value indicating whether [needs back end port on node].
    /// </summary>
    /// <value>
    /// <c>true</c> if [needs back end port on node]; otherwise, <c>false</c>.
    /// </value>
    bool NeedsBackendPortOnNode { get; }

    /// <summary>
    /// Indication whether a port for this cloud port exists on the card
    /// </summary>
    bool HasCorrespondingPortOnCard { get; }

    /// <summary>
    /// Returns if the port is a switch port
    /// </summary>
    /// <returns></returns>
    bool IsSwitchPort { get; }

    /// <summary>
    /// The network element either card/node/lag that containes this port
    /// </summary>
    IAggregatableElement ParentCard { get; }
  }
}
