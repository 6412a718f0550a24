/*
 * Declares the one-way messages a server can push to an IWCFInventoryManager client: feedback,
 * entry point and property changes, and IP address changes. These come on top of the inherited
 * model synchronisation and ping callbacks.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.UserFeedback;

namespace BELROBEX
{
    /// <summary>
    /// A client wishing to receive callbacks must implement this interface.
    /// </summary>
    public interface IWCFInventoryManagerCallback : IWCFModelSynchronisationCallback, IWCFPingCallback
    {
        /// <summary>
        /// IsOneWay means the server sends without waiting for a reply, so these methods return
        /// void and no result from the client reaches the sender.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SendFeedback(FeedbackData feedback);

        [OperationContract(IsOneWay = true)]
        void EntryPointAdded(EntryPointData entryPointData);

        [OperationContract(IsOneWay = true)]
        void EntryPointDeleted(EntryPointData entryPointData);

        [OperationContract(IsOneWay = true)]
        void EntryPointPropertyChange(Address address, PropertyData data);

        [OperationContract(IsOneWay = true)]
        void ConfiguredPropertyChange(Address address, PropertyData data);

        [OperationContract(IsOneWay = true)]
        void MeasuredPropertyChange(Address address, PropertyData data);

        [OperationContract(IsOneWay = true)]
        void IpAddressChange(string nodeIp, Address nodeAddress, IList<string> otherIps);
    }
}
