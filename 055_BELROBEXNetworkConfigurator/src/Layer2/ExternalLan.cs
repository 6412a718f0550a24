/*
 * Models an external LAN cloud, a connection that joins ports on different nodes and carries a
 * trunking mode, a default VLAN ID, a bandwidth and a creation state as named properties.
 * CreateCloud checks a proposed port list, builds either an AccessExternalLan or an ExternalLan,
 * and registers the new connection on each port. Serialize writes the connection and its ports
 * inside a database transaction, but only while Dirty is set, and unlinks stored ports that are no
 * longer in the list. Deserialize reloads the base data and then reattaches ports found by
 * database id. Each property is stored and looked up under the name of its implementation class.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Interface;
using System.Collections.Generic;
using System;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System.Diagnostics;

namespace BELROBEX.NetworkConfigurator.Layer2
{
    public class ExternalLan : NCConnection
    {
        /// <summary>
        /// Stored as an int by TrunkingProperty; Trunking is true for All and Tagged and false only
        /// for AdmitOnlyUntaggedAndPriorityTagged.
        /// </summary>
        public enum TrunkingMode
        {
            All = 1,
            Tagged = 2,
            AdmitOnlyUntaggedAndPriorityTagged = 3
        }

        /// <summary>
        /// The default mode is the non-trunking one, so a new LAN reports Trunking as false unless
        /// another mode is passed in.
        /// </summary>
        public const TrunkingMode DEFAULT_PROPNAME_TRUNKINGMODE = TrunkingMode.AdmitOnlyUntaggedAndPriorityTagged;
        public const int DEFAULT_PROPNAME_VID = 1;

        public class TrunkingProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)DEFAULT_PROPNAME_TRUNKINGMODE;
            }                    

            /// <summary>
            /// The value argument itself is not inspected here; only the owner decides. Any change
            /// is refused when the owner is not an ExternalLan or when at least one service already
            /// uses it.
            /// </summary>
            public override void ValidateValue(int value, ref MethodResult result)
            {
                ExternalLan externalLan = Owner as ExternalLan;
                if ((externalLan == null) || (externalLan.ConnectedServices.Count > 0))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotChangeTrunkingValueForUsedExternalLan));
                }
            }
        }

        public class DefaultVlanIDProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_VID;
            }
        }

        #region Constructor

        /// <summary>
        /// Errors are collected in result rather than thrown, and null is returned whenever any
        /// check failed. The checks cover a duplicate name, an empty list, port availability,
        /// compatibility with connectionType, pairwise compatibility and distinct nodes. Example:
        /// ports A and B on the same node give a portNotCompatible error for the pair, the same
        /// code used for incompatible ports. trunking and vid are passed on only for non-access
        /// types.
        /// </summary>
        public static IConnection CreateCloud(INetworkElementContainer nc, string cloudName, NCDefinitions.ConnectionTypes connectionType, ICollection<INCPort> portList, TrunkingMode trunking, out MethodResult result, int vid = DEFAULT_PROPNAME_VID)
        {
            // result is an out parameter, so it starts fresh and holds only the errors found in
            // this call.
            result = MethodResult.OK;

            if (nc.FindElement<IConnection>(Address.CreateExternalLanAddress(cloudName)) != null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.externalLanAlreadyExists, cloudName));
            }

            if (portList.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotCreateEmptyCloud));
            }

            foreach (INCPort port in portList)
            {
                if (!port.IsAvailable)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.portAlreadyConnected, port.ToString()));
                }
                else
                {
                    if (!port.IsCompatibleWith(connectionType))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotCompatibleWithExternalLanType, port.ToString(), connectionType.ToString()));
                    }
                }

                // Every ordered pair is compared. ReferenceEquals skips comparing a port with
                // itself, which would otherwise always match on Node.
                foreach (INCPort otherPort in portList)
                {
                    if (!ReferenceEquals(port, otherPort) && (port.IsCompatibleWith(otherPort) == false))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotCompatible, port.ToString(), otherPort.ToString(), connectionType.ToString()));
                    }

                    if (!ReferenceEquals(port, otherPort) && (port.Node == otherPort.Node))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotCompatible, port.ToString(), otherPort.ToString(), connectionType.ToString()));
                    }
                }
                
                // Stops after the first port whose checks left result unsuccessful; an earlier
                // name or empty-list error also ends the loop after the first port.
                if (result.Success == false)
                {
                    break;
                }
            }

            IConnection createdCloud = null;

            if (result.Success)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Constructing cloud {0}", cloudName);

                if (connectionType == NCDefinitions.ConnectionTypes.AccessExternalLan)
                {
                    createdCloud = new AccessExternalLan(nc, cloudName, connectionType, portList);
                }
                else
                {
                    createdCloud = new ExternalLan(nc, cloudName, connectionType, trunking, portList, vid);
                }
                
                // Each port is given a reference back to the new cloud only after all checks
                // passed, so ports are left unchanged on failure.
                foreach (INCPort port in portList)
                {
                    port.AddConnection(createdCloud);
                }
            }
            else
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Cannot create cloud '{0}': {1}", cloudName, result);
            }

            return createdCloud;
        }

        /// <summary>
        /// Registers the properties without a name or ports. The database-id constructor and
        /// GetMeasuredCopy use it, and values are filled in later.
        /// </summary>
        private ExternalLan(INetworkElementContainer nc)
            : base(nc)
        {
            InitProperties();
        }

        /// <summary>
        /// The accessors below find these properties by typeof(...).Name, so each property they use
        /// must be registered here before any getter or setter runs.
        /// </summary>
        private void InitProperties()
        {
           
            AddProperty(new GenericNCProperty<int>(this, new TrunkingProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new BandwidthProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new DefaultVlanIDProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new CreationStateProperty(), false));
        }

        /// <summary>
        /// InitProperties must run before the two assignments, because the setters look up
        /// properties that it registers. The AcceptableFrameTypes setter also raises a
        /// property-changed notification when its set succeeds.
        /// </summary>
        internal ExternalLan(INetworkElementContainer nc, string cloudName, NCDefinitions.ConnectionTypes externallanType, TrunkingMode trunking, IEnumerable<INCPort> portList, int vid = DEFAULT_PROPNAME_VID)
            : base(nc, cloudName, externallanType, portList)
        {
            InitProperties();
            AcceptableFrameTypes = trunking;
            Vid = vid;
        }

        /// <summary>
        /// Properties keep their defaults until Deserialize loads the stored data for this id.
        /// </summary>
        public ExternalLan(INetworkElementContainer nc, int databaseId)
            : this(nc)
        {
            DatabaseId = databaseId;
        }
        #endregion

        #region public properties

        /// <summary>
        /// The local result is discarded, so get or set errors never reach the caller. Unlike Vid,
        /// this setter does not set Dirty itself.
        /// </summary>
        public int Bandwidth
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(BandwidthProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue<int>(typeof(BandwidthProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Dirty is set only when SetPropertyValue reports success, which lets Serialize pick up
        /// the change.
        /// </summary>
        public int Vid
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(DefaultVlanIDProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                if (SetPropertyValue<int>(typeof(DefaultVlanIDProperty).Name, value, ref result))
                {
                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// The mode is stored as its int value and cast back on read. After a successful set, the
        /// configured property data is sent through ElementPropertyChanged. This setter does not
        /// set Dirty.
        /// </summary>
        public TrunkingMode AcceptableFrameTypes
        {
            get { 
                MethodResult result = MethodResult.OK;
                TrunkingMode acceptableFrameTypes = (TrunkingMode)GetPropertyValue<int>(typeof(TrunkingProperty).Name, ref result);
                return acceptableFrameTypes;
            }
            set
            {
                MethodResult result = MethodResult.OK;
                if (SetPropertyValue<int>(typeof(TrunkingProperty).Name, (int)value, ref result))
                {
                    IProperty dbProperty = GetProperty(typeof(TrunkingProperty).Name);
                    NotificationHandlerProperties.ElementPropertyChanged(Address,
                        dbProperty.GetPropertyData(Selection.Configured, ref result));
                }
            }
        }

        public string CreationState
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<string>(typeof(CreationStateProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue<string>(typeof(CreationStateProperty).Name, value, ref result);
            }

        }
              
        /// <summary>
        /// A trunking LAN counts as available whatever the base class says, so it can take further
        /// connections.
        /// </summary>
        public override bool IsAvailable
        {
            get
            {
                return Trunking || base.IsAvailable;
            }
        }
        #endregion

        #region Wizard - related functions

        /// <summary>
        /// Fills wizard data with this connection's address, name and ConnectionInfo. The topology
        /// selection is always 0.
        /// </summary>
        public override void RetrieveConnection(WCFWizardData wizardData)
        {
            ConnectionWizardDataHandler wizDataHandler = new ConnectionWizardDataHandler(wizardData as ConnectionWizardData);
            wizDataHandler.XTRANConnection = Address;
            wizDataHandler.ConnectionName = ConnectionName;
            wizDataHandler.SelectedTopology = 0;
            wizDataHandler.XTRANConnectionInfo = ConnectionInfo;
        }

        /// <summary>
        /// Creates fresh wizard data and lets RetrieveConnection fill it.
        /// </summary>
        public WCFWizardData GetWizardData()
        {
            ConnectionWizardDataHandler wizDataHandler = new ConnectionWizardDataHandler();
            wizDataHandler.CreateWizardDataForType("");
            RetrieveConnection(wizDataHandler.WizardData);
            return wizDataHandler.WizardData;
        }

        /// <summary>
        /// A new ConnectionInfo is built on each read. The switch-node and LSP lists are always
        /// left empty, while edge nodes and ports are added without duplicates.
        /// </summary>
        public virtual ConnectionInfo ConnectionInfo
        {
            get
            {
                ConnectionInfo connInfo = new ConnectionInfo();
                connInfo.ConnAddress = this.Address;
                connInfo.ConnEdgeNodes = new List<Address>();
                connInfo.ConnSwitchNodes = new List<Address>();
                connInfo.ConnLinks = new List<LinkAddress>();
                connInfo.ConnPorts = new List<Address>();
                connInfo.LSPs = new List<LSPInfo>();
                connInfo.IsAutoCreated = IsAutoCreated;

                foreach (INode node in ConnectedNodes)
                {
                    if (!connInfo.ConnEdgeNodes.Contains(node.Address))
                    {
                        connInfo.ConnEdgeNodes.Add(node.Address);
                    }
                }
                // Only the link of the first front port in PortList is recorded; the break stops
                // the search.
                foreach (INCPort port in PortList)
                {
                    IFrontPort frontPort = port as IFrontPort;
                    if (frontPort != null)
                    {
                        connInfo.ConnLinks.Add(frontPort.MyLink.LinkAddress);
                        break;
                    }
                }
                foreach (INCPort port in PortList)
                {
                    if (!connInfo.ConnPorts.Contains(port.Address))
                    {
                        connInfo.ConnPorts.Add(port.Address);
                    }
                }
                return connInfo;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// The availability error is added before the base call, and the base call still runs with
        /// that result.
        /// </summary>
        public override void AddPort(INCPort port, bool sendNotification, ref MethodResult result)
        {
            if (!port.IsAvailable)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portAlreadyConnected, port.ToString()));
            }
            base.AddPort(port, sendNotification, ref result);
        }

        public bool Trunking
        {
            get { return AcceptableFrameTypes != TrunkingMode.AdmitOnlyUntaggedAndPriorityTagged; }
        }

        #endregion

        #region Serialisation

        /// <summary>
        /// Does nothing unless Dirty is set. A connection row is inserted first when DatabaseId is
        /// -1. Then the base data is written, then each port. Each step runs only if the previous
        /// ones succeeded.
        /// </summary>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            if (Dirty)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Start serializing {0}", ToString());
                Stopwatch timer = Stopwatch.StartNew();

                if (DatabaseId == -1)
                {
                    Belrobex_Connection dbConnection = new Belrobex_Connection();
                    dbConnection.Connection_Type = Address.AddressSubtype.ToString();
                    // When the first extra argument is a Guid, its string form is stored as the
                    // connection timestamp. Otherwise no timestamp is set.
                    if ((serializationInfo.Length > 0) && (serializationInfo[0].GetType() == typeof(Guid)))
                    {
                        dbConnection.Connection_TimeStamp = ((Guid)serializationInfo[0]).ToString();
                    }
                    
                    DatabaseId = database.InsertConnection(transactionId, dbConnection, ref result);
                }

                if (result.Success)
                {
                    base.Serialize(database, transactionId, ref result);
                }

                if (result.Success)
                {
                    List<int> serializedItems = new List<int>();
                    foreach (INCPort externalLanPort in PortList)
                    {
                        externalLanPort.Serialize(database, transactionId, ref result);
                        // The port's id is recorded even if its own save failed; the check right
                        // after it ends the loop.
                        serializedItems.Add(externalLanPort.DatabaseId);

                        if (!result.Success)
                        {
                            break;
                        }
                    }

                    if (result.Success)
                    {
                        // Unlink removed ports
                        foreach (Belrobex_Networkelement connportDB in database.GetNetworkElementsByConnection(transactionId, DatabaseId, ref result))
                        {
                            // Example: stored elements 10, 11 and 12 against ports serialized as
                            // 10 and 12; only 11 is relinked to connection id 0, which detaches
                            // it.
                            if (!serializedItems.Contains(connportDB.NetworkElement_Id))
                            {
                                database.LinkUnlinkNetworkElementConnection(transactionId, connportDB.NetworkElement_Id, 0, ref result);
                                if (!result.Success)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // Dirty is cleared only when saving succeeded.
                if (result.Success)
                {
                    Dirty = false;
                }
                timer.Stop();
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Serialization of {0} ends with result {1}: time in method = {2}ms", ToString(), result, timer.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Base data is loaded only for a stored id. Ports are then reattached from the elements
        /// linked to DatabaseId, and Dirty is cleared whatever the outcome.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Deserializing external lan (id={0})", DatabaseId);
            if (DatabaseId != -1)
            {
                // Clearing result drops any errors the caller passed in before the base load.
                result.Clear();

                base.Deserialize(database, ref result);
            }

            // The else branch adds networkConfiguratorDeserializationFailed whenever result is
            // unsuccessful at this point, whether the failure came from the base load or was
            // passed in.
            if (result.Success)
            {
                ICollection<Belrobex_Networkelement> connectedElements = database.GetNetworkElementsByConnection(-1, DatabaseId, ref result);

                if (result.Success)
                {
                    foreach (Belrobex_Networkelement dbPort in connectedElements)
                    {
                        // Only elements whose linked network element is set are resolved to ports;
                        // the others are skipped.
                        if (dbPort.Lnk_Belrobex_NetworkElements != null)
                        {
                            INCPort port = Owner.FindElementByDatabaseId<INCPort>(dbPort, deserializationInfo, database);
                            if (port == null)
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotFound, dbPort.NetworkElement_Name));
                                // Stops at the first element that cannot be matched; ports
                                // attached before it stay attached.
                                break;
                            }

                            // Ports already in the list are skipped, so loading again does not add
                            // them twice. AddPortWithoutChecks bypasses the availability check in
                            // AddPort.
                            if (!PortList.Contains(port))
                            {
                                port.AddConnection(this);
                                AddPortWithoutChecks(port);
                            }
                        }
                    }
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, "Invalid database ID while deserializing"));
            }


            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Deserialisation complete for access external lan {0}: result = {1}", this, result);
            Dirty = false;
        }

        /// <summary>
        /// Removes only the connection row for DatabaseId; ports are not serialized or changed
        /// here.
        /// </summary>
        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            database.DeleteConnection(transactionId, DatabaseId, ref result);
        }

        /// <summary>
        /// Returns null unless element is a node that this LAN connects. The copy starts as a bare
        /// instance and is filled by CopyToMeasuredElement.
        /// </summary>
        public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer)
        {
            ExternalLan copy = null;

            INode node = element as INode;
            if (ConnectedNodes.Contains(node))
            {
                copy = new ExternalLan(Owner);
                CopyToMeasuredElement(copy, node, neContainer);
            }

            return copy;
        }

        /// <summary>
        /// Copies the base data. Then it adds only the ports of the given node, found by address in
        /// neContainer, and links each one back to the copy.
        /// </summary>
        protected internal override void CopyToMeasuredElement(IElementNc copy, IElementNc element, INetworkElementContainer neContainer)
        {
            INode node = element as INode;

            // Copy inherited properties, and add references for all the ports
            base.CopyToMeasuredElement(copy, node, neContainer);
            ExternalLan externallan = copy as ExternalLan;
            // The empty-port-list check keeps repeated calls from adding the same ports again.
            if ((externallan != null) && (externallan.PortList.Count == 0) && (ConnectedNodes.Contains(node)))
            {
                // Add node's ports
                foreach (INCPort connPort in PortList)
                {
                    if (ReferenceEquals(connPort.Node,node))
                    {
                        INCPort port = neContainer.FindNetworkElement<INCPort>(connPort.Address);
                        externallan.AddPortWithoutChecks(port);
                        port.AddConnection(externallan);
                    }
                }
            }
        }

        /// <summary>
        /// The base check runs first. An auto-created connection is then refused with its own error
        /// code.
        /// </summary>
        public override bool CanBeDeleted(ref MethodResult result)
        {
            bool canBeDeleted = base.CanBeDeleted(ref result);
            if (canBeDeleted)
            {
                canBeDeleted = !IsAutoCreated;
                if (!canBeDeleted)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unableToDeleteAutoCreatedConnection));
                }
            }
            return canBeDeleted;
        }
        #endregion
    }
}
