/*
 * Polls server liveness in a loop on a worker thread until a set number of consecutive pings fail.
 * Each round pings the network configurator, then the inventory manager, then every element
 * manager client, stopping at the first failure. A success resets the failure count. When the
 * count reaches consecutiveErrorPings, the loop ends, the last failing result is stored and
 * BwPingErrorEvent is raised with it, so the event fires only after failure.
 */
using System;
using System.ComponentModel;
using System.Threading;
using BELROBEX.Common;


namespace BELROBEX.GUIModel
{
    public class BWServersAliveCheck : BackgroundWorker
    {
        public event System.EventHandler BwPingErrorEvent;
        public MethodResult Result { get { return result; } }
        /// <summary>
        /// Milliseconds to wait between rounds, passed to Thread.Sleep.
        /// </summary>
        private readonly int pingInterval;
        /// <summary>
        /// Must be at least 1: the count is 1 after the first failure and only rises, so with 0 or
        /// less it never matches and the loop never ends.
        /// </summary>
        private readonly int consecutiveErrorPings;
        private int errorPings;
        private MethodResult result;

        private bool pingOk = true;

        public BWServersAliveCheck(int pingInterval, int consecutiveErrorPings)
        {
            this.pingInterval = pingInterval;
            this.consecutiveErrorPings = consecutiveErrorPings;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            while (pingOk)
            {
                MethodResult pingResult;

                Statics.IWCF_NC.Ping(Statics.Guid, out pingResult);
                if (pingResult.Success)
                {
                    Statics.ItsIModel.IWCF_IM.Ping(Statics.Guid, out pingResult);
                }
                if (pingResult.Success)
                {
                    // servers reachable, poll all element managers
                    foreach (IEM_WCF_Client em in Statics.ItsIModel.GetAllElementManagerWCFClients())
                    {
                        // Once one manager fails, the rest are skipped and its failing result is
                        // kept.
                        if (pingResult.Success)
                        {
                            em.Ping(Statics.Guid, out pingResult);
                        }
                    }
                }
                if (pingResult.Success)
                {
                    errorPings = 0;
                    Thread.Sleep(pingInterval);
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ping failed: Ping error count: {0}", errorPings.ToString());
                    // The logged count is the value before this increment. A failed ping waits one
                    // interval before the next attempt unless the limit has been reached.
                    errorPings++;
                    // Example with a limit of 3: failures one and two each wait an interval, and
                    // the third stops the loop at once, without a final wait.
                    if (errorPings != consecutiveErrorPings)
                    {
                        Thread.Sleep(pingInterval);
                    }
                    if (errorPings == consecutiveErrorPings)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ping action failed: max Ping error reached");
                        pingOk = false;
                        result = pingResult;
                    }
                }
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result); 
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            if (BwPingErrorEvent != null)
            {
                BwPingErrorEvent(this, new BWResultEventArgs(result));
            }
        }
    }
}
