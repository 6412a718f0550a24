using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX
{
    /// <summary>
    /// Queued callback client for log server wcf operations: the callbacks are handed on to the
    /// events of WCFLogServerClient from one queue thread, in arrival order.
    /// </summary>
    public class WCFLogServerQueuedCallbackClient : WCFLogServerClient
    {
        /// <summary>
        /// Event queue to handle wcf callbacks
        /// </summary>
        private readonly EventQueue eventQueue;

        /// <summary>
        /// Construct wcf client with queued callbacks
        /// </summary>
        /// <param name="endpoint">Endpoint</param>
        /// <param name="language">Language of the queue thread</param>
        public WCFLogServerQueuedCallbackClient(string endpoint, string language)
            : base(endpoint)
        {
            eventQueue = new EventQueue(HandleCallback, "LogServerClient callback thread", language);
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed && disposing && eventQueue != null)
            {
                eventQueue.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void EventAdded(WCFLogEvent eventData)
        {
            Enqueue(new Action(() => base.EventAdded(eventData)));
        }

        public override void EventsRemoved(List<long> removedEventIds)
        {
            Enqueue(new Action(() => base.EventsRemoved(removedEventIds)));
        }

        public override void TileNotification(int amountOfEvents)
        {
            Enqueue(new Action(() => base.TileNotification(amountOfEvents)));
        }

        private void Enqueue(Action callback)
        {
            try
            {
                eventQueue.Enqueue(callback);
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Handle callback by event queue
        /// </summary>
        private void HandleCallback(object callbackData)
        {
            (callbackData as Action)?.Invoke();
        }
    }
}
