using System;
using System.Collections.Generic;
using System.Text;

using BELROBEX.Common;
using BELROBEX.Common.Model;

using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.SharedResourceManager;

namespace BELROBEX.NetworkConfigurator
{

  /// <summary>
  /// Describes the behavior of a NetworkConfigurator a wireless element.
  /// </summary>
  public interface IElementNc : INCPropertyContainer, IAddressable
  {
    /// <summary>
    /// Finds all protocols that are currently enabled for this element
    /// </summary>
    /// <returns></returns>
    List<INCProtocol> GetAllEnabledProtocols();
    /// <summary>
    /// Returns a list of currently enabled protocols for the type specified
    /// </summary>
    /// <typeparam name="T">List of type T</typeparam>
    /// <param name="protocolType">String identifying the protocol type</param>
    /// <returns></returns>
    List<T> GetEnabledProtocols<T>(string protocolType) where T : INCProtocol;
    /// <summary>
    /// Generic method to get the currently enabled protocols for a particular
    /// type
    /// </summary>
    /// <typeparam name="T">protocol type</typeparam>
    /// <returns></returns>
    IEnumerable<T> GetEnabledProtocols<T>() where T : INCProtocol;
    /// <summary>
    /// Returns a PDE that is shared for this element and a element in the
    /// given list for the specified protocol.
    /// </summary>
    /// <param name="protocolType"></param>
    /// <param name="elementList"></param>
    /// <param name="measuredModel"></param>
    /// <returns></returns>
    IProtocolDependentElement GetSharedProtocolDependentElement(
      String protocolType, ICollection<IElementNc> elementList,
      bool measuredModel);
    /// <summary>
    /// Enables the given protocol.
    /// </summary>
    /// <param name="protocol"></param>
    /// <param name="result"></param>
    void EnableProtocol(INCProtocol protocol, ref MethodResult result);
    /// <summary>
    /// Disables the given protocol. This method is only called by the
    /// CSM-Removal process. No de-installation is done.
    /// </summary>
    /// <param name="protocol"> </param>
    void DisableProtocol(INCProtocol protocol);

    /// <summary>
    /// Returns a list with all involved nodes that this element contains that
    /// has to be loaded for this element
    /// </summary>
    /// <returns></returns>
    List<INode> GetInvolvedNodesToLoad();

    /// <summary>
    /// Returns the no dcs nodes where the csm configuration differs.
    /// This method is implemented by the network.
    /// </summary>
    /// <returns></returns>
    List<INode> GetConfigurationMismatchNodes();

    /// <summary>
    /// True if the specified protocol is enabled for this element
    /// </summary>
    /// <param name="protocolType"></param>
    /// <returns></returns>
    bool IsProtocolEnabled(String protocolType);

    /// <summary>
    /// NetworkServices (Ethernet, CfmTunnel, RawTunnel, NativeCabeyTunnel)
    /// that are associated with this element.
    /// </summary>
    List<IService> Services { get; }

    /// <summary>
    /// Attach a Network Service to this element
    /// </summary>
    /// <param name="service">Network service to attach</param>
    void AddService(IService service);

    /// <summary>
    /// Remove a Network Service from this element
    /// </summary>
    /// <param name="service">Network service to remove</param>
    void RemoveService(IService service);

    /// <summary>
    /// Fetches a list of services (the knot) from this NetworkElement
    /// </summary>
    /// <typeparam name="T">Service type</typeparam>
    /// <param name="serviceType">Requested service</param>
    /// <returns>List of attached IServices</returns>
    List<T> GetConnectedServices<T>(String serviceType)
      where T : class, IService;

    /// <summary>
    /// Gets a list of services (the knot) by the service type param
    /// </summary>
    /// <typeparam name="T">Service type</typeparam>
    /// <param name="serviceType">ServiceTypeHandler for the service requested</param>
    /// <returns>List of attached IServices</returns>
    List<T> GetConnectedServices<T>(IServiceTypeHandler serviceType)
      where T : class, IService;

    /// <summary>
    /// True if the id equals Guid.Empty
    /// </summary>
    bool HasGuid { get; }

    /// <summary>
    /// Gets and Sets the Guid of an element
    /// </summary>
    Guid Guid { get; set; }

    /// <summary>
    /// Gets the version Timestamp.
    /// This is a hash code of all relevant children guids
    /// </summary>
    Guid VersionGuid { get; }

    /// <summary>
    /// Recomputes VersionGuid. VersionGuid is a hash of all relevant child guids, so call this
    /// after children are added, removed or re-identified; otherwise timestamp comparisons keep
    /// seeing the old version.
    /// </summary>
    void UpdateVersionGuid();

    /// <summary>
    /// Variant of UpdateVersionGuid for this element. Like it, it must run after a relevant child
    /// guid changes, or VersionGuid stays stale.
    /// </summary>
    void UpdateVersionGuidElement();

    #region Element Interface
    /// <summary>
    /// Name of the network element (used as tooltip on GUI)
    /// </summary>
    String ElementName { get; }
    /// <summary>
    /// AddressType of the network element
    /// </summary>
    AddressType AddressType { get; }
    #endregion Element Interface
    #region Notification Operations
    /// <summary>
    /// Contains the notification handler for changing the composition of the
    /// NetworkElement.
    /// </summary>
    INCElementNotificationHandlerCompositionChanges
      NotificationHandlerComposition { get; set; }
    /// <summary>
    /// Contains the notification handler for changing the property of the
    /// NetworkElement.
    /// </summary>
    INCElementNotificationHandlerPropertyChanges
      NotificationHandlerProperties { get; set; }
    #endregion

    #region Interface INCPropertyContainer
    /// <summary>
    /// Applies a batch of property values to the element. The bool return and the ref result both
    /// report the outcome, so callers should check both. When ForwardModificationToProtocols is
    /// true, changes also reach the protocols contained in the element; during load of an existing
    /// configuration that flag is false.
    /// </summary>
    bool SetPropertyData(List<PropertyData> propertyData, ref MethodResult result);
    #endregion Interface INCPropertyContainer

    /// <summary>
    /// Used for getting all children of a given type. 
    /// </summary>
    ///<return>Returns a list returning all the children with the given
    ///        coresponding address-types</return>
    List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes) where T : Address;

    /// <summary>
    /// Used for getting all children of a given type. 
    /// </summary>
    ///<return>Returns a list returning all the children with the given
    ///        coresponding address-type</return>
    List<T> GetChildren<T>(AddressType addressType) where T : Address;

    /// <summary>
    /// Returns a list of all available user management components of an element. 
    /// </summary>
    ///<return>Returns a list returning all addresses of the available user management components</return>
    List<Address> GetUserManagementComponents();

    /// <summary>
    /// Reloads the node given the first argument
    /// </summary>
    Scenario SpecificLoadForNode(INode node);

    /// <summary>
    /// Checks if this element is related to a given node
    /// </summary>
    bool IsRelatedToNode(Address nodeAddress);

    /// <summary>
    /// Indicates if this element is related to a given loadable element
    /// </summary>
    bool IsRelatedToLoadableElement(ILoadableElementNC loadableElement);

    /// <summary>
    /// Indicates if this element can be deleted or not. An error code is returned
    /// if no removal is possible. 
    /// </summary>
    void CanBeDeleted(ref MethodResult result);

    /// <summary>
    /// Does some steps that are necessary before this element is removed
    /// from the network. 
    /// </summary>
    List<IElementNc> PrepareForDeletion(ref MethodResult result);

    /// <summary>
    /// Gets monitoring properties of each service (ethernet service, ipTunnel) if available
    /// </summary>
    /// <param name="result"></param>
    MonitoringData GetMonitoringProperties(ref MethodResult result);

    /// <summary>
    /// Changes subscription of elements related to given Element
    /// </summary>
    /// <param name="profile"> NotificationProfile to add or remove from subscrption </param>
    /// <param name="subscriptionType"> Type of subscription: Subscribe, Unsubscribe </param>
    /// <param name="result"> Output for properties operation </param>
    void ChangeSubscriptionNC(NotificationProfile profile, SubscriptionType subscriptionType,
      ref MethodResult result);

    /// <summary>
    /// Returns the measured copy of a NetworkElement. If the model is a
    /// measured one the element itself is returned.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="neContainer"> </param>
    /// <returns></returns>
    IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer);

    /// <summary>
    /// Returns the reference to the network monitor object. Each element (not
    /// only Managed Element) has a subscription to the network monitor. If the
    /// ManagedElement (and its task network monitor task class) is removed all 
    /// subscriptions (from all elements) are removed. After that a client's
    /// utilization of the network monitor work with the new creation of a
    /// InputMessageHandler is possible.
    /// </summary>
    IWCFNetworkMonitor NetworkMonitor { get; }

    /// <summary>
    /// If this property is set to true, all property modifications of the network
    /// element are passed on to the Protocols contained in this element. This flag
    /// is only set to false while loading an existing configuration. This is done
    /// in the Method Complete Load After Create.
    /// </summary>
    Boolean ForwardModificationToProtocols { get; set; }

    /// <summary>
    /// Every element has to have implemented a method that is called if the 
    /// model container is saved to Oracle. In this method every element has
    /// to call its parent until an element returns null as parent. The
    /// FinishSave() method is then called on this element.
    /// </summary>
    void FinishSave(IMeasuredModel combinedModel, ref MethodResult result);

    /// <summary>
    /// This method is used for checking if all attributes of the element are 
    /// valid. If a element holds attributes it has to check all attributes.
    /// </summary>
    /// <returns></returns>
    bool AllPropertiesValid(ref MethodResult result);

    /// <summary>
    /// Every generic network element has to have implemented a method to 
    /// trace its content. This methods are called from a extended tracer
    /// using reflection.
    /// </summary>
    /// <param name="output"> StringBuilder containing the trace information </param>
    void Trace(StringBuilder output);

    /// <summary>
    /// Caches the given variable for the remaining lifetime of a model
    /// </summary>
    PropertyData GetCachedPropertyValue(String propertyName);

    /// <summary>
    /// Caches the given variable for the remaining lifetime of a model
    /// </summary>
    PropertyData GetCachedPropertyValue(PropertyIdentifier propertyIdentifier);

    /// <summary>
    /// Caches the given variable for the remaining lifetime of a model
    /// </summary>
    void AddCachedPropertyValue(PropertyData propertyData);

    /// <summary>
    /// Create list of shared resources
    /// </summary>
    /// <returns></returns>
    List<ISharedResource> CreateSharedResources();

    /// <summary>
    /// Handles post-serialization actions
    /// </summary>
    /// <param name="result"></param>
    void DoPostSerializationActions(ref MethodResult result);
  }
}
