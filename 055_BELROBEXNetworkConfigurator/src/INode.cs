/*
 * Declares a network node as a licensed, loadable element with an id and type, VLANs, ports,
 * links, connections and load helpers, plus inventory and element managers. Validation and loading
 * each return a list that pairs every Scenario with its MethodResult. Measured lists of services,
 * connections and protocols sit beside persisted ones.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator
{
    public interface INode : ILicensedNetworkElement, ILoadableElementNC
    {
        /// <summary>
        /// Results come back as Scenario and MethodResult pairs, so callers can inspect each
        /// outcome on its own; LoadNode returns the same shape.
        /// </summary>
        List<KeyValuePair<Scenario, MethodResult>> Validate(bool saveSnmpAgent, bool traceScenario);
        List<ILoadHelper> LoadHelpers { get; }

        List<ILoadHelper> GetLoadHelpersForElement(IElementNc element);
        int NodeId { get; }
        string NodeType { get; }
        List<VLan> VLans { get; }
        VLan FindVLanByVID(int vid);
        List<int> AvailableVlanIDs { get; }
        IWCFInventoryManager InventoryManager { get; }
        ElementManager.LineState.Values LineState { get; }
        ElementManager.ConnectionState.Values ConnectionState { get; }
        IWCFElementManager ElementManager { get; }
        Boolean LoopAware { get; set; }
        Boolean IsFreeVid(int vid);
        /// <summary>
        /// createMplsIf is optional and defaults to false, and the outcome is reported in result.
        /// </summary>
        VLan AddVlan(int vlanId, ref MethodResult result, bool createMplsIf = false);
        INCPort CreateDefaultPort(int portNumber);
        void AddPort(INCPort port, ref MethodResult result);
        void RemovePort(INCPort port);
        string ToString();
        List<KeyValuePair<Scenario, MethodResult>> LoadNode(bool saveSnmpAgent, Cookie cookie);
        /// <summary>
        /// There are three FindPort overloads: by Address, by port number and by name. Only the
        /// number overload returns the concrete NCPort and can search grandchildren, which is off
        /// by default.
        /// </summary>
        INCPort FindPort(Address portAddress);
        NCPort FindPort(int portNumber, bool searchGrandChildren = false);
        INCPort FindPort(string portName);
        List<ILink> ConnectedLinks { get; }
        List<IWanLink> ConnectedWanLinks { get; }
        /// <summary>
        /// The constraint limits T to reference types that implement IConnection.
        /// </summary>
        List<T> GetConnections<T>() where T : class, IConnection;
        ICSM CSM { get; }

        IEnumerable<IService> MeasuredServiceList { get; }
        IEnumerable<IService> MeasuredPersistedServiceList { get; }
        IEnumerable<IConnection> MeasuredConnectionList { get; }
        IEnumerable<IConnection> MeasuredPersistedConnectionList { get; }
        List<INCProtocol> MeasuredProtocolList { get; }
        List<INCProtocol> MeasuredPersistedProtocolList { get; }
        Scenario CreateVLANs();

        void RaiseConfigurationMismatch();
        void DeserializeMeasuredModels();
        /// <summary>
        /// Besides the bool, the out parameter hands back an IVlanService for the id, so a caller
        /// can identify which service uses it.
        /// </summary>
        bool IsFreeAutoVlanId(int vlanId,
            out IVlanService serviceThatUsesTheVlanId);
        /// <summary>
        /// T must derive from ServiceNC, and the lookup key is a Guid.
        /// </summary>
        T GetMeasuredService<T>(Guid guid) where T : ServiceNC;
        int QueueSize { get; set; }
        PropertyData GetSaveRequiredPropertyData(bool saveRequired);
        void RegisterLoadHelper(NetworkElementNC element, ILoadHelper loadHelper);
        /// <summary>
        /// The node-level lookup starts from an INCPort, while the card-level lookup below starts
        /// from another IBackendPort.
        /// </summary>
        IBackendPort GetCorrespondingBackendPortOnNode(INCPort port);
        IBackendPort GetCorrespondingBackendPortOnCard(IBackendPort port);
    }
}
