using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Interface
{
  /// <summary>
  ///   ILoadableElement is the interface used for all <see cref = "INetworkElementElementNc">NetworkElementElement's</see> Networkconfigurator.
  ///   All elements that can be load to and physical element should implement this interface.
  ///   By having this interface as a way of communication, the elements all drive from the same principles and thus have a common interface
  ///   describing what they should allways do. This allowes the Networkconfigurator to store the elements in a single datastructure, which allows us to have
  ///   general methods that can run on all the instance of the objects without having to create an enormous switch statement
  ///   to find out which element has what properties.
  /// </summary>
  public interface ILoadableElementNC : INetworkElementElementNc
  {
    /// <summary>
    /// update the in memory cached configured dcn timestamp with the cached measured dcn timestamp
    /// </summary>
    void UpdateConfiguredTimestampToMeasuredTimestamp();

    /// <summary>
    /// returns true (used in gui) if the configured timestamp is not equal to the measured timestamp
    /// </summary>
    bool HasTimestampMismatch { get; }

    /// <summary>
    /// Loads the database information to the element
    /// </summary>
    /// <param name="currentDateTime"></param>
    /// <param name="dbName"></param>
    /// <param name="txcareversion"></param>
    /// <returns></returns>
    Scenario LoadDatabaseinfo(string currentDateTime, string dbName, string txcareversion);

    /// <summary>
    /// Supporting reuse of VLan Ids
    /// </summary>
    bool SupportsReuseOfVlanIds { get; }

    /// <summary>
    /// Gets the RAPS protocol types this node supports.
    /// </summary>
    /// <returns>List of supported types allowed for this node to be used.</returns>
    List<RingProtectionProtocolType> SupportedRingProtectionTypes { get; }

    /// <summary>
    ///   Gets the configured timestamp from the node
    /// </summary>
    /// <returns></returns>
    GenericPropertyData<string> GetConfiguredTimestamp(ref MethodResult result);

    /// <summary>
    ///   Sets the configured timestamp in the node
    /// </summary>
    void SetConfiguredTimestamp(string guid);

    /// <summary>
    /// Notify the timestamp is changed
    /// </summary>
    void NotifyConfiguredTimestampChanged();

    /// <summary>
    /// Gets the time stamp property identifier
    /// </summary>
    /// <returns></returns>
    PropertyIdentifier GetTimeStampPropertyIdentifier();

    /// <summary>
    /// The maximum number of services per load owner for this type of network element
    /// </summary>
    int MaxNumberServicesPerLoadOwner { get; }

    /// <summary>
    ///   List of ports defined for the LoadableElement.
    /// </summary>
    ICollection<INCPort> PortList { get; }
  }
}
