/*
 * Implements a virtual LAN service that reserves one VLAN ID, UsedVID, on each involved node. Each
 * reservation is a VLan object that is kept in VlanList and whose L2Service points back to this
 * service. ReserveService picks a network-wide free VID if none is set, checks that every node can
 * take it, then reserves per port and per node through Reserve. Unreserving ports or nodes,
 * CleanRelatedObjects and Delete remove entries again. Most constructors subscribe to node
 * loop-awareness events, so nodes that become loop aware are reserved and nodes that leave are
 * released. Serialize, Deserialize and Unserialize mirror VlanList to and from the configuration
 * database, and monitoring collects per-node and per-port property identifiers.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.WizardVirtualLan
{
    [ApiVisibility(ApiLevel.Test)]
    public class VirtualLan : ServiceNC, IVirtualLan, IDomainEventHandler<INodeLoopAwarenessChanged>
    {
        #region Init

        private VirtualLan(INetworkElementContainer nc)
            : base(nc)
        {
            // Registering makes Handle receive INodeLoopAwarenessChanged events; Delete
            // unregisters again.
            BELROBEX.Common.DomainEvents.Register(this);

            SetExpectedNumberOfPorts(0, -1);
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            // UsedVID looks this property up by the UsedVIDProperty type name, so this
            // registration backs both its getter and its setter.
            AddProperty(new GenericNCProperty<int>(this, new UsedVIDProperty(), false)); // Property management
        }


        public VirtualLan(INetworkElementContainer nc, string serviceName)
            : base(nc, serviceName)
        {
            BELROBEX.Common.DomainEvents.Register(this);

            SetExpectedNumberOfPorts(0, -1);

            // VlanList starts empty; entries come from Reserve, Deserialize or
            // CopyToMeasuredElement.
            VlanList = new List<VLan>();
        }

        public VirtualLan(INetworkElementContainer nc, int serviceId)
            : base(nc, serviceId)
        {
            BELROBEX.Common.DomainEvents.Register(this);

            VlanList = new List<VLan>();
        }

        // For Serialization!!! (Is called when Service is instantiated)
        internal VirtualLan(INetworkElementContainer nc, string serviceName, Node node, int vid, int ifTableIndex)
            : this(nc, serviceName)
        {
            InternalSetUsedVidForNode(node, vid, ifTableIndex);

            // From here on this instance no longer receives loop-awareness events through Handle.
            BELROBEX.Common.DomainEvents.Unregister(this);
            VlanList = new List<VLan>();
        }

        /// <summary>
        /// Asks each enabled protocol whether it can be auto-removed along with this service.
        /// Protocols report problems by adding errors to result, so the method compares the error
        /// count before and after instead of reading Success; errors already present on entry do
        /// not make it return false.
        /// </summary>
        public bool CanBeDeleted(ref MethodResult result)
        {
            int numberOfErrors = result.Errors.Count;

            // check all needed information about protocols configuration
            List<INCProtocol> protocols = GetAllEnabledProtocols();
            foreach (INCProtocol protocol in protocols)
            {
                protocol.CanBeAutoRemoved(this, ref result);
            }

            return result.Errors.Count == numberOfErrors;
        }

        /// <summary>
        /// Each VLan is first removed from its own node and then the list is emptied; unlike
        /// UnreserveVLan, this does not reset L2Service on the removed VLans.
        /// </summary>
        public void ClearVLANList()
        {
            // unreserve all VLANs
            foreach (VLan vlan in VlanList)
            {
                vlan.Node.RemoveVLan(vlan);
            }

            VlanList.Clear();
        }

        public void Delete()
        {
            // CleanRelatedObjects is overridden below to call ClearVLANList as well, so the
            // following ClearVLANList call meets an empty list.
            CleanRelatedObjects();
            ClearVLANList();

            BELROBEX.Common.DomainEvents.Unregister(this);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// returns the list of all used vlans
        /// </summary>
        internal List<VLan> VlanList { get; private set; }
        /// <summary>
        /// Gets or sets the vlanID that was choosen by the user or that was automatically choosen by the WizardStep for this service.
        /// </summary>
        public int UsedVID
        {
            // The value -1 stands for a VID not chosen yet: ReserveService then picks a
            // network-wide free one, and ReservePort picks a node-local free one.
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(UsedVIDProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue<int>(typeof(UsedVIDProperty).Name, value, ref result);
            }
        }

        /// <inheritdoc />
        public override Address Address
        {
            get
            {
                // The address combines the database ids of this service and its type handler with
                // the type and service names, and is tagged with the VLAN subtype.
                return Address.CreateServiceAddress(DatabaseId, ServiceTypeHandler.DatabaseId, ServiceType, ServiceName, AddressSubtypes.VLAN);
            }
        }

        protected override ServiceWizardDataHandler CreateServiceDatahandler()
        {
            return new DatahandlerServiceWizardEthernet();
        }

        public override string ServiceType
        {
            get { return VirtualLanServiceType; }
        }

        public static string VirtualLanServiceType
        {
            // The service type string is the class name; VirtualLanWizard registers this class
            // with the owner's service factory.
            get { return typeof (VirtualLan).Name; }
        }

        /// <summary>
        /// Returns all Nodes AND NOT external lan Ports.
        /// </summary>
        public List<INode> AllNodesToReserve
        {
            // Takes candidate nodes from the owning network configurator when there is one,
            // otherwise from the nodes of the VLans already in VlanList. It keeps those in
            // base.AllInvolvedNodes or those that are loop aware. Example: node A is in the base
            // set, B is only loop aware and C is neither, so the result is A and B. AddIfNotInList
            // keeps each node once.
            get
            {
                List<INode> ret = new List<INode>();
                List<INode> allNetworkNodes;
                INetworkConfigurator networkConfigurator = Owner as INetworkConfigurator;
                if (networkConfigurator != null)
                    allNetworkNodes = networkConfigurator.NodeList; // serialized nc: does not contain all nodes...
                else
                {
                    allNetworkNodes = new List<INode>();
                    foreach (VLan vlan in VlanList)
                    {
                        // important, because these nodes do not appear in the getAllInvolvedNodes-List... no easy approach found...
                        allNetworkNodes.Add(vlan.Node);
                    }
                }
                // add all involved nodes to the list.
                foreach (INode node in allNetworkNodes)
                {
                    // base is required here: the AllInvolvedNodes override returns this property,
                    // so an unqualified call would recurse without end.
                    if (base.AllInvolvedNodes.Contains(node))
                    {
                        ret.AddIfNotInList(node);
                    }
                    else if ((node.LoopAware))
                    {
                        ret.AddIfNotInList(node);
                    }
                }
                return ret;
            }
        }

        public override List<INode> AllInvolvedNodes
        {
            get
            {
                // Widens the involved nodes to include loop-aware nodes, so every caller of
                // AllInvolvedNodes also sees nodes that have no ports in the service.
                return AllNodesToReserve;
            }
        }

        /// <summary>
        /// returns the used and reserved VLan on a node. Returns null if the node is not part of the wizard
        /// </summary>
        /// <param name="node"></param>
        /// <returns>null or the VLan that is used on that node</returns>
        public VLan GetUsedVLanForNode(INode node)
        {
            VLan ret = null;
            // The first match wins; the reserve paths call this method before reserving, so a node
            // normally has at most one entry.
            foreach (VLan vlan in VlanList)
            {
                if (vlan.Node == node)
                {
                    ret = vlan;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// A new VirtualLAN is serialized - so use this specific VID from the database.
        /// Called from internal VirtualLAN contructor.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="vid"></param>
        /// <param name="ifTableIndex"></param>
        private void InternalSetUsedVidForNode(INode node, int vid, int ifTableIndex)
        {
            // The VLan is built directly rather than through node.AddVlan, so it is not checked
            // against the node's free VIDs; L2Service links it back to this service.
            VLan vlan = new VLan(node, vid, ifTableIndex, -1);
            vlan.L2Service = this;
            VlanList.Add(vlan);
        }

        /// <summary>
        /// Returns the used vlan ID for a given element or -1 if there is not a single node. 
        /// </summary>
        /// <param name="vlanOwner"></param>
        /// <returns></returns>
        public int GetUsedVLanIdForElement(IElementNc vlanOwner)
        {
            int ret = -1;

            // Only nodes carry a VID here; any other element type yields -1.
            INode node = vlanOwner as INode;
            if (node != null)
            {
                ret = GetUsedVLanForNode(node).VID;
            }
            return ret;
        }

        /// <summary>
        /// Checks if a port can be inserted.
        /// That means for this service, that the port IS A IVLAnEndpoint and that the port is not available.
        /// </summary>
        /// <typeparam name="TPortType">port class</typeparam>
        /// <param name="port">port to check</param>
        /// <param name="result">result object to add error codes if the port is not available.</param>
        /// <returns>bool value if the port can be inserted in the service</returns>
        public override bool IsAllowedPortToInsert<TPortType>(INCPort port, ref MethodResult result)
        {
            // The base checks run first; this rule can only turn true into false, and ports that
            // are not IVLanConnectedPort keep the base verdict.
            bool ret = base.IsAllowedPortToInsert<TPortType>(port, ref result);

            // Rule: Only IVLanEndpoints can be added!
            IVLanConnectedPort vlanPort = port as IVLanConnectedPort;
            if (vlanPort != null)
            {
                if (!vlanPort.IsVirtualLanEndPort)
                {
                    // 81 - m_virtualLanConnectionPort_only_ports_allow_selection
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalPortToAdd, new object[] { port }));
                    ret = false;
                }
            }
            return ret;
        }

        public override void ReserveExternalLan(IConnection connection, ref MethodResult result)
        {
            // Only connections that belong to this service are handled; each connected node
            // without a VLan gets UsedVID reserved, and nodes that already hold one keep it.
            if (ConnectionList.Contains(connection))
            {
                foreach (Node node in connection.ConnectedNodes)
                {
                    if (GetUsedVLanForNode(node) == null)
                    {
                        int vlan = UsedVID;
                        Reserve(node, vlan, ref result);
                    }
                }
            }
        }

        public override void UnreserveVLan(VLan vlan)
        {
            // Base unreserve runs first; the VLan is dropped from VlanList only if it belongs to
            // this service, and its L2Service is then cleared.
            base.UnreserveVLan(vlan);

            if (vlan.L2Service == this)
            {
                VlanList.Remove(vlan);
                vlan.L2Service = null;
            }
        }

        /// <summary>
        /// Returns the used VLan ID of the used VLan for a node in this service.
        /// </summary>
        /// <param name="node">node to get vlanId for</param>
        /// <returns>-1 (error), or Node.BridgeVid = 1 or a user-specified value</returns>
        public int GetVlanIdForNode(INode node)
        {
            return GetUsedVLanForNode(node).VID;
        }

        public override bool NeedsQoS
        {
            get { return false; }
        }

        /// <summary>
        /// A node is reserved once, no matter how many of its ports are in the service. If UsedVID
        /// is still -1, the node is asked for a free VID of its own, so different nodes can end up
        /// with different VIDs; if that lookup fails, nothing is reserved.
        /// </summary>
        protected override void ReservePort(INCPort port, ref MethodResult result)
        {
            if (GetUsedVLanForNode(port.Node) == null)
            {
                Node node = port.Node as Node;
                int vlan = UsedVID;
                if (vlan == -1)
                {
                    vlan = node.FindFreeVid(ref result);
                }
                if (result.Success)
                    Reserve(node, vlan, ref result);
            }
        }

        public override void ReserveNode(INode node, ref MethodResult result)
        {
            if (GetUsedVLanForNode(node) == null)
            {
                // Unlike ReservePort, UsedVID is passed on as it is with no free-VID fallback;
                // Reserve then validates it.
                Reserve(node, UsedVID, ref result);
            }
        }

        public override void CleanRelatedObjects()
        {
            base.CleanRelatedObjects();
            // All VLANs are released after the base cleanup.
            ClearVLANList();
        }

        public override IServiceScenarioCreator GetScenarioCreator()
        {
            // The scenario creator is resolved from the IoC container, with this service passed
            // under the key "service".
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("service", this);

            return IoContainer.Container.GetInstanceOf<IServiceScenarioCreator>(parameters);
        }

        /// <summary>
        /// Adds a VLan with the given VID to the node and links it back to this service; an invalid
        /// VID adds an illegalVID error and nothing is added. Any error in result, whether new or
        /// passed in, keeps the VLan out of VlanList, so callers check Success after each call.
        /// </summary>
        private void Reserve(INode node, int vid, ref MethodResult result)
        {
            VLan vlan = null;

            if (VLan.IsValidVid(vid))
            {
                vlan = node.AddVlan(vid, ref result, false);
                if (result.Success)
                {
                    vlan.L2Service = this;
                }

            }
            else
            {
                // 80 - m_INVALID_VID_%1%
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalVID, new object[] { vid }));
            }

            if (result.Success)
            {
                VlanList.Add(vlan);
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Node {0} --> VID {1}", node.ToString(), vlan.VID);
            }
        }

        private void UnreserveNode(INode node)
        {
            // Removes the node's VLan from the node and then, through UnreserveVLan, from this
            // service; a node without one is left alone.
            VLan vlan = GetUsedVLanForNode(node);
            if (vlan != null)
            {
                vlan.Node.RemoveVLan(vlan);
                UnreserveVLan(vlan);
            }
        }

        protected override void UnreservePort(INCPort port)
        {
            // The node is released only when the removed port was its last one: the node's
            // inserted ports and connection ports are gathered and the port itself is taken out,
            // and a count of zero triggers UnreserveNode. Example: for a node with ports P1 and P2
            // in the service, removing P1 keeps its VLan and removing P2 next releases it.
            List<INCPort> inservicePorts = GetInsertedPorts(port.Node, true);
            inservicePorts.AddRange(GetConnectionPortsInNode(port.Node)); // Connection ports are not included...
            inservicePorts.Remove(port);
            if (inservicePorts.Count == 0)
            {
                UnreserveNode(port.Node);
            }
        }

        public override bool IsValidService(ref MethodResult result)
        {
            // The VID check runs even when the base validation failed, so both kinds of error can
            // be reported together.
            bool ret = base.IsValidService(ref result);

            if (!VLan.IsValidVid(UsedVID))
            {
                ret = false;
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalVID, new object[] { UsedVID }));
            }

            return ret;
        }

        public override void ReserveService(ICollection<INode> nodeList, ref MethodResult result)
        {
            base.ReserveService(nodeList, ref result);

            if (result.Success)
            {
                // Only when the base reservation succeeded is an unset UsedVID replaced by a VID
                // that is free across the network, which is then reserved network-wide.
                if (UsedVID == -1)
                {
                    // -1 means that it is not intialized - this is done by the wizardstep... should be changed.
                    UsedVID = VLan.FindFreeNetworkVID();
                    VLan.ReserveNetworkVID(UsedVID);
                }
            }

            // Every node must have UsedVID free; the first node that does not adds vidNotAvailable
            // with the VID and the node address, and the check stops there.
            if (UsedVID != -1)
            {
                // check if all nodes have a free VID
                foreach (Node node in nodeList)
                {
                    if (!node.IsFreeVid(UsedVID))
                    {
                        // 32 - m_VID_NOT_AVAILABLE_%1%_NODE_%2%
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.vidNotAvailable, new object[] { UsedVID, node.Address }));
                        break;
                    }
                }
            }

            // reserve all VLANs
            if (result.Success)
            {
                // Ports are reserved first; then any node still without a VLan, such as a node
                // with no service ports, gets UsedVID directly. A failure breaks the port loop,
                // and in the node loop a failure returns at once.
                foreach (INCPort port in AllInvolvedPorts)
                {
                    ReservePort(port, ref result);
                    if (!result.Success)
                        break;
                }

                foreach (Node node in nodeList)
                {
                    if (GetUsedVLanForNode(node) == null)
                    {
                        Reserve(node, UsedVID, ref result);
                        if (!result.Success)
                            return;
                    }
                }
            }

        }

        public Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> LoadService()
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Loading service {0}", ServiceName);

            Stopwatch sw = Stopwatch.StartNew();
            Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> result = new Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>>();

            // Loads each node that holds a VLan of this service and collects every scenario result
            // it returns, keyed by that node.
            foreach (VLan vlan in VlanList)
            {
                Node node = vlan.Node;
                var scenarios = node.LoadNode(true, new Cookie());
                foreach (KeyValuePair<Scenario, MethodResult> kvp in scenarios)
                {
                    result.Add(node, kvp);
                }
            }

            sw.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Load service {0} ready! {1} scenarios", this, result.Count);

            return result;
        }

        public Dictionary<Node, KeyValuePair<Scenario, MethodResult>> UnloadService()
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Unloading service {0}", ServiceName);

            Stopwatch sw = Stopwatch.StartNew();
            Dictionary<Node, KeyValuePair<Scenario, MethodResult>> result = new Dictionary<Node, KeyValuePair<Scenario, MethodResult>>();

            // Scenarios are gathered as in LoadService, by calling LoadNode on each node that
            // holds a VLan, and the elapsed time is logged.
            foreach (VLan vlan in VlanList)
            {
                Node node = vlan.Node;
                var scenarios = node.LoadNode(true, new Cookie());
                foreach (KeyValuePair<Scenario, MethodResult> kvp in scenarios)
                {
                    result.Add(node, kvp);
                }
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Unload VirtualLan {0} ready! Total time: {1}ms. Result = {2}", ServiceName, sw.ElapsedMilliseconds, result);

            return result;
        }

        public ICollection<INode> GetAllRstpInvolvedNodes()
        {
            List<INode> result = new List<INode>();

            // The RSTP-involved nodes are the nodes holding one of this service's VLans; null
            // nodes are skipped and each node appears once.
            foreach (VLan vlan in VlanList)
            {
                if (vlan.Node != null)
                {
                    result.AddIfNotInList(vlan.Node);
                }
            }

            return result;
        }

        #region serialization

        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Serializing virtual LAN {0}", this);

            Stopwatch stopWatch = Stopwatch.StartNew();

            // result is reset to OK, so errors passed in by the caller are dropped before the base
            // serialization.
            result = MethodResult.OK;
            base.Serialize(database, transactionId, ref result);

            if (result.Success)
            {
                List<int> vlanDbIds = new List<int>();
                // Each VLan is saved and its database id collected; the loop stops at the first
                // failure, and the id of the VLan that failed is still collected.
                foreach (VLan vlan in VlanList)
                {
                    vlan.Serialize(database, transactionId, ref result);
                    vlanDbIds.Add(vlan.DatabaseId);
                    if (!result.Success)
                        break;
                }

                // Remove Vlans that are in the database, but no longer used by the service.
                ICollection<Belrobex_Vlan> vlansInDatabase = database.GetVlansByService(transactionId, DatabaseId, ref result);
                foreach (Belrobex_Vlan vlan in vlansInDatabase)
                {
                    // Stored rows for this service whose id was not just written are deleted.
                    // Example: the database holds 5, 6 and 7 and the saved VLans have ids 5 and 7,
                    // so row 6 is deleted.
                    if (vlanDbIds.Contains(vlan.Vlan_Id) == false)
                    {
                        database.DeleteVlan(transactionId, vlan.Vlan_Id, ref result);
                    }
                }
            }

            stopWatch.Stop();

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Serialization  of VirtualLan {0} end: result = {1}; time = {2}ms", this, result, stopWatch.ElapsedMilliseconds);

        }

        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserializing VirtualLan (id={0})", DatabaseId);

            // deserialize base class
            base.Deserialize(database, ref result);

            if (result.Success)
            {
                ICollection<Belrobex_Vlan> vlans = database.GetVlansByService(-1, DatabaseId, ref result);

                if (result.Success)
                {
                    foreach (Belrobex_Vlan dbVlan in vlans)
                    {
                        VLan networkVLan = null;

                        // Each stored row is matched to an already deserialized node and that
                        // node's VLan with the same database id. The VLan objects are reused
                        // rather than created here, so the owning nodes have to be deserialized
                        // first.
                        Node owner = Owner.FindElementByDatabaseId<Node>(dbVlan.Belrobex_Networkelement, deserializationInfo, database);
                        if (owner != null)
                        {
                            networkVLan = owner.FindVLanByDatabaseID(dbVlan.Vlan_Id);
                        }

                        // A missing node or VLan adds a deserialization error with the row id and
                        // stops the loop; VLans matched before it stay in VlanList.
                        if (networkVLan == null)
                        {
                            // 43 - m_missingElementInDeserializationProcess_%1%
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, new object[] { dbVlan.Vlan_Id }));
                            break;
                        }

                        networkVLan.L2Service = this;

                        VlanList.Add(networkVLan);
                    }
                }
                
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Deserializing VirtualLan {0} end: result = {1}", this, result);
        }


        public override List<IElementNc> PrepareForDeletion(ref MethodResult result)
        {
            List<IElementNc> ret = base.PrepareForDeletion(ref result);

            // External LANs connected to this service that carry its VID are reset to VID 1 and
            // added to the returned list along with the base elements.
            foreach (IConnection connection in ConnectionList)
            {
                ExternalLan lan = connection as ExternalLan;
                if (lan != null)
                {
                    if (lan.Vid == UsedVID)
                    {
                        lan.Vid = 1;
                        ret.Add(lan);
                    }
                }
            }
            return ret;
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // Only a service with a database id other than -1 is removed: its VLans are
            // unserialized first, and the service row is deleted only if all of them succeeded.
            if (DatabaseId != -1)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Unserializing virtual lan {0}...", this);

                Stopwatch sw = Stopwatch.StartNew();

                foreach (VLan vlan in VlanList)
                {
                    vlan.Unserialize(database, transactionId, ref result);
                    if (!result.Success)
                        break;
                }

                if (result.Success)
                {
                    database.DeleteService(transactionId, DatabaseId, ref result);
                }

                sw.Stop();

                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Unserializing virtual lan {0} completed: result = {1}. Time in method: {2}ms.", this, result, sw.ElapsedMilliseconds);
            }
        }
        #endregion
        #region monitoring

        /// <inheritdoc/>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            // Collects identifiers for each VLAN-capable node's VLAN id, IP address and IP
            // routing, and for each involved port on such a node its port type, accepted frames
            // and PVID.
            VirtualLanMonitoringData data = new VirtualLanMonitoringData();

            VirtualLanMonitoringDataHandler dataHandler = new VirtualLanMonitoringDataHandler(data);

            // base.AllInvolvedNodes is used, so loop-aware nodes without service ports are not
            // included.
            foreach (Node node in base.AllInvolvedNodes)
            {
                // get all relevant data from node
                IVLanEnabledNode vlanNode = node as IVLanEnabledNode;
                if (vlanNode != null)
                {
                    VLan vlan = GetUsedVLanForNode(node);
                    // The node's VLan supplies the VID and interface table index that address the
                    // per-VLAN properties.
                    FullPropertyIdentifier vlanIdMon = vlanNode.GetVLANIdMonitoringProperty(vlan.VID, vlan.IFTableIndex);
                    FullPropertyIdentifier ipAddressMon = vlanNode.GetIPAddressMonitoringProperty(vlan.VID, vlan.IFTableIndex);
                    FullPropertyIdentifier ipRoutingMon = vlanNode.GetIPRoutingMonitoringProperty();

                    dataHandler.AddNode(node.Address, vlanIdMon, ipAddressMon, ipRoutingMon);
                }
            }

            // collect port data
            foreach (INCPort port in AllInvolvedPorts)
            {
                IVLanEnabledNode vlanNode = port.Node as IVLanEnabledNode;
                if (vlanNode != null)
                {
                    FullPropertyIdentifier portTypeMon = vlanNode.GetPortTypeMonitoringProperty(port);
                    FullPropertyIdentifier acceptedFramesMon = vlanNode.GetAcceptedFramesMonitoringProperty(port);
                    FullPropertyIdentifier pvidMon = vlanNode.GetPVIDMonitoringProperty(port);

                    dataHandler.AddPort(port.Address, portTypeMon, acceptedFramesMon, pvidMon);
                }
            }

            return data;
        }



        #endregion monitoring
        protected internal override void CopyToMeasuredElement(IElementNc copy, IElementNc element, INetworkElementContainer neContainer)
        {
            // Copies this service's VLan on the given node into the copy. The node with the same
            // address in the target container gets a new VLan with the same VID and both interface
            // table indexes, and that VLan joins the copy's list. Nothing is added when the copy
            // is not a VirtualLan or the node is absent from the container.
            INode node = element as INode;
            base.CopyToMeasuredElement(copy, node, neContainer);

            VirtualLan vlanCopy = copy as VirtualLan;

            INode foundNode = neContainer.FindNetworkElement<INode>(node.Address);
            VLan foundVLan = GetUsedVLanForNode(node);

            if (vlanCopy != null && foundNode != null)
            {
                MethodResult result = MethodResult.OK;
                VLan tmpVlan = foundNode.AddVlan(foundVLan.VID, ref result, false);
                tmpVlan.IFTableIndex = foundVLan.IFTableIndex;
                tmpVlan.IFMplsTableIndex = foundVLan.IFMplsTableIndex;

                vlanCopy.VlanList.Add(tmpVlan);
            }
        }

        public bool Handle(INodeLoopAwarenessChanged domainEvent)
        {
            // A node that becomes loop aware is reserved if it has no VLan yet; a node that stops
            // being loop aware is released only if the base service does not involve it. Errors in
            // result are not passed on, and true is always returned.
            if (domainEvent.LoopAware)
            {
                MethodResult result = MethodResult.OK;
                if (GetUsedVLanForNode(domainEvent.Node) == null)
                {
                    ReserveNode(domainEvent.Node, ref result);
                }
            }
            else
            {
                // If node is no longer relevant, unreserve the vlan... else, keep vlan.
                if (!base.AllInvolvedNodes.Contains(domainEvent.Node))
                {
                    if (GetUsedVLanForNode(domainEvent.Node) != null)
                    {
                        UnreserveNode(domainEvent.Node);
                    }
                }
            }
            return true;
        }

        #endregion Public Methods

    }
}
