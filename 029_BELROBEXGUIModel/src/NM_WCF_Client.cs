/*
 * Turns network monitor callbacks into NM_WCF_Command_Object instances and hands them to the GUI
 * model's network monitor event queue through Statics.ItsIModel. NM_WCF_Client derives from the
 * WCF network monitor client. In its constructor it subscribes one handler to each of seventeen
 * inherited events covering alarms, connection state, measurements, results, groups and links.
 * Every handler takes the same two steps: a debug trace, then a command built from the event type,
 * the instance id and the event's payload. The explicit INM_WCF_Client members forward to the
 * inherited members of the same name.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.Links;

namespace BELROBEX.GUIModel
{
    /// <summary>
    ///     Wrapper around the WCF Client
    /// </summary>
    public class NM_WCF_Client : WCFNetworkMonitorClient, INM_WCF_Client
    {
        /// <summary>
        /// Given at construction and passed into every queued command, so events from several
        /// network monitors can be told apart.
        /// </summary>
        private readonly int id;

        /// <summary>
        ///     Constructs and initializes a Event Listener.
        /// </summary>
        /// <param name="uniqueId">An id used to distinguish this NM from other NM-Instances</param>
        /// <param name="endpoint">The endpoint of the wcf interface as string representation.</param>
        public NM_WCF_Client(int uniqueId, string endpoint)
            : base(endpoint)
        {
            id = uniqueId;
            // Each handler is attached once, here, so every instance forwards all seventeen event
            // kinds from the moment it is constructed.
            AlarmSeverityChangedEvent += NM_WCF_Client_AlarmSeverityChangedEvent;
            ConnectionStateChangedEvent += NM_WCF_Client_ConnectionStateChangedEvent;
            AlarmStateChangedEvent += NM_WCF_Client_AlarmStateChangedEvent;
            MeasurementAddedEvent += NM_WCF_Client_MeasurementAddedEvent;
            MeasurementDeletedEvent += NM_WCF_Client_MeasurementDeletedEvent;
            MeasurementSummaryChangedEvent += NM_WCF_Client_MeasurementSummaryChangedEvent;
            ResultAddedEvent += NM_WCF_Client_ResultAddedEvent;
            ResultDeletedEvent += NM_WCF_Client_ResultDeletedEvent;
            ResultSummaryChangedEvent += NM_WCF_Client_ResultSummaryChangedEvent;
            ResultDetailsChangedEvent += NM_WCF_Client_ResultDetailsChangedEvent;
            GroupCreatedEvent += NM_WCF_Client_GroupCreatedEvent;
            GroupRenamedEvent += NM_WCF_Client_GroupRenamedEvent;
            GroupDeletedEvent += NM_WCF_Client_GroupDeletedEvent;
            GroupElementsAddedEvent += NM_WCF_Client_GroupElementsAddedEvent;
            GroupElementsRemovedEvent += NM_WCF_Client_GroupElementsRemovedEvent;
            LinkAddedEvent += NM_WCF_Client_LinkAddedEvent;
            LinkDeletedEvent += NM_WCF_Client_LinkDeletedEvent;
        }

        /// <summary>
        /// Connection state arrives as PropertyData and is queued with the same command shape as
        /// alarm state changes below; only the NmEventType differs.
        /// </summary>
        private void NM_WCF_Client_ConnectionStateChangedEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM_WCF_Client_ConnectionStateChangedEvent for {0}: data: {1}",
                          address, data.PropertyName);
            var command = new NM_WCF_Command_Object(NmEventType.ConnectionStateChange, id, address, data);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }


        private void NM_WCF_Client_AlarmStateChangedEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM_WCF_Client_AlarmStateChangedEvent for {0}: data: {1}",
                          address, data.PropertyName);
            var command = new NM_WCF_Command_Object(NmEventType.AlarmStateChange, id, address, data);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// Here the payload is an AlarmSeverity value rather than PropertyData, so the command is
        /// built with the severity and the event type MonitorAlarmSeverityChanged.
        /// </summary>
        private void NM_WCF_Client_AlarmSeverityChangedEvent(Address address, AlarmSeverity severity)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM_WCF_Client_AlarmSeverityChangedEvent for {0}: Severity: {1}",
                          address, severity);
            var command = new NM_WCF_Command_Object(NmEventType.MonitorAlarmSeverityChanged, id, address, severity);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// The trace calls address.ToString(), so a null address throws before the command is
        /// built; the same holds for every handler below that formats its address this way.
        /// </summary>
        private void NM_WCF_Client_MeasurementAddedEvent(Address address, MeasurementSummary summary)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_MeasurementAddedEvent: Measurement: {0}",
                          address.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.MeasurementAdded, id, address, summary);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// Deletions carry no payload, so the command is built from the event type, id and address
        /// alone; result and group deletions do the same.
        /// </summary>
        private void NM_WCF_Client_MeasurementDeletedEvent(Address address)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_MeasurementDeletedEvent: Measurement: {0}",
                          address.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.MeasurementDeleted, id, address);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// Shares MeasurementSummary with MeasurementAdded, so Eventtype is the only field that
        /// tells an addition from an update.
        /// </summary>
        private void NM_WCF_Client_MeasurementSummaryChangedEvent(Address address, MeasurementSummary summary)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_MeasurementSummaryChangedEvent: Measurement: {0}",
                          address.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.MeasurementSummaryChanged, id, address, summary);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// Result events mirror the measurement ones: added and summary-changed carry a
        /// ResultSummary, details-changed a ResultDetails.
        /// </summary>
        private void NM_WCF_Client_ResultAddedEvent(Address address, ResultSummary summary)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_ResultAddedEvent: Result: {0}",
                          address.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.ResultAdded, id, address, summary);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        private void NM_WCF_Client_ResultDeletedEvent(Address address)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_ResultDeletedEvent: Result: {0}",
                          address.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.ResultDeleted, id, address);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// Uses ResultSummaryChanged so the update is not mistaken for ResultAdded, which carries
        /// the same payload type.
        /// </summary>
        private void NM_WCF_Client_ResultSummaryChangedEvent(Address address, ResultSummary summary)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_ResultSummaryChangedEvent: Measurement: {0}",
                          address.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.ResultSummaryChanged, id, address, summary);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// Details travel under their own event type, ResultDetailsChanged, apart from summary
        /// changes.
        /// </summary>
        private void NM_WCF_Client_ResultDetailsChangedEvent(Address address, ResultDetails details)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_ResultDetailsChangedEvent: Measurement: {0}",
                          address.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.ResultDetailsChanged, id, address, details);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// Group creation carries GroupData as payload and is queued as GroupAdded.
        /// </summary>
        private void NM_WCF_Client_GroupCreatedEvent(Address group, GroupData data)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_GroupCreatedEvent: Group: {0}",
                          group.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.GroupAdded, id, group, data);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// The new address goes where the other handlers pass their address and the old address
        /// follows as the payload; for a rename from A to B the command holds B first and A second.
        /// </summary>
        private void NM_WCF_Client_GroupRenamedEvent(Address oldGroup, Address newGroup)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_GroupRenamedEvent: Old Group: {0}, New Group: {1}",
                          oldGroup.ToString(), newGroup.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.GroupRenamed, id, newGroup, oldGroup);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        private void NM_WCF_Client_GroupDeletedEvent(Address group)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_GroupDeletedEvent: Group: {0}",
                          group.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.GroupDeleted, id, group);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// The element list is passed on as received and queued under ChildsAdded; the removal
        /// handler below uses ChildsRemoved with the same layout. Only the group address is traced,
        /// not the elements.
        /// </summary>
        private void NM_WCF_Client_GroupElementsAddedEvent(Address group, List<Address> elements)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_GroupElementsAddedEvent: Group: {0}",
                          group.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.ChildsAdded, id, group, elements);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        private void NM_WCF_Client_GroupElementsRemovedEvent(Address group, List<Address> elements)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_GroupElementsRemovedEvent: Group: {0}",
                          group.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.ChildsRemoved, id, group, elements);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// A link deletion identifies the link by its LinkAddress alone.
        /// </summary>
        private void NM_WCF_Client_LinkDeletedEvent(LinkAddress linkAddress)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_LinkDeletedEvent: LinkAddress: {0}",
                          linkAddress.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.LinkDeleted, id, linkAddress);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// A link addition passes the whole LinkData, and the trace reads linkData.LinkAddress, so
        /// that must be non-null for the command to be queued.
        /// </summary>
        private void NM_WCF_Client_LinkAddedEvent(LinkData linkData)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM WCF Event: NM_WCF_Client_LinkAddedEvent: LinkAddress: {0}",
                          linkData.LinkAddress.ToString());
            var command = new NM_WCF_Command_Object(NmEventType.LinkAdded, id, linkData);
            Statics.ItsIModel.AddToNmEventQueue(command);
        }

        /// <summary>
        /// Handlers attached through these interface events join the inherited events the
        /// constructor already subscribed to, so they run in addition to the queuing handlers.
        /// </summary>
        event AlarmSeverityChangedDelegate INM_WCF_Client.AlarmSeverityChangedEvent
        {
            add { AlarmSeverityChangedEvent += value; }
            remove { AlarmSeverityChangedEvent -= value; }
        }

        event MeasurementAddedDelegate INM_WCF_Client.MeasurementAddedEvent
        {
            add { MeasurementAddedEvent += value; }
            remove { MeasurementAddedEvent -= value; }
        }

        event MeasurementDeletedDelegate INM_WCF_Client.MeasurementDeletedEvent
        {
            add { MeasurementDeletedEvent += value; }
            remove { MeasurementDeletedEvent -= value; }
        }

        event MeasurementSummaryChangedDelegate INM_WCF_Client.MeasurementSummaryChangedEvent
        {
            add { MeasurementSummaryChangedEvent += value; }
            remove { MeasurementSummaryChangedEvent -= value; }
        }

        event ResultAddedDelegate INM_WCF_Client.ResultAddedEvent
        {
            add { ResultAddedEvent += value; }
            remove { ResultAddedEvent -= value; }
        }

        event ResultDeletedDelegate INM_WCF_Client.ResultDeletedEvent
        {
            add { ResultDeletedEvent += value; }
            remove { ResultDeletedEvent -= value; }
        }

        event ResultSummaryChangedDelegate INM_WCF_Client.ResultSummaryChangedEvent
        {
            add { ResultSummaryChangedEvent += value; }
            remove { ResultSummaryChangedEvent -= value; }
        }

        event ResultDetailsChangedDelegate INM_WCF_Client.ResultDetailsChangedEvent
        {
            add { ResultDetailsChangedEvent += value; }
            remove { ResultDetailsChangedEvent -= value; }
        }


        /// <summary>
        /// No handler of this class is attached to TileNotificationEvent, so tile notifications
        /// reach only subscribers added through this interface and are not queued.
        /// </summary>
        event TileNotificationDelegate INM_WCF_Client.TileNotificationEvent
        {
            add { TileNotificationEvent += value; }
            remove { TileNotificationEvent -= value; }
        }

        /// <summary>
        /// Reads and writes the inherited Client directly, so a value set through the interface is
        /// the one the base class holds.
        /// </summary>
        IWCFNetworkMonitor INM_WCF_Client.Client
        {
            get { return Client; }
            set { Client = value; }
        }

        /// <summary>
        /// Each of these forwarders calls the inherited method of the same name with no extra steps
        /// of its own.
        /// </summary>
        void INM_WCF_Client.UpdateEndpoint()
        {
            UpdateEndpoint();
        }

        void INM_WCF_Client.CloseConnection()
        {
            CloseConnection();
        }

        void INM_WCF_Client.CreateChannel()
        {
            CreateChannel();
        }

        void INM_WCF_Client.Connect()
        {
            Connect();
        }
    }
}
