using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkMonitor;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using SerialEthernetService.NetworkMonitor;

namespace BELROBEX.NetworkMonitor
{
   /// <summary>
   /// Essential Monitor extension class containing the business logic for the serial ethernet service
   /// </summary>
    public class SerialEthernetService : Service
    {
        /// <summary>
        /// Outer key is a master serial card. The inner key is a row index "{card id}.{vlan
        /// id}.{port id}", for example "5.100.3" for card 5, VLAN 100, port 3. Each row index holds
        /// the poll state of one service port.
        /// </summary>
        private ThreadsafeDictionary<ISerialCard, ThreadsafeDictionary<string, PortPollState>> pollingAlarmStates;
        private NetworkMonitorAlarmStateBase pollingAlarm;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SerialEthernetService"/> class.
        /// </summary>
        /// <param name="address">The MO address.</param>
        public SerialEthernetService(Address address) : base(address)
        {
            // Starts empty. It is only filled by Initialize when polling is enabled, so without
            // polling no port can raise the alarm.
            this.pollingAlarmStates = new ThreadsafeDictionary<ISerialCard, ThreadsafeDictionary<string, PortPollState>>();

            this.pollingAlarm = new SerialServicePollingAlarm(this);
        }

        /// <summary>
        /// Initialize the Serial Ethernet Service with the wizard data. 
        /// </summary>
        /// <param name="wizardData">Data containting the configuration properties for this service.</param>
        /// <param name="monitoringProperties">Monitoring properties for this service.</param>
        public override void Initialize(WCFWizardData wizardData, ServiceMonitoringData monitoringProperties)
        {
            // Existing subscriptions are taken down here, before the map is cleared. After the
            // Clear the row indexes needed to unsubscribe would be lost, and the cards would keep
            // polling for ports no longer in the configuration.
            base.Initialize(wizardData, monitoringProperties);
            // Unsubscribe polling from old termination cards
            this.UnsubscribePolling();
            // Dropping the old states also drops any active flags, so the alarm is re-evaluated
            // right after the map is cleared.
            this.pollingAlarmStates.Clear();
            this.CheckAlarmState();

            var datahandler = new SerialEthernetWizardDataHandler(wizardData as SerialEthernetWizardData);
            if (datahandler.Polling)
            {
                List<ISerialCard> cards = this.GetMasterCards(datahandler);
                // Register polling on serial terminations for all service ports
                foreach (var card in cards)
                {
                    // Every master card gets an entry, even if no port is later added to it.
                    // GetMasterCardForRowIndex and CheckAlarmState only look at cards present
                    // here.
                    this.pollingAlarmStates.Add(card, new ThreadsafeDictionary<string, PortPollState>());
                }

                var selectedModes = datahandler.SelectedModePerPort;
                var portIdMap = datahandler.SelectedPortIdPerPort;
                foreach (var entry in selectedModes)
                {
                    var nodeAddressWithVlan = entry.Key;
                    var nodeAddress = nodeAddressWithVlan.NodeAddress;
                    var isMaster = entry.Value;
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, "SerialEthernetService Initialize Registration for polling {0}  Master={1}",
                        new object[] { nodeAddressWithVlan, isMaster });
                    // Each port, master or slave, is registered on every master card. The row
                    // index includes the card id, so the same port yields one distinct key per
                    // card.
                    foreach (var spxSerial in cards)
                    {
                        // Both lookups throw if the node or port is missing from the wizard data.
                        // This means SelectedModePerPort, VlanPerNode and SelectedPortIdPerPort
                        // must describe the same ports.
                        var vlanId = datahandler.VlanPerNode[nodeAddress];
                        var portId = portIdMap[nodeAddressWithVlan];
                        var rowIndex = string.Format("{0}.{1}.{2}", ((INetworkElement) spxSerial).Id, vlanId, portId);
                        // Add throws if the same row index occurs twice, for example when two
                        // ports share the same VLAN and port id on one card.
                        this.pollingAlarmStates[spxSerial].Add(rowIndex, new PortPollState(nodeAddressWithVlan));

                        spxSerial.SubscribeForPolling(vlanId, portId, nodeAddressWithVlan, isMaster);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Reads all master cards listed in the serial ethernet configuration
        /// </summary>
        /// <param name="datahandler">serial ethernet configuration</param>
        /// <returns>List of master cards used in the current serial ethernet configuration</returns>
        private List<ISerialCard> GetMasterCards(SerialEthernetWizardDataHandler datahandler)
        {
            List<ISerialCard> cards = new List<ISerialCard>();
            // Only ports flagged true count as master. Their parent address gives the card, and
            // Contains keeps a card listed once even when several of its ports are masters.
            foreach (var nodeWithVlanPair in datahandler.SelectedModePerPort)
            {
                if (nodeWithVlanPair.Value)
                {
                    MethodResult ret = MethodResult.OK;
                    ISerialCard card = NetworkMonitor.GetElement<ISerialCard>(
                        nodeWithVlanPair.Key.ParentAddress, ref ret);
                    // A parent address that does not resolve to a serial card is skipped silently,
                    // so such a master port gets no polling registration.
                    if (card != null)
                    {
                        if (!cards.Contains(card))
                        {
                            cards.Add(card);
                        }
                    } // END if (card != null)
                } // END if (nodeWithVlanPair.Value)
            } // END foreach (var nodeWithVlanPair in datahandler.SelectedModePerPort)
            return cards;
        }        

        /// <summary>
        /// gets the row index for a given termination configurator and port number
        /// </summary>
        /// <param name="card">termination card</param>
        /// <param name="portNr">port number at termination card</param>
        /// <returns>Row index as string by default format '{spx_instance}.{vlan_id}.{port_id}'. If index not found an empty string is returned</returns>
        private string GetCardRowIndex(ISerialCard card, int portNr)
        {
            //get row index for current card and port address
            foreach (var card2row in this.pollingAlarmStates)
            {
                // The first matching row wins. Because Initialize adds one row per card for each
                // port, the key found depends on dictionary enumeration order.
                foreach (var row2pollstate in this.pollingAlarmStates[card2row.Key])
                {
                    PortPollState pollState = row2pollstate.Value;
                    if ((pollState.PortAddress.Id == portNr) && (pollState.PortAddress.ParentAddress.Equals(((IPropertyContainerNM)card).ElementAddress)))
                    {
                        return row2pollstate.Key;
                    }
                } // END foreach row2pollstate
            } // END foreach card2row

            // An empty result tells GetMasterCardForRowIndex to return null, which makes
            // OnPropertyChanged ignore the change.
            return string.Empty;
        }

        /// <summary>
        /// Gets the master card for the row index.
        /// </summary>
        /// <param name="rowIndex">row Index exists with format '{spx_instance}.{vlan_id}.{port_id}'.</param>
        /// <returns>the master card for the given rowindex, or null if none has been found</returns>
        private ISerialCard GetMasterCardForRowIndex(string rowIndex)
        {
            ISerialCard ret = null;
            if (rowIndex != string.Empty)
            {
                foreach (var masterRow in pollingAlarmStates)
                {
                    if (this.pollingAlarmStates[masterRow.Key].ContainsKey(rowIndex))
                    {
                        ret = masterRow.Key;
                        break;
                    } // END if (this.pollingAlarmStates[masterRow.Key].ContainsKey(rowIndex))
                } // END foreach (var masterRow in pollingAlarmStates)
            } // END if (rowIndex != string.Empty)
            return ret;
        }

        /// <summary>
        /// Reports that a property of a port has changed
        /// </summary>
        /// <param name="address">Port where the property changes</param>
        /// <param name="data"> Object of type PropertyData containing property details:
        /// <item> PropertyData.RowIndex Denotes the row index that is affected by the change.</item>
        /// <item> PropertyData.Column Denotes the column index that is affected by the change.</item>
        /// <item> PropertyData.Value Contains the new value set for the property.</item></param>
        /// <param name="selection"> Object of type Selection containing report details:
        /// <item> Selection.AddedRowIndex Denotes the row index that added to the current polled property</item>
        /// <item> Selection.RemovedRowIndex Denotes the row index that removed from the current polled property</item></param>
        public override void OnPropertyChanged(Address address, PropertyData data, Selection selection)
        {
                // Only changes on a card that hosts one of this service's ports are handled. All
                // other property changes are ignored.
                if (this.Ports.Any(port => Equals(((MonitoredNetworkElement) port).ElementAddress.ParentAddress, address)))
                {
                    var ret = MethodResult.OK;
                    var card = this.NetworkMonitor.GetElement<ISerialCard>(address, ref ret);
                    if (card != null)
                    {
                        // The slave table property sets the master flag, keyed directly by the
                        // reported row index. A value reported for a row index that was never
                        // registered is dropped.
                        bool? pollingstate = card.InterpretSlaveTablePollingErrorProperty(data);
                        if (pollingstate.HasValue)
                        {
                            if (this.pollingAlarmStates.ContainsKey(card) && this.pollingAlarmStates[card].ContainsKey(data.RowIndex))
                            {
                                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, "{0} SlaveTable PollState for Master {1}",
                                    new object[] { data.RowIndex, pollingstate.Value.ToString() });
                                // The alarm is re-evaluated after every single flag update, so
                                // each change can raise or clear the service alarm right away.
                                this.pollingAlarmStates[card][data.RowIndex].MasterPollingState = pollingstate.Value;
                                this.CheckAlarmState();
                            } // END if (this.pollingAlarmStates.ContainsKey(data.RowIndex))
                        } // END if (pollingstate.HasValue)
                        else
                        {
                            // Specific polling errors are only interpreted when the general slave
                            // property did not match. At most one slave flag is therefore updated
                            // per change.
                            bool? slavepollingstate = card.InterpretMacPortStatusTablePollingErrorProperty(data);
                            bool? slavePortSpecificPollingState = null;
                            if (!slavepollingstate.HasValue)
                            {
                                slavePortSpecificPollingState = card.InterpretMacPortStatusTableSpecificPollingErrorProperty(data);
                            }
                            if (slavepollingstate.HasValue || slavePortSpecificPollingState.HasValue)
                            {
                                //get the port index
                                var rowIndexSplit = data.RowIndex.Split('.');
                                // The MAC port status table row index has two parts, and the
                                // second is the port id. Other shapes are ignored; a non-numeric
                                // part makes int.Parse throw.
                                if (rowIndexSplit.Length == 2)
                                {
                                    int portID = int.Parse(rowIndexSplit[1]);
                                    //get row index for current card and port address
                                    string rowIndex = this.GetCardRowIndex(card, portID);

                                    // The reporting card is a slave card. The state is stored
                                    // under the master card that owns the row index, not under the
                                    // reporting card.
                                    ISerialCard masterCard = this.GetMasterCardForRowIndex(rowIndex);                                    
                                    if (masterCard != null)
                                    {
                                        if (slavepollingstate.HasValue)
                                        {
                                            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, "{0} PollState for Slave {1}",
                                                new object[] { rowIndex, slavepollingstate.Value.ToString() });
                                            this.pollingAlarmStates[masterCard][rowIndex].SlavePollingState = slavepollingstate.Value;
                                        }
                                        else
                                        {
                                            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, "{0} Specific PollState for Slave {1}",
                                                new object[] { rowIndex, slavePortSpecificPollingState.Value.ToString() });
                                            this.pollingAlarmStates[masterCard][rowIndex].SlaveSpecificPollingState = slavePortSpecificPollingState.Value;
                                        }                                        
                                        this.CheckAlarmState();
                                    } // END if (masterCard != null)
                                }
                            }
                        }
                    } // END if (card != null)
                } // END if (this.Ports.Any(...))
        }

        /// <summary>
        /// checks the alarm state of all masters and trigger the alarm
        /// </summary>
        private void CheckAlarmState()
        {
            // Starts false so that an empty map, or one with no alarming port, clears the alarm.
            bool alarmState = false;
            foreach (var masterPorts in this.pollingAlarmStates)
            {
                foreach (var portPollState in masterPorts.Value)
                {
                    if (portPollState.Value.ContainsAlarmCondition)
                    {
                        alarmState = true;
                        break;
                    }                    
                } // END foreach (var portPollState in masterPorts.Value)		
                if (alarmState)
                {
                    break;
                }
            } // END foreach (var masterPorts in this.pollingAlarmStates)		
            // The alarm is triggered with the computed value on every check, both to raise it and
            // to clear it.
            this.pollingAlarm.Trigger(alarmState);
        }

        /// <summary>
        /// Clears the polling alarm prior to removal of the serial Ethernet service from the system.
        /// </summary>
        public override void PrepareForRemoval()
        {
            base.PrepareForRemoval();

            // The base removal runs first, then the service alarm is cleared so it does not
            // outlive the service.
            this.pollingAlarm.Clear();
            // Unsubscribe polling from the master cards of this service
            this.UnsubscribePolling();
        }

        private void UnsubscribePolling()
        {
            foreach (var entry in this.pollingAlarmStates)
            {
                foreach (var creatorEntry in entry.Value)
                {
                    // Only keys in the three-part form built in Initialize are unsubscribed. Parts
                    // 1 and 2 are the VLAN id and the port id; part 0 is the card id, which is
                    // already known from the outer key.
                    var rowIndexParts = creatorEntry.Key.Split('.');
                    if (rowIndexParts.Length == 3)
                    {
                        entry.Key.UnsubscribePolling(int.Parse(rowIndexParts[1]), int.Parse(rowIndexParts[2]), creatorEntry.Value.PortAddress);
                    }
                }
            }
        }
    }
}
