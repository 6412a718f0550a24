using System.Collections.Generic;

namespace BELROBEX
{
    /// <summary>
    /// Carries the ids of removed log events to each client's EventsRemoved.
    /// </summary>
    public class DataLogEventsRemoved : CallbackDataLogServer
    {
        private List<long> removedeventIds; //event id of removed events

        /// <summary>
        /// constructor for the data of events removed
        /// </summary>
        /// <param name="removedEventIds">the list of removed event id's</param>
        public DataLogEventsRemoved(List<long> removedEventIds)
        {
            // The list is stored as given, so later changes to it show up in callbacks still to
            // run.
            removedeventIds = removedEventIds;
        }

        /// <summary>
        /// perform the callback
        /// </summary>
        /// <param name="client">the client to inform</param>
        public override void DoCallback(IWCFLogServerCallback client)
        {
            // All clients receive the same list instance.
            client.EventsRemoved(removedeventIds);
        }
    }
}
