/*
 * Models a network connection as an element that owns a list of attached ports and a list of
 * service terminations, and keeps each port's back-reference to the connection in step with that
 * list. Port edits go through AddPort, AddPortWithoutChecks and RemovePort, and each clears a
 * lock-guarded cache so ConnectedNodes is rebuilt on its next read. SetPortList applies a new port
 * set as a diff, checks it against every connected service, and rolls back on failure before it
 * sends child notifications; CheckModification runs the same steps but always rolls back and
 * restores the Dirty flag. Name and type live in the property handler, and the name feeds the
 * computed Address, so a rename notifies the owner and, for persisted configured connections, the
 * network monitor. Service reservation, QoS and scenario methods are empty or trivial defaults for
 * subclasses to override.
 */
using BELROBEX.ConfigurationDatabaseAccess;
using static BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.NetworkConfigurator.Connection
{
    /// <summary>
    /// Representation of a connection
    /// </summary>
    public abstract class NCConnection : ElementNc, IConnection
    {
        #region ConnectionProperties

        /// <summary>
        /// ExternalLAN type
        /// </summary>
        public class ExternalLanTypeProperty : NCPropertyImplementation<int>
        {
            /// <summary>
            /// Returns the default Value of this Property. 
            /// </summary>
            /// <returns>DefaultValue</returns>
            public override int GetDefaultValue()
            {
                // The type is stored as an int, so a new connection reads back as the
                // ConnectionTypes member with value 0 until ConnectionType is set.
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// The database id serves as the cloud id and goes into the computed Address together with
        /// ConnectionName.
        /// </summary>
        public int CloudId
        {
            get
            {
                return this.DatabaseId;
            }

        }

        /// <summary>
        /// Each concrete connection type fills itself from wizard data here.
        /// </summary>
        public abstract void RetrieveConnection(WCFWizardData wizardData);


        /// <summary>
        /// Owned port list; the public PortList hands out copies, so callers can't change
        /// membership without going through AddPort or RemovePort.
        /// </summary>
        private readonly List<INCPort> portList = new List<INCPort>();
        /// <summary>
        /// A connection counts as in use while this list has any entry (see IsAvailable and
        /// CanBeDeleted).
        /// </summary>
        private readonly List<IServiceExternalLanTermination> serviceExternalLanTerminationList = new List<IServiceExternalLanTermination>();
        private bool isAutoCreated;
        /// <summary>
        /// Null means stale; ConnectedNodes rebuilds it from portList on demand, and every port
        /// change sets it back to null through ClearCache.
        /// </summary>
        private ICollection<INode> cachedConnectedNodes;
        /// <summary>
        /// Guards both the rebuild in ConnectedNodes and the reset in ClearCache, so a read never
        /// sees a half-built list.
        /// </summary>
        private readonly object cachedConnectedNodesLock = new object();

        /// <summary>
        /// Creates a new external LAN
        /// </summary>
        /// <param name="nc">Owner</param>
        protected NCConnection(Interface.INetworkElementContainer nc) : base(PropertyHandlerType.ConnectionPropertyHandler, true)
        {
            // Owner must be set before any property is used, because IsMeasured,
            // NotifyAddressChanged and NetworkMonitor all branch on its type.
            this.Owner = nc;
            // Registers the name, type and version properties; the getters and setters below fail
            // to find them if this step is skipped.
            InitProperties();
        }

        /// <summary>
        /// Creates a new external LAN
        /// </summary>
        /// <param name="nc">Owner</param>
        /// <param name="name">Name</param>
        /// <param name="externallanType">Type</param>
        /// <param name="portList">Attached ports</param>
        protected NCConnection(Interface.INetworkElementContainer nc, string name, NCDefinitions.ConnectionTypes externallanType, IEnumerable<INCPort> portList) : this(nc)
        {
            // Runs after this(nc), so the properties it writes already exist.
            this.ConnectionName = name;
            this.ConnectionType = externallanType;
            // Ports are copied in without compatibility checks and without port.AddConnection;
            // Enable registers the connection on its ports later.
            this.portList.AddRange(portList);
            this.Dirty = true;
            // A new connection gets a fresh Guid and starts dirty, so it is treated as unsaved.
            this.Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes the NC properties
        /// </summary>
        private void InitProperties()
        {
            // Properties are later looked up by typeof(...).Name, so each lookup key is the class
            // name of the property type registered here.
            AddProperty(new GenericNCProperty<string>(this, new ExternalLanNameProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ExternalLanTypeProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new VersionGuidProperty(), false));
        }

        /// <summary>
        /// Returns a snapshot copy, so loops over PortList are not affected when ports are added or
        /// removed during the loop.
        /// </summary>
        public List<INCPort> PortList
        {
            get { return new List<INCPort>(this.portList); }
        }

        /// <summary>
        /// Service termination collection.
        /// </summary>
        public List<IServiceExternalLanTermination> ServiceExternalLanTerminationList
        {
            // Also a copy; terminations can only be added or removed through AddService and
            // RemoveService.
            get { return new List<IServiceExternalLanTermination>(serviceExternalLanTerminationList); }
        }

        public BELROBEX.NetworkConfigurator.Interface.INetworkElementContainer Owner { get; set; }

        /// <summary>
        /// Indicates if the network connection is available or in use.
        /// </summary>
        public virtual bool IsAvailable
        {
            // True only when no service terminates on this connection; subclasses may add further
            // conditions.
            get
            {
                return serviceExternalLanTerminationList.Count == 0;
            }
        }

        /// <summary>
        /// Indicates if the network connection has router ports or not.
        /// </summary>
        public bool HasRouterPorts
        {
            get
            {
                // Stops at the first router port; an empty port list gives false.
                var result = false;
                foreach (var port in PortList)
                {
                    if (port.IsRouterPort)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Only drops the node cache; the next ConnectedNodes read rebuilds it.
        /// </summary>
        public virtual void ClearCache()
        {
            lock (cachedConnectedNodesLock)
                cachedConnectedNodes = null;
        }

        public ICollection<INode> ConnectedNodes
        {
            get
            {
                // The whole check-and-build happens under the lock so two readers don't both
                // rebuild and swap lists.
                lock (cachedConnectedNodesLock)
                {
                    if (cachedConnectedNodes == null)
                    {
                        cachedConnectedNodes = new List<INode>();
                        foreach (INCPort port in portList)
                        {
                            // Several ports can sit on one node; the Contains check keeps each
                            // node once, so two ports on node A and one on node B give a two-entry
                            // list.
                            if (!cachedConnectedNodes.Contains(port.Node))
                                cachedConnectedNodes.Add(port.Node);
                        }
                    }

                    // The cached list itself is returned, not a copy, and it stays in use until
                    // the next ClearCache.
                    return cachedConnectedNodes;
                }
            }
        }

        /// <summary>
        /// Built fresh on each call from the terminations, one entry per termination in list order.
        /// </summary>
        public ICollection<IService> ConnectedServices
        {
            get
            {
                var serviceList = new List<IService>();
                serviceExternalLanTerminationList.ForEach(x => serviceList.Add(x.Service));

                return serviceList;
            }
        }

        /// <summary>
        /// ConnectionName property
        /// </summary>
        public virtual string ConnectionName
        {
            get
            {
                BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                // The result code is local and not checked, so the caller only receives the stored
                // value.
                return this.GetPropertyValue<string>(typeof (ExternalLanNameProperty).Name, ref result);
            }
            set
            {
                BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                // Notification and monitor update happen only when SetPropertyValue reports that
                // the value was actually set.
                if (this.SetPropertyValue<string>(typeof (ExternalLanNameProperty).Name, value, ref result))
                {
                    var changedProperty = this.GetProperty(typeof (ExternalLanNameProperty).Name);
                    this.NotifyAddressChanged(changedProperty);
                    // Pushes the rename only for a configured connection (owner is a network
                    // configurator), when a monitor exists and the connection has a database id
                    // other than -1.
                    if (!this.IsMeasured && NetworkMonitor != null && DatabaseId != -1)
                    {
                        BELROBEX.Common.MethodResult result2;
                        // Address is read after the new name is stored, so the monitor receives
                        // the address built with the new name.
                        NetworkMonitor.ChangeConnectionName(Address, new Cookie{IsTrusted = true}, out result2);
                    }
                }
            }
        }

        protected internal override void NotifyAddressChanged(IProperty elementNameProperty)
        {
            base.NotifyAddressChanged(elementNameProperty);
            // Only a change of the name property is forwarded, and only when the owner is a
            // network configurator; other properties go no further than the base handling.
            if(Owner != null && Owner is BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator && elementNameProperty.Name.Equals(typeof(ExternalLanNameProperty).Name))
                (Owner as BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator).ModifyConnection(this);
        }

        /// <summary>
        /// ExternalLanType property.
        /// </summary>
        public NCDefinitions.ConnectionTypes ConnectionType
        {
            get
            {
                BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                // Stored as int and cast back, so any int in the property maps onto the enum
                // without a check.
                return (NCDefinitions.ConnectionTypes)this.GetPropertyValue<int>(typeof(ExternalLanTypeProperty).Name, ref result);
            }

            // Private setter: the type is fixed at construction, and AddPort checks port
            // compatibility against it.
            private set
            {
                BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                this.SetPropertyValue<int>(typeof(ExternalLanTypeProperty).Name, (int)value, ref result);
            }
        }

        /// <summary>
        /// returns wether the connection can be deleted i.e. no services
        /// </summary>
        public virtual bool CanBeDeleted(ref MethodResult result)
        {
            // Attached services block deletion first and record a specific error code.
            if (serviceExternalLanTerminationList.Count > 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionCannotBeDeletedHasServices));
                return false;
            }

            // Each enabled protocol must also allow automatic removal; the first one that refuses
            // ends the check with false.
            foreach (var protocol in GetAllEnabledProtocols())
            {
                if (!protocol.CanBeAutoRemoved(this, ref result))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copied into ConnectionInfo so routing information carries whether the connection was
        /// created automatically.
        /// </summary>
        public bool IsAutoCreated
        {
            get { return isAutoCreated; }
            set { isAutoCreated = value; }
        }

        public virtual int MaximumAmountOfServices
        {
            get
            {
                // Read from the application settings on every access, so a changed setting takes
                // effect without rebuilding the connection.
                return NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxNumberServicesPerConnection");
            }
        }

        /// <summary>
        /// Returns true if the external Lan is used for the given service.
        /// </summary>
        /// <param name="service">The address of the service to check</param>
        public bool IsUsedForService(Address service)
        {
            // Matches by service address, not by reference, so a different service object with an
            // equal address also counts.
            foreach (IServiceExternalLanTermination t in serviceExternalLanTerminationList)
            {
                if (t.Service.Address.Equals(service))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reserves resources for the given service.
        /// </summary>
        public virtual void ReserveService(IService service, Dictionary<INode, int> nodesWithVfiIdAlreadyAssigned, List<int> excludeLabels, ref MethodResult result)
        {
        }

        /// <summary>
        /// Releases resources for the given service.
        /// </summary>
        public virtual void UnreserveService(IService service)
        {

        }

        public virtual IEnumerable<Address> GetOverlappedNodesWithConnection(IConnection connection)
        {
            var thisNodesAddresses = ConnectedNodes.Select(x => x.Address);
            var nodesAddresses = connection.ConnectedNodes.Select(x => x.Address);
            // Compares node addresses rather than node objects; LINQ Intersect also removes
            // duplicates, so each shared address appears once.
            return thisNodesAddresses.Intersect(nodesAddresses);
        }

        /// <summary>
        /// Default is false; subclasses that depend on other connections override it.
        /// </summary>
        public virtual bool HasMissingDependentConnections(List<IConnection> selectedConnectionList)
        {
            return false;
        }

        /// <summary>
        /// Write the services under connection when add new connection
        /// </summary>
        /// <param name="addedChild"></param>
        protected internal override void NotifyChildAdded(IElementNc addedChild)
        {
            // Local result; the reservation calls below report into it, but it is not passed back.
            var result = MethodResult.OK;
            base.NotifyChildAdded(addedChild);
            // Each attached service re-reserves this connection after a child was added, so the
            // reservation reflects the new port set before observers are told.
            serviceExternalLanTerminationList.ForEach(x => x.Service.ReserveExternalLan(this, ref result));
            // Observers are notified only after the reservations have run.
            NotificationHandlerProperties.ConnectionUpdated(Address);
        }

        protected internal override void NotifyChildRemoved(IElementNc removedChild)
        {
            base.NotifyChildRemoved(removedChild);
            // Unlike NotifyChildAdded, a removal does not re-reserve services.
            NotificationHandlerProperties.ConnectionUpdated(Address);
        }

        /// <summary>
        /// Returns routing information for this connection.
        /// </summary>
        public virtual ConnectionInfo ConnectionInfo
        {
            get
            {
                // The default returns the address and flags with empty lists; subclasses fill in
                // edge nodes, links, ports and LSPs.
                ConnectionInfo connInfo = new ConnectionInfo
                {
                    ConnAddress = Address,
                    ConnEdgeNodes = new List<Address>(),
                    ConnSwitchNodes = new List<Address>(),
                    ConnLinks = new List<LinkAddress>(),
                    ConnPorts = new List<Address>(),
                    LSPs = new List<LSPInfo>(),
                    IsAutoCreated = this.isAutoCreated
                };

                return connInfo;
            }
        }

        /// <summary>
        /// Assigns a service to the Connection.
        /// </summary>
        /// <param name="service"></param>
        public void AddService(IService service)
        {
            // Null and already attached services are ignored, so adding the same service twice
            // keeps a single termination.
            if (service != null && !ConnectedServices.Contains(service))
            {
                // Reuses a termination the service already holds for this connection, so both
                // sides share one termination object.
                var term = service.FindTermination(this);
                if (term == null)
                    term = new ServiceExternalLanTermination(this, service);
                serviceExternalLanTerminationList.Add(term);
            }
        }

        public void RemoveService(IService service)
        {
            // Resources are released before the termination is dropped, while the service is still
            // attached.
            UnreserveService(service);
            foreach (var term in serviceExternalLanTerminationList)
            {
                if (term.Service == service)
                {
                    // Only the first termination matching by reference is removed; the break
                    // matters because removing from the list breaks the running foreach
                    // enumerator.
                    serviceExternalLanTerminationList.Remove(term);
                    break;
                }
            }
        }

        /// <summary>
        /// Appends without checks and without port.AddConnection, so the port does not learn about
        /// this connection through this overload.
        /// </summary>
        protected void AddPort(INCPort port)
        {
            portList.Add(port);
            ClearCache();
        }

        /// <summary>
        /// Adds nothing if the incoming result has already failed, because both later steps check
        /// result.Success.
        /// </summary>
        public virtual void AddPort(INCPort port, bool sendNotification, ref MethodResult result)
        {
            // A port already in the list is reported, but the loop below still runs if result was
            // marked as failed by an earlier error only.
            if (portList.Contains(port))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portAlreadyInserted, port.ToString()));
            }
            else if (!port.IsCompatibleWith(this.ConnectionType))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotCompatibleWithExternalLanType, port.ToString(), this.ConnectionType.ToString()));
            }

            // Pairwise check against every port already present, in both directions, so
            // compatibility does not depend on which port was added first.
            if (result.Success)
            {
                foreach (INCPort p in portList)
                {

                    // An incompatible pair records one error and stops the scan.
                    if (!p.IsCompatibleWith(port) || !port.IsCompatibleWith(p))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.portsNotCompatible, port.ToString(), p.ToString(), ConnectionType.ToString()));
                        break;
                    }
                    else
                        if (port != p && port.Node == p.Node && this.ConnectionType != NCDefinitions.ConnectionTypes.Pseudowire)
                        {
                            // Two ports on the same node are rejected unless the connection is a
                            // pseudowire; this branch does not break, so several same-node ports
                            // can each add an error.
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.portsNotCompatible, port.ToString(), p.ToString(), ConnectionType.ToString()));
                        }
                }
            }

            if (result.Success)
            {
                // Checks passed, so the port is linked both ways and marked dirty.
                AddPortWithoutChecks(port);
                if (sendNotification)
                {
                    // SetPortList passes false and sends notifications itself once the whole
                    // change is accepted.
                    NotifyChildAdded(port);
                }
            }
        }

        /// <summary>
        /// Default disallows sharing; subclasses override it.
        /// </summary>
        public virtual bool AllowsPortSharing
        {
            get
            {
                return false;
            }
        }

        public virtual void AddPortWithoutChecks(INCPort port)
        {
            // Registers the connection on the port first, so the port's view and portList change
            // together.
            port.AddConnection(this);
            portList.Add(port);
            this.Dirty = true;
            ClearCache();
        }


        /// <summary>
        /// Re-registers the connection on each attached port, for example after the constructor
        /// copied ports in without linking them; the port list itself is unchanged.
        /// </summary>
        public virtual void Enable(ref MethodResult result)
        {
            foreach (INCPort port in this.PortList)
            {
                port.AddConnection(this);
            }
            this.Dirty = true;
        }

        /// <summary>
        /// portsToRemove must start as a copy of the current ports; every new port already present
        /// is struck from it, so afterwards it holds the ports missing from the new list, and
        /// portsToAdd holds ports not yet attached.
        /// </summary>
        private void CalculateDifferences(IEnumerable<INCPort> newPortList, ref List<INCPort> portsToRemove, ref List<INCPort> portsToAdd)
        {
            //goes through the new portlist to find out the ports which need an update
            foreach (var newPort in newPortList)
            {
                //Port already exists
                if (portList.Contains(newPort))
                {
                    // Kept ports are neither removed nor re-added, so they get no add or remove
                    // notification.
                    portsToRemove.Remove(newPort);
                }
                //new Port
                else
                {
                    // A port listed twice in the new list is queued twice; the second AddPort then
                    // fails with portAlreadyInserted.
                    portsToAdd.Add(newPort);
                }
            }
        }

        /// <summary>
        /// Example: current {A, B}, new {B, C} gives remove {A} and add {C}; A is detached, C is
        /// added with checks, and only on success are A's removal and C's addition notified.
        /// </summary>
        public void SetPortList(ICollection<INCPort> portList, ref MethodResult result)
        {
            // Takes a snapshot via PortList so the removals below don't change the list being
            // compared.
            var portsToRemove = new List<INCPort>(this.PortList);
            var portsToAdd = new List<INCPort>();

            //evaluate difference
            CalculateDifferences(portList, ref portsToRemove, ref portsToAdd);

            //remove
            foreach (INCPort port in portsToRemove)
            {
                // Removals run before additions, so a port being replaced no longer counts in the
                // same-node and compatibility checks.
                this.RemovePort(port);
            }

            //add
            foreach (INCPort port in portsToAdd)
            {
                // Notifications are suppressed here and sent only after the whole change is
                // accepted.
                this.AddPort(port, false, ref result);
                if (!result.Success)
                {
                    break;
                }
            }

            //check cloud list
            if (result.Success)
            {
                //for all services
                foreach (var service in ConnectedServices)
                {
                    //check cloud list
                    if (ConnectionEvaluation.IsFittingCloudList(service.ConnectionList, service.InsertedNodes) == false)
                    {
                        // The new port set must still fit every attached service's connection list
                        // and inserted nodes; the first service that fails rejects the change.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionListContainsInvalidNeighbouringConnections));
                        break;
                    }
                }
            }

            //undo everything
            if (!result.Success)
            {
                //remove added ports
                foreach (INCPort port in portsToAdd)
                {
                    // RemovePort ignores ports that were never added, so this also works when the
                    // add loop stopped early.
                    this.RemovePort(port);
                }

                //re-add removed ports
                foreach (INCPort port in portsToRemove)
                {
                    // Restores the old ports without checks because they were valid before; they
                    // are appended, so the order of portList can differ from the original.
                    this.AddPortWithoutChecks(port);
                }
            }

            // Notifications go out only for a change that was kept, so observers never see a
            // change that was rolled back.
            if (result.Success)
            {
                //notify changes
                foreach (var port in portsToRemove)
                {
                    NotifyChildRemoved(port);
                }

                foreach (var port in portsToAdd)
                {
                    NotifyChildAdded(port);
                }
            }
        }

        /// <summary>
        /// Runs the same diff, add checks and service checks as SetPortList, but always undoes the
        /// change, so the caller learns from result whether the port list would be accepted.
        /// </summary>
        public void CheckModification(ICollection<INCPort> portList, ref MethodResult result)
        {
            // RemovePort and AddPortWithoutChecks set Dirty, so the flag is saved here and
            // restored at the end.
            bool oldDirty = this.Dirty;

            var portsToRemove = new List<INCPort>(this.PortList);
            var portsToAdd = new List<INCPort>();

            //evaluate difference
            CalculateDifferences(portList, ref portsToRemove, ref portsToAdd);

            //remove
            foreach (INCPort port in portsToRemove)
            {
                // No notifications are sent anywhere in this method, since the change never stays.
                this.RemovePort(port);
            }

            //add
            foreach (INCPort port in portsToAdd)
            {
                this.AddPort(port, false, ref result);
                if (!result.Success)
                {
                    break;
                }
            }

            //check cloud list
            if (result.Success)
            {
                //for all services
                foreach (var service in ConnectedServices)
                {
                    //check cloud list
                    if (ConnectionEvaluation.IsFittingCloudList(service.ConnectionList, service.InsertedNodes) == false)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionListContainsInvalidNeighbouringConnections));
                        break;
                    }
                }
            }

            //undo everything
            //remove added ports
            foreach (INCPort port in portsToAdd)
            {
                // The undo runs whether or not the checks succeeded.
                this.RemovePort(port);
            }

            //re-add removed ports
            foreach (INCPort port in portsToRemove)
            {
                this.AddPortWithoutChecks(port);
            }

            // Restoring Dirty leaves the connection's saved state as it was before the check.
            this.Dirty = oldDirty;
        }

        /// <summary>
        /// Goes through ConnectedNodes, so it may build the node cache.
        /// </summary>
        public override bool IsRelatedToNode(Address nodeAddress)
        {
            foreach (var node in ConnectedNodes)
                if (node.Address.Equals(nodeAddress))
                    return true;

            return false;
        }

        public override bool IsRelatedToLoadableElement(ILoadableElementNC loadableElement)
        {
            // Each port must also be an INetworkElementElementNc for the cast to succeed; a
            // connection with no ports is related to no loadable element.
            return portList.Any(p => ((INetworkElementElementNc)p).LoadOwner == loadableElement);
        }

        /// <summary>
        /// Does nothing for a port that isn't attached, which lets rollback code call it on ports
        /// that may never have been added.
        /// </summary>
        protected void RemovePort(INCPort port)
        {
            if (this.PortList.Contains(port))
            {
                portList.Remove(port);
                // Drops the port's back-reference as well, keeping both sides consistent.
                port.RemoveConnection(this);
                this.Dirty = true;
                ClearCache();
            }
        }

        /// <summary>
        /// Removes only the first port with a matching address, and does nothing if none matches.
        /// </summary>
        public void RemovePortByAddressInternal(Address portAddress)
        {
            INCPort portToRemove = null;
            foreach (var port in portList)
            {
                if (port.Address.Equals(portAddress))
                {
                    portToRemove = port;
                    break;
                }
            }
            if (portToRemove != null)
            {
                RemovePort(portToRemove);
            }
        }

        public ICollection<INode> GetCommonNodes(IConnection other)
        {
            // Compares node objects using their equality, unlike GetOverlappedNodesWithConnection,
            // which compares addresses.
            return this.ConnectedNodes.Intersect(other.ConnectedNodes).ToList();
        }

        public bool ContainsAllNodes(ICollection<INode> nodeList)
        {
            var CList = ConnectedNodes;
            // Each entry is cast to Node by the foreach, so every entry must be a Node; an empty
            // list gives true.
            foreach (Node n in nodeList)
                if (!CList.Contains(n))
                    return false;

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard makes a second call do nothing.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    // Unlinks the connection from every port before the list is cleared, so no
                    // port keeps a reference to a disposed connection.
                    foreach (INCPort port in portList)
                    {
                        port.RemoveConnection(this);
                    }
                    portList.Clear();
                    ClearCache();
                }
                // Runs for finalizer calls too, while the managed cleanup above runs only when
                // disposing.
                base.Dispose(disposing);
                this.IsDisposed = true;
            }
        }

        public override string ToString()
        {
            // Example: a connection with ports P1 and P2 gives "<address>: {P1 - P2}", and one
            // without ports gives "<address>: {}".
            var v = this.Address + ": {";
            for (int i = 0; i < portList.Count; i++)
            {
                if (i > 0) { v += " - "; }
                v += portList[i].ToString();
            }
            v += "}";
            return v;
        }

        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes)
        {
            List<T> ret = new List<T>();
            // Port addresses are included only when requested, and only those that are of type T.
            if (addressTypes.Contains(AddressType.PortAddress))
            {
                foreach (INCPort l in portList)
                {
                    T period = l.Address as T;
                    if (period != null)
                    {
                        ret.Add(period);
                    }
                }
            }
            if (addressTypes.Contains(AddressType.ServiceAddress))
            {
                foreach (IServiceExternalLanTermination l in serviceExternalLanTerminationList)
                {
                    // Service addresses come from the terminations, filtered by T in the same way.
                    T period = l.Service.Address as T;
                    if (period != null)
                    {
                        ret.Add(period);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Gathers the user management components of every attached port, in port order, without
        /// removing duplicates.
        /// </summary>
        public override List<Address> GetUserManagementComponents()
        {
            List<Address> ret = new List<Address>();
            foreach (var p in PortList)
                ret.AddRange(p.GetUserManagementComponents());

            return ret;
        }

        /// <summary>
        /// Returns a copy of the connected nodes so callers can't change the cache.
        /// </summary>
        public override List<INode> GetInvolvedNodesToLoad()
        {
            return new List<INode>(ConnectedNodes);
        }

        public override Address Address
        {
            get
            {
                // Every branch of the type check chooses ELAN.
                var connType = AddressSubtypes.ELAN;
                if (ConnectionType == NCDefinitions.ConnectionTypes.SLan)
                    connType = AddressSubtypes.ELAN;
                else if (ConnectionType == NCDefinitions.ConnectionTypes.ExternalLan)
                    connType = AddressSubtypes.ELAN;

                // Rebuilt on each read from CloudId and the current name, so a rename changes the
                // address.
                return Address.CreateExternalLanAddress(connType, CloudId, ConnectionName);
            }
        }

        /// <summary>
        /// The element name is the connection name.
        /// </summary>
        public override string ElementName
        {
            get { return ConnectionName; }
        }

        public virtual bool IsMeasured
        {
            // True whenever Owner is not a network configurator, including when Owner is null.
            get { return Owner as BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator == null; }
        }

        public override IWCFNetworkMonitor NetworkMonitor
        {
            get
            {
                // Under normal circumstances owner should always be connected to a NetworkConfigurator,
                // but there may be test cases in which this is not the case. Normally to be error-tolerant
                // with regards to services intended to ensure that the program is still able to run,
                // but in test cases we want to be warned.
                var ret = base.NetworkMonitor;

                // The owner's monitor takes precedence; without a NetworkConfigurator owner the
                // base monitor is used.
                NetworkConfigurator ne = Owner as NetworkConfigurator;
                if (ne != null)
                {
                    ret = ne.NetworkMonitor;
                }

                return ret;
            }
        }

        /// <summary>
        /// Default is false; subclasses override it when a modification requires a full reload of
        /// the node.
        /// </summary>
        public virtual bool NeedsFullReloadForModification(INode node, IConnection oldConnection)
        {
            return false;
        }


        #region AC

        /// <summary>
        /// Clears all currently applied QoS settings on all participants.
        /// </summary>
        /// <param name="service"></param>
        /// <remarks>
        /// Only the QoS settings that the NC applied are removed, settings
        /// applied by the user is preserved
        /// </remarks>
        public virtual void ClearAllQosSettings(IService service)
        {

        }
        /// <summary>
        /// Empty default for subclasses.
        /// </summary>
        public virtual void CompleteQosSettings(IService service)
        {

        }
        /// <summary>
        /// Empty default; subclasses use the packet size to add QoS LSP defaults.
        /// </summary>
        public virtual void AddQosLspDefaultsForService(IService service, int packetSize)
        {

        }

        /// <summary>
        /// Empty per-port hook for subclasses.
        /// </summary>
        protected virtual void AddQosLspDefaultsForAc(IService service, INCPort port, BandwidthProfile bwProfile)
        {

        }



        /// <summary>
        /// Empty default for subclasses.
        /// </summary>
        public virtual void SetQosDefaultsForNetworkBandwidth(IService service, BandwidthProfile networkBandwidth)
        {

        }

        #endregion

        public virtual Scenario LoadConnectionToService(IService service, INode node, ref MethodResult result)
        {
            // The default scenario covers only the given node's address; subclasses override it to
            // build real load steps.
            return new Scenario(node.Address, true);
        }

        /// <summary>
        /// Same default scenario as loading; the old service and connection are ignored.
        /// </summary>
        public virtual Scenario ModifyConnectionForService(IService service, IService oldService, IConnection oldConnection, INode node, ref MethodResult result)
        {
            return new Scenario(node.Address, true);
        }

        /// <summary>
        /// The port whitelist and pseudowire flag are ignored by this default.
        /// </summary>
        public virtual Scenario EnableConnectionOnService(IService service, INode node, List<INCPort> portsWhiteList, ref MethodResult result, Boolean enablePseudowire = true)
        {
            return new Scenario(node.Address, true);
        }

        /// <summary>
        /// Default unload scenario, matching the default load.
        /// </summary>
        public virtual Scenario UnloadConnectionFromService(IService service, INode node, ref MethodResult result)
        {
            return new Scenario(node.Address, true);
        }
    }
}
