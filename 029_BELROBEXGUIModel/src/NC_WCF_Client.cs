using BELROBEX.Common;
using BELROBEX.GuiRD;
using System.Collections.Generic;
using System.Globalization;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Adapter that exposes the base WCF client through INC_WCF_Client and turns every service
    /// callback into an NC_WCF_Command_Object on the model's event queue, so the handlers here only
    /// log and enqueue and never touch model state themselves.
    /// </summary>
    public class NC_WCF_Client : WCFNetworkConfiguratorClient, INC_WCF_Client
    {
        /// <summary>
        /// Explicit interface events forward add and remove to the base events, so a subscriber
        /// attached through the interface ends up on the same invocation list as the handlers wired
        /// in the constructor.
        /// </summary>
        event WCFNetworkConfiguratorClient.ElementAddedDelegate INC_WCF_Client.ElementAddedEvent { add { base.ElementAddedEvent += value; } remove { base.ElementAddedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ElementDeletedDelegate INC_WCF_Client.ElementDeletedEvent { add { base.ElementDeletedEvent += value; } remove { base.ElementDeletedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ElementsAddedDelegate INC_WCF_Client.ElementsAddedEvent { add { base.ElementsAddedEvent += value; } remove { base.ElementsAddedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ElementsDeletedDelegate INC_WCF_Client.ElementsDeletedEvent { add { base.ElementsDeletedEvent += value; } remove { base.ElementsDeletedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ElementAddressChangedDelegate INC_WCF_Client.ElementAddressChangedEvent { add { base.ElementAddressChangedEvent += value; } remove { base.ElementAddressChangedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ElementCompositionChangedDelegate INC_WCF_Client.ElementCompositionChangedEvent { add { base.ElementCompositionChangedEvent += value; } remove { base.ElementCompositionChangedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ElementPropertyChangedDelegate INC_WCF_Client.ElementPropertyChangedEvent { add { base.ElementPropertyChangedEvent += value; } remove { base.ElementPropertyChangedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ProtocolUpdatedDelegate INC_WCF_Client.ProtocolUpdatedEvent { add { base.ProtocolUpdatedEvent += value; } remove { base.ProtocolUpdatedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ServiceUpdatedDelegate INC_WCF_Client.ServiceUpdatedEvent { add { base.ServiceUpdatedEvent += value; } remove { base.ServiceUpdatedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ConnectionUpdatedDelegate INC_WCF_Client.ConnectionUpdatedEvent { add { base.ConnectionUpdatedEvent += value; } remove { base.ConnectionUpdatedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ElementChildAddedDelegate INC_WCF_Client.ElementChildAddedEvent { add { base.ElementChildAddedEvent += value; } remove { base.ElementChildAddedEvent -= value; } }
        event WCFNetworkConfiguratorClient.ElementChildRemovedDelegate INC_WCF_Client.ElementChildRemovedEvent { add { base.ElementChildRemovedEvent += value; } remove { base.ElementChildRemovedEvent -= value; } }
        event WCFNetworkConfiguratorClient.FeedbackReceivedDelegate INC_WCF_Client.FeedbackReceived { add { base.FeedbackReceived += value; } remove { base.FeedbackReceived -= value; } }
        event WCFNetworkConfiguratorClient.ScenarioFeedbackReceivedDelegate INC_WCF_Client.ScenarioFeedbackReceived { add { base.ScenarioFeedbackReceived += value; } remove { base.ScenarioFeedbackReceived -= value; } }
        event WCFNetworkConfiguratorClient.ScenarioStepFeedbackReceivedDelegate INC_WCF_Client.ScenarioStepFeedbackReceived { add { base.ScenarioStepFeedbackReceived += value; } remove { base.ScenarioStepFeedbackReceived -= value; } }

        /// <summary>
        /// Reads and writes go straight to the base Client property; the interface keeps no copy of
        /// its own.
        /// </summary>
        IWCFNetworkConfigurator INC_WCF_Client.Client { get { return base.Client; } set { base.Client = value; } }

        void INC_WCF_Client.CloseConnection() { base.CloseConnection(); }
        void INC_WCF_Client.CreateChannel() { base.CreateChannel(); }
        void INC_WCF_Client.Connect() { base.Connect(); }

        /// <summary>
        /// Handlers are attached before the constructor returns, so any callback raised after
        /// construction is enqueued. ServiceUpdated and ConnectionUpdated are wired last but
        /// enqueue the same way. FeedbackReceived and the scenario feedback events get no handler
        /// here and reach only outside subscribers.
        /// </summary>
        public NC_WCF_Client(string endpoint) : base(endpoint)
        {
            this.ElementAddedEvent += NC_WCF_Client_ElementAddedEvent;
            this.ElementDeletedEvent += NC_WCF_Client_ElementDeletedEvent;
            this.ElementCompositionChangedEvent += NC_WCF_Client_ElementCompositionChangedEvent;
            this.ElementPropertyChangedEvent += NC_WCF_Client_ElementPropertyChangedEvent;
            this.ElementChildAddedEvent += NC_WCF_Client_ElementChildAddedEvent;
            this.ElementChildRemovedEvent += NC_WCF_Client_ElementChildRemovedEvent;
            this.ElementAddressChangedEvent += NC_WCF_Client_ElementAddressChangedEvent;
            this.ElementsAddedEvent += NC_WCF_Client_ElementsAddedEvent;
            this.ElementsDeletedEvent += NC_WCF_Client_ElementsDeletedEvent;
            this.ProtocolUpdatedEvent += NC_WCF_Client_ProtocolUpdatedEvent;

            this.RunScenariosStartedEvent += NC_WCF_Client_RunScenariosStartedEvent;
            this.RunScenariosFinishedEvent += NC_WCF_Client_RunScenariosFinishedEvent;

            this.ServiceUpdatedEvent += NC_WCF_Client_ServiceUpdatedEvent;
            this.ConnectionUpdatedEvent += NC_WCF_Client_ConnectionUpdatedEvent;
        }

        /// <summary>
        /// Only the address is queued; the consumer of the queue has to fetch the current service
        /// data itself.
        /// </summary>
        private void NC_WCF_Client_ServiceUpdatedEvent(Address address)
        {
            // address.ToString() is called directly, so a null address throws here and nothing is
            // queued.
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC WCF Event: ServiceUpdatedEvent: LinkData: {0}", address.ToString());


            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ServiceUpdated, address, null, null, null);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        private void NC_WCF_Client_ConnectionUpdatedEvent(Address address)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC WCF Event: ConnectionUpdatedEvent: ConnectionData: {0}", address.ToString());


            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ConnectionUpdated, address, null, null, null);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        private void NC_WCF_Client_ProtocolUpdatedEvent(Address address)
        {
            // Unlike the ServiceUpdated and ConnectionUpdated handlers, the address goes in as a
            // format argument rather than through ToString().
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC_WCF_Client_ProtocolUpdatedEvent {0}", address);

            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ProtocolUpdated, address, null, null, null);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        /// <summary>
        /// The scenario run carries no address; the cookie set after construction is the only data
        /// the queued command holds.
        /// </summary>
        private void NC_WCF_Client_RunScenariosStartedEvent(Cookie cookie)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC_WCF_Client_RunScenariosStartedEvent");

            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.RunScenariosStarted, null, null, null, null);
            // Cookie is not a constructor argument, so it must be set before the command is
            // enqueued or the consumer may see it unset.
            wcfcmd.Cookie = cookie;

            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        private void NC_WCF_Client_RunScenariosFinishedEvent(Cookie cookie)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC_WCF_Client_RunScenariosFinishedEvent");

            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.RunScenariosFinished, null, null, null, null);
            wcfcmd.Cookie = cookie;

            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        private void NC_WCF_Client_ElementAddressChangedEvent(Address changedAddress)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC_WCF_Client_ElementAddressChangedEvent {0}", changedAddress);


            // The constructor receives the changed address only. The event type name is spelled as
            // declared in NcEventType.
            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementAdressChanged, changedAddress, null, null, null);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);

        }

        /// <summary>
        /// The parent goes in the first address slot and the removed child in the second; whoever
        /// consumes the queue depends on that order.
        /// </summary>
        private void NC_WCF_Client_ElementChildRemovedEvent(Address parentAddress, Address removedChildAddress)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC WCF Event: ChildRemovedEvent: Parent: {0}, child: {1}", parentAddress.ToString(), removedChildAddress.ToString());


            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementChildDeleted, parentAddress, removedChildAddress, null, null);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);

        }

        /// <summary>
        /// Slot order matches the child removed case: parent first, added child second.
        /// </summary>
        private void NC_WCF_Client_ElementChildAddedEvent(Address parentAddress, Address addedChildAddress)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC WCF Event: ElementChildAdded: Parent: {0}, child: {1}", parentAddress.ToString(), addedChildAddress.ToString());


            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementChildAdded, parentAddress, addedChildAddress, null, null);

            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        /// <summary>
        /// The property data is passed in the fourth constructor slot. Logged at DEBUG because
        /// property changes can be frequent.
        /// </summary>
        private void NC_WCF_Client_ElementPropertyChangedEvent(Address address, PropertyData data)
        {
            // data.PropertyName is read unguarded, so a null data throws before anything is
            // queued.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC_WCF_Client_ElementPropertyChangedEvent {0}: {1}", address, data.PropertyName);

            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementPropertyChanged, address, null, data, null);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        /// <summary>
        /// newComposition is dropped; only the element address is queued, so the new composition
        /// has to be read again when the event is processed.
        /// </summary>
        private void NC_WCF_Client_ElementCompositionChangedEvent(Address elementAddress, List<Address> newComposition)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC_WCF_Client_ElementCompositionChangedEvent {0}", elementAddress);


            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementCompositionChanged, elementAddress, null, null, null);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);

        }

        private void NC_WCF_Client_ElementDeletedEvent(Address address)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC WCF Event: ElementDeleted: Address: {0}", address.ToString());


            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementDeleted, address, null, null, null);

            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        private void NC_WCF_Client_ElementAddedEvent(Address address)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC WCF Event: ElementAdded: Address: {0}", address.ToString());


            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementAdded, address, null, null, null);

            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }

        /// <summary>
        /// The whole NetworkElementData goes in the last slot and the address slots stay null; the
        /// parent address and children are read from that object.
        /// </summary>
        private void NC_WCF_Client_ElementsAddedEvent(NetworkElementData parentData)
        {
            // Children.Count is formatted with InvariantCulture so the log text does not depend on
            // the machine's locale. A null Children or ElementAddress throws here and the event is
            // lost.
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC WCF Event: ElementsAdded: Parent: {0}, Number of childs: {1}", parentData.ElementAddress.ToString(), parentData.Children.Count.ToString(CultureInfo.InvariantCulture));


            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementsAddedEvent, null, null, null, parentData);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);

        }

        /// <summary>
        /// Mirrors ElementsAdded: the parent data with its removed children goes in the last slot
        /// and the address slots stay null.
        /// </summary>
        private void NC_WCF_Client_ElementsDeletedEvent(NetworkElementData parentData)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NC WCF Event: ElementsDeleted: Parent: {0}, Number of childs: {1}", parentData.ElementAddress.ToString(), parentData.Children.Count.ToString(CultureInfo.InvariantCulture));

            NC_WCF_Command_Object wcfcmd = new NC_WCF_Command_Object(NcEventType.ElementsDeletedEvent, null, null, null, parentData);
            Statics.ItsIModel.AddToNcEventQueue(wcfcmd);
        }
    }

}
