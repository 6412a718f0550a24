/*
 * Declares the contract for a connection element that belongs to an owning container and holds a
 * port list, the nodes and services it connects, and its QoS settings. It is tied to a service
 * through paired calls: reserve and unreserve, and then load, modify, enable and unload for one
 * node at a time, each returning a Scenario. Checks and changes that can fail report their outcome
 * through a MethodResult passed by reference.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.Connection
{
    #region IConnection

    public interface IConnection : IElementNc
    {
        INetworkElementContainer Owner { get; set; }
        bool IsAvailable { get; }
        bool HasRouterPorts { get; }
        NCDefinitions.ConnectionTypes ConnectionType { get; }
        /// <summary>
        /// The answer comes back through both the bool and the ref MethodResult, so a caller gets a
        /// verdict and a result to pass on.
        /// </summary>
        bool CanBeDeleted(ref MethodResult result);
        bool IsAutoCreated { get; set; }
        int CloudId { get; }
        void AddService(IService service);
        void RemoveService(IService virtualLan);
        /// <summary>
        /// sendNotification lets the caller decide whether adding the port is announced, and the
        /// outcome is written to result.
        /// </summary>
        void AddPort(INCPort port, bool sendNotification, ref MethodResult result);
        bool AllowsPortSharing { get; }
        void Enable(ref MethodResult result);
        /// <summary>
        /// Takes only a port Address and has no notification flag or MethodResult, unlike AddPort.
        /// </summary>
        void RemovePortByAddressInternal( Address portAddress);
        void CheckModification(ICollection<INCPort> portList, ref MethodResult result);
        List<INCPort> PortList { get; }
        ICollection<INode> ConnectedNodes { get; }
        ICollection<INode> GetCommonNodes(IConnection other);
        bool ContainsAllNodes(ICollection<INode> nodeList);

        ICollection<IService> ConnectedServices { get; }
        String ConnectionName { get; set; }
        int MaximumAmountOfServices { get; }
        bool IsUsedForService(Address service);
        /// <summary>
        /// nodesWithVfiIdAlreadyAssigned maps nodes to an integer id they already hold, and
        /// excludeLabels lists integer labels passed in alongside it; UnreserveService is the call
        /// without these extras.
        /// </summary>
        void ReserveService(IService service, Dictionary<INode, int> nodesWithVfiIdAlreadyAssigned, List<int> excludeLabels,  ref MethodResult result);
        void UnreserveService(IService service);
        Boolean NeedsFullReloadForModification(INode node, IConnection oldConnection); 
        void ClearAllQosSettings(IService service);
        void CompleteQosSettings(IService service);
        void AddQosLspDefaultsForService(IService service, int packetSize);
        void SetQosDefaultsForNetworkBandwidth(IService service, BandwidthProfile networkBandwidth);
        Scenario LoadConnectionToService(IService service, INode node, ref MethodResult result);
        /// <summary>
        /// Receives both the new and the previous service and connection, so the old and new state
        /// are available in a single per-node call.
        /// </summary>
        Scenario ModifyConnectionForService(IService service, IService oldService, IConnection oldConnection, INode node, ref MethodResult result);
        /// <summary>
        /// enablePseudowire is optional and defaults to true, so callers that omit it get the
        /// pseudowire part enabled.
        /// </summary>
        Scenario EnableConnectionOnService(IService service, INode node, List<INCPort> portsWhiteList, ref MethodResult result, bool enablePseudowire = true);
        Scenario UnloadConnectionFromService(IService service, INode node, ref MethodResult result);
        void RetrieveConnection(WCFWizardData wizardData);
        ConnectionInfo ConnectionInfo { get; }
        IEnumerable<Address> GetOverlappedNodesWithConnection(IConnection connection);
        bool HasMissingDependentConnections(List<IConnection> selectedConnectionList);
        void ClearCache();
    }
    #endregion
}
