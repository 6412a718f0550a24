/*
 * Turns element manager property-change callbacks into EM_WCF_Command_Object instances and hands
 * them to the GUI model's element manager event queue through Statics.ItsIModel. EM_WCF_Client
 * derives from the WCF element manager client. In its constructor it subscribes its own handlers
 * to the inherited measured and configured property events. It stamps each command with the id
 * given at construction, so events from several element managers can be told apart. The
 * IEM_WCF_Client members are explicit implementations that forward to the inherited members of the
 * same name, so code holding only the interface reaches the same events, channel and connection.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.GUIModel
{
    /// <summary>
    ///     Command Object used to transport element manager events from the element manager listeners to the event queue of
    ///     the GUI model.
    /// </summary>
    public class EM_WCF_Command_Object
    {
        /// <summary>
        /// Stores each argument unchanged: elementAddress becomes CallbackAddress, data becomes
        /// CallbackData and parentData becomes NetworkElementData. The handlers below pass an empty
        /// string for type and null for parentData and newAddress, so property-change commands
        /// carry only the event type, id, address and data.
        /// </summary>
        public EM_WCF_Command_Object(EmEventType evttype, int emId, Address elementAddress, PropertyData data, string type,
                                     NetworkElementData parentData, Address newAddress)
        {
            Eventtype = evttype;
            ElementManagerId = emId;
            CallbackAddress = elementAddress;
            CallbackData = data;
            ElementType = type;
            NetworkElementData = parentData;
            NewAddress = newAddress;
        }

        public EmEventType Eventtype { get; set; }

        public Address CallbackAddress { get; set; }

        public Address NewAddress { get; set; }

        public NetworkElementData NetworkElementData { get; set; }

        /// <summary>
        ///     A id to distinguish the events in case there are multiple element mangers
        /// </summary>
        public int ElementManagerId { get; set; }

        public PropertyData CallbackData { get; set; }

        public string ElementType { get; set; }
    }


    /// <summary>
    ///     Wrapper around the WCF Client
    /// </summary>
    public class EM_WCF_Client : WCFElementManagerClient, IEM_WCF_Client
    {
        /// <summary>
        /// Copied into every command this instance queues and fixed for the lifetime of the client.
        /// </summary>
        private readonly int id;

        /// <summary>
        ///     Constructs and initializes a Event Listener.
        /// </summary>
        /// <param name="uniqueId">An id used to distinguish this EM from other EM-Instances</param>
        /// <param name="endpoint">The endpoint of the wcf interface as string representation.</param>
        public EM_WCF_Client(int uniqueId, string endpoint)
            : base(endpoint)
        {
            id = uniqueId;
            // Subscribing here means every instance forwards property changes to the GUI model as
            // soon as it is built, before any caller can attach handlers through the interface.
            MeasuredPropertyChangeEvent += EM_WCF_Client_MeasuredPropertyChangeEvent;
            ConfiguredPropertyChangeEvent += EM_WCF_Client_ConfiguredPropertyChangeEvent;
        }

        /// <summary>
        /// Reads data.PropertyName and data.GetValue() for the debug trace before queuing, so data
        /// must not be null or the command is never created.
        /// </summary>
        private void EM_WCF_Client_ConfiguredPropertyChangeEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Debug, "EM_WCF_Client_ConfiguredPropertyChange for {0}: {1}, Value: {2}",
                          address,
                          data.PropertyName, data.GetValue());
            var command = new EM_WCF_Command_Object(EmEventType.ConfiguredPropertyChange, id, address, data, "", null, null);
            Statics.ItsIModel.AddToEmEventQueue(command);
        }

        /// <summary>
        /// Same as the configured handler except for the event type, so both kinds of change travel
        /// through the same queue and are told apart only by Eventtype.
        /// </summary>
        private void EM_WCF_Client_MeasuredPropertyChangeEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Debug, "EM_WCF_Client_MeasuredPropertyChange for {0}: {1}, Value: {2}",
                          address,
                          data.PropertyName, data.GetValue());
            var command = new EM_WCF_Command_Object(EmEventType.MeasuredPropertyChange, id, address, data, "", null, null);
            Statics.ItsIModel.AddToEmEventQueue(command);
        }

        /// <summary>
        /// Handlers attached through the interface go onto the inherited event, the same one the
        /// constructor subscribed to, so they run in addition to the queuing handlers rather than
        /// replacing them.
        /// </summary>
        event ConfiguredPropertyChangeDelegate IEM_WCF_Client.ConfiguredPropertyChangeEvent
        {
            add { ConfiguredPropertyChangeEvent += value; }
            remove { ConfiguredPropertyChangeEvent -= value; }
        }

        event MeasuredPropertyChangeDelegate IEM_WCF_Client.MeasuredPropertyChangeEvent
        {
            add { MeasuredPropertyChangeEvent += value; }
            remove { MeasuredPropertyChangeEvent -= value; }
        }

        event FeedbackReceivedDelegate IEM_WCF_Client.FeedbackReceived
        {
            add { FeedbackReceived += value; }
            remove { FeedbackReceived -= value; }
        }

        event ScenarioFeedbackReceivedDelegate IEM_WCF_Client.ScenarioFeedbackReceived
        {
            add { ScenarioFeedbackReceived += value; }
            remove { ScenarioFeedbackReceived -= value; }
        }

        event ScenarioStepFeedbackReceivedDelegate IEM_WCF_Client.ScenarioStepFeedbackReceived
        {
            add { ScenarioStepFeedbackReceived += value; }
            remove { ScenarioStepFeedbackReceived -= value; }
        }

        IWCFElementManager IEM_WCF_Client.Client
        {
            get { return Client; }
            set { Client = value; }
        }

        /// <summary>
        /// result is passed on by reference, so whatever the inherited method writes into it is
        /// what the interface caller sees.
        /// </summary>
        void IEM_WCF_Client.ChangeEndpointAddress(string ipAddress, int port, ref MethodResult result)
        {
            ChangeEndpointAddress(ipAddress, port, ref result);
        }

        void IEM_WCF_Client.InitializeModelCallback(INetworkElement root, NetworkElementFactory factory)
        {
            InitializeModelCallback(root, factory);
        }

        void IEM_WCF_Client.InitializeSynchronousModelCallback(INetworkElement root, NetworkElementFactory factory)
        {
            InitializeSynchronousModelCallback(root, factory);
        }

        void IEM_WCF_Client.UpdateEndpoint()
        {
            UpdateEndpoint();
        }

        void IEM_WCF_Client.CloseConnection()
        {
            CloseConnection();
        }

        void IEM_WCF_Client.CreateChannel()
        {
            CreateChannel();
        }

        void IEM_WCF_Client.Connect()
        {
            Connect();
        }
    }
}
