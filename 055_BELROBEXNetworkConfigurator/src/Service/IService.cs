using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// The interface for all services
    /// </summary>
    public interface IService : IElementNc,
        PropertyContainer.INCPropertyContainer,
        IAddressable,
        ICanBeMeasuredModel
    {
        /// <summary>
        /// Gets/sets the name of the service
        /// </summary>
        string ServiceName { get; set; }

        /// <summary>
        /// Gets the old name of the service
        /// </summary>
        string OldServiceName { get; set; }

        /// <summary>
        /// Gets the address of the service type
        /// </summary>
        Address ServiceTypeAddress { get; }


        /// <summary>
        /// Gets the service type of the service
        /// </summary>
        string ServiceType { get; }

        /// <summary>
        /// Gets whether or not hitless switching is available
        /// </summary>
        bool HitlessEnabled { get; }

        /// <summary>
        /// Gets the network configurator owning the service
        /// </summary>
        INetworkElementContainer Owner { get; }

        /// <summary>
        /// Gets the serice type handlers
        /// </summary>
        IServiceTypeHandler ServiceTypeHandler { get; }

        /// <summary>
        /// Gets whether or not the service is a VLAN based service
        /// </summary>
        bool IsVlanBased { get; }

        /// <summary>
        /// Gets all nodes involved in this service
        /// </summary>
        List<INode> AllInvolvedNodes { get; }

        /// <summary>
        /// Gets all ports which are involved in this service
        /// </summary>
        List<INCPort> AllInvolvedPorts { get; }
        /// <summary>
        /// Gets a list of the inserted ports
        /// </summary>
        List<INCPort> InsertedPorts { get; }

        /// <summary>
        /// Gets all cards which are involved in this service
        /// </summary>
        List<ICard> AllInvolvedCards { get; }

        /// <summary>
        /// Gets the inserted Be ports in a specific node
        /// </summary>
        /// <param name="node">The node</param>
        /// <returns>a list of ports</returns>
        List<INCPort> GetInsertedBePorts(INode node);

        /// <summary>
        /// Gets the inserted ports in a specific node
        /// </summary>
        /// <param name="node">The node</param>
        /// <param name="includeNotOwnedPorts">Switch to exclude ports that belong to other services</param>
        /// <returns>a list of ports</returns>
        List<INCPort> GetInsertedPorts(INode node, bool includeNotOwnedPorts = true);

        /// <summary>
        /// Gets all nodes in which ports are inserted
        /// </summary>
        ICollection<INode> InsertedNodes { get; }


        /// <summary>
        /// Inserts a port in the service
        /// </summary>
        /// <param name="port">The port to be inserted</param>
        /// <param name="reserve">Indicates if the port is to be reserved</param>
        /// <param name="result">The result</param>
        void InsertPort(INCPort port, bool reserve, ref MethodResult result);

        /// <summary>
        /// Removes a port from the service
        /// </summary>
        /// <param name="port">the port to be removed</param>
        /// <param name="reserve">Indicates if the port is to be reserved</param>
        /// <param name="result">The result</param>
        void RemovePort(INCPort port, bool reserve, ref MethodResult result);

        /// <summary>
        /// Checks if a port is allowed to be inserted
        /// </summary>
        /// <param name="port">The port to insert</param>
        /// <param name="result">The result</param>
        bool IsAllowedPortToInsert<TServicePort>(INCPort port, ref MethodResult result)
            where TServicePort : INCPort;

        /// <summary>
        /// Gets wether or not a port is allowed to share this service
        /// </summary>
       bool AllowsPortSharing(INCPort port);
        
	    /// <summary>
        /// Gets wether or not this service allows connection sharing
        /// </summary>
        bool AllowsConnectionSharing { get; }

        /// <summary>
        /// Gets all external external Lan terminations regardless to their node
        /// </summary>
        List<IServiceExternalLanTermination> ExternalLanTerminations { get; }

        /// <summary>
        /// Gets the access external Lans attached to this service
        /// </summary>
        List<IAccessExternalLan> AccessExternalLans { get; }


        /// <summary>
        /// Finds a termination for a specific access port
        /// </summary>
        IServiceExternalLanTermination FindTermination(IConnection externalLan);

        /// <summary>
        /// Inserts an external Lan access port to the service
        /// </summary>
        /// <param name="accessExternalLan">The access external Lan object to add</param>
        /// <param name="accessFactory">The factory to create all related objects to connect the service</param>
        /// <param name="result">The result</param>
        void InsertAccessExternalLan(IAccessExternalLan accessExternalLan,
            IExtLanAccessFactory accessFactory,
            ref MethodResult result);

        /// <summary>
        /// Removes an external Lan access port to the service
        /// </summary>
        /// <param name="accessExternalLan">The access external Lan object to remove</param>
        /// <param name="result">The result</param>
        void RemoveAccessExternalLan(IAccessExternalLan accessExternalLan, 
            ref MethodResult result);

        /// <summary>
        /// Gets all connections inserted into the service
        /// </summary>
        List<IConnection> ConnectionList { get; }

        /// <summary>
        /// Gets a list of nodes, where an external Lan is connected to this service
        /// </summary>
        ICollection<INode> ExternalLanConnectionPoints { get; }


        /// <summary>
        /// Inserts a generic connection into the service
        /// </summary>
        /// <param name="connection">The connection to insert</param>
        /// <param name="result">The result</param>
        void InsertConnection(IConnection connection, 
            ref MethodResult result);

        /// <summary>
        /// Removes a connection from the service
        /// </summary>
        /// <param name="connection">The connection to remove</param>
        /// <param name="result">The result</param>
        void RemoveConnection(IConnection connection,
            ref MethodResult result);


        /// <summary>
        /// Checks if the service contains a specific connection
        /// </summary>
        /// <param name="connectionAddress">The address of the connection to check</param>
        /// <returns>True if the service contains the connection</returns>
        bool ContainsConnection(Address connectionAddress);

        /// <summary>
        /// Gets all connections inside a specific node.
        /// </summary>
        /// <param name="node">The node</param>
        /// <returns>All connections that are inside the specific node</returns>
        List<IConnection> GetConnectionsInNode(INode node);

        /// <summary>
        /// Gets all connection ports inside a specific node. These are ports which are used by a connection
        /// </summary>
        /// <param name="node">The node to check</param>
        /// <returns>All connection ports inside the node</returns>
        List<INCPort> GetConnectionPortsInNode(INode node);

        /// <summary>
        /// Gets wether or not the service has an auto connection
        /// </summary>
        bool HasAutoConnection { get; }

        /// <summary>
        /// Gets the auto connection of the service
        /// </summary>
        IConnection AutoConnection { get; }

        /// <summary>
        /// Gets whether or not the service serives any xtran connections
        /// </summary>
        bool HasXtranConnections { get; }


        /// <summary>
        /// Gets the expected number of ports for this service
        /// </summary>
        int ExpectedNumberOfPorts { get; }

        /// <summary>
        /// Gets the minimum number of ports this service is allowed to have
        /// </summary>
        int MinimumNumberOfPorts { get; }

        /// <summary>
        /// Gets the maximum number of ports for this service
        /// </summary>
        int MaximumNumberOfPorts { get; }

        /// <summary>
        /// Gets the atuo connection swithing connection into the service
        /// </summary>
        /// <returns>Gets then connection</returns>
        IConnection GetHitlessConnection();

        /// <summary>
        /// Reserves all external Lans inserted into the service. This method should not be called explicitly, 
        /// because  it will be done during the reserving of the service
        /// </summary>
        /// <param name="connection">The connection to the external Lan</param>
        /// <param name="result">The result</param>
        void ReserveExternalLan(IConnection connection, 
            ref MethodResult result);

        /// <summary>
        /// Removes all routes/external Lans from a list of nodes. These routes and external Lans are configured form the
        /// service wizard and should be removed when you remove nodes from the service.
        /// </summary>
        /// <param name="nodeList">The node list</param>
        /// <param name="result">The result</param>
        void RemoveNodes(ICollection<INode> nodeList, ref MethodResult result);

        /// <summary>
        /// Reserves a service for all nodes in the node list
        /// </summary>
        /// <param name="nodeList">The node list</param>
        /// <param name="result">The result</param>
        void ReserveService(ICollection<INode> nodeList, ref MethodResult result);

        /// <summary>
        /// Overload of ReserveService that also receives VFI ids already assigned per node, so
        /// reservation can keep those ids instead of choosing new ones;
        /// GetNodesWithVfiIdAlreadyAssigned returns a dictionary of this same shape.
        /// </summary>
        void ReserveService(ICollection<INode> nodeList, Dictionary<INode, int> nodesWithVfIds, ref MethodResult result);

        /// <summary>
        /// Unreserves a service for all nodes in the node list
        /// </summary>
        /// <param name="nodeList">The node list</param>
        /// <param name="result">The result</param>
        void UnReserveService(ICollection<INode> nodeList, ref MethodResult result);


        /// <summary>
        /// Reserves a node
        /// </summary>
        /// <param name="node">The node to reserve</param>
        /// <param name="result">The result</param>
        void ReserveNode(INode node, ref MethodResult result);

        /// <summary>
        /// Cleans up all related objects. This method shall be used, if the service is not any longer needed. All connections and ports
        /// release their own resources.
        /// </summary>
        void CleanRelatedObjects();


        /// <summary>
        /// Loads a pseudowire into the service. This will normally be done by the externalLan or this service object automatically. 
        /// Each object which wants to insert itself in the service uses this method to do that.
        /// </summary>
        /// <param name="pseudowire">The pseudowire</param>
        /// <param name="pwData">Another Data object to describe the pseudowire.</param>
        void LoadPseudowire(IPseudoWire pseudowire, CreatePseudowireData pwData);

        /// <summary>
        /// Gets the accaptable frames for a port entering the service.
        /// </summary>
        /// <param name="port">The port to check</param>
        /// <returns>The acceptable frames</returns>
        ExternalLan.TrunkingMode GetAcceptableFrameTypes(INCPort port);

        /// <summary>
        /// Rebuilds this service from the wizard's data handler; passing false for retrieveQos
        /// leaves the quality of service values out of the retrieval.
        /// </summary>
        void RetrieveService(IServiceWizardDataHandler dataHandler, bool retrieveQos = true);

        /// <summary>
        /// Builds the per-element properties that this service adds to a network element, using the
        /// given service property container for that element.
        /// </summary>
        List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement);

        /// <summary>
        /// Registers an add-on with this service; GetServiceAddon and ServiceAddons read from the
        /// registered add-ons.
        /// </summary>
        void RegisterServiceAddon(IServiceAddon addon);

        /// <summary>
        /// Reorders the registered add-ons by their PrerequisiteAddons, so it belongs after
        /// registration and before any step that walks the add-ons in order.
        /// </summary>
        void FixAddonPrerequisiteOrder();

        List<IServiceAddon> ServiceAddons { get; }

        /// <summary>
        /// Hook called once wizard data has been deserialized, to restore state that the serialized
        /// form does not carry.
        /// </summary>
        void DoPostDeserializeWizardData(WCFWizardData wizardData);

        /// <summary>
        /// Should clean up temporary objects, like pseudowires, that are used during the construction of the service but do not appear in GetWizardData(),
        /// because the connection will retrieve the actual pseudowires itself.
        /// </summary>
        void CleanupTemporaryObjects();

        /// <summary>
        /// Returns the registered add-on of type T; the class constraint lets an implementation
        /// return null when no such add-on exists.
        /// </summary>
        T GetServiceAddon<T>() where T : class, IServiceAddon;

        /// <summary>
        /// Gives the quality of service index of a port relative to the service, as opposed to an
        /// absolute index.
        /// </summary>
        int GetRelativeQosIndexForPort(INCPort port);

        bool NeedsQoS { get; }

        int ServicePriority { get; }

        /// <summary>
        /// Changes the service priority; when checkValidPriority is true the new value is checked
        /// first and a failure is reported through result.
        /// </summary>
        void SetServicePriority(int newValue, bool checkValidPriority, ref MethodResult result);

        /// <summary>
        /// Attachment circuit bandwidth profile per port; PortAcBandwidthsWithOverhead holds the
        /// same mapping with overhead included.
        /// </summary>
        Dictionary<INCPort, BandwidthProfile> PortAcBandwidths { get; }

	    bool IsMeasured { get; }
        /// <summary>
        /// Chooses small, large or custom packet sizes; custom values come from
        /// ConfigureCustomPacketSize.
        /// </summary>
        PacketSizePreset PresetPacketSize { get; set; }
        int AveragePacketSize { get; }
        Address ParentAddress { get; }

        int MinLspBurstSize { get; }

        /// <summary>
        /// Returns the port whose quality of service settings apply to the given port, which may be
        /// a different port.
        /// </summary>
        INCPort GetQosPortToUse(INCPort port);

        /// <summary>
        /// Sets a port's attachment circuit bandwidth together with its frame size and priority;
        /// failures are reported through result.
        /// </summary>
        void SetPortAcBandwidthProfile(INCPort port, BandwidthProfile acBandwidthProfile, int maximumFrameSize,
                                       int servicePriority, ref MethodResult result);

        BandwidthProfile GetPortBandwidthProfile(INCPort port);

        void UpdateServiceGuid();

        List<T> GetAssociatedElements<T>()
            where T : class, IElementNc;

        bool IsAllowedConnectionToInsert(IConnection connection, ref MethodResult result);

        bool AllowUseOfHQosTunnels { get; }
        bool UseHQos { get; }

        /// <summary>
        /// Exports the service as wizard data; detail limits the export, for example NoQos leaves
        /// quality of service data out.
        /// </summary>
        WCFWizardData GetWizardData(ServiceRetrievalDetail detail = ServiceRetrievalDetail.All);

        bool IsValidConnectionSelection(ref MethodResult result);

        bool ValidPortCombination(ref MethodResult result);

        bool ValidVlanConfiguration(ref MethodResult result);

        bool ValidETreeConfiguration(ref MethodResult result);

        bool ValidBackEndPortCombination(ref MethodResult result);
        /// <summary>
        /// Default QoS calculation comes in several overloads: one for LSPs only, one from a given
        /// network bandwidth, and one that reports success with a bool.
        /// </summary>
        void CalculateDefaultLspQosValues();
        void CalculateDefaultQosValues(BandwidthProfile networkBandwidth);
        BandwidthProfile GetShaperBandwidthForWanPort(IFrontPort wanPort, ILSP lsp);

        BandwidthProfile GetPolicerBandwidthForWanPort(IFrontPort wanPort, ILSP lsp);
        bool CalculateDefaultQosValues();

        bool ForceCheckForPriority { get; }

        void UnreserveVLan(VLan vlan);

        /// <summary>
        /// withOverhead decides whether the node's returned QoS figures include overhead.
        /// </summary>
        QosNodeData GetQosDataForNode(INode node, bool withOverhead);
        QosNodeData GetHitlessSwitchingQosDataForNode(INode node);
        bool IsProtectionLsp(ILSP lsp);

        int GetVlanIdForElement(IElementNc element);

        /// <summary>
        /// Post creation actions. Currently used by service with vfi's 
        /// </summary>
        void DoPostCreationActions(ref MethodResult result);

        /// <summary>
        /// Post modification actions. Currently used by service with vfi's 
        /// </summary>
        void DoPostModificationActions(List<INCPort> oldPortList, ref MethodResult result);

        /// <summary>
        /// Post deletion actions. Currently used by service with vfi's
        /// </summary>
        void DoPostDeletionActions(ref MethodResult result);

        /// <summary>
        /// Tells whether a modification can be loaded as a delta or needs the element fully
        /// unloaded and reloaded, judged by comparing with oldService.
        /// </summary>
        bool NeedsFullReloadForModification(IElementNc node, IService oldService);

        void CheckForIllegalModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result);

        void CheckServiceCount(ref MethodResult result);

        void CheckForIllegalMstpRegionModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result);

        /// <summary>
        /// Sets a custom packet size mix. The three percentages are presumably meant to add up to
        /// 100, for example 20, 50 and 30; mediumSize and serviceMaxFrameSize set the frame sizes.
        /// </summary>
        void ConfigureCustomPacketSize(int smallPercentage, int mediumPercentage, int largePercentage, 
            int mediumSize, int serviceMaxFrameSize, ref MethodResult result);

        /// <summary>
        /// Nodes that already have a VFI id, mapped to that id; this is the shape passed to the
        /// ReserveService overload.
        /// </summary>
        Dictionary<INode, int> GetNodesWithVfiIdAlreadyAssigned();
        List<IPseudoWire> GetPseudoWiresForNode(INode node);

        List<IPseudoWire> GetPseudoWiresForPort(INCPort port);

        bool SupportsMonitoring { get; }

        int GetMaximumFrameSize(INCPort port);

        bool NodeIsInService(INode node);
        
        bool NodeIsInConnection(INode node);

        bool EnableCrmiCheck { get; }

        List<INCPort> PortList
        {
            get;
        }

        /// <summary>
        /// Generic Getter for Values. 
        /// </summary>
        /// <typeparam name="T">The type of the value to get</typeparam>
        /// <param name="element">The element to get the value for</param>
        /// <param name="propertyName">The name of the property to get</param>
        /// <param name="result">the result</param>
        /// <returns>The requested value</returns>
        T GetPropertyValue<T>(IElementNc element, string propertyName, ref MethodResult result);

        /// <summary>
        /// Generic Getter for propertie values with a collection of values 
        /// </summary>
        /// <typeparam name="T">The type of the value to get</typeparam>
        /// <param name="element">The element to get the value for</param>
        /// <param name="propertyName">The name of the property to get</param>
        /// <param name="result">the result</param>
        /// <returns>The requested value</returns>
        List<T> GetPropertyValueList<T>(IElementNc element,
            string propertyName, ref MethodResult result);

        /// <summary>
        /// Generic setter for property values.
        /// </summary>
        /// <typeparam name="T">The type of the value to set</typeparam>
        /// <param name="element">The element to set the value for</param>
        /// <param name="propertyName">The name of the property to set</param>
        /// <param name="propertyValue">The value to set the property to</param>
        /// <param name="result">The result</param>
        /// <returns>True if things worked as expected</returns>
        bool SetPropertyValue<T>(IElementNc element,
            string propertyName, T propertyValue, ref MethodResult result);

        /// <summary>
        /// Generic setter for property values with a collectio nof values
        /// </summary>
        /// <typeparam name="T">The type of the value to set</typeparam>
        /// <param name="element">The element to set the value for</param>
        /// <param name="propertyName">The name of the property to set</param>
        /// <param name="propertyValue">The value to set the property to</param>
        /// <param name="result">The result</param>
        void SetPropertyValueList<T>(IElementNc element,
            string propertyName, List<T> propertyValue, ref MethodResult result);

        /// <summary>
        /// Typed property access where TProp selects the property in place of a name string; the
        /// overloads without result give no error reporting.
        /// </summary>
        T GetPropertyValue<TProp, T>(IElementNc element, ref MethodResult result);

        bool ETreeEnabled { get; }

        Dictionary<INCPort, PortETreeMode> PortETreeModes { get; }

        bool ETreeAvailable { get; }

        int ServiceRelatedOverhead { get; }

        bool NeedsBackendPorts { get; }

        T GetPropertyValue<TProp, T>(IElementNc element);

        void SetPropertyValue<TProp, T>(IElementNc element, T propertyValue, ref MethodResult result);

        void SetPropertyValue<TProp, T>(IElementNc element, T propertyValue);

        /// <summary>
        /// Returns the VFI id used on the given node.
        /// </summary>
        int FindVfiId(INode node);

        IServiceScenarioCreator GetScenarioCreator();

        IL3ServiceScenarioCreator GetL3ScenarioCreator();

        List<IElementNc> GetInvolvedNodesWithServiceEndPoints();

        List<ILoadableElementNC> GetInvolvedModulesToLoad();

        /// <summary>
        /// Returns all elements (e.g. Cards, NodeIlc4, External LANs) to load/unload for service process
        /// </summary>
        List<IElementNc> GetAllInvolvedElementsToLoad();

        /// <summary>
        /// Parent and child services form a hierarchy; AddChildService and RemoveChildService
        /// maintain ChildServices, and ParentServiceGuid links a child to its parent.
        /// </summary>
        void AddChildService(IService service);
        IService ParentService { get; }
        IEnumerable<IService> ChildServices { get; }

        bool IsChildService { get; set; }
        bool IsParentService { get; set; }

        bool IsLocalService { get; set; }

        Dictionary<INCPort, BandwidthProfile> PortAcBandwidthsWithOverhead { get; }

        Guid ParentServiceGuid { get; set; }

        void RemoveChildService(IService service);

        bool IsValidService(ref MethodResult result);

        /// <summary>
        /// These checks decide whether this service is counted against shared resource limits and
        /// per-connection or per-element service limits.
        /// </summary>
        bool CountsForMaxAmountOfServicesPerConnections();
        bool CountsForSharedResourcePseudowire();
        bool CountsForSharedResourcePwEnet();

        bool CountsForMaxAmountOfServicesPerElement(ILoadableElementNC element);

        /// <summary>
        /// Checks whether the requested wizard changes are allowed, with the reasons reported
        /// through result.
        /// </summary>
        bool CanModify(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result);
    }
}
