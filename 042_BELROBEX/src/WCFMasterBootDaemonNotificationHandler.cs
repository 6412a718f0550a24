using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Server-side fan-out of the master boot daemon's notices (status and endpoint changes) to the
    /// subscribed callback channels.
    /// </summary>
    public class WCFMasterBootDaemonNotificationHandler : NotificationHandler<IWCFMasterBootDaemonCallback>
    {
        public void StatusChange(ServerStatus status)
        {
            this.DoCallback(new DataMasterBootDaemonStatusChange(status.DeepCopy()));
        }

        public void EndpointsChanged(List<EndPoint> endpoints)
        {
            this.DoCallback(new DataMasterBootDaemonEndpointsChange(endpoints));
        }

        /// <summary>
        /// Every profile subscribes to (or unsubscribes from) all of the notices.
        /// </summary>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            this.ChangeSubscription(type);
        }

        private abstract class CallbackDataMasterBootDaemon : ICallbackData<IWCFMasterBootDaemonCallback>
        {
            public abstract void DoCallback(IWCFMasterBootDaemonCallback client);
            public void Clear() { }
            public ICallbackData<IWCFMasterBootDaemonCallback> DeepCopy(bool clearData = false)
            {
                return this;
            }
        }

        private class DataMasterBootDaemonStatusChange : CallbackDataMasterBootDaemon
        {
            private readonly ServerStatus status;

            public DataMasterBootDaemonStatusChange(ServerStatus status)
            {
                this.status = status;
            }

            public override void DoCallback(IWCFMasterBootDaemonCallback client)
            {
                client.StatusChange(status);
            }
        }

        private class DataMasterBootDaemonEndpointsChange : CallbackDataMasterBootDaemon
        {
            private readonly List<EndPoint> endpoints;

            public DataMasterBootDaemonEndpointsChange(List<EndPoint> endpoints)
            {
                this.endpoints = endpoints;
            }

            public override void DoCallback(IWCFMasterBootDaemonCallback client)
            {
                client.EndpointsChange(endpoints);
            }
        }
    }
}
