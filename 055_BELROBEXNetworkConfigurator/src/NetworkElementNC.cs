/*
 * Defines the abstract base for configurator network elements, which hands nearly all element
 * behaviour to a private ElementNcStub: properties, protocols, services, notification handlers,
 * caching, serialization and deletion. The constructor links the stub back to this element as its
 * owner and reuses the stub's property container, so property reads and writes from either side
 * reach the same state. Derived classes supply node involvement, child lookup by address type,
 * user-management components and node relation. The base adds recursive walks over children, for
 * copying configured values into a measured copy and for collecting children of a type, plus a
 * load-owner lookup up the parent chain. Equality is defined by the reference element's address.
 */
namespace BELROBEX.NetworkConfigurator
{
    using ConfigurationDatabaseAccess;
    using static ConfigurationDatabaseAccess.ConfigDbAccess;
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.NetworkConfigurator.Connection;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.PropertyContainer;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.SharedResourceManager;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Any element deriving from this class takes part in both the NetworkElement model and the
    /// configurator interfaces. Most members here forward to the stub, so the stub's behaviour is
    /// the real behaviour unless a derived class overrides a virtual member.
    /// </summary>
    public abstract class NetworkElementNC : NetworkElement, IElementNc, INCPropertyContainer, IAddressable
    {
        /// <summary>
        /// Created once in the constructor and never replaced in this class. Almost every member
        /// reads it through ElementNcStub.
        /// </summary>
        private ElementNcStub ncElement;
        /// <summary>
        /// Holds the same instance as NC. It is kept separately so the virtual NetworkConfigurator
        /// property can return it while derived classes may override that property.
        /// </summary>
        private INetworkConfigurator networkConfigurator;

        protected NetworkElementNC(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent) : base(networkElementData)
        {
            this.NC = nc;
            // The stub must exist before the next line, because the DatabaseId setter overridden
            // below also writes to the stub and would throw on a null stub.
            ncElement = new ElementNcStub();
            DatabaseId = networkElementData.DatabaseId;
            // Back-pointer so that work done inside the stub can reach the element that owns it.
            ncElement.NetworkElementOwner = this;
            this.Parent = parent;
            // Sharing the stub's property container means properties reached through this element
            // and through the stub are the same objects.
            this.PropertyContainerImpl = ncElement.PropertyContainerStub;
            // ReferenceElement starts as the stub itself. Equals and GetHashCode depend on it, so
            // replacing it through its public setter changes this element's identity.
            ReferenceElement = ncElement;
            this.networkConfigurator = nc;
        }

        protected internal INetworkConfigurator NC { get; }
        internal IElementNc ElementNcStub {
            get { return ncElement; }
        }

        public void CanBeDeleted(ref MethodResult result)
        {
        }

        /// <summary>
        /// The cast is null-conditional, so if the stub is not an ElementNc the notification is
        /// silently dropped.
        /// </summary>
        protected virtual void NotifyAddressChanged(IProperty elementNameProperty)
        {
            (this.ElementNcStub as ElementNc)?.NotifyAddressChanged(elementNameProperty);
        }

        public List<INCProtocol> GetAllEnabledProtocols()
        {
            return this.ElementNcStub.GetAllEnabledProtocols();
        }

        public List<T> GetEnabledProtocols<T>(string protocolType) where T : INCProtocol
        {
            return this.ElementNcStub.GetEnabledProtocols<T>(protocolType);
        }

        public IEnumerable<T> GetEnabledProtocols<T>()
            where T : INCProtocol
        {
            return this.ElementNcStub.GetEnabledProtocols<T>();
        }

        public IProtocolDependentElement GetSharedProtocolDependentElement(string protocolType, ICollection<IElementNc> elementList, bool measuredModel)
        {
            return this.ElementNcStub.GetSharedProtocolDependentElement(protocolType, elementList, measuredModel);
        }

        public void EnableProtocol(INCProtocol protocol, ref MethodResult result)
        {
            this.ElementNcStub.EnableProtocol(protocol, ref result);
        }

        public void DisableProtocol(INCProtocol protocol)
        {
            this.ElementNcStub.DisableProtocol(protocol);
        }

        /// <summary>
        /// By default the mismatch nodes are exactly the nodes the derived class reports as needing
        /// a load.
        /// </summary>
        public virtual List<INode> GetConfigurationMismatchNodes()
        {
            return this.GetInvolvedNodesToLoad();
        }

        public bool IsProtocolEnabled(string protocolType)
        {
            return this.ElementNcStub.IsProtocolEnabled(protocolType);
        }

        public List<Service.IService> Services
        {
            get
            {
                return this.ElementNcStub.Services;
            }
        }

        public virtual void AddService(Service.IService service)
        {
            this.ElementNcStub.AddService(service);
        }

        public virtual void RemoveService(Service.IService service)
        {
            this.ElementNcStub.RemoveService(service);
        }

        /// <summary>
        /// Always false, even though Guid and VersionGuid below return the stub's values.
        /// </summary>
        public bool HasGuid { get { return false; } }

        public void UpdateVersionGuid()
        {
            //Hide the implementation of the interface IGuidProperties method UpdateVersionGuid
        }

        public void UpdateVersionGuidElement()
        {
            //Hide the implementation of the interface IGuidProperties method UpdateVersionGuid
        }

        public Guid Guid
        {
            get { return ncElement.Guid; }
            set { ncElement.Guid = value; }
        }

        public Guid VersionGuid
        {
            get { return ncElement.VersionGuid; }
        }

        public virtual void DoPostSerializationActions(ref MethodResult result)
        {
            this.ElementNcStub.DoPostSerializationActions(ref result);
        }

        /// <summary>
        /// Computed on each read through GetElementAddress, so it reflects the current position and
        /// name rather than a stored value.
        /// </summary>
        public virtual Address Address
        {
            get
            {
                return GetElementAddress();
            }
        }

        public virtual string ElementName
        {
            get
            {
                return this.ElementNcStub.ElementName;
            }
        }

        public INCElementNotificationHandlerCompositionChanges NotificationHandlerComposition
        {
            get
            {
                return this.ElementNcStub.NotificationHandlerComposition;
            }
            set
            {
                this.ElementNcStub.NotificationHandlerComposition = value;
            }
        }

        public INCElementNotificationHandlerPropertyChanges NotificationHandlerProperties
        {
            get
            {
                return this.ElementNcStub.NotificationHandlerProperties;
            }
            set
            {
                this.ElementNcStub.NotificationHandlerProperties = value;
            }
        }

        public bool SetPropertyData(List<PropertyData> propertyData, ref MethodResult result)
        {
            return this.ElementNcStub.SetPropertyData(propertyData, ref result);
        }

        public List<T> GetChildren<T>(AddressType addressType) where T : Address
        {
            return this.ElementNcStub.GetChildren<T>(addressType);
        }

        /// <summary>
        /// Derived classes list the nodes that must be loaded when this element changes. The base
        /// GetConfigurationMismatchNodes reuses this list.
        /// </summary>
        public abstract List<INode> GetInvolvedNodesToLoad();

        /// <summary>
        /// Unlike the single-type overload above, which the stub answers, this multi-type lookup
        /// must come from the derived class.
        /// </summary>
        public abstract List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes) where T : Address;

        public abstract List<Address> GetUserManagementComponents();

        /// <summary>
        /// Derived classes decide when this element belongs to a node. IsRelatedToLoadableElement
        /// relies on it.
        /// </summary>
        public abstract bool IsRelatedToNode(Address nodeAddress);

        public Scenario SpecificLoadForNode(INode node)
        {
            return this.ElementNcStub.SpecificLoadForNode(node);
        }

        /// <summary>
        /// Determines whether an element is related to a loadable element. Element is related when it is connected to
        /// one of the nodes that is within the loadable element's load scenario.
        /// </summary>
        /// <param name="loadableElement"> the loadable element in question</param>
        public virtual bool IsRelatedToLoadableElement(ILoadableElementNC loadableElement)
        {
            // Only the node's address is passed on, so two loadable elements on the same node give
            // the same answer.
            return this.IsRelatedToNode(loadableElement.GetNode().Address);
        }

        public List<IElementNc> PrepareForDeletion(ref MethodResult result)
        {
            return this.ElementNcStub.PrepareForDeletion(ref result);
        }

        public MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            return this.ElementNcStub.GetMonitoringProperties(ref result);
        }

        public virtual void ChangeSubscriptionNC(NotificationProfile profile, SubscriptionType subscriptionType, ref MethodResult result)
        {
            this.ElementNcStub.ChangeSubscriptionNC(profile, subscriptionType, ref result);
        }

        /// <summary>
        /// Returns measured copy or null.
        /// </summary>
        public virtual IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer)
        {
            // The base has no measured counterpart. Derived classes that take part in measured
            // models override this and may use CopyToMeasuredElement to fill the copy.
            return null;
        }

        public IWCFNetworkMonitor NetworkMonitor
        {
            // Constant null; no monitor is reachable through this base.
            get { return null; }
        }

        public bool ForwardModificationToProtocols
        {
            get
            {
                return this.ElementNcStub.ForwardModificationToProtocols;
            }
            set
            {
                this.ElementNcStub.ForwardModificationToProtocols = value;
            }
        }

        public virtual void Trace(StringBuilder output)
        {
            this.ElementNcStub.Trace(output);
        }

        public PropertyData GetCachedPropertyValue(string propertyName)
        {
            return this.ElementNcStub.GetCachedPropertyValue(propertyName);
        }

        public PropertyData GetCachedPropertyValue(PropertyIdentifier propertyIdentifier)
        {
            return this.ElementNcStub.GetCachedPropertyValue(propertyIdentifier);
        }

        public void AddCachedPropertyValue(PropertyData propertyData)
        {
            this.ElementNcStub.AddCachedPropertyValue(propertyData);
        }

        public virtual List<ISharedResource> CreateSharedResources()
        {
            return this.ElementNcStub.CreateSharedResources();
        }

        public List<T> GetConnectedServices<T>(string serviceType) where T : class, Service.IService
        {
            return this.ElementNcStub.GetConnectedServices<T>(serviceType);
        }

        public List<T> GetConnectedServices<T>(Service.IServiceTypeHandler serviceType) where T : class, Service.IService
        {
            return this.ElementNcStub.GetConnectedServices<T>(serviceType);
        }

        public List<T> GetPropertyValueList<T>(string propertyName, ref MethodResult result)
        {
            return this.ElementNcStub.GetPropertyValueList<T>(propertyName, ref result);
        }

        public Dictionary<TKey, TValue> GetPropertyDictionary<TKey, TValue>(string propertyName, ref MethodResult result)
        {
            return this.ElementNcStub.GetPropertyDictionary<TKey, TValue>(propertyName, ref result);
        }

        public bool SetPropertyDictionary<TKey, TValue>(string propertyName, Dictionary<TKey, TValue> newValue, ref MethodResult result)
        {
            return this.ElementNcStub.SetPropertyDictionary<TKey, TValue>(propertyName, newValue, ref result);
        }

        #region INCPropertyContainer Members

        /// <summary>
        /// Writes both the base value and the stub's value, so the two stay equal when set through
        /// this property. Reads come only from the base.
        /// </summary>
        public override Int32 DatabaseId
        {
            get { return base.DatabaseId; }

            set
            {
                base.DatabaseId = value;
                // Setting only the base would leave the stub holding the old id.
                this.ElementNcStub.DatabaseId = value;
            }
        }

        public Int32 DDMibID
        {
            get
            {
                return this.ElementNcStub.DDMibID;
            }

            set
            {
                this.ElementNcStub.DDMibID = value;
            }
        }

        public Boolean Dirty
        {
            get
            {
                return this.ElementNcStub.Dirty;
            }
            set
            {
                this.ElementNcStub.Dirty = value;
            }
        }

        public Boolean IsSerialized
        {
            get
            {
                return this.ElementNcStub.IsSerialized;
            }
        }

        public List<String> AllPropertyNames
        {
            get
            {
                return this.ElementNcStub.AllPropertyNames;
            }
        }

        public List<IProperty> AllProperties
        {
            get
            {
                return this.ElementNcStub.AllProperties;
            }
        }

        public T GetPropertyValue<T>(String propertyName, ref MethodResult result)
        {
            return this.ElementNcStub.GetPropertyValue<T>(propertyName, ref result);
        }

        public Boolean SetPropertyValue<T>(String propertyName, T newValue, ref MethodResult result)
        {
            return this.ElementNcStub.SetPropertyValue<T>(propertyName, newValue, ref result);
        }

        public Boolean SetPropertyValueList(String propertyName, List<String> newValue, ref MethodResult result)
        {
            return this.ElementNcStub.SetPropertyValueList(propertyName, newValue, ref result);
        }

        public Boolean SetPropertyValueList<T>(String propertyName, List<T> newValue, ref MethodResult result)
        {
            return this.ElementNcStub.SetPropertyValueList<T>(propertyName, newValue, ref result);
        }

        public String GetPropertyDataAsString(String propertyName, ref MethodResult result)
        {
            return this.ElementNcStub.GetPropertyDataAsString(propertyName, ref result);
        }

        public PropertyData GetPropertyData(String propertyName, ref MethodResult result)
        {
            return this.ElementNcStub.GetPropertyData(propertyName, ref result);
        }

        public List<PropertyData> GetPropertyData(ICollection<String> propertyNames, ref MethodResult result)
        {
            return this.ElementNcStub.GetPropertyData(propertyNames, ref result);
        }

        public Boolean SetPropertyData(PropertyData propertyData, ref MethodResult result)
        {
            return this.ElementNcStub.SetPropertyData(propertyData, ref result);
        }

        public String GetPropertyDataString(String propertyName, ref MethodResult result)
        {
            return this.ElementNcStub.GetPropertyDataString(propertyName, ref result);
        }

        public void SetPropertyData(String propertyName, String propertyValue, ref MethodResult result)
        {
            this.ElementNcStub.SetPropertyData(propertyName, propertyValue, ref result);
        }

        public PropertyHandlerType GetDatabasePropertyHandlerId()
        {
            return this.ElementNcStub.GetDatabasePropertyHandlerId();
        }

        /// <summary>
        /// Always returns null, so no shared property is ever found through this base.
        /// </summary>
        public GenericNCProperty<T> FindSharedProperty<T>(String propertyName, NCPropertyImplementation<T> propertyImplementation)
        {
            return null;
        }

        #endregion INCPropertyContainer Members

        #region ISerializable Members

        public virtual void Serialize(IConfigDbAccess database, Int32 transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            this.ElementNcStub.Serialize(database, transactionId, ref result, serializationInfo);
        }

        public virtual void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            this.ElementNcStub.Deserialize(database, ref result, deserializationInfo);
        }

        public virtual void Unserialize(IConfigDbAccess database, Int32 transactionId, ref MethodResult result)
        {
            this.ElementNcStub.Unserialize(database, transactionId, ref result);
        }

        #endregion ISerializable Members

        /// <summary>
        /// Empty hook for derived classes to finish work after a save into the combined measured
        /// model.
        /// </summary>
        public virtual void FinishSave(IMeasuredModel combinedModel, ref MethodResult result)
        {
        }

        public bool AllPropertiesValid(ref MethodResult result)
        {
            return this.ElementNcStub.AllPropertiesValid(ref result);
        }

        /// <summary>
        /// Forwards to the stub's ElementNc implementation so the stub can act on the new child.
        /// </summary>
        protected internal virtual void NotifyChildAdded(IElementNc addedChild)
        {
            (this.ElementNcStub as ElementNc).NotifyChildAdded(addedChild);
        }

        protected internal virtual void NotifyChildRemoved(IElementNc removedChild)
        {
            (this.ElementNcStub as ElementNc).NotifyChildRemoved(removedChild);
        }

        /// <summary>
        /// List overload for removing several children in one notification.
        /// </summary>
        protected virtual void NotifyChildRemoved(List<IElementNc> networkElements)
        {
            (this.ElementNcStub as ElementNc).NotifyChildRemoved(networkElements);
        }

        /// <summary>
        /// Empty hook that derived classes can override to run steps after an element is created.
        /// </summary>
        public virtual void DoPostCreationActions(ref MethodResult result)
        {

        }

        /// <summary>
        /// Copies this element's configured values into the measured copy, then recurses into each
        /// child and its counterpart in the copy. The whole walk shares one result, failures do not
        /// stop it, and the result is dropped on return.
        /// </summary>
        protected virtual void CopyToMeasuredElement(INetworkElement copy, IElementNc element, IMeasuredModel neContainer)
        {
            MethodResult result = MethodResult.OK;

            foreach (IProperty properyy in this.AllProperties)
            {
                // Properties are matched by name. A property missing on the copy is skipped rather
                // than reported.
                IProperty companionProperty = copy.GetProperty(properyy.Name);
                if (companionProperty != null)
                {
                    // The Configured value of this element becomes the Default value of the copy's
                    // property. For example, a configured value of 10 here makes 10 the copy's
                    // default.
                    companionProperty.SetPropertyData(properyy.GetPropertyData(Selection.Configured, ref result), SetTo.Default, ref result);
                }
            }

            foreach (var child in this.GetChildren(ref result))
            {

                // The counterpart in the copy is found by the child's own address. If it is
                // missing or is not a NetworkElementNC, that whole subtree is not copied.
                NetworkElementNC networkElement = copy.GetElement<INetworkElement>(child.Value.GetElementAddress(), ref result) as NetworkElementNC;
                if (networkElement != null)
                {
                    ((NetworkElementNC)child.Value).CopyToMeasuredElement(networkElement, element, neContainer);
                }
            }
        }

        /// <summary>
        /// Depth-first walk that returns every descendant castable to T. With stopOnFirst, the walk
        /// does not descend below a match but still checks its siblings. For a tree where B (a T)
        /// has child C (a T), and D (not a T) has child E (a T): stopOnFirst true gives [B, E] and
        /// false gives [B, C, E].
        /// </summary>
        protected List<T> GetAllChildrenOfType<T>(bool stopOnFirst) where T : class, INetworkElement
        {
            List<T> retVal = new List<T>();

            // Any failure recorded by GetChildren is not inspected, so a failed lookup just yields
            // fewer children.
            MethodResult result = new MethodResult();
            foreach (var child in this.GetChildren(ref result))
            {
                T elementOfType = child.Value as T;
                bool recursion = true;
                if (elementOfType != null)
                {
                    retVal.Add(elementOfType);
                    if (stopOnFirst)
                    {
                        recursion = false;
                    }
                }

                if (recursion)
                {
                    // A child that is not a NetworkElementNC adds nothing below itself, because
                    // the fallback is an empty list.
                    retVal.AddRange((child.Value as NetworkElementNC)?.GetAllChildrenOfType<T>(stopOnFirst) ?? new List<T>());
                }
            }

            return retVal;
        }

        public override bool Equals(object obj)
        {
            // The base result is used only when obj is not a NetworkElementNC. Any two
            // NetworkElementNC objects are compared by reference-element address alone.
            var result = base.Equals(obj);
            var otherElement = obj as NetworkElementNC;
            if (otherElement != null)
            {
                return ReferenceElement.Address.Equals(otherElement.ReferenceElement.Address);
            }

            return result;
        }

        public override int GetHashCode()
        {
            // Based on the reference element rather than on the address used by Equals.
            return ReferenceElement.GetHashCode();
        }

        public ElementNcStub ReferenceElement { get; set; }

        /// <summary>
        /// Virtual so derived classes can supply a different configurator. By default it returns
        /// the instance given to the constructor.
        /// </summary>
        protected internal virtual INetworkConfigurator NetworkConfigurator
        {
            get
            {
                return this.networkConfigurator;
            }
        }

        /// <summary>
        /// A loadable element (a node, a card) is its own load owner; any other element takes the
        /// load owner of its parent. The result is null when the parent does not implement
        /// INetworkElementElementNc, or when no owner is found further up the chain.
        /// </summary>
        public virtual ILoadableElementNC LoadOwner
        {
            get
            {
                // The walk climbs parents until it reaches an ILoadableElementNC. For an element E
                // under parent P, where P's parent L is loadable, E asks P, P asks L, and L
                // returns itself.
                return this as ILoadableElementNC ?? (base.Parent as INetworkElementElementNc)?.LoadOwner;
            }
        }
    }
}
