using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.SharedResourceManager;

namespace BELROBEX.NetworkConfigurator {
  public abstract class ElementNc : IElementNc {
    #region Constructors

    //construct with needed data
    /// <summary>
    /// With useDelayedPropertyObjectInit the notification handlers are resolved from the container
    /// on first use instead of here (for elements built before the container holds them).
    /// </summary>
    protected ElementNc(ConfigDbAccess.PropertyHandlerType propertyHandlerType, bool hasGuid = false, bool useDelayedPropertyObjectInit = false) {
      MethodResult result = MethodResult.OK;

      // The property container is created first because AddProperty below and the Guid and
      // VersionGuid getters all go through it.
      propertyContainer = new NCPropertyContainer(propertyHandlerType);
      enabledProtocols = new List<INCProtocol>();
      // Both notification handlers are resolved from the container on every construction. The
      // public setters further down can replace them later.
      if (!useDelayedPropertyObjectInit) {
        notificationHandlerProperties = IoContainer.Container.GetInstanceOf<INCElementNotificationHandlerPropertyChanges>();
        notificationHandlerComposition = IoContainer.Container.GetInstanceOf<INCElementNotificationHandlerCompositionChanges>();
      }

      // Only elements built with hasGuid get a GuidProperty. On other elements, reading Guid falls
      // into the catch and yields Guid.Empty.
      HasGuid = hasGuid;
      if (HasGuid) {
        AddProperty(new GenericNCProperty<String>(this, new GuidProperty(), false));
      }

      // Forwarding is on by default, so child added and removed notices reach every enabled
      // protocol unless a caller turns this off.
      ForwardModificationToProtocols = true;
    }
    #endregion

    #region Properties
    public bool HasGuid { get; private set; }

    /// <summary>
    /// Stable guid for tracing over project versions
    /// </summary>
    public Guid Guid {
      get {
        // A value that does not parse as a Guid throws inside the constructor call. The catch
        // turns that, or any lookup failure, into Guid.Empty, so this getter never throws.
        try {
          var result = MethodResult.OK;
          var propertyValue = GetPropertyValue<String>("GuidProperty", ref result);
          if (propertyValue != null) {
            return (new Guid(propertyValue));
          } else {
            return (Guid.Empty);
          }
        } catch (Exception) {
          return (Guid.Empty);
        }
      }
      set {
        MethodResult result = MethodResult.OK;
        // The value is stored as text, so it round-trips through the getter's string parse.
        SetPropertyValue("GuidProperty", value.ToString(), ref result);
      }
    }

    /// <summary>
    /// Measured elements keep their version. For the others, a new version is issued, and each
    /// enabled protocol that reports it must recalculate load scenarios after this change also gets
    /// a new version.
    /// </summary>
    public void UpdateVersionGuid() {
      if (!this.IsMeasured()) {
        VersionGuid = Guid.NewGuid();

        foreach (INCProtocol protocol in GetAllEnabledProtocols()) {
          // The cast assumes such a protocol also implements IElementNc. Only that protocol's own
          // version is refreshed, and nothing cascades further.
          if (protocol.ShouldCalculateLoadScenariosAfterModify(this)) {
            ((IElementNc) protocol).UpdateVersionGuidElement();
          }
        }
      }
    }

    /// <summary>
    /// This is the non-cascading variant used by protocols, so two protocols cannot keep refreshing
    /// each other.
    /// </summary>
    public void UpdateVersionGuidElement() {
      if (!this.IsMeasured()) {
        VersionGuid = Guid.NewGuid();
      }
    }

    /// <summary>
    /// Guid for tracing version of element
    /// </summary>
    public Guid VersionGuid {
      get {
        try {
          var result = MethodResult.OK;
          var propertyValue = GetPropertyValue<String>("VersionGuidProperty", ref result);
          if (propertyValue != null) {
            return (new Guid(propertyValue));
          } else {
            return (Guid.Empty);
          }
        } catch (Exception) {
          return (Guid.Empty);
        }
      }
      // The private setter means a new version can only come from UpdateVersionGuid or
      // UpdateVersionGuidElement.
      private set {
        MethodResult result = MethodResult.OK;
        SetPropertyValue("VersionGuidProperty", value.ToString(), ref result);
      }
    }
    #endregion

    #region IElementNc Methods

    public abstract Address Address {get;}

    public abstract String ElementName {get;}

    public virtual Boolean AllPropertiesValid(ref MethodResult result) {
      return (true);
    }

    internal INCPropertyContainer PropertyContainerStub {
      get {
        return (propertyContainer);
      }
    }

    public List<T> GetPropertyValueList<T>(String propertyName, ref MethodResult result) {
      return (PropertyContainerStub.GetPropertyValueList<T>(propertyName, ref result));
    }

    public Dictionary<TKey, TValue> GetPropertyDictionary<TKey, TValue>(String propertyName, ref MethodResult result) {
      return (PropertyContainerStub.GetPropertyDictionary<TKey, TValue>(propertyName, ref result));
    }

    public virtual int DatabaseId {
      get {
        return (PropertyContainerStub.DatabaseId);
      }

      set {
        PropertyContainerStub.DatabaseId = value;
      }
    }

    public int DDMibID {
      get {
        return PropertyContainerStub.DDMibID;
      }
      set {
        PropertyContainerStub.DDMibID = value;
      }
    }

    public virtual Boolean Dirty {
      get {
        return (PropertyContainerStub.Dirty);
      }

      set {
        // The element is registered only when the flag is set to true. Clearing the flag does not
        // remove it from the previous dirty elements.
        if (value) {
          NetworkConfigurator.AddToPreviousDirtyElements(this);
        }

        PropertyContainerStub.Dirty = value;
      }
    }

    public Boolean IsSerialized {
      get {
        return (PropertyContainerStub.IsSerialized);
      }
    }

    public List<String> AllPropertyNames {
      get {
        return (PropertyContainerStub.AllPropertyNames);
      }
    }

    public List<IProperty> AllProperties {
      get {
        return (PropertyContainerStub.AllProperties);
      }
    }

    public virtual T GetPropertyValue<T>(String propertyName, ref MethodResult result) {
      return (PropertyContainerStub.GetPropertyValue<T>(propertyName, ref result));
    }

    /// <summary>
    /// The property key is the simple type name of TProp. For example,
    /// GetPropertyValue&lt;GuidProperty, String&gt;() reads "GuidProperty".
    /// </summary>
    public virtual T GetPropertyValue<TProp, T> (ref MethodResult result) {
      return (PropertyContainerStub.GetPropertyValue<T>(typeof(TProp).Name, ref result));
    }

    public virtual T GetPropertyValue<TProp, T> () {
      MethodResult result = MethodResult.OK;
      return (PropertyContainerStub.GetPropertyValue<T>(typeof(TProp).Name, ref result));
    }

    public Boolean SetPropertyValue<T>(String propertyName, T newValue, ref MethodResult result) {
      // OnPropertyChanged runs only when the container reports a change. A failed or rejected set
      // leaves subclasses unnotified.
      Boolean returnValue = PropertyContainerStub.SetPropertyValue<T>(propertyName, newValue, ref result);
      if (returnValue == true) {
        OnPropertyChanged(propertyName, newValue);
      }
      return (returnValue);
    }

    protected virtual void OnPropertyChanged<T>(String propertyName, T newValue) {

    }

    public Boolean SetPropertyValue<TProp, T>(T newValue, ref MethodResult result) {
      Boolean returnValue = PropertyContainerStub.SetPropertyValue<T>(typeof(TProp).Name, newValue, ref result);
      if (returnValue == true) {
        OnPropertyChanged(typeof(TProp).Name, newValue);
      }
      return (returnValue);
    }

    /// <summary>
    /// The result is local to this overload, so the caller only learns success through the return
    /// value.
    /// </summary>
    public Boolean SetPropertyValue<TProp, T>(T newValue) {
      MethodResult result = MethodResult.OK;
      Boolean returnValue = PropertyContainerStub.SetPropertyValue<T>(typeof(TProp).Name, newValue, ref result);
      if (returnValue == true) {
        OnPropertyChanged(typeof(TProp).Name, newValue);
      }
      return (returnValue);
    }

    public Boolean SetPropertyValueList(String propertyName, List<String> newValue, ref MethodResult result) {
      Boolean returnValue = PropertyContainerStub.SetPropertyValueList(propertyName, newValue, ref result);
      if (returnValue == true) {
        OnPropertyChanged(propertyName, newValue);
      }
      return (returnValue);
    }

    public Boolean SetPropertyValueList<T>(String propertyName, List<T> newValue, ref MethodResult result) {
      Boolean returnValue = PropertyContainerStub.SetPropertyValueList<T>(propertyName, newValue, ref result);
      if (returnValue == true) {
        OnPropertyChanged(propertyName, newValue);
      }
      return (returnValue);
    }


    public Boolean SetPropertyDictionary<TKey, TValue>(String propertyName, Dictionary<TKey, TValue> newValue, ref MethodResult result) {
      Boolean returnValue = PropertyContainerStub.SetPropertyDictionary<TKey, TValue>(propertyName, newValue, ref result);
      if (returnValue == true) {
        OnPropertyChanged(propertyName, newValue);
      }
      return (returnValue);
    }

    /// <summary>
    /// Return the PropertyData content, but only the value as string
    /// </summary>
    /// <param name="propertyName">The name of the property</param>
    /// <param name="result">set to error if the property cannot be found</param>
    public String GetPropertyDataAsString(String propertyName, ref MethodResult result) {
      return (PropertyContainerStub.GetPropertyDataAsString(propertyName, ref result));
    }

    /// <summary>
    /// Get the PropertyData object for the property with the given name
    /// </summary>
    /// <param name="propertyName">The name of the property</param>
    /// <param name="result">set to error if the property cannot be found</param>
    public PropertyData GetPropertyData(String propertyName, ref MethodResult result) {
      return (PropertyContainerStub.GetPropertyData(propertyName, ref result));
    }

    /// <summary>
    /// Get the PropertyData objects for the properties with the given names
    /// </summary>
    public List<PropertyData> GetPropertyData(ICollection<String> propertyNames, ref MethodResult result) {
      return (PropertyContainerStub.GetPropertyData(propertyNames, ref result));
    }

    /// <summary>
    /// Set the value of a property given its PropertyData
    /// </summary>
    public Boolean SetPropertyData(PropertyData propertyData, ref MethodResult result) {
      // This single-item overload does not call OnPropertyChanged and sends no subscriber
      // notification, unlike the list overload.
      return (PropertyContainerStub.SetPropertyData(propertyData, ref result));
    }
    
    /// <summary>
    /// Each item is applied on its own, and all items share one result. The return value is true
    /// when at least one item was applied, even if validation later failed.
    /// </summary>
    public virtual Boolean SetPropertyData(List<PropertyData> propertyData, ref MethodResult result) {
      Dictionary<IProperty, PropertyData> changedProperties = new Dictionary<IProperty, PropertyData>();
      List<PropertyData> changedProps = new List<PropertyData>();

      // List with successfully changed properties
      foreach (PropertyData data in propertyData) {
        // A failing item does not stop the loop. The remaining items are still attempted against
        // the same result.
        MethodResult previousResult = MethodResult.OK;
        IProperty changedProperty = GetProperty(data.PropertyName, ref previousResult);
        PropertyData previousData = changedProperty?.GetPropertyData(Selection.Configured, ref previousResult);
        if (PropertyContainerStub.SetPropertyData(data, ref result)) {
          changedProps.Add(data);
          if (changedProperty != null && previousData != null && previousResult.Success && !changedProperties.ContainsKey(changedProperty)) {
            changedProperties.Add(changedProperty, previousData);
          }
        }
      }

      // Check plausibility of all changes
      if (result.Success) {
        // Validation runs once after every item is applied, so cross-property checks see the final
        // state. It is skipped if any single set already failed.
        this.AllPropertiesValid(ref result);
      }

      // Notify subscribed changes
      if (changedProps.Count > 0) {
        // Subscribers hear about the applied items only when both the sets and the validation
        // succeeded. They are notified in list order.
        if (result.Success) {
          foreach (PropertyData data in changedProps) {
            NotificationHandlerProperties.ElementPropertyChanged(Address, data);
          }
        }
        else {
          // Undo changes in property container in case of any errors; the undo has its own
          // result, since a set on a failed result is skipped.
          foreach (KeyValuePair<IProperty, PropertyData> changedData in changedProperties) {
            MethodResult undoResult = MethodResult.OK;
            PropertyContainerStub.SetPropertyData(changedData.Value, ref undoResult);
          }
        }
      }

      return changedProps.Count > 0;
    }

    /// <summary>
    /// Get the string value from the PropertyData object for the property with the given name
    /// </summary>
    /// <param name="propertyName">The name of the property</param>
    /// <param name="result">set to error if the property cannot be found</param>
    public String GetPropertyDataString(String propertyName, ref MethodResult result) {
      return (PropertyContainerStub.GetPropertyDataString(propertyName, ref result));
    }

    /// <summary>
    /// Set the value of a property as string
    /// </summary>
    public void SetPropertyData(String propertyName, String propertyValue, ref MethodResult result) {
      PropertyContainerStub.SetPropertyData(propertyName, propertyValue, ref result);
    }

    public ConfigDbAccess.PropertyHandlerType GetDatabasePropertyHandlerId() {
      ConfigDbAccess.PropertyHandlerType returnValue = new ConfigDbAccess.PropertyHandlerType();
      // When there is no container, a default-constructed handler type is returned instead.
      if (PropertyContainerStub != null) {
        returnValue = PropertyContainerStub.GetDatabasePropertyHandlerId();
      }
      return (returnValue);
    }

    public virtual GenericNCProperty<T> FindSharedProperty<T>(String propertyName, NCPropertyImplementation<T> propertyImplementation) {
      return (null);
    }

    public virtual IElementNc ActualElement {
      get {
        return (this);
      }
    }

    /// <summary>
    /// Checking stops at the first protocol that refuses automatic removal. The reason is left in
    /// the result.
    /// </summary>
    public void CanBeDeleted(ref MethodResult result) {
      foreach (INCProtocol protocol in GetAllEnabledProtocols()) {
        if (!protocol.CanBeAutoRemoved(ActualElement, ref result)) {
          break;
        }
      }
    }

    /// <summary>
    /// Prepare the deletion of this element from the network. Do all the checks and preparations for the removal.
    /// </summary>
    /// <param name="result"></param>
    public virtual List<IElementNc> PrepareForDeletion(ref MethodResult result) {
      List<IElementNc> removedElements = new List<IElementNc>();

      // Removal from protocols is attempted only if every protocol allowed deletion.
      CanBeDeleted(ref result);
      if (result.Success) {
        // The list holds every protocol that was enabled at the start, whether or not removal
        // reached it before a failure. Each one is cast to IElementNc.
        foreach (INCProtocol protocol in RemoveFromAllProtocols(ref result)) {
          removedElements.Add((IElementNc) protocol);
        }
      }

      return removedElements;
    }

    public AddressType AddressType {
      get {
        return (Address.AddressType);
      }
    }

    /// <summary>
    /// This is a convenience wrapper that queries a single address type.
    /// </summary>
    public List<T> GetChildren<T>(AddressType addressType) where T : Address {
      return GetChildren<T>(new AddressType[] { addressType });
    }

    public abstract List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes) where T : Address;

    public virtual void FinishSave(IMeasuredModel combinedModel, ref MethodResult result) {

    }

    public abstract List<Address> GetUserManagementComponents();

    public abstract List<INode> GetInvolvedNodesToLoad();

    public abstract bool IsRelatedToNode(Address nodeAddress);

    public abstract IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer);

    public virtual void Trace(StringBuilder output) {
      output.AppendLine("-----------------------------------------");
      output.AppendLine(String.Format("ElementNC: {0}", Address));
      output.AppendLine("-----------------------------------------");

      foreach (IProperty property in AllProperties) {
        MethodResult result = new MethodResult();
        // Selection.Configured is used, so the trace shows configured values. Lookup errors are
        // dropped per property.
        output.AppendLine(String.Format(" - Property '{0}' Value '{1}'", property.Name, property.GetPropertyValueAsString(Selection.Configured, ref result)));
      }

      output.AppendLine("-----------------------------------------");
    }

    /// <summary>
    /// Returns all enabled protocols on this ElementNetwork
    /// </summary>
    public List<INCProtocol> GetAllEnabledProtocols() {
      // A copy is returned so callers can enable or disable protocols while iterating. Removal
      // from a protocol can, for example, change the live list.
      return (new List<INCProtocol>(enabledProtocols));
    }

    /// <summary>
    /// Returns all enabled protocols of the given type on this ElementNetwork
    /// </summary>
    public List<T> GetEnabledProtocols<T>(String protocolType) where T : INCProtocol {
      // The type filter is applied first, then the protocol type string is compared by exact
      // ordinal equality.
      return (GetEnabledProtocols<T>().Where ( p => p.ProtocolType == protocolType).ToList());
    }

    public IEnumerable<T> GetEnabledProtocols<T>() where T : INCProtocol {
      // This is a lazy view over the live list, not a copy. Do not change the enabled protocols
      // while enumerating it.
      return enabledProtocols.OfType<T>();
    }

    /// <summary>
    /// Returns a element, the element is dependent to. The element is only returned, if the attribute is shared
    /// </summary>
    /// <param name="protocolType">The protocol the dependent element has to be a dependent to</param>
    /// <param name="elementList">The list of elements the found dependent has to be in the DependentElementList</param>
    /// <returns>IElementNetwork which is dependent element</returns>
    public IProtocolDependentElement GetSharedProtocolDependentElement(String protocolType, ICollection<IElementNc> elementList, Boolean measuredModel = false) {
      IProtocolDependentElement returnValue = null;
      // Protocols are searched in the order they were enabled, and the first match wins.
      foreach (INCProtocol protocol in enabledProtocols) {

        if (protocol.ProtocolType == protocolType) {
          IEnumerable<IProtocolDependentElement> protocolDependentElements = protocol.GetAllProtocolDependentElements(ActualElement);
          foreach (IProtocolDependentElement protocolDependentElement in protocolDependentElements) {
            // A candidate must be shared, must depend on the given elements, and must belong to a
            // protocol whose measured flag equals measuredModel.
            if (protocolDependentElement.Shared
              && protocolDependentElement.IsDependentElementFor(elementList)
              && (measuredModel == protocol.MeasuredModel)) 
            {
              returnValue = protocolDependentElement;
              break;
            }
          }
        }

        if (returnValue != null) {
          break;
        }
      }
      return (returnValue);
    }

    /// <summary>
    /// Enables the given protocol on this NetworkElement
    /// </summary>
    /// <param name="protocol"></param>
    public void EnableProtocol(INCProtocol protocol, ref MethodResult result) {
      // Enabling a protocol that is already enabled is a silent no-op and adds nothing to the
      // result.
      if (!enabledProtocols.Contains(protocol)) {
        // Measured-model protocols skip the parent and limit checks entirely.
        if (!protocol.MeasuredModel) {
          Int32 maxCount = protocol.GetMaximumAllowedProtocolsOfThisType(ActualElement);

          if (!protocol.IsDependentElement(ActualElement)) {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsNotDependentOnProtocol, Address.ToString(), protocol.ToString()));
          } else if (GetEnabledProtocols<NCProtocol>(protocol.ProtocolType).Count >= maxCount) {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAllowedProtocolsForThisTypeExceeded, protocol.ProtocolType, maxCount, Address));
          }
        }

        // This also sees errors already in the incoming result, so a caller's earlier failure
        // prevents enabling.
        if (result.Success) {
          enabledProtocols.Add(protocol);
        }
      }
    }

    public void DisableProtocol(INCProtocol protocol) {
      // Removing a protocol that is not enabled does nothing.
      enabledProtocols.Remove(protocol);
    }

    private List<INCProtocol> RemoveFromAllProtocols(ref MethodResult result) {
      List<INCProtocol> allProtocols = GetAllEnabledProtocols();
      // The loop walks a snapshot, so removal can alter the live list safely. It stops at the
      // first failure, leaving later protocols untouched.
      foreach (INCProtocol protocol in allProtocols) {
        ((NCProtocol) protocol).RemoveElementFromProtocol(ActualElement, ref result);
        if (result.Fail) {
          break;
        }
      }

      return allProtocols;
    }

    /// <summary>
    /// Get the services, registered on this network element
    /// </summary>
    public List<IService> Services {
      get {
        // A copy is returned, so adding or removing a service through it does not affect this
        // element.
        return (new List<IService>(connectedServices));
      }
    }

    public void AddService(IService service) {
      // Identity is by reference, not Equals. Two equal but distinct service objects can both be
      // registered.
      if (!connectedServices.ContainsReference(service)) {
        connectedServices.Add(service);
        // The element is marked dirty only when the set of services actually changes.
        this.Dirty = true;
      }
    }

    public void RemoveService(IService service) {
      Int32 ix = connectedServices.IndexOfReference(service);
      // An index of -1 means the exact instance was not registered, so nothing changes and the
      // element is not marked dirty.
      if (ix != -1) {
        connectedServices.RemoveAt(ix);
        this.Dirty = true;
      }
    }

    /// <summary>
    /// Get services of the given service type
    /// </summary>
    /// <param name="serviceType"></param>
    public List<T> GetConnectedServices<T>(String serviceType) where T : class, IService {
      List<T> elements = new List<T>();
      foreach (IService service in Services) {
        T element = service as T;
        if (element != null) {
          if (element.ServiceType == serviceType) {
            elements.Add(element);
          }
        }
      }

      return elements;
    }

    public List<T> GetConnectedServices<T>(IServiceTypeHandler serviceType) where T : class, IService
    {
      List<T> elements = new List<T>();
      foreach (IService service in Services)
      {
        T element = service as T;
        if (element != null)
        {
          // The handler is compared by reference, so only the identical handler instance matches.
          if (element.ServiceTypeHandler == serviceType)
          {
            elements.Add(element);
          }
        }
      }

      return elements;
    }

    public virtual List<INode> GetConfigurationMismatchNodes() {
      return (GetInvolvedNodesToLoad());
    }

    public virtual Scenario SpecificLoadForNode(INode node) {
      // The base class asks for a load of the whole node.
      return new Scenario(node.Address, true);
    }

    /// <summary>
    /// Gets the monitoring properties of an element
    /// only implemented in elements supporting monitoring
    /// </summary>
    /// <param name="result"></param>
    /// <returns>object containing all the monitoring properties of the element</returns>
    public virtual MonitoringData GetMonitoringProperties(ref MethodResult result) {
      MonitoringData monitoringData = null;
      // The base always reports InvalidElement and returns null. Elements that support monitoring
      // must override this.
      result.AddErrorCode(new NCMethodResult(NCErrorCode.elementMonitoringNotSupported, Address));
      return monitoringData;
    }

    public Boolean ForwardModificationToProtocols {
      get;
      set;
    }

    public virtual void ChangeSubscriptionNC(NotificationProfile profile, SubscriptionType subscriptionType, ref MethodResult result) {
      // All is forwarded to both handlers. CompositionChanges goes only to the composition
      // handler.
      if (profile == NotificationProfile.CompositionChanges || profile == NotificationProfile.AllChanges) {
        NotificationHandlerComposition.ChangeSubscription(profile, subscriptionType);
      }
      // ElementModelChanges and EventChanges reach only the property handler.
      switch (profile) {
        case NotificationProfile.AllPropertyChanges:
        case NotificationProfile.AllChanges:
        case NotificationProfile.ConfiguredPropertyChanges:
          NotificationHandlerProperties.ChangeSubscription(profile, subscriptionType);
          break;
      }
    }

    /// <summary>
    /// Return true, if the given protocolType is already enabled
    /// </summary>
    /// <param name="protocolType"></param>
    public Boolean IsProtocolEnabled(String protocolType) {
      foreach (INCProtocol protocol in GetAllEnabledProtocols()) {
        if (protocol.ProtocolType == protocolType) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns true if IElementNetwork is connected / related to given Realizer. 
    /// There is a virtual method for that matter since some elements are connected 
    /// to network components in an indirect way.
    /// </summary>
    /// <param name="loadableElement"></param>
    public virtual Boolean IsRelatedToLoadableElement(ILoadableElementNC loadableElement) {
      // This requires the loadable element to be an IElementNc. It is related if this element
      // relates to that element's node.
      return (IsRelatedToNode(((IElementNc) loadableElement).GetNode().Address));
    }

    public INCElementNotificationHandlerPropertyChanges NotificationHandlerProperties {
      get {
        return notificationHandlerProperties ?? (notificationHandlerProperties = IoContainer.Container.GetInstanceOf<INCElementNotificationHandlerPropertyChanges>());
      }
      set {
        notificationHandlerProperties = value;
      }
    }

    public INCElementNotificationHandlerCompositionChanges NotificationHandlerComposition {
      get {
        return notificationHandlerComposition ?? (notificationHandlerComposition = IoContainer.Container.GetInstanceOf<INCElementNotificationHandlerCompositionChanges>());
      }
      set {
        notificationHandlerComposition = value;
      }
    }

    protected internal virtual void NotifyChildAdded(IElementNc addedChild) {
      // The composition notice is always sent. Only the protocol forwarding depends on
      // ForwardModificationToProtocols.
      NotificationHandlerComposition.ElementChildAdded(Address, addedChild.Address);
      if (ForwardModificationToProtocols) {
        foreach (INCProtocol protocol in GetAllEnabledProtocols()) {
          protocol.NotifyDependentElementChildAdded(ActualElement, addedChild);
        }
      }
    }

    protected internal virtual void NotifyChildRemoved(IElementNc removedChild) {
      NotificationHandlerComposition.ElementChildRemoved(Address, removedChild.Address);
      if (ForwardModificationToProtocols) {
        foreach (INCProtocol protocol in GetAllEnabledProtocols()) {
          protocol.NotifyDependentElementChildRemoved(ActualElement, removedChild);
        }
      }
    }

    /// <summary>
    /// This list overload sends no composition notice. It only informs protocols, each cast to
    /// NCProtocol.
    /// </summary>
    protected internal virtual void NotifyChildRemoved(List<IElementNc> networkElements) {
      if (ForwardModificationToProtocols) {
        foreach (INCProtocol protocol in GetAllEnabledProtocols()) {
          ((NCProtocol) protocol).NotifyDependentElementChildRemoved(ActualElement, networkElements);
        }
      }
    }

    protected internal virtual void NotifyAddressChanged(IProperty elementNameProperty) {
      // The address is read once, so subscribers and protocols all receive the same value.
      Address elementAddress = Address;
      // With no name property, subscribers are skipped but protocols are still told the address
      // changed.
      if (elementNameProperty != null) {
        NotificationHandlerComposition.ElementAddressChanged(elementAddress);
        MethodResult result = MethodResult.OK;
        NotificationHandlerProperties.ElementPropertyChanged(elementAddress, elementNameProperty.GetPropertyData(Selection.Configured, ref result));
      }

      foreach (INCProtocol protocol in GetAllEnabledProtocols()) {
        protocol.NotifyDependentElementAddressChanged(ActualElement, elementAddress);
      }
    }

    /// <summary>
    /// Store an element in the database
    /// </summary>
    /// <param name="database">The database access object</param>
    /// <param name="transactionId">Handle of transaction for transaction safety</param>
    /// <param name="result">set to error if any problem occurs</param>
    public virtual void Serialize(IConfigDbAccess database, Int32 transactionId, ref MethodResult result, params Object [] serializationInfo) {
      // The version is refreshed before the container is written, so the new version is the one
      // stored. Measured elements keep theirs.
      UpdateVersionGuid();

      ((ISerializable) PropertyContainerStub).Serialize(database, transactionId, ref result);
      // Protocols are saved only after the container succeeds, and saving stops at the first
      // failing protocol within the same transaction.
      if (result.Success) {
        foreach (INCProtocol protocol in GetAllEnabledProtocols()) {
          ((NCProtocol) protocol).Serialize(database, transactionId, ref result, serializationInfo);
          if (result.Fail) {
            break;
          }
        }
      }
    }

    /// <summary>
    /// Restore an element from the database
    /// </summary>
    /// <param name="database">The database access object</param>
    /// <param name="result">set to error if any problem occurs</param>
    public virtual void Deserialize(IConfigDbAccess database, ref MethodResult result, params Object [] deserializationInfo) {
      ((ISerializable) PropertyContainerStub).Deserialize(database, ref result, deserializationInfo);
    }

    /// <summary>
    /// Remove an element from the database
    /// </summary>
    /// <param name="database">The database access object</param>
    /// <param name="transactionId">Transaction handle for transaction safety</param>
    /// <param name="result">set to error if any problem occurs</param>
    public virtual void Unserialize(IConfigDbAccess database, Int32 transactionId, ref MethodResult result) {
      ((ISerializable) PropertyContainerStub).Unserialize(database, transactionId, ref result);
    }
    #endregion

    #region IDisposable Implementation
    public Boolean IsDisposed { get; protected set; }

    protected virtual void Dispose(Boolean disposing) {
      // Repeated calls do nothing. The container is disposed only on the explicit path, where
      // disposing is true.
      if (!IsDisposed) {
        if (disposing) {
          ((IDisposable) PropertyContainerStub).Dispose();
        }
        IsDisposed = true;
      }
    }

    public void Dispose() {
      Dispose(true);
    }
    #endregion


    public void AddProperty(IProperty property) {
      ((IPropertyContainer) PropertyContainerStub).AddProperty(property);
    }

    public IProperty GetProperty(String propertyName) {
      return ((IPropertyContainer) PropertyContainerStub).GetProperty(propertyName);
    }

    public IProperty GetProperty(String propertyName, ref MethodResult result) {
      return ((IPropertyContainer) PropertyContainerStub).GetProperty(propertyName, ref result);
    }

    public IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result) {
      return ((IPropertyContainer) PropertyContainerStub).GetProperty(propertyIdentifier, ref result);
    }

    public NullableValue<T> GetPropertyValue<T>(String propertyName, Selection selection) {
      return ((IPropertyContainer) PropertyContainerStub).GetPropertyValue<T>(propertyName, selection);
    }

    public Boolean SetPropertyValue(PropertyData data, SetTo setTo, ref MethodResult result) {
      return ((IPropertyContainer) PropertyContainerStub).SetPropertyValue(data, setTo, ref result);
    }

    public List<IProperty> Properties {
      get {
        return ((IPropertyContainer) PropertyContainerStub).Properties;
      }
    }

    public List<String> GetPropertyNames() {
      return ((IPropertyContainer) PropertyContainerStub).GetPropertyNames();
    }

    public void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier) {
      ((IPropertyContainer) PropertyContainerStub).CompletePropertyIdentifier(ref propertyIdentifier);
    }

    public virtual IWCFNetworkMonitor NetworkMonitor {
      get {
        return (null);
      }
    }

    protected internal virtual void CopyToMeasuredElement(IElementNc copy, IElementNc element, INetworkElementContainer neContainer) {
      //copy all properties from this
      copy.DatabaseId = -1;
      foreach (IProperty property in this.AllProperties) {
        IProperty copyProperty = copy.GetProperty(property.Name);
        // Properties that the copy does not define are skipped. Copy errors collected in result2
        // are discarded.
        if (copyProperty != null) {
          MethodResult result2 = MethodResult.OK;
          copyProperty.SetPropertyData(property.GetPropertyData(Selection.Configured, ref result2), default(SetTo), ref result2);
        }
      }
    }

    /// <summary>
    /// Cache a property like this that is an element in an EM in order to retrieved it later. Additionally, the changes on the property during
    /// the off-line changes can be performed on the cached version
    /// </summary>
    /// <param name="propertyData"></param>
    public void AddCachedPropertyValue(PropertyData propertyData) {
      // A newer entry for the same name replaces the earlier one, so at most one cached value
      // exists per name.
      if (cachedEmProperties.ContainsKey(propertyData.PropertyName)) {
        cachedEmProperties.Remove(propertyData.PropertyName);
      }

      cachedEmProperties.Add(propertyData.PropertyName, propertyData);
    }

    /// <summary>
    /// Get a cached version of a property that is an element in an EM
    /// </summary>
    /// <param name="propertyName"></param>
    public PropertyData GetCachedPropertyValue(String propertyName) {
      PropertyData returnValue = null;
      // Returns null when nothing has been cached under that name.
      if (cachedEmProperties.ContainsKey(propertyName)) {
        returnValue = cachedEmProperties[propertyName];
      }
      return returnValue;
    }

    /// <summary>
    /// Get a cached version of a property that is an element in an EM
    /// </summary>
    /// <param name="propertyIdentifier"></param>
    public PropertyData GetCachedPropertyValue(PropertyIdentifier propertyIdentifier) {
      return (GetCachedPropertyValue(propertyIdentifier.PropertyName));
    }

    public virtual List<ISharedResource> CreateSharedResources() {
      return (new List<ISharedResource>());
    }

    /// <summary>
    /// Return true, if the passed element reference same instance in the configuration
    /// </summary>
    /// <param name="element1"></param>
    /// <param name="element2"></param>
    public static Boolean ElementsHaveSameAddress(IElementNc element1, IElementNc element2) {
      // Only addresses are compared, so two distinct instances with the same address count as the
      // same element.
      return (element1.Address.Equals(element2.Address));
    }

    public virtual void DoPostSerializationActions(ref MethodResult result) {
      String className = GetType().FullName;
      // Any element that reaches post-serialization must override this method, or the call throws.
      throw new NotImplementedException(String.Format("DoPostSerializationWork() not implemented for type {0}", className));
    }

    #region Properties
    public class GuidProperty : NCPropertyImplementation<String> {
      public override String GetDefaultValue() {
        // This default is not a parseable Guid, so Guid reads as Guid.Empty until a value is set.
        return ("");
      }
    }

    public class VersionGuidProperty : NCPropertyImplementation<String> {
      public override String GetDefaultValue() {
        // Until a version is issued, VersionGuid reads as Guid.Empty.
        return (Guid.Empty.ToString());
      }
    }
    #endregion
    #region Privates
    /// <summary>
    /// Services, registered at this element
    /// </summary>
    readonly List<IService> connectedServices = new List<IService>();

    /// <summary>
    /// The order of this list is the order in which the protocols were enabled, and every protocol
    /// loop follows it.
    /// </summary>
    private List<INCProtocol> enabledProtocols;

    private INCElementNotificationHandlerPropertyChanges notificationHandlerProperties;
    private INCElementNotificationHandlerCompositionChanges notificationHandlerComposition;

    private Dictionary<String, PropertyData> cachedEmProperties = new Dictionary<string, PropertyData>();

    private INCPropertyContainer propertyContainer;
    #endregion
  }
}
