#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.IocContainer;
#endregion

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Network Monitor Service
    /// </summary>
    public class Service : MonitoredElement
    {
        /// <summary>
        /// Keyed by the connection's address Id, so a connection can be attached at most once; Add
        /// with an Id already present is a duplicate key.
        /// </summary>
        private readonly ThreadsafeDictionary<int, Connection> connections = new ThreadsafeDictionary<int, Connection>();
        private readonly PseudowireOperStateAlarmState pseudowireOperStateAlarmState;
        private readonly ServiceConnectionDownAlarmState serviceConnectionDownAlarmState;
        /// <summary>
        /// Pseudowires are matched by Id together with LSP Id or end node, so the same pseudowire
        /// Id may appear more than once in this list.
        /// </summary>
        private List<Pseudowire> pseudowires = new List<Pseudowire>();
        private List<Card> cards;
        private List<Port> ports;
        private int servicePriority;

        public Service(Address address)
            : base(address)
        {
            pseudowireOperStateAlarmState = new PseudowireOperStateAlarmState(this);
            serviceConnectionDownAlarmState = new ServiceConnectionDownAlarmState(this);
            cards = new List<Card>();
            ports = new List<Port>();
        }

        public List<Port> Ports
        {
            get
            {
                return ports;
            }
        }

        public List<Card> Cards
        {
            get
            {
                return cards;
            }
        }

        public List<Connection> Connections
        {
            get
            {
                // Returns a snapshot copy, so callers can change connections while iterating the
                // result, as PrepareForRemoval does.
                var result = new List<Connection>(connections.Values);
                return result;
            }
        }

        public int ServicePriority
        {
            get
            {
                return servicePriority;
            }
            private set
            {
                if (value != servicePriority)
                {
                    servicePriority = value;
                    Common.DomainEvents.Raise(new ServiceModifiedDomainEvent
                    {
                        ModifiedService = this,
                        ModificationType = ServiceModificationType.ModifyPriority
                    });
                }
            }
        }

        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            // The local severity is the higher of the two service alarms; on a tie the pseudowire
            // alarm's severity is returned, which is the same value.
            return pseudowireOperStateAlarmState.State.Severity >= serviceConnectionDownAlarmState.State.Severity ? pseudowireOperStateAlarmState.State.Severity : serviceConnectionDownAlarmState.State.Severity;
        }

        /// <summary>
        /// Any single connection at Critical is enough to raise the connection-down alarm; it is
        /// cleared only when no connection is Critical, including when there are none.
        /// </summary>
        public override void UpdateLocalAlarmSeverity()
        {
            foreach (var connection in connections.Values)
            {
                if (connection.GetLocalAlarmSeverity() == AlarmSeverity.Critical)
                {
                    serviceConnectionDownAlarmState.Raise();
                    return;
                }
            }
            serviceConnectionDownAlarmState.Clear();
        }

        /// <summary>
        /// A pseudowire alarm is raised only while every connection is alarm-free, so a connection
        /// fault is not reported a second time as a pseudowire fault.
        /// </summary>
        public void CheckPseudowireAlarm()
        {
            var isAnyConnectionOutOfOrder = false;
            foreach (var connection in connections.Values)
            {
                if (connection.GetLocalAlarmSeverity() != AlarmSeverity.None)
                {
                    isAnyConnectionOutOfOrder = true;
                    break;
                }
            }

            if (!isAnyConnectionOutOfOrder)
            {
                foreach (Pseudowire p in pseudowires)
                {
                    if (p.CombinedState)
                    {
                        pseudowireOperStateAlarmState.Raise();
                        return;
                    }
                }
            }

            // Reached both when a connection has any alarm and when no pseudowire has
            // CombinedState set.
            pseudowireOperStateAlarmState.Clear();
        }


        /// <summary>
        /// Attach a connection, that the service can be carried on, to this service.
        /// <param name="connection"> The client connection this service is being carried on.</param>
        /// </summary>
        public void AddConnection(Connection connection)
        {
            // The link is two-way: the connection records this service before the service records
            // the connection, and RemoveConnection undoes both sides.
            connection.AddService(this);
            connections.Add(connection.ElementAddress.Id, connection);
            Common.DomainEvents.Raise(new ServiceModifiedDomainEvent
            {
                ModifiedService = this,
                ModificationType = ServiceModificationType.ModifyTunnels
            });
        }

        /// <summary>
        /// Removes the connection, that the service can be carried on, from this service.
        /// <param name="connection"> The client connection this service is being carried on.</param>
        /// </summary>
        public void RemoveConnection(Connection connection)
        {
            connection.Services.Remove(this);
            connections.Remove(connection.ElementAddress.Id);
            Common.DomainEvents.Raise(new ServiceModifiedDomainEvent
            {
                ModifiedService = this,
                ModificationType = ServiceModificationType.ModifyTunnels
            });
        }

        /// <summary>
        /// Find a specific pseudowire in the pseudowire list.
        /// </summary>
        /// <param name="pwId">The ID of the pseudowire.</param>
        /// <param name="lspId">The ID of the LSP the pseudowire is assigned to.</param>
        /// <returns>Returns the pseudowire if the pseudowire and lsp are found.</returns>
        public Pseudowire FindPseudowire(int pwId, int lspId)
        {
            Pseudowire desiredPseudowire = null;

            foreach (Pseudowire pseudowire in pseudowires)
            {
                if (pseudowire.Id == pwId && pseudowire.LspId == lspId)
                {
                    desiredPseudowire = pseudowire;
                    break;
                }
            }

            return desiredPseudowire;
        }

        /// <summary>
        /// Find a specific pseudowire in the pseudowire list.
        /// </summary>
        /// <param name="pwId">The ID of the pseudowire.</param>
        /// <param name="node">One of the network nodes that are part of the pseudowire.</param>
        /// <returns>Returns the pseudowire if the pseudowire and node are found.</returns>
        public Pseudowire FindPseudowire(int pwId, INode node)
        {
            Pseudowire desiredPseudowire = null;

            foreach (Pseudowire pseudowire in pseudowires)
            {
                if (pseudowire.Id == pwId && (pseudowire.SourceNode == node || pseudowire.DestinationNode == node))
                {
                    desiredPseudowire = pseudowire;
                    break;
                }
            }

            return desiredPseudowire;
        }

        public virtual void Initialize(WCFWizardData wizardData, ServiceMonitoringData monitoringProperties)
        {
            WCFWizardData dataToHandle = wizardData;
            var lip = new Dictionary<String, Object>{{"data",dataToHandle}};
            IServiceWizardDataHandler services = IoContainer.Container.GetInstanceOf<IServiceWizardDataHandler>(lip);

            ElementAddress = services.CreatedService;

            // Begins as every attached connection; each one still selected is struck off, and
            // whatever remains is detached afterwards.
            var removedConnections = new List<Connection>(connections.Values);

            // Loop through all the selected connections
            foreach (Address connectionAddress in services.SelectedConnections)
            {
                // Check if the connection already exists in the monitor
                if (NetworkMonitor.Connections.ContainsKey(connectionAddress.Id))
                {
                    Connection connection = NetworkMonitor.Connections[connectionAddress.Id];
                    // Remove the selected connection from removed connections list
                    removedConnections.Remove(connection);

                    // Skips connections already attached, because AddConnection would fail on the
                    // duplicate Id key.
                    if (!connections.ContainsKey(connectionAddress.Id))
                    {
                        AddConnection(NetworkMonitor.Connections[connectionAddress.Id]);
                    }
                }
            }

            // Loop through the removed connections
            foreach (Connection connection in removedConnections)
            {
                // Remove the connection
                RemoveConnection(connection);
            }

            // Add the connection used for hitless switching
            Address addedConnectionForHitlessSwitching = services.UsedConnectionForHitlessSwitching;
            // The hitless-switching connection is added only when it is not already attached, so
            // one that is also among the selected connections is not added a second time.
            if (addedConnectionForHitlessSwitching != null && NetworkMonitor.Connections.ContainsKey(addedConnectionForHitlessSwitching.Id) && !connections.ContainsKey(addedConnectionForHitlessSwitching.Id))
            {
                AddConnection(NetworkMonitor.Connections[addedConnectionForHitlessSwitching.Id]);
            }
            // Raises a PriorityModified event only when the value actually changes.
            ServicePriority = services.ServicePriority;

            // Get the current pseudowire list
            var removedPseudowires = new List<Pseudowire>(pseudowires);
            var addedNewPseudoWires = new List<Pseudowire>();

            // Loop through all the pseudowires
            foreach (PseudowireInfo pseudowireData in services.PseudowireInfo)
            {
                int pseudowireId = pseudowireData.PseudowireId;
                int lspId = pseudowireData.LspId;
                // Try to find a pseudowire with the given IDs
                Pseudowire addedPseudowire = FindPseudowire(pseudowireId, lspId);
                // If the pseudowire is not found, create a new one
                if (addedPseudowire == null)
                {
                    // Look up the WAN ports of the pseudowire
                    var result = MethodResult.OK;
                    IPort sourceWanPort = NetworkMonitor.GetElement<IPort>(pseudowireData.SourceWanPortAddress, ref result);
                    IPort destinationWanPort = NetworkMonitor.GetElement<IPort>(pseudowireData.DestinationWanPortAddress, ref result);
                    // The port lookups share one result, so a failed lookup is not checked here
                    // and the pseudowire may be built with a null port.
                    var newPseudowire = new Pseudowire(pseudowireId, pseudowireData.LspId, this, sourceWanPort, destinationWanPort);
                    addedNewPseudoWires.Add(newPseudowire);
                }
                else
                {
                    // If the pseudowire was found, remove  it from the removed pseudowires list			
                    removedPseudowires.Remove(addedPseudowire);
                }
            }

            // Add a new pseudowire
            foreach (Pseudowire newPseudowire in addedNewPseudoWires)
            {
                AddPseudowire(newPseudowire);
            }

            foreach (Pseudowire removedPseudowire in removedPseudowires)
            {
                // Pseudowires no longer listed are cleaned up before being dropped from the list.
                removedPseudowire.Cleanup();
                pseudowires.Remove(removedPseudowire);
            }

            //Process monitoring pseudowire data; a virtual LAN's monitoring data (VirtualLanMonitoringData)
            // is no ServiceMonitoringData: AddService hands it on as null, and it names no pseudowires.
            if (monitoringProperties != null)
            {
                ProcessMonitoringPseudowireNodeList(monitoringProperties);
            }

            // Setting available ports and cards
            INetworkMonitor nm = NetworkMonitor;
            var removePorts = new List<Port>();
            foreach (Port p in this.ports)
            {
                // With no port selection at all, every port is detached.
                if (services.SelectedPorts == null || !services.SelectedPorts.Contains(p.ElementAddress))
                {
                    removePorts.Add(p);
                }
            }

            foreach (Port p in removePorts)
            {
                // Each removed port takes its parent card with it, which assumes that parent is a
                // Card and not null.
                Card c = p.Parent as Card;
                c.Services.Remove(this);
                cards.Remove(c);
                p.Services.Remove(this);
                ports.Remove(p);
            }

            if (services.SelectedPorts != null)
            {
                foreach (Address artpPortAddress in services.SelectedPorts)
                {
                    var result = MethodResult.OK;
                    Address artpCardAddress = artpPortAddress.ParentAddress;
                    Card artpCard = nm.GetElement<Card>(artpCardAddress, ref result);
                    Port artpPort = nm.GetElement<Port>(artpPortAddress, ref result);
                    // Ports already attached are skipped, so repeated calls with the same
                    // selection add no duplicates.
                    if (!this.Ports.Contains(artpPort))
                    {
                        // The card and the port are added separately, so a lookup that returns
                        // null leaves out only that element.
                        if (artpCard != null)
                        {
                            artpCard.Services.Add(this);
                            cards.Add(artpCard);
                        }
                        if (artpPort != null)
                        {
                            artpPort.Services.Add(this);
                            ports.Add(artpPort);
                        }
                    }
                }
            }
        }

        internal void ProcessMonitoringPseudowireNodeList(ServiceMonitoringData monitoringProperties)
        {
            ServiceMonitoringDataHandler serviceMonitoringDataHandler = new ServiceMonitoringDataHandler(monitoringProperties);

            foreach (ConnectionMonitoringDataPseudoWire pseudoWire in serviceMonitoringDataHandler.PseudoWires)
            {
                // Get the pseudowire. Find by Id and Node Address
                foreach (Pseudowire filteredPW in pseudowires.Where(pseudowire => pseudowire.Id.ToString() == pseudoWire.PseudoWireId && (pseudowire.DestinationNode.ElementAddress.Equals(pseudoWire.NodeAddress) || pseudowire.SourceNode.ElementAddress.Equals(pseudoWire.NodeAddress))))
                {
                    filteredPW.PseudoWireOperationalStatus = pseudoWire.OperStatus;
                    filteredPW.AddNode(pseudoWire.NodeAddress);
                    break;
                }
            }
        }

        internal void AddPseudowire(Pseudowire addedPseudowire)
        {
            pseudowires.Add(addedPseudowire);
        }

        /// <summary>
        /// Prepare the service monitor for removal. All associations to connections and other resources will be removed.
        /// </summary>
        public virtual void PrepareForRemoval()
        {
            foreach (Pseudowire pseudowire in pseudowires)
            {
                pseudowire.Cleanup();
            }

            foreach (Card fwCard in Cards)
            {
                fwCard.Services.Remove(this);
            }

            foreach (Port eport in Ports)
            {
                eport.Services.Remove(this);
            }

            foreach (Connection eConnection in Connections)
            {
                eConnection.Services.Remove(this);
            }

            // Both alarms are cleared last, after every link to pseudowires, cards, ports and
            // connections has been removed.
            pseudowireOperStateAlarmState.Clear();
            serviceConnectionDownAlarmState.Clear();
        }

        /// <summary>
        /// Returns the list of measurements that monitoring the service
        /// </summary>
        public List<IMeasurement> LinkedMeasurements
        {
            get
            {
                var measurementsForService = new List<IMeasurement>();
                var glob = NetworkMonitor.Measurements;
                foreach (IMeasurement pm in glob.Values)
                {
                    // Scans all measurements on every read, so the list is rebuilt each time it is
                    // accessed.
                    if (pm.IsMonitoring(this))
                    {
                        measurementsForService.Add(pm);
                    }
                }
                return measurementsForService;
            }
        }

        internal List<Pseudowire> Pseudowires
        {
            get
            {
                return pseudowires;
            }
        }

        /// <summary>
        /// Performs a pre check on whether the service can be removed.
        /// </summary>
        /// <param name="result">
        /// If an instance exists that monitors the service the method result will contain an error code stating that the service is still monitored.
        /// </param>
        public void CheckRemoval(ref MethodResult result)
        {
            var lmForService = LinkedMeasurements;
            if (lmForService.Count > 0)
            {
                // Only the first measurement that still monitors the service is named in the
                // error, even when there are several.
                result.AddErrorCode(new NMMethodResult(NMErrorCode.deleteServiceFailedDeteleLinkedMeasurementsFirst, ElementAddress, lmForService[0].Address));
            }
        }
    }

    public class ServiceModifiedDomainEvent : IDomainEvent
    {
        public MethodResult Result { get; set; }
        public Service ModifiedService { get; set; }
        public ServiceModificationType ModificationType { get; set; }
    }
}
