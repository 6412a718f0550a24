using System.Collections.Generic;
using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// A client wishing to receive callbacks must implement this interface.
    /// </summary>
    public interface IWCFLogServerCallback : IWCFPingCallback
    {
        [OperationContract(IsOneWay = true)]
        void EventAdded(WCFLogEvent eventData);

        /// <summary>
        /// Removals are sent as a list of ids, so one callback can drop several events at once.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void EventsRemoved(List<long> removedEventIds);

        /// <summary>
        /// Sends only a count of events, not the events themselves.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void TileNotification(int amountOfEvents);
    }
}
