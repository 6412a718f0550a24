/*
 * A RAPS service built on VlanService that adds a ring id and a per-pseudowire maintenance id
 * dictionary, with keys of the form "tunnelId_pseudowireId". ReserveService first does the base
 * reservation, then gives each connected node L2CP row ids from the unique-range handler under the
 * service Guid. Next it generates maintenance ids and reserves them with the reservation manager
 * under a per-instance Guid. Deserialize re-registers the stored L2CP ids and re-reserves the
 * maintenance ids. Deletion and disposal release the maintenance ids, and CleanRelatedObjects
 * releases the L2CP ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using static BELROBEX.Common.Logging;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.UniqueRanges;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class ServiceRaps : VlanService, IServiceRaps
    {
        /// <summary>
        /// Created once per instance and used as the owner of every maintenance-id reservation, so
        /// UnReserveMaintenanceIds releases what ReserveMaintenanceIds reserved under it. L2CP ids
        /// use the service Guid instead.
        /// </summary>
        readonly Guid myNonChagingGuid = Guid.NewGuid();

        #region Properties
        /// <summary>
        /// Called from both constructors. MaintenanceIdProperty is a list property whose contents
        /// MaintenanceIds reads and writes as a string-to-int dictionary.
        /// </summary>
        private void InitPropertiesServiceRaps()
        {
            AddProperty(new GenericNCProperty<int>(this, new RingIdProperty(), false));
            AddProperty(new GenericNCListProperty<string>(this, new MaintenanceIdProperty()));
        }

        private class RingIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 1;
            }
        }

        public class MaintenanceIdProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "";
            }
        }

        /// <summary>
        /// Both L2CP row ids default to 0, which UpdateL2cpRowIds treats as not yet assigned.
        /// </summary>
        private class L2CPRowId1Property : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        private class L2CPRowId2Property : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }
        #endregion Properties

        #region Constructor, Init
        /// <summary>
        /// Only a service created by name sets the expected port count to 0; the database-id
        /// constructor does not.
        /// </summary>
        public ServiceRaps(Interface.INetworkElementContainer nc, string serviceName)
            : base(nc, serviceName)
        {
            InitPropertiesServiceRaps();
            SetExpectedNumberOfPorts(0);
        }

        public ServiceRaps(Interface.INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            InitPropertiesServiceRaps();
        }

        /// <summary>
        /// Adds only the port-count bounds and the QoS priority, without calling
        /// base.InitProperties.
        /// </summary>
        protected override void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new MinNumPortsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new MaxNumPortsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new QosPriorityProperty(), false));
        }
        #endregion Constructor, Init

        /// <summary>
        /// The lookup uses the same key format as the stored dictionary. A missing key is logged as
        /// an error and returns -1, which GenerateMaintenanceIds treats as "no id yet".
        /// </summary>
        public int GetMaintenanceIdForPseudoWire(IPseudoWire pseudoWire)
        {
            string key = GetKeyFromPseudoWire(pseudoWire);
            if (MaintenanceIds.ContainsKey(key))
            {
                return MaintenanceIds[key];
            }
            
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "PseudoWireID[{0}] not found in {1} for {2}", key, String.Join(",", MaintenanceIdsString), ServiceName);
            return -1;
        }

        public override bool AllowUseOfHQosTunnels { get { return true; } }

        protected override ServiceWizardDataHandler CreateServiceDatahandler()
        {
            return new DatahandlerServiceWizardEthernet();
        }

        #region Attributes
        public override string ServiceName
        {
            get
            {
                // If a RingXtranConnection exists, the name comes from the first one's external
                // LAN name plus "_RAPS", so LAN name ring7 gives ring7_RAPS. The setter still
                // writes the base name, which is returned only when no such connection exists.
                var connections = ConnectionList.OfType<RingXtranConnection>();
                if (connections.Any())
                {
                    MethodResult result = MethodResult.OK;
                    return connections.First().GetPropertyValue<string>(typeof(ExternalLanNameProperty).Name, ref result) + "_RAPS";
                }
                else
                {
                    return base.ServiceName;
                }
            }
            set
            {
                base.ServiceName = value;
            }
        }

        public override string ServiceType
        {
            get { return typeof(ServiceRaps).Name; }
        }

        public int RingId
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(RingIdProperty).Name, ref result);
            }
            internal set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue<int>(typeof(RingIdProperty).Name, value, ref result);
            }
        }

        public Dictionary<string, int> MaintenanceIds
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyDictionary<string, int>(typeof(MaintenanceIdProperty).Name, ref result);
            }
            // Private because only GenerateMaintenanceIds replaces the dictionary. After storing
            // it, the same property is read back as a string and logged next to the new pairs.
            private set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyDictionary<string, int>(typeof(MaintenanceIdProperty).Name, value, ref result);
                var old = GetPropertyValue<string>(typeof(MaintenanceIdProperty).Name, ref result);
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "New MaintenanceIds for Service {0}: {1} ({2})", ServiceName, MaintenanceIdsString, old);
            }
        }

        private string MaintenanceIdsString
        {
            // Pairs are written as key->value and joined by ", ", for example "12_3->5, 12_4->6".
            get { return string.Join(", ", MaintenanceIds.Select(kv => kv.Key + "->" + kv.Value)); }
        }

        public override int ServicePriority
        {
            get { return 6; }
        }

        public override bool EnableCrmiCheck { get { return false; } }
        #endregion Attributes

        #region Serialization
        public override List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)
        {
            var properties = base.CreatePropertiesForNetworkElement(propertyContainer, networkElement);

            // Only elements with a generic address get the two L2CP row-id properties, both
            // starting at 0. All other elements get only the base properties.
            if (networkElement.AddressType == AddressType.GenericAddress)
            {
                properties.Add(new GenericNCProperty<int>(propertyContainer, new L2CPRowId1Property(), false));
                properties.Add(new GenericNCProperty<int>(propertyContainer, new L2CPRowId2Property(), false));
            }

            return properties;
        }        

        private void GenerateMaintenanceIds(ref MethodResult result)
        {
            // Existing ids are reused when the dictionary is non-empty and every current
            // pseudowire already has an entry. Each lookup that misses during this check also logs
            // an error.
            if(MaintenanceIds.Any() && Pseudowires.All(pw => GetMaintenanceIdForPseudoWire(pw) != -1))
            {
                // IDs of pseudowires that are no longer part of the service are dropped.
                if (MaintenanceIds.Count != Pseudowires.Count)
                {
                    // Example: stored keys 1_1, 1_2 and 2_1 against current pseudowires 1_1 and
                    // 2_1 give counts 3 and 2, so the dictionary is rebuilt with only 1_1 and 2_1
                    // and their old ids.
                    MaintenanceIds = Pseudowires.ToDictionary(pw => GetKeyFromPseudoWire(pw), pw => GetMaintenanceIdForPseudoWire(pw));
                }
                return;
            }

            // Otherwise all ids are assigned anew. Without a reservation manager, MaintenanceIds
            // is left unchanged.
            var reservationManager = Owner.GetReservationManager(Interface.ReservationManagerTypes.RapsMaintenanceIdManager);
            if (reservationManager != null)
            {
                Dictionary<string, int> maintIds = new Dictionary<string, int>();

                foreach (var pw in Pseudowires)
                {
                    // One id is requested between the pseudowire's end nodes, and the ids already
                    // chosen earlier in this loop are passed along.
                    List<int> maintId = reservationManager.FindAvailableLabels(pw.SourceNode, pw.DestinationNode, 1, maintIds.Values);
                    // If any pseudowire gets no id, an error is added and the ids chosen so far
                    // are discarded, so MaintenanceIds stays as it was.
                    if (maintId.Count != 1)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.RapsMaintenanceIdsNotFfound, Address, pw.SourceNode, pw.DestinationNode));
                        return;
                    }
                    maintIds.Add(GetKeyFromPseudoWire(pw), maintId[0]);
                }
                MaintenanceIds = maintIds;
            }
        }

        public override List<IElementNc> PrepareForDeletion(ref MethodResult result)
        {
            // Maintenance ids are released before the base deletion runs.
            UnReserveMaintenanceIds();
            return base.PrepareForDeletion(ref result);
        }

        private string GetKeyFromPseudoWire(IPseudoWire pw)
        {
            // Tunnel 12 with pseudowire 3 gives "12_3". Every read and write of MaintenanceIds
            // must use this same format.
            return pw.UsedLSP.TunnelID + "_" + pw.PseudowireID;
        }

        private void UnReserveMaintenanceIds()
        {
            // The null-conditional calls let this run when there is no reservation manager; the
            // log then shows an empty id list.
            var ids = Owner.GetReservationManager(Interface.ReservationManagerTypes.RapsMaintenanceIdManager)?.UnreserveLabels(myNonChagingGuid);
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "UnReserve MaintIds({0}) for PW({1}) --> Guid={2}", ids?.ToCommaSeparatedString(), Address, myNonChagingGuid);
        }

        private void ReserveMaintenanceIds(ref MethodResult result)
        {
            // Unless the service is measured, every pseudowire needs an id before anything is
            // reserved. ReserveService calls this even after GenerateMaintenanceIds has failed,
            // and a count mismatch adds a second error and reserves nothing.
            if (!IsMeasured && (MaintenanceIds.Count != Pseudowires.Count))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RapsMaintenanceIdGenerationError, Address, MaintenanceIds.Count, Pseudowires.Count));
                return;
            }
            var reservationManager = Owner.GetReservationManager(Interface.ReservationManagerTypes.RapsMaintenanceIdManager);
            if (reservationManager != null)
            {
                foreach (var pw in Pseudowires)
                {
                    // Each pseudowire reserves its single id between its own end nodes under the
                    // instance Guid. The first failure stops the loop, and reservations already
                    // made are kept.
                    List<int> ids = new List<int> { GetMaintenanceIdForPseudoWire(pw) };
                    reservationManager.ReserveLabels(myNonChagingGuid, pw.SourceNode, pw.DestinationNode, ids, ref result);
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Reserve MaintIds({0}) for PW({1}) --> Guid={2}: Result={3}", ids.ToCommaSeparatedString(), Address, myNonChagingGuid, result);
                    if (!result.Success)
                    {
                        return;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Ids are released only on explicit disposal, and only once, because IsDisposed is set
            // after the base call.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    UnReserveMaintenanceIds();
                }

                base.Dispose(disposing);
                IsDisposed = true;
            }
        }
        #endregion Serialization

        #region public
        public override void ReserveService(ICollection<INode> nodeList, ref MethodResult result)
        {
            // Order matters: the base reservation runs first, then the L2CP row ids, and
            // maintenance ids are generated before they are reserved, because reservation reads
            // MaintenanceIds.
            base.ReserveService(nodeList, ref result);
            UpdateL2cpRowIds();

            GenerateMaintenanceIds(ref result);
            ReserveMaintenanceIds(ref result);
        }

        public override void CleanRelatedObjects()
        {
            // Releases the L2CP ids that UpdateL2cpRowIds and Deserialize hold under the service
            // Guid.
            UniqueRangeHandler.Handler.ReleaseOwnedIds(UniqueRangeHandler.L2CP_RANGE, Guid);
            base.CleanRelatedObjects();
        }

        public override IServiceScenarioCreator GetScenarioCreator()
        {
            // The scenario creator is resolved from the container, with this service passed as the
            // "service" argument.
            return IoContainer.Container.GetInstanceOf<IServiceRapsScenarioCreator>(new Dictionary<string, object> { { "service", this } });
        }

        protected override void UnreservePort(INCPort port)
        {
            // no action needed, since there are no VLANs to free in case of RAPS
        }

        public override List<INode> GetInvolvedNodesToLoad()
        {
            List<INode> nodes = new List<INode>();

            // Nodes from all connections are collected, and a node shared by several connections
            // is added once.
            foreach (IConnection con in ConnectionList)
            {
                foreach (INode node in con.GetInvolvedNodesToLoad())
                {
                    nodes.AddIfNotInList(node);
                }
            }
            return nodes;
        }

        public bool IsLspNode(INode node)
        {
            // A node with no pseudowire counts as an LSP node, one with exactly one pseudowire
            // counts as interconnected, and a node with two or more is neither.
            return GetPseudoWiresForNode(node).Count == 0;
        }

        public bool IsInterconnectedNode(INode node)
        {
            return GetPseudoWiresForNode(node).Count == 1;
        }

        public void UpdateL2cpRowIds()
        {
            foreach (IConnection con in ConnectionList)
            {
                foreach (INode node in con.ConnectedNodes)
                {
                    // general case (access)
                    if (!IsInterconnectedNode(node))
                    {
                        List<int> rowIds = GetL2cpRowIdsForNode(node);
                        // New ids are requested only while the first row id is still 0, so ids
                        // already assigned are kept across repeated reservations.
                        if (!rowIds.Any() || (rowIds[0] == 0))
                        {
                            // get new unique ones
                            List<int> uniqueIds = UniqueRangeHandler.Handler.RetrieveUniqueIdsForNode(UniqueRangeHandler.L2CP_RANGE, node, Guid, 2);
                            // If the handler returns null or fewer ids than requested, the node
                            // keeps its zeros and no error is recorded.
                            if ((uniqueIds != null) && (uniqueIds.Count == 2))
                            {
                                SetL2cpRowIdsForNode(node, uniqueIds[0], uniqueIds[1]);
                            }
                        }
                    }
                    // special case (inter connected lsps)
                    else
                    {
                        List<int> rowIds = GetL2cpRowIdsForInterConnectedNode(node);
                        if (!rowIds.Any() || (rowIds[0] == 0))
                        {
                            // get new unique ones
                            List<int> uniqueIds = UniqueRangeHandler.Handler.RetrieveUniqueIdsForNode(UniqueRangeHandler.L2CP_RANGE, node, Guid, 1);
                            if ((uniqueIds != null) && (uniqueIds.Count == 1))
                            {
                                SetL2cpRowIdsForInterConnectedNode(node, uniqueIds[0]);
                            }
                        }
                    }
                }
            }
        }

        private void SetL2cpRowIdsForNode(INode node, int rowId1, int rowId2)
        {
            MethodResult result = MethodResult.OK;

            // These write the per-node properties added by CreatePropertiesForNetworkElement.
            SetPropertyValue<int>(node, typeof(L2CPRowId1Property).Name, rowId1, ref result);
            SetPropertyValue<int>(node, typeof(L2CPRowId2Property).Name, rowId2, ref result);
        }

        private void SetL2cpRowIdsForInterConnectedNode(INode node, int rowId1)
        {
            MethodResult result = MethodResult.OK;

            SetPropertyValue<int>(node, typeof(L2CPRowId1Property).Name, rowId1, ref result);
        }

        /// <summary>
        /// Returns [rowId1, rowId2], where 0 means unassigned.
        /// </summary>
        public List<int> GetL2cpRowIdsForNode(INode node)
        {
            List<int> list = new List<int>();
            MethodResult result = MethodResult.OK;

            list.Add(GetPropertyValue<int>(node, typeof(L2CPRowId1Property).Name, ref result));
            list.Add(GetPropertyValue<int>(node, typeof(L2CPRowId2Property).Name, ref result));

            return list;
        }

        public List<int> GetL2cpRowIdsForInterConnectedNode(INode node)
        {
            List<int> list = new List<int>();
            MethodResult result = MethodResult.OK;

            list.Add(GetPropertyValue<int>(node, typeof(L2CPRowId1Property).Name, ref result));

            return list;
        }

        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);

            // For a non-measured service, stored L2CP ids are re-registered with the range handler
            // under the service Guid. The getters always return lists of fixed length, so the
            // count checks pass and unassigned zeros are passed on too.
            if (result.Success && !IsMeasured)
            {
                // set L2CP unique ids
                foreach (IConnection con in ConnectionList)
                {
                    foreach (INode node in con.ConnectedNodes)
                    {
                        // general case (access)
                        if (!IsInterconnectedNode(node))
                        {
                            List<int> rowIds = GetL2cpRowIdsForNode(node);
                            if (rowIds != null && rowIds.Count == 2)
                            {
                                UniqueRangeHandler.Handler.ReserveUsedIdsForNode(UniqueRangeHandler.L2CP_RANGE, node, Guid, rowIds);
                            }
                        }
                        // special case (inter connected lsps)
                        else
                        {
                            List<int> rowIds = GetL2cpRowIdsForInterConnectedNode(node);
                            if (rowIds != null && rowIds.Count == 1)
                            {
                                UniqueRangeHandler.Handler.ReserveUsedIdsForNode(UniqueRangeHandler.L2CP_RANGE, node, Guid, rowIds);
                            }
                        }
                    }
                }
            }

            if (result.Success)
            {
                // Maintenance ids are reserved on every successful load, and for a measured
                // service the count check in ReserveMaintenanceIds is skipped.
                ReserveMaintenanceIds(ref result);
            }
        }
        #endregion public


        public override bool SupportsMonitoring => false;

        public override void FindVlans(ref MethodResult result)
        {
            // Only the first connection's nodes are used, each cast to IMPLSNode.
            var nodes = ConnectionList[0].ConnectedNodes.Cast<IMPLSNode>().ToList();

            // If any node lacks a positive VLAN id, one VLAN free on all nodes is picked and set
            // on every node, including nodes that already had one.
            if (nodes.Any(node => GetVlanIdForElement(node) <= 0))
            {
                var ranges = nodes.Select(node => node.ServiceVlanIndices).ToList();
                var vlan = IndexRange.GetNextSharedAvailable(ranges);

                // -1 means no VLAN is free on all the nodes. An error is added and no node is
                // changed.
                if (vlan == -1)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.noFreeVlanIdsFound));
                    return;
                }

                foreach (var node in nodes)
                {
                    SetAutoVlan(node, vlan);
                }
            }
        }
    }
}
