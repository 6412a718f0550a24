namespace BELROBEX
{
    /// <summary>
    /// Carries one log event to each client's EventAdded.
    /// </summary>
    public class DataLogEventAdded : CallbackDataLogServer
    {
        /// <summary>
        /// Kept as the reference passed in.
        /// </summary>
        private WCFLogEvent eventData;

        /// <summary>
        /// create class for event added to the log
        /// </summary>
        /// <param name="eventData">the event added to the log</param>
        public DataLogEventAdded(WCFLogEvent eventData)
        {
            this.eventData = eventData;
        }

        /// <summary>
        /// perform callback to all clients on this data
        /// </summary>
        /// <param name="client"></param>
        public override void DoCallback(IWCFLogServerCallback client)
        {
            // Every client gets the same event object.
            client.EventAdded(eventData);
        }

    }
}
