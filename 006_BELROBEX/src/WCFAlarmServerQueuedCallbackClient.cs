using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.Alarms;

namespace BELROBEX
{
    /// <summary>
    /// Class to contain data that should be sent in event queue
    /// </summary>
    public class CallbackDataTileNotification
    {
        #region Properties
        
        public int AmountOfAlarms { get; private set; }

        public AlarmSeverity HighestSeverity { get; private set; }

        /// <summary>
        /// Unlike the other two properties this setter is public, so HasNewAlarms can still change
        /// while the item waits in the queue.
        /// </summary>
        public bool HasNewAlarms { get; set; }
        
        #endregion

        #region Methods

        /// <summary>
        /// Construct data to contain for callback handling
        /// </summary>
        /// <param name="amountOfAlarms">Amount of alarms</param>
        /// <param name="highestSeverity">Highest severity</param>
        /// <param name="hasNewAlarms">Has new alarms</param>
        public CallbackDataTileNotification(int amountOfAlarms, AlarmSeverity highestSeverity, bool hasNewAlarms)
        {
            AmountOfAlarms = amountOfAlarms;
            HighestSeverity = highestSeverity;
            HasNewAlarms = hasNewAlarms;
        }

        #endregion
    }

    /// <summary>
    /// Class to contain data that should be sent in event queue
    /// </summary>
    public class CallbackDataAlarmChanges
    {
        #region Properties

        public List<AlarmCallback> Callbacks { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Construct data to contain for callback handling
        /// </summary>
        /// <param name="callbacks"></param>
        public CallbackDataAlarmChanges(List<AlarmCallback> callbacks)
        {
            Callbacks = callbacks;
        }

        #endregion
    }

    /// <summary>
    /// Queued callback client for alarm server wcf operations
    /// </summary>
    public class WCFAlarmServerQueuedCallbackClient : WCFAlarmServerClient
    {
        /// <summary>
        /// Event queue to handle wcf callbacks
        /// </summary>
        private readonly EventQueue eventQueue;

        /// <summary>
        /// Dispose the event queue and mark the client as disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Guarded so a second Dispose, or a finalizer run after Dispose, does not dispose the
            // queue twice.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (eventQueue != null)
                    {
                        // The queue is only disposed on an explicit Dispose; from the finalizer it
                        // is left alone, since it may already be finalized.
                        eventQueue.Dispose();
                    }
                }

                // This override does not call the base Dispose, so only the event queue is
                // released here.
                IsDisposed = true;
            }
        }

        #region Methods

        /// <summary>
        /// Construct wcf client with queued callbacks
        /// </summary>
        /// <param name="endpoint">Endpoint</param>
        /// <param name="language">Language used by alarm server</param>
        public WCFAlarmServerQueuedCallbackClient(string endpoint, string language)
            : base (endpoint)
        {
            // Callbacks are moved to a dedicated named thread so that slow handlers do not block
            // the WCF callback thread.
            eventQueue = new EventQueue(HandleCallback, "AlarmServerClient callback thread", language);
        }

        #endregion

        #region IWCFAlarmServerCallback Members

        /// <summary>
        /// Tile notification
        /// </summary>
        /// <param name="amountOfAlarms">Amount of alarms</param>
        /// <param name="highestSeverity">Highest severity</param>
        /// <param name="hasNewAlarms">Has new alarms</param>
        public override void TileNotification(int amountOfAlarms, AlarmSeverity highestSeverity, bool hasNewAlarms)
        {
            try
            {
                // Only the enqueue happens on the WCF thread; the handlers run later on the queue
                // thread, in arrival order.
                eventQueue.Enqueue(new CallbackDataTileNotification(amountOfAlarms, highestSeverity, hasNewAlarms));
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Alarm changes
        /// </summary>
        /// <param name="callbacks">Callbacks</param>
        public override void AlarmChanges(List<AlarmCallback> callbacks)
        {
            try
            {
                // The list is queued by reference, so it must not be changed before the queue
                // thread handles it.
                eventQueue.Enqueue(new CallbackDataAlarmChanges(callbacks));
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "Exception in callback : {0}", e.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Handle callback by event queue
        /// </summary>
        /// <param name="callbackData">Callback data to handle</param>
        private void HandleCallback(object callbackData)
        {
            // determine callback
            CallbackDataTileNotification cbt = callbackData as CallbackDataTileNotification;
            if(cbt != null)
            {
                // Calls the base version directly, since calling the override would only enqueue
                // the item again.
                base.TileNotification(cbt.AmountOfAlarms, cbt.HighestSeverity, cbt.HasNewAlarms);
            }
            else
            {
                // Any other item type is ignored without logging.
                CallbackDataAlarmChanges cba = callbackData as CallbackDataAlarmChanges;
                if(cba != null)
                {
                    base.AlarmChanges(cba.Callbacks);
                }
            }
        }
    }
}
