#region Using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
#endregion

namespace BELROBEX.NetworkConfigurator
{
    public class MeasuredModel : IMeasuredModel
    {
        private IElementNc owner;
        /// <summary>
        /// Suffix appended to a node's timestamp text to mark a kept copy of the measured model.
        /// Only node rows carry it, so links, connections, services and protocols always store the
        /// bare timestamp.
        /// </summary>
        private const string PERSISTED = " P";
        private readonly List<IElementNc> measuredItems = new List<IElementNc>();

        public MeasuredModel()
        {
            this.Timestamp = Guid.NewGuid();
        }

        public MeasuredModel(IElementNc owner)
        {
            this.Timestamp = Guid.NewGuid();
            this.owner = owner;
        }

        public bool Persisted { private get; set; }

        public Guid Timestamp { get; private set; }

        protected void AddSingleMeasuredElement(IElementNc element)
        {
            this.measuredItems.Add(element);
        }

        public virtual void AddMeasuredElement(IElementNc element)
        {
            // The Contains check guards against duplicates, and it also stops cycles when the
            // recursion walks children of NetworkElementNC. Every descendant is added together
            // with its parent.
            if (!measuredItems.Contains(element))
            {
                AddSingleMeasuredElement(element);

                if (element is NetworkElementNC)
                {
                    MethodResult result = MethodResult.OK;

                    foreach (KeyValuePair<Int32, INetworkElement> child in ((NetworkElementNC)element).GetChildren(ref result))
                    {
                        // A child that is not an IElementNc is added as null; a second null child
                        // is skipped by the Contains check.
                        AddMeasuredElement(child.Value as IElementNc);
                    }
                }
            }
        }

        public INCPort GetPortByPortNumber(int lapNumber)
        {
            return this.measuredItems.OfType<INCPort>().FirstOrDefault(port => port.PortNumber == lapNumber);
        }

        public ExternalLan GetExternalLan(Guid guid)
        {
            return this.FindNetworkElement<ExternalLan>(guid);
        }

        public INCProtocol GetProtocol(Guid guid)
        {
            return this.FindNetworkElement<INCProtocol>(guid);
        }

        public IProtocolType GetProtocolTypeHandler(string protocolType)
        {
            return GetElements<IProtocolType>().FirstOrDefault(type => type.ProtocolTypeName == protocolType);
        }

        public IReservationManager GetReservationManager(ReservationManagerTypes type)
        {
            return null;
        }

        /// <summary>
        /// Finds a measured network element in the model.
        /// Uses the guid to find the element.
        /// </summary>
        /// <typeparam name="T">The base type of the network element to be found.</typeparam>
        /// <param name="guid">The unique identifier of the network element to look for.</param>
        /// <returns>The element if it is found, otherwise null.</returns>
        public T FindNetworkElement<T>(Guid guid) where T : class, IElementNc
        {
            return this.measuredItems.OfType<T>().FirstOrDefault(element => element.HasGuid && element.Guid.Equals(guid));
        }

        /// <summary>
        /// Finds a measured network element in the model.
        /// Uses the address to find the element.
        /// </summary>
        /// <typeparam name="T">The base type of the network element to be found.</typeparam>
        /// <param name="address">The Address of the network element to look for.</param>
        /// <returns>The element if it is found, otherwise null.</returns>
        public T FindNetworkElement<T>(Address address) where T : class, IElementNc
        {
            return this.measuredItems.OfType<T>().FirstOrDefault(element => element.Address.Equals(address));
        }

        /// <summary>
        /// Find a network element in the model .
        /// Uses address to find the element.
        /// </summary>
        /// <typeparam name="T">The base type of the network element to be found.</typeparam>
        /// <param name="address">The network element adress to find in the model</param>
        /// <returns>The element if it is found, otherwise null.</returns>
        public T FindNetworkElementById<T>(Address address) where T : class, IElementNc
        {
            //no Id, the element has not been saved in the database since it first creation, so could not find a element with the same id
            if (IsNetworkElementAddress(address)) return null;
            return this.measuredItems.OfType<T>().FirstOrDefault(element => element.AddressType.Equals(address.AddressType)
                                                                            && (((INCPropertyContainer)element).DatabaseId == address.Id)
                                                                            && (element.Address.IsServiceTypeAddress == address.IsServiceTypeAddress));
        }

        /// <summary>
        /// Checks if the Address is a network element address
        /// </summary>
        /// <param name="address">network element address to check</param>
        /// <returns>returns true if the address is a network element address, else false</returns>
        private bool IsNetworkElementAddress(Address address)
        {
            return (address.AddressType == AddressType.NodeAddress || address.AddressType == AddressType.CardAddress ||
                    address.AddressType == AddressType.PortAddress);
        }

        /// <summary>
        /// Finds a measured network element in the model
        /// </summary>
        /// <typeparam name="T">The base type of the network element to be found.</typeparam>
        /// <param name="elementAddress">The address of the network element to look for.</param>
        /// <returns>The element if it is found, otherwise null.</returns>
        public T FindElement<T>(Address elementAddress) where T : class, IElementNc
        {
            T element = this.FindNetworkElement<T>(elementAddress);

            if (element == null)
            {
                // The id fallback is only tried when the address has an id; otherwise a miss on
                // the address returns null.
                if (!elementAddress.HasId) return null;
                element = FindNetworkElementById<T>(elementAddress);

            }

            return element;
        }

        /// <summary>
        /// Finds a measured network element in the measured model.
        /// Uses the database id to find the element.
        /// </summary>
        /// <typeparam name="T">The base type of the network element to be found.</typeparam>
        /// <param name="dbElement">The network element to be found.</param>
        /// <param name="deserializationInfo">Deserialization information.</param>
        /// <param name="database">Database connection object.</param>
        /// <returns>The element if it is found, otherwise null.</returns>
        public T FindElementByDatabaseId<T>(Belrobex_Networkelement dbElement, object[] deserializationInfo, IConfigDbAccess database) where T : class, IElementNc
        {
            // Looks up by the row id first; the address built from the row is used only when no
            // element has that id.
            T element = this.measuredItems.OfType<T>().FirstOrDefault(element1 => ((INCPropertyContainer)element1).DatabaseId.Equals(dbElement.NetworkElement_Id));
            if (element == null)
            {
                element = this.FindElement<T>(DeserializationHelper.GetAddressFromDBNetworkElement(database, dbElement));
            }
            return element;
        }

        /// <summary>
        /// Get all measured elements of this network element container.
        /// </summary>
        public List<IElementNc> AllNetworkElements
        {
            // Returns a copy, so callers can change the returned list without affecting the model.
            get { return new List<IElementNc>(measuredItems); }
        }

        /// <summary>
        /// Get all measured ports in this network element container.
        /// </summary>
        public List<INCPort> PortList
        {
            get { return GetElements<INCPort>(); }
        }

        /// <summary>
        /// Get all measured external lans in this network element container.
        /// </summary>
        public List<ExternalLan> ExternalLanList
        {
            get { return GetElements<ExternalLan>(); }
        }

        /// <summary>
        /// Get all measured protocols in this network element container.
        /// </summary>
        public List<INCProtocol> ProtocolList
        {
            get { return GetElements<INCProtocol>(); }
        }

        /// <summary>
        /// Get all measured connections in this network element container.
        /// </summary>
        public List<IConnection> ConnectionList
        {
            get { return GetElements<IConnection>(); }
        }

        /// <summary>
        /// Get all measured services in this network element container.
        /// </summary>
        public List<IService> ServiceList
        {
            get { return GetElements<IService>(); }
        }

        public List<T> GetElements<T>() where T : class, IElementNc
        {
            return measuredItems.OfType<T>().ToList();
        }

        public void AddElement(IElementNc element, ref MethodResult result)
        {
            this.AddMeasuredElement(element);
        }

        public void Trace(KnownTracer tracer, TracingLevel level)
        {
            Logging.Write(tracer, level, "==========================================================");
            Logging.Write(tracer, level, "Current Measured Model: Timestamp = {0}", Timestamp);
            Logging.Write(tracer, level, "----------------------------------------------------------");
            Logging.Write(tracer, level, "Network Elements:");
            foreach (NetworkElementNC node in GetElements<NetworkElementNC>())
            {
                Logging.Write(tracer, level, " - {0}", node.Address);
            }
            Logging.Write(tracer, level, "----------------------------------------------------------");
            Logging.Write(tracer, level, "Connections:");
            foreach (IConnection connection in GetElements<IConnection>())
            {
                Logging.Write(tracer, level, " - {0} (type: {1})", connection.Address, connection.ConnectionType);
                foreach (INCPort port in connection.PortList)
                {
                    Logging.Write(tracer, level, "    - {0}", port.Address);
                }
            }
            Logging.Write(tracer, level, "----------------------------------------------------------");
            Logging.Write(tracer, level, "Services:");
            foreach (IService service in GetElements<IService>())
            {
                Logging.Write(tracer, level, " - {0} (type: {1})", service.Address, service.ServiceType);
                foreach (INCPort inPort in service.InsertedPorts)
                {
                    Logging.Write(tracer, level, "    - {0}", inPort.Address);
                }
            }
            Logging.Write(tracer, level, "----------------------------------------------------------");
            Logging.Write(tracer, level, "Protocols:");
            foreach (INCProtocol protocol in GetElements<INCProtocol>())
            {
                Logging.Write(tracer, level, " - {0} (type: {1})", protocol.Address, protocol.ProtocolType);
                foreach (IProtocolDependentElement dependentElement in protocol.DependentElements)
                {
                    Logging.Write(tracer, level, "    - {0}", dependentElement.NetworkElements.ToAddressList().ToCommaSeparatedString());
                }
            }
            Logging.Write(tracer, level, "==========================================================");
        }

        public List<TPortType> GetPortForServiceType<TServiceType, TPortType>(INode node)
            where TServiceType : class, IService
            where TPortType : class, INCPort
        {
            return GetElements<TServiceType>().GetPortForServiceType<TServiceType, TPortType>(node);
        }

        /// <summary>
        /// Find node by node id
        /// </summary>
        /// <param name="id">node id</param>
        /// <returns>INode for id if found, null if not</returns>
        public INode GetNode(Int32 id)
        {
            // INode.Id is compared, not DatabaseId.
            return this.measuredItems.OfType<INode>().ToList().Where(e => e.Id == id).FirstOrDefault<INode>();
        }

        public void RegisterElementForPostSerializationActions(IElementNc element)
        {
            //not needed for measured model
        }

        public void UnregisterElementForPostSerializationActions(IElementNc element)
        {
            //not needed for measured model
        }

        /// <summary>
        /// Serialize all measured elements. Dependent measured elements are not serialized as their serialization
        /// process may need the parent element to be created exisiting in the DB.
        /// </summary>
        /// <param name="database">Database connection object.</param>
        /// <param name="transactionId">The transaction id.</param>
        /// <param name="result">Methodresult object.</param>
        /// <param name="serializationInfo">Serialization information.</param>
        public void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            //create
            foreach (Node node in GetElements<Node>())
            {
                node.DatabaseId = database.InsertNetworkElement(transactionId, this.GetDatabaseinfo(node), node.Type, ref result);
            }
            foreach (Card card in GetElements<Card>())
            {
                card.DatabaseId = database.InsertNetworkElement(transactionId, this.GetDatabaseinfo(card), card.Type, ref result);
            }
            foreach (var port in PortList)
            {
                port.DatabaseId = database.InsertNetworkElement(transactionId, this.GetDatabaseinfo(port), port.Type, ref result);
            }
            foreach (var port in PortList)
            {
                var frontPort = port as IFrontPort;
                if (frontPort != null && frontPort.MyLink != null)
                {
                    // Links, LAG ports, connections, services and protocols are written after all
                    // ports have DatabaseIds, since they refer to ports. Each is stamped with
                    // Timestamp so Deserialize and ClearMeasuredModel can select them by it.
                    frontPort.MyLink.Serialize(database, transactionId, ref result, Timestamp);
                }

                if (frontPort != null && frontPort.IsLag)
                {
                    frontPort.Serialize(database, transactionId, ref result, Timestamp);
                }
            }

            foreach (IConnection conn in ConnectionList)
            {
                conn.Serialize(database, transactionId, ref result, Timestamp);
            }

            foreach (IService serv in ServiceList)
            {
                serv.Serialize(database, transactionId, ref result, Timestamp);
            }

            foreach (INCProtocol rp in ProtocolList)
            {
                rp.Serialize(database, transactionId, ref result, Timestamp);
            }
        }

        private Belrobex_Networkelement GetDatabaseinfo(INetworkElement element)
        {
            var parent = element.Parent as IElementNc;
            return new Belrobex_Networkelement()
            {
                NetworkElement_Number = element.Number,
                NetworkElement_Name = element.Name,
                NetworkElement_XtranId = element.Id,
                Lnk_Belrobex_Components = null,
                Lnk_Belrobex_NetworkElements = parent == null || parent.DatabaseId == -1
                    ? (int?)null
                    : parent.DatabaseId,
                Lnk_Belrobex_NetworkElements_MeasuredOwner =
                    parent == null || parent.DatabaseId == -1 ? owner.DatabaseId : (int?)null,

                NetworkElement_TimeStamp = Timestamp + (element.AddressType == AddressType.NodeAddress && Persisted ? PERSISTED : "")
            };
        }

        /// <summary>
        /// Deserialize all measured elements from the DB
        /// </summary>
        /// <param name="database">Database connection object.</param>
        /// <param name="result">Methodresult object.</param>
        /// <param name="deserializationInfo">
        /// Deserialization information. Needs the following objects:
        /// 1. NetworkConfigurator element.
        /// 2. Node of the element that should be deserialized.
        /// </param>
        public void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            var configurator = deserializationInfo[0] as INetworkConfigurator;
            var targetNode = deserializationInfo[1] as INetworkElement;
            var targetNcContainer = deserializationInfo[1] as IElementNc;
            var watch = Stopwatch.StartNew();
            if (targetNode != null)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Deserializing measured data for node {0}", targetNode);

                // Measured nodes are told apart from reference nodes by the measured-owner link,
                // not by parent, so all elements are fetched and filtered here. At most one
                // current and one kept copy are expected per owner; if several match, the first
                // one wins.
                var dbMeasuredNodes = database
                    .GetAllNetworkElements(-1, ref result);

                //Select correct measured models ( done to support persisted measured models)
                var dbMeasuredNode = dbMeasuredNodes.FirstOrDefault(node => node.Lnk_Belrobex_NetworkElements_MeasuredOwner == targetNode.DatabaseId
                    && ((Persisted && node.NetworkElement_TimeStamp.EndsWith(PERSISTED))
                    || (!Persisted && node.NetworkElement_TimeStamp.EndsWith(PERSISTED) == false )));

                if (dbMeasuredNode != null)
                {
                    // If loading the persisted one
                    if (Persisted)
                    {
                        // Remove persisted mark from timestamp when loading
                        dbMeasuredNode.NetworkElement_TimeStamp = dbMeasuredNode.NetworkElement_TimeStamp.Remove(dbMeasuredNode.NetworkElement_TimeStamp.Length - PERSISTED.Length, PERSISTED.Length);
                    }

                    // Guid.Parse throws on anything but a bare Guid, so the persisted suffix must
                    // already be stripped at this point. Every later lookup compares against
                    // this.Timestamp.ToString(), which must match the text written by Serialize.
                    Timestamp = Guid.Parse(dbMeasuredNode.NetworkElement_TimeStamp);
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserialize node {0} timestamp {1}", targetNode, this.Timestamp);

                    // Throwaway parent that gives the measured node tree a root address. It is
                    // never added to the model itself.
                    var updateableParent = new NetworkElement();
                    var nodeData = this.GetNetworkElementData(database, dbMeasuredNode, updateableParent.GetNetworkElementData(false));
                    var measuredNode = configurator.NetworkElementFactory.CreateNetworkElement(nodeData, null,
                        ref result, false) as Node;
                    measuredNode.IsMeasured = true;
                    measuredNode.DatabaseId = dbMeasuredNode.NetworkElement_Id;
                    // copy reference element
                    var refNode = configurator.NodeList.FirstOrDefault(n => n.NodeId.Equals(measuredNode.NodeId));
                    if (refNode is Node)
                    {
                        measuredNode.ReferenceElement = (refNode as Node).ReferenceElement;
                    }
                    updateableParent.AddToChildren(measuredNode, ref result);
                    this.AddMeasuredElement(measuredNode);

                    // LAG ports are deserialized after the node tree is built, since they need the
                    // member ports to exist.
                    foreach (var port in measuredNode.PortList.Where(p => p.IsLag))
                    {
                        port.Deserialize(database, ref result, deserializationInfo);
                    }

                    //deserialize links
                    var allLinks = database.GetAllLinksOfComponent(-1, NetworkConfigurator.ComponentId, ref result);
                    foreach (var dbLink in allLinks)
                    {
                        // Only rows whose timestamp text equals this snapshot's Guid belong to it;
                        // rows from other snapshots, including the other current or kept copy, are
                        // skipped.
                        if (dbLink.Link_TimeStamp == this.Timestamp.ToString())
                        {
                            var link = DeserializationHelper.DeserializeLink(dbLink, configurator, this, database,
                                ref result);
                            if (link != null)
                            {
                                this.AddMeasuredElement(link);
                            }
                        }
                    }

                    //deserialize connections
                    foreach (var dbConnection in database.GetAllConnections(-1, ref result))
                    {
                        if (dbConnection.Connection_TimeStamp == this.Timestamp.ToString())
                        {
                            var connection = DeserializationHelper.DeserializeConnection(dbConnection, this, database,
                                ref result);
                            AddMeasuredElement(connection);
                        }
                    }

                    //deserialize services
                    var allServiceTypes = database.GetAllServiceTypes(-1, ref result);
                    var mapTypeIdToServiceType = new Dictionary<int, String>();
                    foreach (Belrobex_Service_Type dbServiceType in allServiceTypes)
                    {
                        if (dbServiceType.Service_TimeStamp == this.Timestamp.ToString())
                        {
                            var type = configurator.ServiceFactory.CreateServiceTypeHandler(
                                dbServiceType.Service_Type_Description, this) as IServiceTypeHandler;
                            type.DatabaseId = dbServiceType.Service_Type_Id;
                            type.Deserialize(database, ref result, deserializationInfo);
                            this.AddMeasuredElement(type);
                            // Maps type id to description for the service loop below. A service
                            // whose type row carries a different timestamp is not in this map, and
                            // the indexer then throws KeyNotFoundException. A duplicate type id
                            // would make Add throw.
                            mapTypeIdToServiceType.Add(dbServiceType.Service_Type_Id, dbServiceType.Service_Type_Description);
                        }
                    }
                    foreach (var dbService in database.GetAllServices(-1, ref result))
                    {
                        if (dbService.Service_TimeStamp == this.Timestamp.ToString())
                        {
                            // Services are read after their type handlers are registered, since
                            // the handler for each service is looked up by the type description.
                            var service = DeserializationHelper.DeserializeService(dbService,
                                mapTypeIdToServiceType[dbService.Lnk_Belrobex_Service_Types],
                                configurator.ServiceFactory, this, database, ref result);
                            this.AddMeasuredElement(service);
                        }
                    }

                    //deserialize protocols
                    foreach (var dbProtocolType in database.GetAllProtocolTypes(-1, ref result))
                    {
                        if (dbProtocolType.Protocol_Type_TimeStamp == this.Timestamp.ToString())
                        {
                            var protocolType = configurator.ProtocolFactory.GetProtocolTypeHandler(dbProtocolType.Protocol_Type_Description);
                            if (protocolType != null)
                            {
                                var type = protocolType.GetMeasuredCopy(targetNcContainer, this) as ProtocolType;
                                if (type != null)
                                {
                                    type.DatabaseId = dbProtocolType.Protocol_Type_Id;
                                    type.Deserialize(database, ref result, deserializationInfo);
                                    this.AddMeasuredElement(type);
                                }
                            }
                        }
                    }
                    // Protocol rows are gathered first and passed as one batch, after the protocol
                    // types, so that DeserializeProtocols gets the whole set in one call.
                    var dbProtocols = database.GetAllProtocols(-1, ref result);
                    var currentModelProtocol = new List<Belrobex_Protocol>();
                    foreach (var dbProtocol in dbProtocols)
                    {
                        if (dbProtocol.Protocol_TimeStamp == this.Timestamp.ToString())
                        {
                            currentModelProtocol.Add(dbProtocol);
                        }
                    }
                    foreach (var protocol in DeserializationHelper.DeserializeProtocols(currentModelProtocol, database,
                        configurator.ProtocolFactory, this, ref result))
                    {
                        this.AddMeasuredElement(protocol);
                    }

                    watch.Stop();
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Measured model deserialization complete: ({0}ms)", watch.ElapsedMilliseconds);
                    // draw measured in the log.
                    this.Trace(KnownTracer.NetworkConfigurator, TracingLevel.Information);
                }
                else
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "No measured model found for node {0}", targetNode);
                }
            }
            // Reports errors gathered anywhere above, including when no snapshot was found. When
            // deserializationInfo[1] is not an INetworkElement, nothing is loaded at all.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Deserialize measured model of node {0} failed: {1}", targetNode, result.ToMultiLineString());
            }
        }

        private NetworkElementData GetNetworkElementData(IConfigDbAccess database, Belrobex_Networkelement dbNode,
            NetworkElementData parentData)
        {
            MethodResult result = MethodResult.OK;

            var neType = database.GetNetworkElementType(-1, dbNode.Lnk_Belrobex_Networkelement_Types, ref result);
            var addressType =
                database.GetNetworkElementAddressType(-1,
                    neType.Lnk_Belrobex_Networkelement_AddressTypes, ref result);
            var type = (AddressType)Enum.Parse(typeof(AddressType), addressType.NetworkElement_AddressType_Descr);
            // A stored XtranId of -1 means none, so the database id stands in for the address id.
            // A null XtranId fails at .Value.
            int xtranId = dbNode.NetworkElement_XtranId != -1 ? dbNode.NetworkElement_XtranId.Value : dbNode.NetworkElement_Id;
            var nodeData = new NetworkElementData(Address.CreateAddress(parentData.ElementAddress, xtranId,
                dbNode.NetworkElement_Name, dbNode.NetworkElement_Number, type), neType.NetworkElement_Type_Descr);
            nodeData.DatabaseId = dbNode.NetworkElement_Id;

            // Recurses depth first, so each child's data is built under this node before this node
            // is attached to its parent.
            foreach (var child in database.GetNetworkElementsByLnkNetworkElement(-1,
                dbNode.NetworkElement_Id, ref result))
            {
                GetNetworkElementData(database, child, nodeData);
            }

            parentData.AddChild(nodeData, ref result);
            return nodeData;
        }

        /// <summary>
        /// Un-serialize all measured elements of this model, and clears cache (if used).
        /// </summary>
        /// <param name="database">Database connection object.</param>
        /// <param name="result">Methodresult object.</param>
        ///  <param name="transactionId">Database transaction id.</param>
        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // An empty model skips the delete, so an unloaded model never clears rows. A non-empty
            // model deletes every row stamped with its Timestamp.
            if (measuredItems.Count > 0)
            {
                database.ClearMeasuredModel(transactionId, this.Timestamp.ToString(), ref result);
                this.UnregisterDomainEvent();
            }
        }

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!IsDisposed)
            {
                this.UnregisterDomainEvent();

                IsDisposed = true;
            }
        }
        
        public void Dispose()
        {
            // Dispose of the main class
            Dispose(true);
        }

        private void UnregisterDomainEvent()
        {
            BELROBEX.Common.DomainEvents.Unregister(this);
        }

        public void PersistTimestamp(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            foreach (Node node in GetElements<Node>())
            {
                var dbElement = database.GetNetworkElement(transactionId, node.DatabaseId, ref result);
                // Appends the marker to the rows already stored, so this must run after Serialize
                // has set the nodes' DatabaseIds. Running it twice would append the suffix twice,
                // and the row would then match neither filter in Deserialize as a single-suffix
                // copy.
                dbElement.NetworkElement_TimeStamp = dbElement.NetworkElement_TimeStamp + PERSISTED;
                database.UpdateNetworkElement(transactionId, dbElement, ref result);
            }
        }
    }
}
