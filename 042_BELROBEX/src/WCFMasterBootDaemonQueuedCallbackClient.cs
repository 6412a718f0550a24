namespace BELROBEX
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BELROBEX.Common;

    /// <summary>
    /// Client for the master boot daemon that takes status and endpoint callbacks off the WCF
    /// callback thread and replays them on one background task, in arrival order.
    /// </summary>
    public class WCFMasterBootDaemonQueuedCallbackClient : WCFMasterBootDaemonClient
    {
        #region Members

        /// <summary>
        /// Holds CallbackDataStatusChange and CallbackDataEndpointsChange objects; any other type
        /// dequeued is dropped without effect.
        /// </summary>
        ConcurrentQueue<object> eventQueue = new ConcurrentQueue<object>();

        Task queueHandlerThread;

        private CancellationTokenSource cts = new CancellationTokenSource();

        #endregion

        #region Constructor and destructor

        public WCFMasterBootDaemonQueuedCallbackClient(string endpoint) : base(endpoint)
        {
            // The worker starts in the constructor, so callbacks can be queued and replayed before
            // the caller has finished setting up the object.
            queueHandlerThread = Task.Factory.StartNew(this.Run, cts.Token);
        }

        ~WCFMasterBootDaemonQueuedCallbackClient()
        {
            this.Dispose(false);
        }

        #endregion

        /// <summary>
        /// Actual cleanup logic, this method does cleanup for both unmanaged and managed resources
        /// If this is called from Dispose (disposing = true) we are allowed to also clean managed resources
        /// If called from finalizer (disposing = false) we are not allowed to touch managed memory
        /// </summary>
        /// <param name="disposing">Indicates if this method is called by both or the finalizer </param>
        protected override void Dispose(bool disposing)
        {
            // Guards against running cleanup twice when both Dispose and the finalizer reach this
            // method.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (queueHandlerThread != null)
                    {
                        // Only signals the worker to stop; it is not awaited, so one more queued
                        // event can still be handled after Dispose returns. Events still queued at
                        // that point are never replayed.
                        this.cts.Cancel();
                    }
                }

                base.Dispose(disposing);

                // Mark disposed
                IsDisposed = true;
            }
        }


        #region IWCFMasterBootDaemonCallback Members

        /// <summary>
        ///  Called to notify a product client with new status
        /// </summary>
        /// <param name="status">BELROBEX.Common.ServerStatus, new status</param>
        public override void StatusChange(ServerStatus status)
        {
            // instead of handling the call back on the callback thread, we queue them up
            try
            {
                // Returning at once keeps the callback thread free; the handling in the base class
                // runs later on the worker.
                eventQueue.Enqueue(new CallbackDataStatusChange(status));
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        ///  Called to notify a product client about changed endpoint list
        /// </summary>
        /// <param name="endpoints">BELROBEX.Common.EndPointDescriptionList</param>
        public override void EndpointsChange(List<EndPoint> endpoints)
        {
            // instead of handling the call back on the callback thread, we queue them up
            try
            {
                eventQueue.Enqueue(new CallbackDataEndpointsChange(endpoints));
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Exception in callback : {0}", e.ToString());
            }
        }

        #endregion

        /// <summary>
        /// main worker thread looping trough the event queue
        /// </summary>
        private void Run()
        {
            try
            {
                // Cancellation is checked once per pass, so stopping takes up to about 100 ms when
                // the queue is empty.
                while (!this.cts.IsCancellationRequested)
                {
                    object eventData;

                    bool foundEvent = eventQueue.TryDequeue(out eventData);
                    if (foundEvent)
                    {
                        CallbackDataStatusChange dataStatusChange = eventData as CallbackDataStatusChange;
                        if (dataStatusChange != null)
                        {
                            // Calls the base implementation directly, because the override here
                            // only enqueues and calling it would queue the event again.
                            base.StatusChange(dataStatusChange.Status);
                        }
                        else
                        {
                            CallbackDataEndpointsChange dataEndpointsChange = eventData as CallbackDataEndpointsChange;
                            if (dataEndpointsChange != null)
                            {
                                base.EndpointsChange(dataEndpointsChange.EndPoints);
                            }
                        }
                    }
                    else
                    {
                        // Polls instead of blocking, so an event waits at most about 100 ms before
                        // it is handled.
                        Thread.Sleep(100);
                    }
                }

                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "MasterBootDaemonClient callback thread stopped.");
            }
            catch (Exception e)
            {
                // Any exception from a base handler ends the loop for good; later events are
                // queued but never handled.
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "MasterBootDaemonClient callback thread stopped exception: {0}", e.ToString());
            }
        }
    }

    #region Containers

    /// <summary>
    /// Immutable holder for one queued status callback.
    /// </summary>
    public class CallbackDataStatusChange
    {
        public ServerStatus Status { get; private set; }
        public CallbackDataStatusChange(ServerStatus status)
        {
            this.Status = status;
        }
    }

    /// <summary>
    /// Holds the list reference passed in, not a copy of it.
    /// </summary>
    public class CallbackDataEndpointsChange
    {
        public List<EndPoint> EndPoints { get; private set; }
        public CallbackDataEndpointsChange(List<EndPoint> endPoints)
        {
            this.EndPoints = endPoints;
        }
    }

    #endregion
}
