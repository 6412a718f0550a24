using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    /// <summary>
    /// Recreate and Modify are separate states, so a protocol being rebuilt is told apart from one
    /// being changed in place.
    /// </summary>
    public enum ConfiguringState
    {
        /// <summary>
        /// Zero is the default value, so a state that has not been set reads as Unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The protocol is being rebuilt.
        /// </summary>
        Recreate,
        /// <summary>
        /// The protocol is being changed in place.
        /// </summary>
        Modify,
        /// <summary>
        /// Configuration has finished.
        /// </summary>
        Done,
        /// <summary>
        /// The protocol is being created (new, not yet stored).
        /// </summary>
        Creation,
    }


     
    /// <summary>
    /// A protocol on the network configurator that owns its protocol dependent elements and builds
    /// load, modify and unload scenarios for them.
    /// </summary>
    public interface INCProtocol :
        IElementNc
    {
        /// <summary>
        /// Adds the given protocol dependent element to this protocol
        /// </summary>
        /// <param name="pde"></param>
        void AddProtocolDependentElement(IProtocolDependentElement pde);

        #region Properties

        /// <summary>
        /// Gets the name of the protocol
        /// </summary>
        String Name
        {
            // Read only here; the name is changed through SetName.
            get;
        }

        /// <summary>
        /// True if the protocol is in creation mode, when the device manager calls AddProtocolDependentElements.
        /// Note that the protocol must not generate any ElementNotifictaions while in creation mode
        /// </summary>
        bool CreationMode
        {
            // While this is true the protocol must not raise element notifications, so set it back
            // to false once elements have been added.
            get;
            // Set by the device manager around its AddProtocolDependentElements calls.
            set;
        }

        /// <summary>
        /// Gets the type of the protocol
        /// </summary>
        String ProtocolType
        {
            // Type string of this protocol.
            get;
        }

        ConfiguringState ConfiguringState
        {
            // Read only; the protocol sets its own state.
            get;
        }

        /// <summary>
        /// The id of the protocol. This id istored in the protcol table in the NC database.
        /// </summary>
        [Obsolete("Use DatabaseId instead")]
        Int32 ProtocolID
        {
            // Marked obsolete; use DatabaseId instead.
            get;
        }

        /// <summary>
        /// Gets the list with the dependent network elements involved in this protocol
        /// </summary>
        List<IProtocolDependentElement> DependentElements
        {
            // Returns the stored list, so changes to it may alter the protocol's own list; add and
            // remove elements through the protocol methods.
            get;
        }

        IProtocolType ProtocolTypeHandler
        {
            // Handler for this protocol's type, the same kind of object the factory registers per
            // type name.
            get;
        }

        #endregion

        /// <summary>
        /// Gets the dependent element represented by the given IDs.
        /// Useful for the methods requiring dependent elements as parameters for getting the correct protocol to prevent the pde wizard to select the wrong protocol
        /// </summary>
        /// <param name="elementAddress">The address representing the element</param>
        /// <param name="result"></param>
        /// <param name="shared">if null => property sharing is not a criteria for selecting</param>
        IProtocolDependentElement GetProtocolDependentElement(Address elementAddress, ref MethodResult result, bool shared = false);

        /// <summary>
        /// Gets the dependent element represented by the given IDs.
        /// Useful for the methods requiring dependent elements as parameters for getting the correct protocol to prevent the pde wizard to select the wrong protocol
        /// </summary>
        /// <param name="elementAddress">The address representing the element</param>
        /// <param name="result"></param>
        /// <param name="shared">if null => property sharing is not a criteria for selecting</param>
        IProtocolDependentElement GetProtocolDependentElement(ICollection<Address> elementAddresses, ref MethodResult result, bool shared);

        /// <summary>
        /// Returns all protocol dependent elements of this protocol corresponding to the given network element
        /// </summary>
        /// <param name="elementNc">The network element to check</param>
        /// <returns>The list of network element in this protocol (can be empty)</returns>
        List<IProtocolDependentElement> GetAllProtocolDependentElements(IElementNc elementNc);

        /// <summary>
        /// Gets a list of specifed network elements which are involved in this protocol
        /// </summary>
        /// <typeparam name="T">Any required network element interface derived from IElementNc</typeparam>
        /// <param name="types">An address types list containing all types to search for</param>
        /// <returns>The list of specified network elements which are involved in this protocol</returns>
        List<T> GetDependentNetworkElements<T>(IEnumerable<AddressType> types) where T: class ,IElementNc;

        /// <summary>
        /// Single type form of the multi type overload above.
        /// </summary>
        List<T> GetDependentNetworkElements<T> (AddressType type) where T : class, IElementNc;


        /// <summary>
        /// Returns only the dependent elements whose address is of the given type.
        /// </summary>
        List<IProtocolDependentElement> GetDependentElements(AddressType type);

        /// <summary>
        /// True when the element takes part in this protocol.
        /// </summary>
        bool IsDependentElement(IElementNc element);

        /// <summary>
        /// Returns a list of all nodes in this protocol
        /// </summary>
        /// <returns>The list of all nodes in this protocol</returns>
        List<INode> GetAllInvolvedNodes();

        /// <summary>
        /// Returns a list of all cards in this protocol
        /// </summary>
        /// <returns>The list of all cards in this protocol</returns>
        List<ICard> GetAllInvolvedCards();

        /// <summary>
        /// Returns a list of all load owners in this protocol
        /// </summary>
        /// <returns>The list of all nodes in this protocol</returns>
        List<ILoadableElementNC> GetAllInvolvedLoadOwners();
    
        /// <summary>
        /// Creates the needed IProperty objects coresponding with the given IElementNc list (add attributes like Access etc)
        /// 
        /// see BELROBEX/800/Development/Documents/DDD/NetworkConfigurator/Feature/Protocol/ProtocolPropertyHandlingProcess.docx
        /// </summary>
        List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared);

        /// <summary>
        /// Gets the property value for the given element of this protocol (not only for PDEs)
        /// </summary>
        /// <param name="element">The network element to get the value from</param>
        /// <param name="propertyName">The name of the property to get</param>
        /// <param name="result">Status object to check if the property could be queried</param>
        /// <param name="shared">if null => property sharing is not a criteria for selecting</param>
        /// <returns>The value of the property</returns>
        T GetPropertyValue<T>(IElementNc element, string propertyName, ref MethodResult result, bool shared = false);

        /// <summary>
        /// Get a value from a property which is referenced by a list og dependend elements (native or logical)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elementList"></param>
        /// <param name="propertyName"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        T GetPropertyValue<T>(ICollection<IElementNc> elementList, string propertyName, ref MethodResult result, bool shared);

        /// <summary>
        /// True when this protocol belongs to the measured model rather than the configured one.
        /// </summary>
        bool MeasuredModel { get; }

        /// <summary>
        /// Whether this protocol can be monitored.
        /// </summary>
        bool SupportsMonitoring { get; }

        /// <summary>
        /// Sets the property value of a PDE managed by this protocol
        /// </summary>
        /// <param name="element">The element to set the value of</param>
        /// <param name="propertyName">The name of the property to set</param>
        /// <param name="propertyValue">The new property value</param>
        /// <param name="result">Status object to check if the property could be queried</param>
        /// <param name="shared">if null => property sharing is not a criteria for selecting</param>
        void SetPropertyValue<T>(IElementNc element, string propertyName, T propertyValue, ref MethodResult result, bool shared = false);

        /// <summary>
        /// Unlike the single element form, shared has no default here and must be passed.
        /// </summary>
        void SetPropertyValue<T>(ICollection<IElementNc> elementList, string propertyName, T propertyValue, ref MethodResult result, bool shared);

        /// <summary>
        /// Gets the number of protocols of this type it is allowed to create for the given element,
        /// 0 means no limit.
        /// </summary>
        /// <param name="element">The element to check</param>
        /// <returns>The maximum count of protocols of this type allowed for the given element. 0 defines no limits</returns>
        int GetMaximumAllowedProtocolsOfThisType(IElementNc element);

        /// <summary>
        /// This method tells the protocol, that elements have been added.
        /// This method call must coresspond to the element has already been added to the NE container
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="result"></param>
        void AddElementToProtocol(IElementNc element, ref MethodResult result);

        /// <summary>
        /// Removes the given element from the list of dependent elements and removes it from the protocol
        /// </summary>
        /// <param name="element">Element to be removed from this protocol</param>
        /// <param name="result">Sate object to check whether this operation was successful</param>
        void RemoveElementFromProtocol(IElementNc element, ref MethodResult result);

        /// <summary>
        /// Returns all DDMib property names this protocol plugin wants to have in the group element view
        /// </summary>
        /// <returns></returns>
        List<string> GetSpecificDDMibPropertyNames();

        /// <summary>
        /// Returns the default DDMib property value for this protocol the property must be of the corresponding type
        /// </summary>
        /// <param name="propertyName">The name of the property</param>
        /// <param name="pde">PDE on which the operation should be performed</param>
        /// <param name="ddmibVersion">The current DDMibVersion</param> !!! Currently ddMibVersion is NOT available
        /// <returns>The default value for this element for the given type</returns>
        T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion);

        /// <summary>
        /// This method notifies the protocol that a child of one of its dependent elements has been removed.
        /// </summary>
        /// <param name="dependentElement">The dependent element that has been changed</param>
        /// <param name="removedChild">The removed child of the dependent element</param>
        void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild);

        /// <summary>
        /// Counterpart of NotifyDependentElementChildRemoved, called when a child is added.
        /// </summary>
        void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild);

        /// <summary>
        /// Creates a debug string with informations about the protocol 
        /// </summary>
        /// <returns>The string representing the protocol</returns>
        string ToString();

        /// <summary>
        /// A method to disable the deletion of the last component or hints for required auto-deletion of the protocol.
        /// </summary>
        /// <param name="elementNc"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result);

        /// <summary>
        /// Looks up the PDE by elements rather than addresses; shared must be passed here too.
        /// </summary>
        IProtocolDependentElement GetProtocolDependentElement(ICollection<IElementNc> elementList, ref MethodResult result, bool shared);

        /// <summary>
        /// Used in ServiceWizardBackendProtocolHandler:CreatePdeForPort in order to check if pde are still valid after port addition/removal etc.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        bool HasLoadOwnerPdePorts(ILoadableElementNC element);

        /// <summary>
        ///   <para>Sets the name of this protocol</para>
        /// </summary>
        /// <param name:"newValue">The new name</param>
        /// <param name:"result">Object of type MethodResult. Indicates any potential errors.</param>
        /// <returns>       <para>True if the name was set; False if something went wrong.</para>
        /// </returns>
        bool SetName(String newValue, ref MethodResult result);

        /// <summary>
        /// Notification which is send from the network element holding the dependent element is changing its address
        /// Providing this method allows the protocols to assign another dependent element if required
        /// </summary>
        /// <param name="dependentElement">Element on which the address has been changed</param>
        /// <param name="newAddress">New address of the element (already set)</param>
        void NotifyDependentElementAddressChanged(IElementNc dependentElement, Address newAddress);
        
        /// <summary>
        /// Method to explicitly set the Dirty flag on a PDE. Usefull for shared properties (e.g. all pdes will have
        /// the same vlan cvid property). In this case you can set the property on one pde, and set the dirty flag of
        /// the others 
        /// </summary>
        void SetPDEDirty(IProtocolDependentElement pde, bool dirty);

        #region DeferredCalculation

        #region Unload

        /// <summary>
        /// The Can... checks report a veto through result and do not make the change themselves.
        /// </summary>
        void CanInsertPort(INCPort port, ref MethodResult result);
        /// <summary>
        /// Same as CanInsertPort, for removing a port.
        /// </summary>
        void CanRemovePort(INCPort port, ref MethodResult result);
        /// <summary>
        /// Checks whether the service may be modified using the given wizard data.
        /// </summary>
        void CanModifyService(IVlanService service, IServiceWizardDataHandler wizardDataHandler, ref MethodResult result);

        /// <summary>
        /// Tells callers whether load scenarios must be recalculated after a modify of this
        /// element.
        /// </summary>
        bool ShouldCalculateLoadScenariosAfterModify(IElementNc element);
        /// <summary>
        /// Unload a protocol component
        /// </summary>
        /// <param name="element">This is the main element that the unload is called for, the user request</param>
        /// <param name="result"></param>
        /// <returns>The scenario for this operation</returns>
        Scenario UnloadNCElement(ILoadableElementNC element, ref MethodResult result, IMeasuredModel measuredModel, INetworkConfigurator nc);
        /// <summary>
        /// Finds the measured PDE that matches the given expected PDE.
        /// </summary>
        IProtocolDependentElement GetMeasuredProtocolDependentElement(IProtocolDependentElement expPde, ref MethodResult result);
        #endregion

        #region Modify

        /// <summary>
        /// Get preload scenario for service. This function gets the expected load scenario
        /// </summary>
        /// <param name="element"></param>
        /// <param name="changedProperties"></param>
        Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel);

        /// <summary>
        /// Builds the scenario for applying the given load, unload and modify sets of PDEs.
        /// </summary>
        Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel);

        /// <summary>
        /// Same sets as GetPDEModificationScenarios, but gives the steps that must run before the
        /// modification.
        /// </summary>
        Scenario GetPDEPreModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel);


        #endregion
        #region Load
        /// <summary>
        /// Load a protocol component
        /// </summary>
        /// <param name="element">This is the main element that the load is called for, the user request</param>
        /// <param name="result"></param>
        /// <returns>The scenario for this operation</returns>
        Scenario LoadNCElement(ILoadableElementNC element, ref MethodResult result, IMeasuredModel measuredModel);

        /// <summary>
        /// Get preload scenario for service. This function gets the expected load scenario
        /// </summary>
        Scenario GetLoadNCElementScenarios(ILoadableElementNC element);
        #endregion
        
        #endregion DeferredCalculation

        #region WizardDataSupport

        /// <summary>
        /// Is here if i missed something from old NC service wizard
        /// </summary>
        ProtocolWizardData GetWizardData();

        /// <summary>
        /// Creates a wizard data handler for this protocol, used together with RetrieveProtocol.
        /// </summary>
        IProtocolWizardDataHandler CreateWizardDataHandler();

        /// <summary>
        /// Fills this protocol from the wizard data handler; failures are reported through result.
        /// </summary>
        void RetrieveProtocol(IProtocolWizardDataHandler pdataHandler, ref MethodResult result);

        #endregion
        #region PreAndPostRecreation

        /// <summary>
        /// Post protocol modification actions
        /// </summary>
        void DoPostModificationActions(Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Counterpart of DoPostModificationActions, run after the protocol has been created.
        /// </summary>
        void DoPostCreationActions(Cookie cookie, ref MethodResult result);
        #endregion

        /// <summary>
        /// used in measurement
        /// </summary>
        int GetMeasuredProtocolOrderIndex(IList<INCProtocol> protocols);


        /// <summary>
        /// True when a change to the element should cause this protocol's Guid to be updated as
        /// well.
        /// </summary>
        bool ShouldCascadeUpdateGuidForElement(IElementNc changedElement);

        /// <summary>
        /// Called after protocol PDEs are added or removed
        /// </summary>
        void UpdateGuid();
        /// <summary>
        /// Order in which protocols are recreated.
        /// </summary>
        int ReCreationSequenceNumber { get; }

        /// <summary>
        /// True when this protocol provides ring protection.
        /// </summary>
        bool IsRingProtectionProtocol { get; }
    }


 
}
