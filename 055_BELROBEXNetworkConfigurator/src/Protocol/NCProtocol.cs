using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using INode = BELROBEX.NetworkConfigurator.INode;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    public abstract class NCProtocol : ElementNc, INCProtocol
    {
        public class ProtocolTypeProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "";
            }
        }

        public class ProtocolTypeIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        public class ReCreationSequenceNumberProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        #region член

        private List<IProtocolDependentElement> regularDependentElements;
        private List<IProtocolDependentElement> sharedDependentElements;
        private List<IProtocolDependentElement> multipleDependentElements;
        private List<IProtocolDependentElement> dirtyPDEs;
        private List<IProtocolDependentElement> removedPDEs;
        private List<INode> currentlyLicensedNodes;
        private INetworkElementContainer owner;
        private ConfiguringState configState;
        private Address cachedAddress;
        private List<ICard> allInvolvedCards;
        private List<INode> allInvolvedNodes;

        #endregion

		#region Factory Methods
        // The protocol dependent features for all protocols lives here

        /// <summary>
        /// NOTE: Uses ProtocolDependentElement in lib1 - as the name in mib1 "ospf" is fixed.
        /// Creates the protocol dependent properties for the provided protocol dependent elements
        /// For example ospf creates ospf interface properties for ospf interface
        /// </summary>
        /// <param name="elementList">List of elements connected to a protocol (if length=1 then simple element, if two then it is a tunnel) </param>
        /// <param name="shared">if shared</param>
        /// <returns>List of properties</returns>
        public abstract List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared);
        
        /// <summary>
        /// Gets the loading scenarios for a nc element
        /// </summary>
        /// <param name="element">element being loaded</param>
        /// <returns>the loadScenario containing scenario to load element if protocol is enabled, null if no scenarios</returns>
        public abstract Scenario GetLoadNCElementScenarios(ILoadableElementNC element);

        /// <summary>
        /// Gets the unloading scenarios for a nc element
        /// </summary>
        /// <param name="element">element being loaded</param>
        /// <param name="measuredModel"></param>
        /// <param name="nc"></param>
        /// <returns>the loadScenario containing scenario to unload element if protocol is enabled, null if no scenarios</returns>
        protected internal abstract Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc);

        /// <summary>
        /// Gets the modification scenarios for a nc element
        /// </summary>
        /// <param name="element">element being modified</param>
        /// <param name="changedProperties">list containing all changed properties</param>
        /// <param name="measuredModel"></param>
        /// <returns></returns>
        public abstract Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel);

        /// <summary>
        /// Gets the modifcations scenarios related to protocol dependent element loads/unloads
        /// </summary>
        /// <param name="element">the element to be modified</param>
        /// <param name="pdesToLoad">the pdes to load</param>
        /// <param name="pdesToUnload">the pdes to unload</param>
        /// <param name="pdesToModify">the pdes to modify</param>
        /// <param name="measuredModel">the pdes to modify</param>
        /// <returns>the scenarios to use in order to load/unload/modify the pdes</returns>
        public abstract Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad,
            ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel);

        /// <summary>
        /// Gets the pre modification scenarios related to protocol dependent element loads/unloads
        /// </summary>
        /// <param name="element">the element to be modified</param>
        /// <param name="pdesToLoad">the pdes to load</param>
        /// <param name="pdesToUnload">the pdes to unload</param>
        /// <param name="pdesToModify">the pdes to modify</param>
        /// <param name="measuredModel">the pdes to modify</param>
        /// <returns>the scenarios to use in order to load/unload/modify the pdes</returns>
        public virtual Scenario GetPDEPreModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad,
        ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Gets the maximum allowed protocols of this type allowed for one element
        /// </summary>
        /// <param name="element">the element</param>
        /// <returns>the maximum allowed protocols of this type allowed for one element, 0 = unlimited</returns>
        public abstract int GetMaximumAllowedProtocolsOfThisType(IElementNc element);

        public abstract void AddElementToProtocol(IElementNc element, ref MethodResult result);

        public abstract void RemoveElementFromProtocol(IElementNc element, ref MethodResult result);
	    
	    public abstract List<string> GetSpecificDDMibPropertyNames();

        public abstract bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result);
        #endregion

        #region Konstruktoren

        protected NCProtocol(INetworkElementContainer nc)
            : base(ConfigDbAccess.PropertyHandlerType.ProtocolPropertyHandler, true)
        {
            this.owner = nc;
            regularDependentElements = new List<IProtocolDependentElement>();
            sharedDependentElements = new List<IProtocolDependentElement>();
            multipleDependentElements = new List<IProtocolDependentElement>();
            dirtyPDEs = new List<IProtocolDependentElement>();
            removedPDEs = new List<IProtocolDependentElement>();
            currentlyLicensedNodes = new List<INode>();
            // New protocols start in Creation state and are dirty, so the first Serialize inserts
            // them.
            this.ConfiguringState = ConfiguringState.Creation;
            MethodResult result = MethodResult.OK;

            this.AddProperty(new GenericNCProperty<string>(this, new ProtocolNameProperty(), false));
            this.AddProperty(new GenericNCProperty<string>(this, new ProtocolTypeProperty(), false));
            this.AddProperty(new GenericNCProperty<int>(this, new ProtocolTypeIdProperty(), false));
            this.AddProperty(new GenericNCProperty<int>(this, new ReCreationSequenceNumberProperty(), false)); // ReCreationSequenceNumber
            this.AddProperty(new GenericNCProperty<string>(this, new VersionGuidProperty(), false));
            // Called after the properties exist; it numbers this protocol one above the highest of
            // the same configured type in the owner.
            UpdateReCreationSequenceNumber();
            this.Dirty = true;
        }

        /// <summary>
        /// This methods are called by the constructors of the protocol classed
        /// </summary>
        /// <param name="nc">the container</param>
        /// <param name="databaseId"></param>
        protected NCProtocol(INetworkElementContainer nc, int databaseId)
            : this(nc)
        {
            this.DatabaseId = databaseId;
        }

        protected NCProtocol(INetworkElementContainer nc, IElementNc namingElement, string type, ref MethodResult result, bool checkProtocolExists = true)
            : this(nc, namingElement.ElementName, type, ref result, checkProtocolExists)
        {
        }

        /// <summary>
        /// This methods is called by the constructors of the protocol classes on creation
        /// </summary>
        /// <param name="nc">the container</param>
        /// <param name="name">the name of the protocol</param>
        /// <param name="type">the type of the protocol</param>
        /// <param name="result">the result</param>
        /// <param name="checkProtocolExists">if a protocol with this address exists</param>
        protected NCProtocol(INetworkElementContainer nc, string name, string type, ref MethodResult result, bool checkProtocolExists = true)
            : this(nc)
        {
            result = MethodResult.OK;

            SetPropertyValue(typeof(ProtocolNameProperty).Name, name, ref result);
            if (result.Success)
            {
                SetPropertyValue(typeof(ProtocolTypeProperty).Name, type, ref result);
            }

            if (result.Success)
            {
                SetPropertyValue(typeof(ProtocolTypeIdProperty).Name, this.ProtocolTypeHandler.DatabaseId, ref result);
            }

            if (result.Success && checkProtocolExists)
            {

                // A second protocol with the same address is an error, but the object is still
                // built and given a new Guid.
                NCProtocol other = Owner.FindElement<NCProtocol>(Address);
                if (other != null && !ReferenceEquals(other, this))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolAlreadyExists, Address.ToString()));
                }
            }

            Guid = System.Guid.NewGuid();
            this.cachedAddress = null;
        }

        protected NCProtocol(INetworkElementContainer nc, string name, string type, Guid guid)
            : this(nc)
        {
            MethodResult result = MethodResult.OK;

            SetPropertyValue(typeof(ProtocolNameProperty).Name, name, ref result);
            if (result.Success)
            {
                SetPropertyValue(typeof(ProtocolTypeProperty).Name, type, ref result);
            }

            if (result.Success)
            {
                SetPropertyValue(typeof(ProtocolTypeIdProperty).Name, this.ProtocolTypeHandler.DatabaseId, ref result);
            }

            Guid = guid;
            this.cachedAddress = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                BELROBEX.Common.DomainEvents.Unregister(this);
                IsDisposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Indicates if this element is a measured model
        /// </summary>
        /// <returns>True if measured model</returns>
        public bool MeasuredModel
        {
            get { return Owner is IMeasuredModel; }
        }

        /// <summary>
        /// This method returns true, if the concrete protocol type supports monitoring.
        /// </summary>
        public virtual bool SupportsMonitoring
        {
            get { return false; }
        }

        public bool CreationMode { get; set; }

        protected internal INetworkElementContainer Owner
        {
            get { return this.owner; }
        }

        public IProtocolType ProtocolTypeHandler
        {
            get { return this.Owner != null ? this.Owner.GetProtocolTypeHandler(this.ProtocolType) : null; }
        }

        /// <summary>
        /// Returns the name of the protocol.
        /// </summary>
        /// <returns>The protocol name.</returns>
        public string Name
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<string>(typeof(ProtocolNameProperty).Name, ref result);
            }
        }

        /// <summary>
        /// Sets the name of the protocol.
        /// </summary>
        /// <param name="newValue">The new name.</param>
        /// <param name="result">If successfull: MethodResult.OK</param>
        /// <returns>True if successfull</returns>
        public virtual bool SetName(string newValue, ref MethodResult result)
        {
            bool res = false;
            // The new address uses -1 as the database id, so the duplicate check matches by type
            // and name only.
            Address newAddress = Address.CreateProtocolAddress(-1, this.ProtocolTypeHandler.DatabaseId, this.ProtocolType, newValue);
            INCProtocol other = Owner.FindElement<INCProtocol>(newAddress);
            if (other != null && !ReferenceEquals(other, this))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolAlreadyExists, newAddress));
            }

            if (result.Success)
            {
                res = SetPropertyValue(typeof(ProtocolNameProperty).Name, newValue, ref result);
            }

            if (res)
            {
                // The cached address carries the old name and is dropped before anyone is told of
                // the change.
                this.cachedAddress = null;
                IProperty property = GetProperty(typeof(ProtocolNameProperty).Name);
                NotifyAddressChanged(property);
            }
            return res;
        }

        protected virtual IElementNc GetElementForProtocolName()
        {
            return null;
        }

        /// <summary>
        /// Returns the type of the protocol ("OSPF","RING PROTECTION",...).
        /// </summary>
        /// <returns>The protocol type.</returns>
        public string ProtocolType
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<string>(typeof(ProtocolTypeProperty).Name, ref result);
            }
        }

        /// <summary>
        /// Returns the current state of the protocol.
        /// </summary>
        /// <returns>The protocol's state.</returns>
        public ConfiguringState ConfiguringState
        {
            get { return this.configState; }
            protected set { this.configState = value; }
        }

        /// <summary>
        /// Returns the ID of the protocol.
        /// </summary>
        /// <returns></returns>
        public int ProtocolID
        {
            get { return DatabaseId; }
        }

        public override bool Dirty
        {
            get
            {
                bool res = base.Dirty;
                if (!res)
                {
                    res = dirtyPDEs.Count > 0 || removedPDEs.Count > 0;
                }
                return res;
            }
            set { base.Dirty = value; }
        }

        public virtual bool IsMeasured
        {
            // Any owner that is not a network configurator counts as measured.
            get { return !(Owner as INetworkConfigurator != null); }
        }

        /// <summary>
        /// Derived classes will override this in order to react to certain changes within
        /// their propertiesNotifies the NotificationHandler about changes in the protocol.
        /// </summary>
        /// <typeparam name="T">Type of the new value</typeparam>
        /// <param name="propertyName">Name of the changed property</param>
        /// <param name="newValue">New property value</param>
        protected override void OnPropertyChanged<T>(string propertyName, T newValue)
        {
            base.OnPropertyChanged(propertyName, newValue);
            NotificationHandlerProperties.ProtocolUpdated(this.Address);
        }

        /// <summary>
        /// Returns a list of the protocol dependent elements for this protocol.
        /// </summary>
        /// <returns>The list of protocol dependent elements.</returns>
        public virtual List<IProtocolDependentElement> DependentElements
        {
            get
            {
                List<IProtocolDependentElement> result = new List<IProtocolDependentElement>();
                result.AddRange(this.sharedDependentElements);
                result.AddRange(this.regularDependentElements);
                result.AddRange(this.multipleDependentElements);
                return result;
            }
        }

        /// <summary>
        /// Returns all protocol dependendent elements related to a given element
        /// </summary>
        /// <param name="elementNc">the element</param>
        /// <returns>all related pdes</returns>
        public List<IProtocolDependentElement> GetAllProtocolDependentElements(IElementNc elementNc)
        {
            List<IProtocolDependentElement> res = new List<IProtocolDependentElement>();
            foreach (ProtocolDependentElement pde in this.DependentElements)
            {
                if(pde.NetworkElements.Contains(elementNc))
                {
                    res.Add(pde);
                }
            }
            return res;
        }


        /// <summary>
        /// Returns a protocol dependent element (if it exists).
        /// </summary>
        /// <param name="elementAddress">The involved network element.</param>
        /// <param name="result">Return value.</param>
        /// <param name="shared">Indicates, if the PDE is shared</param>
        /// <returns>The protocol dependent element.</returns>
        public IProtocolDependentElement GetProtocolDependentElement(Address elementAddress, ref MethodResult result, bool shared = false)
        {
            return this.GetProtocolDependentElement(new[] { elementAddress }, ref result, shared);
        }

        /// <summary>
        /// Returns a protocol dependent element (if it exists).
        /// </summary>
        /// <param name="elementAddresses">List of the involved network elements.</param>
        /// <param name="result">Return value.</param>
        /// <param name="shared">shred</param>
        /// <returns>The protocol dependent element.</returns>
        public IProtocolDependentElement GetProtocolDependentElement(ICollection<Address> elementAddresses, ref MethodResult result, bool shared)
        {
            IProtocolDependentElement returnValue = null;
            // An empty address list matches nothing and adds a not-found error.
            if (elementAddresses.Count == 1)
            {
                Address address = elementAddresses.ElementAt(0);
                if (shared)
                {
                    // Single-element PDEs are matched by address, and PDEs whose first element has
                    // no address are skipped.
                    returnValue = this.sharedDependentElements.FirstOrDefault(e => e.NetworkElements[0].Address != null && e.NetworkElements[0].Address.Equals(address));
                }
                else
                {
                    returnValue = this.regularDependentElements.FirstOrDefault(e => e.NetworkElements[0].Address != null && e.NetworkElements[0].Address.Equals(address));
                }
            }
            else if (elementAddresses.Count > 1)
            {
                foreach (IProtocolDependentElement element in multipleDependentElements)
                {
                    if (element.Shared == shared && element.IsDependentElementFor(new List<Address>(elementAddresses)))
                    {
                        // A match replaces any earlier errors in result with OK.
                        result = MethodResult.OK;
                        returnValue = element;
                        break;
                    }
                }
            }

            if (returnValue == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFoundAsDependantElement, elementAddresses.ToCommaSeparatedString()));
            }

            return returnValue;
        }

        /// <summary>
        /// returns a pde given a network element
        /// </summary>
        /// <param name="element">the element</param>
        /// <param name="result">the result</param>
        /// <param name="shared">if shared</param>
        /// <returns>the pde for the element</returns>
        public IProtocolDependentElement GetProtocolDependentElement(IElementNc element, ref MethodResult result, bool shared)
        {
            IProtocolDependentElement returnValue = null;
            if (element != null)
            {
                if (shared)
                {
                    returnValue = this.sharedDependentElements.FirstOrDefault(e => e.NetworkElements[0] != null && ReferenceEquals(e.NetworkElements[0], element));
                }
                else
                {
                    returnValue = this.regularDependentElements.FirstOrDefault(e => e.NetworkElements[0] != null && ReferenceEquals(e.NetworkElements[0], element));
                }
            }

            if (returnValue == null)
            {
                // Throws if element is null, since element.Address is read when nothing was found.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFoundAsDependantElement, element.Address.ToString()));
            }

            return returnValue;
        }

        /// <summary>
        /// Gets a protocol dependent element for the given (expected) protocol dependent element 
        /// from the measured model.
        /// </summary>
        /// <param name="expPde">The protocol dependent element from the expected model.</param>
        /// <param name="result">Return value.</param>
        /// <returns>The protocol dependent element from the measured model.</returns>
        public IProtocolDependentElement GetMeasuredProtocolDependentElement(IProtocolDependentElement expPde, ref MethodResult result)
        {
            IProtocolDependentElement returnValue = null;

            if (expPde.NetworkElements.Count == 1)
            {
                IElementNc expNe = expPde.NetworkElements[0];
                List<IProtocolDependentElement> pdeList = expPde.Shared ?
                          this.sharedDependentElements : this.regularDependentElements;

                // Elements with a Guid are matched by Guid, others by address, so copies in the
                // measured model can be found.
                if (expNe.HasGuid)
                {
                    Guid expGuid = expNe.Guid;

                    returnValue = pdeList.FirstOrDefault(e => e.NcElement.HasGuid && e.NcElement.Guid.Equals(expGuid));
                }
                else
                {
                    returnValue = pdeList.FirstOrDefault(e => !e.NcElement.HasGuid && e.NcElement.Address.Equals(expNe.Address));
                }
            }
            else if (expPde.NetworkElements.Count > 1)
            {
                foreach (IProtocolDependentElement pde in multipleDependentElements)
                {
                    // Multi-element PDEs must have the same shared flag and the same count, and
                    // each expected element must have a match.
                    if (pde.Shared == expPde.Shared &&
                        pde.NetworkElements.Count == expPde.NetworkElements.Count)
                    {
                        bool found = true;
                        foreach (IElementNc element in expPde.NetworkElements)
                        {
                            if (element.HasGuid)
                            {
                                if (pde.NetworkElements.Any(e => 
                                    e.HasGuid && e.Guid.Equals(element.Guid))) continue;
                                found = false;
                                break;
                            }
                            if (pde.NetworkElements.Any(e => e.Address.Equals(element.Address))
                            ) continue;
                            found = false;
                            break;
                        }

                        if (found)
                        {
                            result = MethodResult.OK;
                            returnValue = pde;
                            break;
                        }
                    }
                }
            }

            if (returnValue == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFoundAsDependantElement, expPde.NetworkElements.ToCommaSeparatedString()));
            }

            return returnValue;
        }

        /// <summary>
        /// Returns a protocol dependent element (if it exists).
        /// </summary>
        /// <param name="elementList">List of the involved network elements.</param>
        /// <param name="result">Return value.</param>
        /// <param name="shared">Specifies whether shared or not.</param>
        /// <returns>The protocol dependent element.</returns>
        public IProtocolDependentElement GetProtocolDependentElement(ICollection<IElementNc> elementList, ref MethodResult result, bool shared)
        {
            List<Address> addressList = new List<Address>();

            if (elementList != null)
            {
                foreach (IElementNc element in elementList)
                {
                    addressList.Add(element.Address);
                }
            }

            return this.GetProtocolDependentElement(addressList, ref result, shared);
        }

        /// <summary>
        /// Returns the protocol dependend element that has the given DDMib-ID.
        /// </summary>
        /// <param name="ddmibId">The DDMib-ID.</param>
        /// <returns>If no PDE matches the ID (or no PDEs exist), null is returned.</returns>
        public IProtocolDependentElement GetProtocolDependentElementByDDMibId(int ddmibId)
        {
            IProtocolDependentElement returnValue = null;

            foreach (IProtocolDependentElement pde in this.DependentElements)
            {
                if (pde.DDMibID == ddmibId)
                {
                    returnValue = pde;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Adds a protocol dependend element.
        /// </summary>
        /// <param name="element">The involved network element.</param>
        /// <param name="shared">Specifies wether shared or not.</param>
        protected internal IProtocolDependentElement AddProtocolDependentElement(IElementNc element, bool shared = false)
        {
            return AddProtocolDependentElement(new[] {element}, shared);
        }

        private IProtocolDependentElement FindExistingSharedProtocolDependentElement(ICollection<IElementNc> elements)
        {
            IProtocolDependentElement returnVal = null;

            if (elements.Count > 0)
            {
                returnVal = elements.ElementAt(0).GetSharedProtocolDependentElement
                    (ProtocolType, elements, MeasuredModel);
            }

            return returnVal;
        }

        private bool ElementsListAreSame(List<IElementNc> list1, List<IElementNc> list2)
        {
            if (list1.Count != list2.Count)
            {
                return false;
            }

            foreach (IElementNc element in list1)
            {
                if (!list2.Contains(element))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsDependenElementInList(IProtocolDependentElement pde)
        {
            MethodResult result = new MethodResult();
            IProtocolDependentElement existing = GetProtocolDependentElement(pde.NetworkElements, 
                ref result, pde.Shared);
            bool returnVal = existing != null;

            return returnVal;
        }

        private void AddPdeToDependenElements(IProtocolDependentElement pde)
        {
            // A PDE is added only if no PDE for the same elements and shared flag exists and this
            // protocol is in its protocol list; otherwise an existing PDE and its DDMib id could
            // be overwritten.
            if (!IsDependenElementInList(pde) && pde.ProtocolList.Contains(this)) // we should allow for delimited shared PDEs here. otherwise the DDMib ID of an existing PDE will get overwritten.
            {
                if (pde.NetworkElements.Count == 1)
                {
                    if (pde.Shared)
                    {
                        sharedDependentElements.Add(pde);
                        ClearCache();
                    }
                    else
                    {
                        regularDependentElements.Add(pde);
                        ClearCache();
                    }
                }
                else
                {
                    multipleDependentElements.Add(pde); 
                    ClearCache();
                }

                if (!MeasuredModel)
                {
                    NotificationHandlerProperties.ProtocolUpdated(this.Address);
                }

                if (pde.NcElement != null)
                {
                    NotifyChildAdded(pde.NcElement);
                }

                // Every newly added PDE is queued so the next Serialize inserts or updates it.
                dirtyPDEs.Add(pde);
            }
        }
        
        /// <summary>
        /// Adds a protocol dependend element.
        /// </summary>
        /// <param name="elements">List of the involved network elements.</param>
        /// <param name="shared">Specifies wether shared or not.</param>
        protected internal IProtocolDependentElement AddProtocolDependentElement(ICollection<IElementNc> elements, bool shared = false)
        {
            MethodResult result = MethodResult.OK;

            // check if protocol dependent element already exists
            IProtocolDependentElement returnValue = this.GetProtocolDependentElement(elements, ref result, shared);

            // An existing PDE for the same elements is returned unchanged and the protocol is not
            // marked dirty.
            if (returnValue == null)
            {
                // check if non-shared pde already exists on a network element in elementsList
                // return it and add protocol to pde
                if (shared)
                {
                    // component is a candidate for a shared dependent element,
                    // so we first check if there is an existing shared pde
                    returnValue = FindExistingSharedProtocolDependentElement(elements);

                    // A shared PDE owned by another protocol of this type is reused; this protocol
                    // joins its protocol list before it is added here.
                    if (returnValue != null)
                    {
                        returnValue.AddProtocol(this, ref result);
                    }
                }

                // ...if no existing shared pde was found, create a new one
                if (returnValue == null)
                {
                    List<IProperty> initialProperties = CreatePropertiesForDependentElement(new List<IElementNc>(elements), shared);
                    returnValue = new ProtocolDependentElement(Owner, this, elements, initialProperties, shared);
                }

                // all cases: add the pde
                AddPdeToDependenElements(returnValue);

                this.Dirty = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Both a regular and a shared PDE for the same elements are removed if both exist.
        /// </summary>
        protected void DeleteProtocolDependentElement(ICollection<IElementNc> elementList)
        {
            MethodResult result = MethodResult.OK;

            // check for non-shared
            IProtocolDependentElement pde = this.GetProtocolDependentElement(elementList, ref result, false);

            if (pde != null)
            {
                this.DeleteProtocolDependentElement(pde);
            }

            // check for shared
            pde = this.GetProtocolDependentElement(elementList, ref result, true);

            if (pde != null)
            {
                this.DeleteProtocolDependentElement(pde);
            }
        }

        protected void DeleteProtocolDependentElement(IElementNc element)
        {
            this.DeleteProtocolDependentElement(new List<IElementNc>() { element });
        }

        protected void DeleteProtocolDependentElement(IProtocolDependentElement pde)
        {
            if (pde != null)
            {
                if (!this.MeasuredModel)
                {
                    NotificationHandlerProperties.ProtocolUpdated(this.Address);
                }
                
                // The element is disabled for this protocol only if this PDE is the last one, or
                // there are none, that still refers to it.
                if (pde.NcElement != null && 
                    DependentElements.Count(p => p.NetworkElements.Contains(pde.NcElement)) <= 1)
                {
                    NotifyChildRemoved(pde.NcElement);
                    pde.NcElement.DisableProtocol(this);
                }

                if (pde.NetworkElements.Count == 1 && pde.Shared)
                {
                    // First throws if no shared PDE matches the address, so the PDE must already
                    // be in the list.
                    IProtocolDependentElement singlePde = sharedDependentElements.First(e =>
                        e.NcElement.Address.Equals(pde.NetworkElements[0].Address));
                    sharedDependentElements.Remove(singlePde);
                    ClearCache();
                }

                if (pde.NetworkElements.Count == 1 && !pde.Shared)
                {
                    IProtocolDependentElement singlePde = regularDependentElements.First(e =>
                        e.NcElement.Address.Equals(pde.NetworkElements[0].Address));
                    regularDependentElements.Remove(singlePde);
                    ClearCache();
                }

                if (pde.NetworkElements.Count > 1)
                {
                    multipleDependentElements.Remove(pde);
                    ClearCache();
                }

                // mark for removal
                dirtyPDEs.Remove(pde);
                removedPDEs.Add(pde);
                
                pde.RemoveProtocol(this);

                this.Dirty = true;
            }
        }

        /// <summary>
        /// Notfies the protocol that a pde was changed. if the pdes is part of the this
        /// protocol it will be marked as dirty.
        /// </summary>
        /// <param name="pde">the pde</param>
        /// <param name="dirty">whether it is dirty or not</param>
        public void SetPDEDirty(IProtocolDependentElement pde, bool dirty)
        {
            if (dirty &&
                this.IsDependenElementInList(pde) &&
                !this.dirtyPDEs.Contains(pde)) // prevent double entries
            {
                dirtyPDEs.Add(pde);
            }
        }

        /// <summary>
        /// Check if the protocol can insert dependent elements to the port.
        /// This method should be overridden by protocols.
        /// </summary>
        /// <param name="port"></param>
        /// <param name="result"></param>
        public virtual void CanInsertPort(INCPort port, ref MethodResult result)
        {
            return;
        }

        /// <summary>
        /// Check if the protocol can remove dependent elements from the port.
        /// This method should be overridden by protocols.
        /// </summary>
        /// <param name="port"></param>
        /// <param name="result"></param>
        public virtual void CanRemovePort(INCPort port, ref MethodResult result)
        {
            return;
        }

        /// <summary>
        /// Checks if the protocol is able to modify with the given service.
        /// This method should be overridden in protocols only when necessary.
        /// </summary>
        /// <param name="service">the service to modify from.</param>
        /// <param name="wizardDataHandler">the wizard dataHandler.</param>
        /// <param name="result">the result.</param>
        public virtual void CanModifyService(IVlanService service, IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            return;
        }

        /// <summary>
        /// Checks if the protocol should calculate load scenarios after modification.
        /// </summary>
        /// <param name="element">the element which is modified (e.g. a DxC).</param>
        /// <returns>true if load scenarios should be calculated after modification, false otherwise.</returns>
        public virtual bool ShouldCalculateLoadScenariosAfterModify(IElementNc element)
        {
            return false;
        }

        /// <summary>
        /// Get a list of all involved network elements if they are of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="types"></param>
        /// <returns>List of involved Nodes</returns>
        public List<T> GetDependentNetworkElements<T>(IEnumerable<AddressType> types = null) where T : class, IElementNc
        {
            // Reference equality removes duplicates when an element is in several PDEs, even if
            // Equals would match other objects.
            HashSet<T> res = new HashSet<T>(Common.Extensions.ReferenceEqualityComparer<T>.Default);
            foreach (IProtocolDependentElement depElem in DependentElements)
            {
                foreach (IElementNc elem in ((ProtocolDependentElement)depElem).NetworkElements)
                {
                    if (types == null || types.Contains(elem.AddressType))
                    {
                        T cast = elem as T;
                        if (cast != null)
                        {
                            res.Add(cast);
                        }
                    }
                }
            }
            return res.ToList();
        }

        /// <summary>
        /// Get a list of all involved network elements if they are of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type"></param>
        /// <returns>List of involved Nodes</returns>
        public List<T> GetDependentNetworkElements<T>(AddressType type) where T : class, IElementNc
        {
            return GetDependentNetworkElements<T>(new AddressType[] { type });
        }

        public List<IProtocolDependentElement> GetDependentElements(AddressType type)
        {
            List<IProtocolDependentElement> res = new List<IProtocolDependentElement>();
            foreach (IProtocolDependentElement depElem in DependentElements)
            {
                foreach (IElementNc elem in depElem.NetworkElements)
                {
                    if (elem.AddressType == type)
                    {
                        res.Add(depElem);
                        break;
                    }
                }
            }
            return res;
        }

        public List<IProtocolDependentElement> GetDependentElements(AddressType type, bool shared)
        {
            List<IProtocolDependentElement> res = new List<IProtocolDependentElement>();
            foreach (IProtocolDependentElement depElem in DependentElements)
            {
                foreach (IElementNc elem in depElem.NetworkElements)
                {
                    if (elem.AddressType == type && depElem.Shared == shared)
                    {
                        res.Add(depElem);
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Checks whether the element is a dependent element of the protocol or not.
        /// </summary>
        /// <param name="element"></param>
        public bool IsDependentElement(IElementNc element)
        {
            bool result = false;
            if (element != null)
            {
                result = this.regularDependentElements.Any(e => e.NcElement.Address.Equals(element.Address));
                if (!result)
                {
                    result = this.sharedDependentElements.Any(e => e.NcElement.Address.Equals(element.Address));
                }
                if (!result)
                {
                    foreach (var multiple in multipleDependentElements)
                    {
                        if (multiple.NetworkElements.Contains(element))
                        {
                            result = true;
                            break;
                        }
                    }
                }

            }
            return result;
        }    

        /// <summary>
        /// Get a list of nodes that are involved in the protcol.
        /// </summary>
        /// <returns></returns>
        public virtual List<INode> GetAllInvolvedNodes()
        {
            // The node and card lists are cached until a PDE is added, removed or reloaded
            // (ClearCache); callers get a copy so the cache cannot change through them.
            if (allInvolvedNodes == null)
            {         
                allInvolvedNodes = GetDependentNetworkElements<INode>((IEnumerable<AddressType>)null);
            }

            return new List<INode>(allInvolvedNodes);
        }

        /// <summary>
        /// Get a list of loadable elements that are involved in the protcol.
        /// </summary>
        /// <returns></returns>
        public List<ILoadableElementNC> GetAllInvolvedLoadOwners()
        {
            // Loadable cards come first in the result, followed by all involved nodes.
            var cards = GetAllInvolvedCards()
                .Where(c => c is ILoadableElementNC)
                .ToList();

            List<ILoadableElementNC> res = new List<ILoadableElementNC>();
            foreach (ICard card in cards)
            {
                if (card is ILoadableElementNC)
                {
                    res.Add(card as ILoadableElementNC);
                }
            }

            foreach (INode node in this.GetAllInvolvedNodes())
            {
                res.Add(node);
            }

            return res;
        }

        /// <summary>
        /// Get a list of cards that are involved in the protcol.
        /// </summary>
        /// <returns></returns>
        public virtual List<ICard> GetAllInvolvedCards()
        {
            if (allInvolvedCards == null)
            {
                allInvolvedCards = GetDependentNetworkElements<ICard>((IEnumerable<AddressType>) null);
            }
            
            return new List<ICard>(allInvolvedCards);
        }

        /// <summary>
        /// Enables the protocol.
        /// By using this method, the protocol will be marked as enabled, the involved nodes will consume the
        /// specified license and the dependent elements will be enabled for the protocol.
        /// </summary>
        /// <param name="result">The result.</param>
        protected internal virtual void EnableProtocol(ref MethodResult result)
        {
            // Licences go into a separate result so their warnings can be returned when the rest
            // succeeds.
            MethodResult resultLicenses = MethodResult.OK;
            this.EnableLicenses(ref resultLicenses);
            result = resultLicenses;

            if (result.Success)
            {
                this.ProtocolTypeHandler.CheckProtocolName(this, ref result);
            }

            if (result.Success)
            {
                // validate references to shared resources
                INetworkConfigurator nc = this.Owner as INetworkConfigurator;
                if (nc != null)
                {
                    nc.ValidateSharedResources(this, ref result);
                }
            }

            if (result.Success)
            {
                foreach (IProtocolDependentElement pde in this.DependentElements)
                {
                    foreach (IElementNc element in ((ProtocolDependentElement)pde).NetworkElements)
                    {
                        element.EnableProtocol(this, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }
            else
            {
                // If licensing had warnings, the returned result is replaced by the licensing
                // result.
                if (resultLicenses.HasWarnings)
                {
                    result = resultLicenses;
                }
            }

            // Any failure rolls back: each PDE drops this protocol and all consumed licences are
            // released.
            if (!result.Success)
            {
                // undo the above enabling as it was not successful
                DisableProtocol();
            }
            else
            {
                if (resultLicenses.HasWarnings)
                {
                    result = resultLicenses;
                }
            }
        }

        /// <summary>
        /// Used by the protocol to check whether it is allowed to delete it with its depending elements.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns>True, if the protocol (and its depending elements) can be deleted.</returns>
        public virtual bool DeleteAllowed(ref MethodResult result)
        {
            return true;
        }

        /// <summary>
        /// Disables the protocol.
        /// By using this method, the protocol will be marked as disabled, the involved nodes will release the
        /// specified license and the dependent elements will be disabled for the protocol.
        /// </summary>
        protected internal virtual void DisableProtocol()
        {
            foreach (ProtocolDependentElement depElem in DependentElements)
            {
                if (depElem.NcElement != null)
                {
                    depElem.NcElement.DisableProtocol(this);
                }
                
                depElem.RemoveProtocol(this);
            }

            DisableLicenses();
        }

        /// <summary>
        /// Gets the value of a property (of 2 involved network elements) belonging to the protocol.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element">The involved element.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="result">The result.</param>
        /// <param name="shared">Shared.</param>
        /// <returns>The value of the property.</returns>
        public T GetPropertyValue<T>(IElementNc element, string propertyName, ref MethodResult result, bool shared = false)
        {
            return this.GetPropertyValue<T>(new IElementNc[] { element }, propertyName, ref result, shared);
        }

        public List<T> GetPropertyValueList<T>(IElementNc element, string propertyName, ref MethodResult result, bool shared = false)
        {
            return this.GetPropertyValueList<T>(new IElementNc[] { element }, propertyName, ref result, shared);
        }

        /// <summary>
        /// Gets the value of a property (of 2 involved network elements) belonging to the protocol.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elementList">The involved element.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="result">The result.</param>
        /// <param name="shared">Shared.</param>
        /// <returns>The value of the property.</returns>
        public T GetPropertyValue<T>(ICollection<IElementNc> elementList, string propertyName, ref MethodResult result, 
            bool shared = false)
        {
            T returnValue = default(T);

            IProtocolDependentElement pde = this.GetProtocolDependentElement(elementList, ref result, shared);

            if (pde != null)
            {
                returnValue = pde.GetPropertyValue<T>(propertyName, ref result);
            }

            return returnValue;
        }

        public List<T> GetPropertyValueList<T>(ICollection<IElementNc> elementList, string propertyName, ref MethodResult result, bool shared = false)
        {
            List<T> returnValue = new List<T>();

            IProtocolDependentElement pde = this.GetProtocolDependentElement(elementList, ref result, shared);

            if (pde != null)
            {
                returnValue = pde.GetPropertyValueList<T>(propertyName, ref result);
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the value of a property (of 2 involved network elements) belonging to the protocol.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element">The involved element.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyValue">The value.</param>
        /// <param name="result">The result.</param>
        /// <param name="shared">Shared.</param>
        public void SetPropertyValue<T>(IElementNc element, string propertyName, T propertyValue, ref MethodResult result, 
            bool shared = false)
        {
            this.SetPropertyValue(new IElementNc[] { element }, propertyName, propertyValue, ref result, shared);
        }

        public void SetPropertyValueList<T>(IElementNc element, string propertyName, List<T> propertyValue, ref MethodResult result, bool shared = false)
        {
            this.SetPropertyValueList(new IElementNc[] { element }, propertyName, propertyValue, ref result, shared);
        }

        /// <summary>
        /// Sets the value of a property (of n involved network elements) belonging to the protocol.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elementList">The involved element.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyValue">The value.</param>
        /// <param name="result">The result.</param>
        /// <param name="shared">Shared.</param>
        public void SetPropertyValue<T>(ICollection<IElementNc> elementList, string propertyName, T propertyValue, ref MethodResult result, 
            bool shared = false)
        {
            IProtocolDependentElement pde = this.GetProtocolDependentElement(elementList, ref result, shared);

            if (pde != null)
            {
                if (pde.SetPropertyValue<T>(propertyName, propertyValue, ref result))
                {
                    // Other enabled protocols are told about the change, and every protocol that
                    // shares the PDE gets a new version Guid.
                    foreach (INCProtocol protocol in GetAllEnabledProtocols())
                    {
                        ((NCProtocol)protocol).NotifyDependentElementChildChanged(this, pde, 
                            propertyName, propertyValue);
                    }

                    foreach ( INCProtocol protocol in pde.ProtocolList)
                    {
                        ((IElementNc)protocol).UpdateVersionGuid();
                    }
                }
            }
        }

        /// <summary>
        /// Is called when a dependent element in this protocol changes.
        /// </summary>
        /// <typeparam name="T">The type of the item that is changed.</typeparam>
        /// <param name="dependentElement">The element that has been changed.</param>
        /// <param name="changedPde">The pde of the element that has been changed. Null if it is not a pde.</param>
        /// <param name="propertyName">The name of the property that was changed.</param>
        /// <param name="propertyValue">The value of the new Property.</param>
        public virtual void NotifyDependentElementChildChanged<T>(IElementNc dependentElement, IProtocolDependentElement changedPde, string propertyName, T propertyValue)
        {
            
        }

        public void SetPropertyValueList<T>(ICollection<IElementNc> elementList, string propertyName, List<T> 
            propertyValue, ref MethodResult result, bool shared = false)
        {
            IProtocolDependentElement pde = this.GetProtocolDependentElement(elementList, ref result, shared);

            if (pde != null)
            {
                pde.SetPropertyValueList<T>(propertyName, propertyValue, ref result);
            }
        }

        public void SetPropertyValueList(ICollection<IElementNc> elementList, string propertyName, List<string> 
            propertyValue, ref MethodResult result, bool shared = false)
        {
            IProtocolDependentElement pde = this.GetProtocolDependentElement(elementList, ref result, shared);

            if (pde != null)
            {
                pde.SetPropertyValueList(propertyName, propertyValue, ref result);
            }
        }

        /// <summary>
        /// For use when updating the protocol data from the user interface.
        /// </summary>
        /// <param name="elementList"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <param name="result"></param>
        /// <param name="shared"></param>
        public void SetPropertyData(ICollection<IElementNc> elementList, string propertyName, string propertyValue,
            ref MethodResult result, bool shared)
        {
            IProtocolDependentElement pde = this.GetProtocolDependentElement(elementList, ref result, shared);

            if (pde != null)
            {
                IProperty property = pde.GetProperty(propertyName);

                if (property != null)
                {
                    // Earlier errors such as a not-found message are cleared before the value is
                    // checked and set tentatively.
                    result = MethodResult.OK;
                    property.SetPropertyDataWithValidation(propertyValue, SetTo.SuppliedValue, ref result);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
                }
            }
        }

        #region Address

        /// <summary>
        /// This method is used by the address property in order to initially fill the address if not
        /// set yet
        /// </summary>
        /// <returns>the initial address value (this.parent)</returns>
        protected virtual Address CreateAddress()
        {
            var phandler = ProtocolTypeHandler;
            int phandlerId = phandler != null ? phandler.DatabaseId : -1;
            return Address.CreateProtocolAddress(
                this.DatabaseId, phandlerId, ProtocolType, Name);
        }

        public override Address Address
        {
            get
            {
                // An address without name or number may have been cached before the element had
                // them, so it is rebuilt until both are present.
                if (cachedAddress == null || 
                    !cachedAddress.HasName ||  //these are always used when searching for the element and sometimes added to the cache too early
                    !cachedAddress.HasNumber)  //(e.g. if the store is using a list pos to get the id.
                {
                    cachedAddress = CreateAddress();
                }

                return cachedAddress;
            }
        }
        #endregion
        public override string ElementName
        {
            get { return Name; }
        }

        /// <summary>
        /// Returns all children of type T, if of the correct address type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="addressTypes">Types to include. Null means all types.</param>
        /// <returns>List of addresses of all children.</returns>
        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes)
        {
            List<T> res = new List<T>();
            var children = GetDependentNetworkElements<IElementNc>(addressTypes);
            foreach (IElementNc child in children)
            {
                if (child.Address as T != null)
                {
                    res.Add(child.Address as T);
                }
            }

            return res;
        }

        public override IWCFNetworkMonitor NetworkMonitor
        {
            get
            {
                NetworkConfigurator nc = owner as NetworkConfigurator;
                if (nc != null)
                {
                    return nc.NetworkMonitor;
                }

                return base.NetworkMonitor;
            }
        }

        public override List<INode> GetInvolvedNodesToLoad()
        {
            return GetAllInvolvedNodes();
        }

        public override List<INode> GetConfigurationMismatchNodes()
        {
            List<INode> res = base.GetConfigurationMismatchNodes();
            // Parents of loadable cards are added as nodes, skipping ones already listed.
            res.AddRangeIfNotInList(GetAllInvolvedCards().OfType<ILoadableElementNC>().Select(c => c.Parent as INode));
            return res;
        }

        public override bool IsRelatedToNode(Address nodeAddress)
        {
            foreach (INode involvedNode in GetAllInvolvedNodes())
            {
                if (involvedNode.Address.Equals(nodeAddress))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the scenario to load this network element in accordance
        /// with this protocol if the protocol is enabled
        /// </summary>
        /// <param name="element">the element</param>
        /// <param name="result">the result </param>
        /// <param name="measuredModel"></param>
        /// <returns>the scenario to load this element</returns>
        public virtual Scenario LoadNCElement(ILoadableElementNC element, ref MethodResult result, IMeasuredModel measuredModel)
        {
            Scenario retScenario = new Scenario(element.Address, true);
            
            // first do base protocol loading
            retScenario.Combine(DDMibFactoryProtocolHelper<NCProtocol>.LoadProtocol(element, this));
            
            // then add all protocol dependent elements
            foreach (IProtocolDependentElement pde in DependentElements)
            {
                if(pde.IsRelatedToLoadableElement(element))
                {
                    retScenario.Combine(DDMibFactoryProtocolHelper<NCProtocol>.LoadProtocolDependentElement(element, pde, this));
                    foreach (IProperty property in pde.AllProperties)
                    {
                        // set also the property values
                        retScenario.Combine(DDMibFactoryProtocolHelper<NCProtocol>.SetProtocolDependentProperty(element, pde, property, null));
                    }
                }
            }

            // gather the PDEs for loading and modifying
            List<IProtocolDependentElement> pdesForLoading = new List<IProtocolDependentElement>();
            
            foreach (IProtocolDependentElement pde in DependentElements)
            {
                // Shared PDEs are loaded only by the protocol that owns them, so other protocols
                // of the type do not load them twice.
                if (!pde.Shared || (pde.Shared && pde.OwnerProtocol.Equals(this)))
                {
                    pdesForLoading.Add(pde);
                }
            }
            
            // add loading scenarios
            retScenario.Combine(GetLoadNCElementScenarios(element));
            // All selected PDEs are given as ones to load, with empty lists to unload and modify.
            retScenario.Combine(GetPDEModificationScenarios(element, pdesForLoading, new List<IProtocolDependentElement>().ToArray(), new List<PDEModificationInfo>().ToArray(), measuredModel));

            return retScenario;
        }

        /// <summary>
        /// Gets the scenario to unload this network element in accordance
        /// with this protocol if the protocol is enabled
        /// </summary>
        /// <param name="element">the element</param>
        /// <param name="result">the result</param>
        /// <param name="measuredModel"></param>
        /// <param name="nc"></param>
        /// <returns>the scenario to load this element</returns>
        public virtual Scenario UnloadNCElement(ILoadableElementNC element, ref MethodResult result, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            Scenario retScenario = new Scenario(element.Address, true);

            ILoadableElementNC measuredElement = measuredModel.FindNetworkElement<ILoadableElementNC>(element.Address);
           
            // first do base protocol unloading
            retScenario.Combine(DDMibFactoryProtocolHelper<NCProtocol>.UnloadProtocol(element, this));

            // then add all unload scenarios for a protocol
            retScenario.Combine(GetUnloadNCElementScenarios(element, measuredModel, nc));

            return retScenario;
        }

        /// <summary>
        /// Sets the PDE property to the default value specifed in the DDMib, for
        /// a certain version of DDMib.
        /// </summary>
        /// <typeparam name="T">the type of the desired property</typeparam>
        /// <param name="pde">The protocol depedent element</param>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="ddmibVersion">the version of the ddmib</param>
        /// <returns>the property value</returns>
        public virtual T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            T value = default(T);
            Property<T> property = pde.GetProperty(propertyName) as Property<T>;
            if (property != null)
            {
                value = property.PropertyImplementationCommon.GetDefaultValue();
            }

            return value;
        }

        /// <summary>
        /// Gets all the protocols in this family including this
        /// </summary>
        protected List<NCProtocol> AllProtocolsInThisFamily
        {
            get
            {
                List<NCProtocol> protocolFamilyList = new List<NCProtocol>();
                foreach (NCProtocol protocol in this.Owner.GetElements<INCProtocol>())
                {
                    if (protocol.ProtocolType == this.ProtocolType)
                    {
                        protocolFamilyList.Add(protocol);
                    }
                }

                return protocolFamilyList;
            }
        }

        /// <summary>
        /// Serializes the protocol and all the protocol dependent elements
        /// </summary>
        /// <param name="database">the database</param>
        /// <param name="transactionId">the transactionId</param>
        /// <param name="result">the result</param>
        /// <param name="serializationInfo">additional info</param>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            if(Dirty)
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "Serializing protocol {0}", this);

                var swInner = System.Diagnostics.Stopwatch.StartNew();
                // A DatabaseId of zero or below means the protocol row does not exist yet; the
                // type handler is saved first so its id can be linked.
                if (DatabaseId <= 0)
                {
                    Belrobex_Protocol belrobex_Protocol = new Belrobex_Protocol();
                    this.ProtocolTypeHandler.Serialize(database, transactionId, ref result, serializationInfo);
                    belrobex_Protocol.Lnk_Belrobex_Protocol_Types = this.ProtocolTypeHandler.DatabaseId;
                    // An optional Guid as the first extra argument is stored as the row's time
                    // stamp text.
                    if (serializationInfo.Length > 0 && serializationInfo[0].GetType() == typeof(Guid))
                    {
                        belrobex_Protocol.Protocol_TimeStamp = ((Guid)serializationInfo[0]).ToString();
                    }
                    DatabaseId = database.InsertProtocol(transactionId, belrobex_Protocol, ref result);
                }

                if (result.Success)
                {
                    base.Serialize(database, transactionId, ref result, serializationInfo);
                }

                if (result.Success)
                {
                    List<ProtocolDependentElement> insertedDependentElements = new List<ProtocolDependentElement>();
                    List<Belrobex_Protocol_Property_Container> insertData = new List<Belrobex_Protocol_Property_Container>();
                    List<bool> uiTriggered = new List<bool>();

                    // Only PDEs whose network elements all have a database id (not -1) are written
                    // in this pass; the rest stay in dirtyPDEs for a later call.
                    var pdes = dirtyPDEs.Where(
                        pde => pde.NetworkElements.All(ne => ne.DatabaseId != -1)).
                        ToList();
                   // A PDE that is both removed and dirty again must not be unlinked after it is
                   // written, so it is dropped from the removal list here.
                   removedPDEs = removedPDEs.Except(pdes).ToList();

                    foreach (ProtocolDependentElement depElem in pdes)
                    {
                        if (depElem.DatabaseId == -1)
                        {
                            insertedDependentElements.Add(depElem);
                            insertData.Add(depElem.GetDatabaseComponent());
                            uiTriggered.Add(true);
                            cachedAddress = null;
                        }
                    }

                    // Inserts are batched in one call; the returned ids match
                    // insertedDependentElements by position, so the two lists must be built in the
                    // same order.
                    List<int> listOfIds = database.InsertProtPropContainersAndLinkToProtocol(transactionId, insertData, uiTriggered, DatabaseId, ref result);

                    if (result.Success)
                    {
                        // save database IDs in protocol dependent elements
                        for (int i = 0; i < listOfIds.Count; i++)
                        {
                            // Assumes the database returns one id per inserted container; a
                            // shorter list leaves the remaining PDEs at -1.
                            insertedDependentElements[i].DatabaseId = listOfIds[i];
                        }
                    }

                    // Each PDE leaves dirtyPDEs only after its own Serialize succeeds, so on
                    // failure the rest are written again next time.
                    foreach (ProtocolDependentElement depElem in pdes)
                    {
                        depElem.Serialize(database, transactionId, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                        dirtyPDEs.Remove(depElem);
                    }

                    if (result.Success)
                    {
                        // Removed PDEs are handled only when every dirty PDE was written, so a
                        // failed save keeps them queued.
                        foreach (IProtocolDependentElement depElem in removedPDEs)
                        {
                            database.UnJoinProtocolAndProtocolPropertyContainer(transactionId, depElem.DatabaseId, DatabaseId, ref result);
                            // A shared container can be linked to several protocols; it is deleted
                            // only once no protocol links to it any more.
                            int linkedProtocols = database.GetJoinedProtocolsForProtocolPropertyContainer(transactionId, depElem.DatabaseId, ref result).Count;
                            if (linkedProtocols == 0)
                            {
                                database.DeleteProtPropContainer(transactionId, depElem.DatabaseId, ref result);
                            }

                            if (!result.Success)
                            {
                                break;
                            }
                        }

                        removedPDEs.Clear();
                    }
                }

                swInner.Stop();

                Logging.Write(KnownTracer.Database, TracingLevel.Information, "Serializing protocol {0}: done! result = {1}; ({2} ms)", this, result, swInner.ElapsedMilliseconds);
            }

            // Dirty is reset even when nothing was written or the save failed; the override still
            // reports dirty while dirtyPDEs or removedPDEs hold entries.
            this.Dirty = false;
        }

        /// <summary>
        /// Deserializes the protocol only if all dependencies are resolved
        /// </summary>
        /// <param name="database">the database</param>
        /// <param name="result">the result</param>
        /// <param name="deserializedProtocols">contains already deserialized protocols</param>
        /// <param name="deserializationInfo">info needed in the deserialization</param>
        /// <returns>wether the protocol has been deserialized</returns>
        public bool TryDeserialize(IConfigDbAccess database, ref MethodResult result, List<int> deserializedProtocols, params object[] deserializationInfo)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Attempting deserialization protocol (id={0})",
                          DatabaseId);
            // A protocol can be loaded only after every protocol that owns one of its linked
            // containers is already loaded, so shared PDEs can be found and reused instead of
            // created twice.
            bool deserialized = true;
            result.Clear();
            List<Belrobex_Protocol_Property_Container> linkedPropertyContainers =
                database.GetProtocolPropertiesForProtocol(
                -1, DatabaseId, ref result);
            foreach (Belrobex_Protocol_Property_Container pdeContainer in linkedPropertyContainers)
            {
                result.Clear();

                // Containers with no owning protocol link do not block loading.
                if (pdeContainer.Lnk_Belrobex_Protocols != null)
                {
                    if (!deserializedProtocols.Contains((int) pdeContainer.Lnk_Belrobex_Protocols))
                    {
                        deserialized = false;
                        break;
                    }
                }
            }

            if (deserialized)
            {
                result.Clear();
                Deserialize(database, ref result, linkedPropertyContainers);
            }
            
            return deserialized;
        }

        private Dictionary<int, Belrobex_Networkelement> ParseNetworkElementList(Dictionary<Belrobex_Networkelement, string> input)
        {
            Dictionary<int, Belrobex_Networkelement> res = new Dictionary<int, Belrobex_Networkelement>();
            foreach (Belrobex_Networkelement element in input.Keys)
            {
                res.Add(element.NetworkElement_Id, element);
            }
            return res;
        }

        /// <summary>
        /// Deserializes a protocol. All linked (dependent) components need to have been deserialized before and be set in NE list. 
        /// </summary>
        /// <param name="database">the database</param>
        /// <param name="result">the result</param>
        /// <param name="deserializationInfo">additional info</param>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Deserializing protocol (id={0})", DatabaseId); 
            // The PDE lists are cleared before loading so a repeated Deserialize does not add
            // duplicates; the caches are cleared with them.
            this.regularDependentElements.Clear();
            this.sharedDependentElements.Clear();
            this.multipleDependentElements.Clear();
            ClearCache();

            if (DatabaseId != -1)
            {
                result.Clear();
                base.Deserialize(database, ref result);
                this.cachedAddress = null;
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, "Invalid database ID while deserializing"));
            }

            if (result.Success)
            {
                List<Belrobex_Protocol_Property_Container> containers = new List<Belrobex_Protocol_Property_Container>();
                // if we have deserialization info, use it, otherwise go look for it in db
                if (deserializationInfo.Length > 0)
                {
                    // A container list passed in by TryDeserialize avoids querying the database a
                    // second time.
                    containers = deserializationInfo[0] as List<Belrobex_Protocol_Property_Container>;
                }
                else
                {
                    containers = database.GetProtocolPropertiesForProtocol(-1, DatabaseId, ref result);
                }

                if(result.Success)
                {
                    List<int> ids = new List<int>();
                    Dictionary<Belrobex_Networkelement, string> neDatabase = new Dictionary<Belrobex_Networkelement, string>();
                    foreach (Belrobex_Protocol_Property_Container pdeInfo in containers)
                    {
                        // go through containers list and compile a list of netwrok element IDs
                        if (pdeInfo.Lnk_Belrobex_NetworkElements != null)
                        {
                            ids.Add((int)pdeInfo.Lnk_Belrobex_NetworkElements);
                        }

                        // limit in case we run into sql problems with too big queries...
                        if (ids.Count > 2000)
                        {
                            foreach (KeyValuePair<Belrobex_Networkelement, string> neInfo in
                                database.GetNetworkElementDataByIds(-1, ids, ref result))
                            {
                                neDatabase.AddIfNotExists(
                                    neInfo.Key, neInfo.Value);
                            }
                            ids.Clear();
                        }
                    }

                    // get remaining ids
                    foreach (KeyValuePair<Belrobex_Networkelement, string> neInfo in
                        database.GetNetworkElementDataByIds(-1, ids, ref result))
                    {
                        neDatabase.AddIfNotExists(
                                    neInfo.Key, neInfo.Value);
                    }

                    Dictionary<int, Belrobex_Networkelement> neList = ParseNetworkElementList(neDatabase);

                    foreach (Belrobex_Protocol_Property_Container pdeInfo in containers)
                    {
                        IProtocolDependentElement pde = null;

                        if (pdeInfo.ProtProp_Shared)
                        {
                            // A shared container already loaded by another protocol of the same
                            // type is reused, and this protocol is added to its protocol list.
                            pde = FindDeserializedSharedProtocolDependentElement(Owner, ProtocolType, pdeInfo);

                            if(pde != null)
                            {
                                result.Clear();
                                pde.AddProtocol(this, ref result);

                            }
                        }

                        if (pde == null)
                        {
                            pde = new ProtocolDependentElement(
                                    Owner, this, pdeInfo.ProtProp_Id);
                            result.Clear();
                            pde.Deserialize(database, ref result, pdeInfo, neList, neDatabase);
                        }
                        
                        // Loading stops at the first PDE that fails; PDEs already added stay in
                        // the lists.
                        if (!result.Success)
                        {
                            break;
                        }
                        AddPdeToDependenElements(pde);
                    }
                }
            }

            if (result.Success)
            {
                // Licences are marked without consuming (consume = false); the result is then
                // cleared so EnableProtocol starts from a clean state.
                this.EnableLicenses(false, ref result);
                result.Clear();
                this.EnableProtocol(ref result);
            }
            this.cachedAddress = null;
            // Loaded PDEs match the database, so the dirty and removed lists are emptied even
            // after a failure, leaving nothing queued to write.
            this.removedPDEs.Clear();
            this.dirtyPDEs.Clear();
        }

        private void ClearCache()
        {
            this.allInvolvedCards = null;
            this.allInvolvedNodes = null;
        }

        /// <summary>
        /// checks whether a shared df has already been deserialized and returns it if found.
        /// </summary>
        /// <param name="nc">the network element container </param>
        /// <param name="protocolType">the type of the protocol (e.g. RingProtection)</param>
        /// <param name="dbPde">the database protocol dependent element container)</param>
        /// <returns>the protocol dependent element, or null</returns>
        internal static IProtocolDependentElement FindDeserializedSharedProtocolDependentElement(
            INetworkElementContainer nc, string protocolType, Belrobex_Protocol_Property_Container dbPde)
        {
            IProtocolDependentElement pde = null;

            foreach (INCProtocol protocol in nc.GetElements<INCProtocol>())
            {
                if (protocol.ProtocolType == protocolType)
                {
                    foreach (IProtocolDependentElement localPde in protocol.DependentElements)
                    {
                        if(localPde.Shared && localPde.DatabaseId == dbPde.ProtProp_Id)
                        {
                            pde = localPde;
                            break;
                        }
                    }
                }
            }

            return pde;
        }

        public override void  Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            if(DatabaseId != -1)
            {
                database.DeleteProtocol(transactionId, DatabaseId, ref result);
            }
        }

        public override List<Address> GetUserManagementComponents()
        {
            List<Address> res = new List<Address>();
            foreach (IProtocolDependentElement pde in DependentElements)
            {
                foreach (IElementNc element in ((ProtocolDependentElement)pde).NetworkElements)
                {
                    foreach(Address addr in element.GetUserManagementComponents())
                    {
                        if(!res.Contains(addr))
                        {
                            res.Add(addr);
                        }
                    }
                }
            }
            return res;
        }

        protected internal override void NotifyChildAdded(IElementNc addedChild)
        {
            base.NotifyChildAdded(addedChild);
			System.Diagnostics.Debug.WriteLine(string.Format("NCPROTOCOL - RegisterElementForPostSerializationActions {0}", this), ToString());
            this.Owner.RegisterElementForPostSerializationActions(this);
        }

        protected internal override void NotifyChildRemoved(IElementNc removedChild)
        {
            base.NotifyChildRemoved(removedChild);
			System.Diagnostics.Debug.WriteLine(string.Format("NCPROTOCOL - RegisterElementForPostSerializationActions {0}", this), ToString());
            this.Owner.RegisterElementForPostSerializationActions(this);
        }

        protected internal override void NotifyAddressChanged(IProperty elementNameProperty)
        {
            base.NotifyAddressChanged(elementNameProperty);
            System.Diagnostics.Debug.WriteLine(string.Format("NCPROTOCOL - RegisterElementForPostSerializationActions {0}", this), ToString());
            this.Owner.RegisterElementForPostSerializationActions(this);
        }

        public virtual void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            //make sure to remove
            foreach (IProtocolDependentElement pde in GetAllProtocolDependentElements(removedChild))
            {
                DeleteProtocolDependentElement(pde);
            }



            //this is needed for delete of l2 network
            if (removedChild.AddressType == AddressType.ExternalLanAddress)
            {
                ExternalLan externalLan = removedChild as ExternalLan;

                if (externalLan != null)
                {
                    foreach (INCPort port in externalLan.PortList)
                    {
                        foreach (ProtocolDependentElement pde in GetAllProtocolDependentElements(port))
                        {
                            DeleteProtocolDependentElement(pde);
                        }
                    }
                }
            }
        }

        public virtual void NotifyDependentElementChildRemoved(IElementNc dependentElement,
            List<IElementNc> removedChildElements)
        {
        }

        public virtual void NotifyDependentElementChildAdded(IElementNc dependentElement, 
            IElementNc addedChild)
        {
        }

        public virtual void NotifyDependentElementAddressChanged(IElementNc dependentElement, Address newAddress)
        {
            // If the changed element names this protocol, the protocol takes its name; otherwise
            // listeners are just told of an update.
            if (ReferenceEquals(dependentElement, this.GetElementForProtocolName()))
            {
                MethodResult result = new MethodResult();
                this.SetName(dependentElement.ElementName, ref result);
            }
            else
            {
                NotificationHandlerProperties.ProtocolUpdated(this.Address);
            }
        }

        /// <summary>
        /// Notify the protocol that a port has been replaced.
        /// 
        /// For example this might happen when changing
        /// network card layout (in slot or in AB-node).
        /// The new port/logical port will be a ReplacePort and transfer all services
        /// to the new port. The protocol can/will use this information on the notification.
        /// </summary>
        /// <param name="original">The original port that was replaced.</param>
        /// <param name="replaced">The new port that replaced the original.</param>
        public void NotifyPortReplaced(INCPort original, INCPort replaced)
        {
            foreach (IProtocolDependentElement pde in DependentElements)
            {
                if (pde.NetworkElements.Contains(original))
                {
                    pde.ReplacePort(original, replaced);
                }
            }
        }

        public override string ToString()
        {
            return Address.ToString();
        }

        public override void FinishSave(IMeasuredModel combinedModel, ref MethodResult result)
        {
            base.FinishSave(combinedModel, ref result);
            this.EnableProtocol(ref result);
        }

        public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer)
        {
            INCProtocol copy = null;
            // A copy is made only when the element is one of this protocol's load owners;
            // otherwise null is returned.
            if (this.GetAllInvolvedLoadOwners().Contains(element))
            {
                // make sure all the configured protocol type is also a part of the measured model
                if (neContainer.FindNetworkElement<ProtocolType>(ProtocolTypeHandler.Address) == null)
                {
                    neContainer.AddMeasuredElement(
                        ProtocolTypeHandler.GetMeasuredCopy(element, neContainer));
                }

                // The measured copy keeps this protocol's name and Guid so both models can be
                // matched.
                copy = ((Interface.INetworkConfigurator)Owner).ProtocolFactory.CreateProtocol<NCProtocol>(ProtocolType, neContainer, Name, this.Guid);
                CopyToMeasuredElement(copy, element, neContainer);
            }

			return copy;
        }

        protected internal override void CopyToMeasuredElement( IElementNc copy, IElementNc element,  INetworkElementContainer neContainer)
        {
            base.CopyToMeasuredElement(copy, element, neContainer);

            // copy the pdes to the measured element
            NCProtocol measuredProtocol = copy as NCProtocol;

            if (measuredProtocol != null)
            {
                foreach (IProtocolDependentElement pde in this.DependentElements)
                {
                    if (element is ILoadableElementNC &&
                        pde.IsRelatedToLoadableElement(element as ILoadableElementNC))
                    {
                        {
                            MethodResult result = MethodResult.OK;

                            // find the related network elements
                            List<IElementNc> addNe = new List<IElementNc>();
                            foreach (IElementNc neToCopy in pde.NetworkElements)
                            {
                                // Network elements are looked up in the measured model by address;
                                // missing protocols are copied there first.
                                IElementNc addedNe = neContainer.FindNetworkElement<IElementNc>(neToCopy.Address);

                                // if not found, add from configured model
                                if (addedNe == null)
                                {
                                    addedNe = this.AddDependentMeasuredProtocolToMeasuredModel(element, neContainer, 
                                        neToCopy);
                                }

                                // add associated network element to added ne
                                if (addedNe != null)
                                {
                                    addNe.Add(addedNe);
                                    addedNe.EnableProtocol(measuredProtocol, ref result);
                                }
                            }

                            // add the protocol dependent element
                            if (addNe.Any())
                            {
                                IProtocolDependentElement addedPde =
                                    measuredProtocol.AddProtocolDependentElement(addNe, pde.Shared);
                                // nodes may have their own expanding properties; call auto expand on measured pde
                                foreach (IAutoExpandingProperty autoProp in addedPde.AllProperties.OfType<IAutoExpandingProperty>())
                                {
                                    autoProp.Expand(pde.AllProperties);
                                }

                                // copy all properties also
                                foreach (IProperty property in pde.AllProperties)
                                {
                                    result = MethodResult.OK;
                                    PropertyData data = property.GetPropertyData(Selection.Configured, ref result);
                                    addedPde.GetProperty(property.Name).SetPropertyData(data, SetTo.SuppliedValue, ref result);
                                }
                            }
                        }
                    }
                }
            }
        }

        private IElementNc AddDependentMeasuredProtocolToMeasuredModel(IElementNc element, INetworkElementContainer neContainer, IElementNc configuredElement)
        {
            IElementNc returnVal = null;

            // Only elements that are protocols are copied here; other missing elements are skipped
            // and stay out of the PDE.
            if (!(configuredElement is NCProtocol))
            {
                return null;
            }

            INCProtocol protocol = Owner.FindNetworkElement<INCProtocol>(configuredElement.Guid);
            IMeasuredModel measuredModel = neContainer as IMeasuredModel;

            if (measuredModel != null && protocol != null)
            {
                returnVal = ((IElementNc)protocol).GetMeasuredCopy(element, measuredModel);

                if (returnVal != null)
                {
                    measuredModel.AddMeasuredElement(returnVal);
                }
            }

            return returnVal;
        }


        /// <summary>
        /// Check if this protocol has and pdes involved with the identified load owner.
        /// </summary>
        /// <param name="loadOwner"></param>
        /// <returns></returns>
        public bool HasLoadOwnerPdePorts(ILoadableElementNC loadOwner)
        {
            var pdes = this.GetDependentElements(AddressType.PortAddress);
            if (pdes.Count > 0 &&
                pdes.Any(pde =>
                    pde.NcElement is INCPort &&
                    ((INCPort)pde.NcElement).LoadOwner.Equals(loadOwner)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if this protocol is the only protocol for the shared pde.
        /// </summary>
        /// <param name="pde"></param>
        /// <returns></returns>
        public bool IsOnlyProtocolForSharedElement(IProtocolDependentElement pde)
        {
            var candidates = pde.ProtocolList.Where(a => a.ProtocolType == this.ProtocolType).ToList();
            // True if no protocol of this type uses the PDE, or the only one is this protocol.
            return candidates.Count == 0 || candidates.Count == 1 && candidates[0].Address.Equals(this.Address);
        }

        /// <summary>
        /// Check if this protocol is the last protocol in the list for the shared pde.
        /// </summary>
        /// <param name="pde"></param>
        /// <returns></returns>
        public bool IsLastProtocolInListForSharedElement(IProtocolDependentElement pde)
        {
            var candidates = pde.ProtocolList.Where(a => a.ProtocolType == this.ProtocolType).ToList();
            // Despite the name, this checks the first entry of this type in the list.
            return candidates.Count > 0 && candidates[0].Address.Equals(this.Address);
        }

        /// <summary>
        /// Check if this protocol is the first protocol in the list for the shared pde.
        /// </summary>
        /// <param name="pde"></param>
        /// <returns></returns>
        public bool IsFirstProtoclForSharedElement(IProtocolDependentElement pde)
        {
            int position = 0;
            return IsNthProtoclForSharedElement(pde, position);
        }
        
        /// <summary>
        /// Check if this protocol is the n:th protocol in the list for the shared pde.
        /// </summary>
        /// <param name="pde"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private bool IsNthProtoclForSharedElement(IProtocolDependentElement pde, int position)
        {
            // Throws if position is past the end of a non-empty list.
            return pde.ProtocolList.Count > 0 && pde.ProtocolList[position].Equals(this);
        }

        /// <summary>
        /// This is used to add the PDE when serializing.
        /// </summary>
        /// <param name="pde"></param>
        public void AddProtocolDependentElement(IProtocolDependentElement pde)
        {
            MethodResult result = MethodResult.OK;
            // This protocol is added to the PDE before the list check, since
            // AddPdeToDependenElements needs it in the PDE's protocol list.
            pde.AddProtocol(this, ref result); //when adding the PDE to the last protocol, this also calls unload of any other pdes (shared)
            this.AddPdeToDependenElements(pde);
        }

        protected T GetDependentNetworkElement<T>(Address address, bool shared) where T : IElementNc
        {
            MethodResult result = MethodResult.OK;
            IProtocolDependentElement pde = this.GetProtocolDependentElement(address, ref result, shared);
            if (result.Success)
            {
                // Null is never dereferenced here because a missing PDE adds an error; T's default
                // is returned then.
                return (T)pde.NcElement;
            }

            return default(T);
        }

        public void EnableLicenses(ref MethodResult result)
        {
            this.EnableLicenses(true, ref result);
        }

        protected virtual bool EnableLicenses(bool consume, ref MethodResult result)
        {
            bool hasFailed = false, madeChanges = false;
            // Protocols with no licence type (the default null) skip licensing entirely.
            if (this.UsedLicenseType != null)
            {
                LicenseType licenseType = this.UsedLicenseType.Value;
                
                var currentNodes = this.GetLicensedNodes();

                // first release unused nodes
                foreach (INode node in new List<INode>(currentlyLicensedNodes))
                {
                    if (!currentNodes.Contains(node))
                    {
                        //Remove from current to licensed nodes              
                        node.ReleaseLicense(licenseType, this);
                        currentlyLicensedNodes.Remove(node);
                        madeChanges = true;
                    }
                }

                // Now consume licenses for all involved nodes
                // skip the ones that already has consumed one
                foreach (INode involvedNode in currentNodes)
                {
                    if (!currentlyLicensedNodes.Contains(involvedNode))
                    {
                        involvedNode.ConsumeLicense(licenseType, this, out result, consume);
                        // Too few licence capacity is not a failure; the node is still counted as
                        // licensed so it is released later.
                        if (!result.Success &&
                            !result.Contains(ErrorCode.ErrorDomain.NetworkConfiguration,
                                             (int) BELROBEX.Common.NCErrorCode.LicensesForNodeTypeExceeded))
                        {
                            hasFailed = true;
                            break;
                        }

                        currentlyLicensedNodes.Add(involvedNode);
                        madeChanges = true;
                    }
                }
            }

            // On a hard failure every licence held is released, including those from earlier
            // calls.
            if (hasFailed)
            {
                // release any we might have consumed already
                this.DisableLicenses();
            }
            // Returns whether any node was released or licensed in this call.
            return madeChanges;
        }

        public virtual bool DisableLicenses()
        {
            bool returnValue = false;

            if (this.UsedLicenseType != null)
            {
                LicenseType licenseType = this.UsedLicenseType.Value;

                // Returns true when at least one node held a licence and released it.
                foreach (INode node in currentlyLicensedNodes)
                {
                    returnValue = true;
                    node.ReleaseLicense(licenseType, this);
                }

                currentlyLicensedNodes.Clear();
            }

            return returnValue;
        }

        protected virtual List<INode> GetLicensedNodes()
        {
            return GetAllInvolvedNodes();
        }

        protected virtual LicenseType? UsedLicenseType
        {
            get { return null; }
        }

        protected int ProtocolTypeHandlerID
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<int>(typeof(ProtocolTypeIdProperty).Name, ref result);
            }
        }

        protected T GetPropertyValue<T>(string propname, T defaultValue)
        {
            MethodResult result = MethodResult.OK;
            T value = GetPropertyValue<T>(propname, ref result);
            if (result.Success)
                return value;
            else
                return defaultValue;
        }

        public override void Trace(StringBuilder output)
        {
            base.Trace(output);

            output.AppendLine("-----------------------------------------");
            output.AppendLine(string.Format("Protocol: {0}", this.Address));
            output.AppendLine("-----------------------------------------");
            foreach (IProtocolDependentElement pde in this.DependentElements)
            {
                output.AppendLine(string.Format(" - PDE (id {1}): {0}; shared = {2}", pde, pde.DatabaseId, pde.Shared));
                foreach (IProperty pdeProperty in pde.AllProperties)
                {
                    MethodResult result = MethodResult.OK;
                    output.AppendLine(string.Format("  - Property '{0}' Value '{1}'", pdeProperty.Name, pdeProperty.GetPropertyValueAsString(Selection.Configured, ref result)));
                }
            }
            output.AppendLine("-----------------------------------------");
        }

        /// <summary>
        /// Creates the wizard data handler for the protocol,
        /// must be implemented by all protocol
        /// </summary>
        /// <returns></returns>
        public virtual IProtocolWizardDataHandler CreateWizardDataHandler()
        {
            throw new NotImplementedException(string.Format("{0} does not implement CreateWizardDataHandler()", GetType().FullName));
        }
        
        /// <summary>
        /// Transfer protocol information to dataHandler using the registered serializer
        /// </summary>
        /// <param name="pdataHandler">The target of transfer</param>
        /// <param name="result"></param>
        public virtual void RetrieveProtocol(IProtocolWizardDataHandler pdataHandler, ref MethodResult result)
        {
            IoContainer.Container.GetInstanceOfTypeByName<IProtocolWizardDataSerializable>(ProtocolType).SerializeToWizardData(pdataHandler, this, ref result);
        }

        public virtual ProtocolWizardData GetWizardData()
        {
            IProtocolWizardDataHandler handler = this.CreateWizardDataHandler();
            MethodResult internalResult = MethodResult.OK;
            this.RetrieveProtocol(handler, ref internalResult);
            return (ProtocolWizardData)handler.WizardData;
        }

        /// <summary>
        /// This method adds a log event about an action done in the protocol.
        /// </summary>
        /// <param name="cookie">Information about the logged in user.</param>
        /// <param name="logEventCode">The actions's event code.</param>
        /// <param name="involvedAddress">Address of the involved protocol.</param>
        /// <param name="parameters">Parameters for the specific log event text.</param>
        protected void AddLogEvent(Cookie cookie, LogEventCode logEventCode, Address involvedAddress, params object[] parameters)
        {
            LogHelper.AddLogEvent(cookie, logEventCode, involvedAddress, parameters);
        }

        /// <summary>
        /// Executes some action after the protocol has been modified by the protocol wizard or other actions. This ensures
        /// that protocols have a way to abort if they cannot handle the modification of the protocol.
        /// </summary>
        /// <param name="cookie">Information about the logged in user.</param>
        /// <param name="result">The result, which must contain the errors in case of failure.</param>
        public void DoPostModificationActions(Cookie cookie, ref MethodResult result)
        {
            EnableProtocol(ref result);
            AddLogEvent(cookie, LogEventCode.NCModifyProtocol, Address);

            if (this.SupportsMonitoring)
            {
                Cookie cookieMonitoring = new Cookie();
                cookieMonitoring.IsAdmin = cookie.IsAdmin;
                // Monitoring needs a trusted cookie; it copies the admin flag and session of the
                // caller.
                cookieMonitoring.IsTrusted = true; // monitoring is allowed for points to special user but not for ordinary users
                cookieMonitoring.SessionId = cookie.SessionId;
                MethodResult monitoringResult;
                NetworkMonitor.ModifyProtocol(Address, (WCFWizardData) GetWizardData(), 
                    GetMonitoringProperties(ref result),
                    cookieMonitoring, out monitoringResult);
                result.AddErrorCodes(monitoringResult);
            }
            // Post-modification work is done, so the protocol is taken off the post-serialization
            // list.
            Owner.UnregisterElementForPostSerializationActions(this);
        }


        /// <summary>
        /// Executes some action after the protocol has been created by the protocol wizard or other actions. This ensures
        /// that protocols have a way to abort if they cannot handle the create action.
        /// </summary>
        /// <param name="cookie">Information about the logged in user.</param>
        /// <param name="result">The result, which must contain the errors in case of failure.</param>
        public void DoPostCreationActions(Cookie cookie, ref MethodResult result)
        {
            EnableProtocol(ref result);
            AddLogEvent(cookie, LogEventCode.NCCreateProtocol, Address);
            Owner.UnregisterElementForPostSerializationActions(this);
        }

        /// <summary>
        /// Make all sanity checks this particular protocol needs after being
        /// serialized. This method is not supposed to be called explicitly. 
        /// </summary>
        /// <param name="result">the result</param>
        public override void DoPostSerializationActions(ref MethodResult result)
        {
			System.Diagnostics.Debug.WriteLine(string.Format("NCPROTOCOL - DoPostSerializationActions (POST CREATION) {0}", this), ToString());
            Cookie cookie = new Cookie();
            // Post-serialization steps run with an admin, trusted cookie because no user session
            // is present.
            cookie.IsAdmin = true;
            cookie.IsTrusted = true;
            this.DoPostModificationActions(cookie, ref result);
        }

        /// <summary>
        /// Orders a list of protocols based on measured import/export order.
        /// </summary>
        /// <param name="protocols">protocols list</param>
        /// <returns>Integer signifying position</returns>
        public virtual int GetMeasuredProtocolOrderIndex(IList<INCProtocol> protocols)
        {
            return 0;
        }

        public virtual bool ShouldCascadeUpdateGuidForElement(IElementNc changedElement)
        {
            return true;
        }

        public void UpdateGuid()
        {
            // Measured protocols keep their Guid; configured ones get a new Guid and number, and
            // enabled protocols follow.
            if (!this.IsMeasured)
            {
                this.Guid = System.Guid.NewGuid();

                this.UpdateReCreationSequenceNumber();
                
                foreach (INCProtocol protocol in this.GetAllEnabledProtocols())
                {
                    protocol.UpdateGuid();
                }
            }
        }

        private void UpdateReCreationSequenceNumber()
        {
            if (this.owner.ProtocolList != null)
            {
                // Measured protocols are skipped, so measured copies never raise the sequence
                // number. Example: configured protocols of this type numbered 3 and 5 give 6; with
                // none, the default 0 stays.
                var protocolsOfSameConfiguredType = this.owner.ProtocolList.Where(prot => !prot.IsMeasured() && prot.GetType().Equals(this.GetType()));

                if(protocolsOfSameConfiguredType.Any())
                    this.ReCreationSequenceNumber = protocolsOfSameConfiguredType.Max(p => p.ReCreationSequenceNumber) + 1;
            }
        }

        public int ReCreationSequenceNumber
        {
            get
            {
                try
                {
                    var result = MethodResult.OK;
                    // Reading the property can throw before the element is fully built; 0 is
                    // returned then.
                    return this.GetPropertyValue<int>(typeof(ReCreationSequenceNumberProperty).Name, ref result);
                }
                catch (Exception)
                {
                    //protocol on NC might call this before element has been created and caching versionGuid
                    return 0;
                }
            }

            private set
            {
                var result = MethodResult.OK;
                this.SetPropertyValue<int>(typeof(ReCreationSequenceNumberProperty).Name, value, ref result);
            }
        }

        public virtual bool IsRingProtectionProtocol { get; }
    }
}
