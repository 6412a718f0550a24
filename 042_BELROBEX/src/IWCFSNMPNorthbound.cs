/*
 * Declares a duplex contract for counter data. Clients subscribe with a NotificationProfile and
 * list, add and remove CounterData lists, and the server announces counters added or removed
 * through one-way callbacks.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFSNMPNorthboundCallback))]
    public interface IWCFSNMPNorthbound : IWCFTracer, IWCFPingable, IWCFServer
    {
        void Dispose();

        /// <summary>
        /// Unlike Subscribe in the configurator and monitor contracts, this takes no Address, so
        /// the subscription is not tied to one element.
        /// </summary>
        [OperationContract]
        void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<CounterData> GetAllCounters(Cookie cookie, out MethodResult result);

        [OperationContract]
        void AddCounters(List<CounterData> counters, Cookie cookie, out MethodResult result);

        [OperationContract]
        void RemoveCounters(List<CounterData> counters, Cookie cookie, out MethodResult result);
    }

    [ServiceContract]
    public interface IWCFSNMPNorthboundCallback : IWCFPingCallback
    {
        [OperationContract(IsOneWay = true)]
        void CountersAdded(List<CounterData> counters);

        [OperationContract(IsOneWay = true)]
        void CountersRemoved(List<CounterData> counters);
    }
}
