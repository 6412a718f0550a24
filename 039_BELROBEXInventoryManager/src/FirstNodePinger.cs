/*
 * Polls one entry point on a background thread owned by the container-supplied IThreadManager,
 * reading a node id over SNMP every pollInterval milliseconds and turning the outcome into
 * callbacks. StartPolling names and starts the thread, and Run loops until threadRunning is
 * cleared by StopPolling or by the thread manager's stop callback. PingFirstNode does the reading.
 * prevPingSuccess remembers the last outcome, so the success callback and the log lines fire only
 * when the outcome changes, while the failure callbacks fire on every failed poll.
 */
using System;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;

namespace BELROBEX.InventoryManager
{
    public class FirstNodePinger : IFirstNodePinger
    {
        private readonly int pollInterval;
        private readonly Action<int> pingSuccesAction;
        private readonly Action<MethodResult> pingFailedAction;
        private readonly Action<MethodResult> checkAlarmAction;

        private bool threadRunning;
        /// <summary>
        /// null means no poll has finished since the last StartPolling, so the first outcome always
        /// counts as a change.
        /// </summary>
        private bool? prevPingSuccess;

        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        private IThreadManager ThreadManager => IoContainer.Container.GetInstanceOf<IThreadManager>();
        private string Name { get; set; }
        public IEntryPoint Entrypoint {get; }

        public bool IsPolling
        {
            get
            {
                MethodResult methodResult = MethodResult.OK;
                // When threadRunning is set, IsAlive is not called and methodResult stays OK.
                // Otherwise a failed IsAlive query makes this false even if it reported the thread
                // alive.
                return (threadRunning || ThreadManager.IsAlive(Name, ref methodResult)) && methodResult.Success;
            }
        }

        public FirstNodePinger(IEntryPoint entrypoint, int pollInterval, Action<int> pingSuccesAction, Action<MethodResult> pingFailedAction,
                               Action<MethodResult> checkAlarmAction)
        {
            Entrypoint = entrypoint;
            this.pingSuccesAction = pingSuccesAction;
            this.pingFailedAction = pingFailedAction;
            this.checkAlarmAction = checkAlarmAction;
            this.pollInterval = pollInterval;
        }

        private void Run()
        {
            threadRunning = true;

            try
            {
                // The sleep comes after the ping, so the first ping happens as soon as the thread
                // starts.
                while (threadRunning && Entrypoint != null)
                {
                    PingFirstNode();
                    Thread.Sleep(pollInterval);
                }

            }
            catch (ThreadAbortException)
            {
                // Only a thread abort is caught and logged; any other exception from a ping leaves
                // Run.
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"FirstNodePinger ping thread {Entrypoint} stopped.");
            }
        }

        private void PingFirstNode()
        {
            MethodResult methodResult = MethodResult.OK;

            int nodeId;

            // Locking the shared SnmpManager keeps the security-parameter switch and the read
            // together, so another holder of the same lock cannot change the parameters in
            // between.
            lock (Entrypoint.SnmpManager)
            {
                Entrypoint.SnmpManager.SetSecurityParameters(Entrypoint.SecurityParameters);

                nodeId = Entrypoint.SnmpManager.Read<int>(Entrypoint.IpAddress, DcnFrontPortTable.Oid + ".1.2.0", SNMPType.Integer, ref methodResult);
            }

            // A poll counts as a success only when the read succeeds and returns a positive id; 0
            // or a negative id is treated as a failure.
            if (nodeId > 0 && methodResult.Success)
            {
                if (prevPingSuccess != true)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"FirstNodePinger: Ping entrypoint {Entrypoint} Detected nodeId={nodeId}");
                    pingSuccesAction(nodeId);
                    prevPingSuccess = true;
                }
            }
            else
            {
                // checkAlarmAction and pingFailedAction run on every failed poll; only the log
                // line is limited to the change from success or unknown.
                checkAlarmAction(methodResult);

                if (prevPingSuccess != false)
                {
                    prevPingSuccess = false;
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"FirstNodePinger: Ping entrypoint {Entrypoint} result={methodResult}");
                }

                pingFailedAction(methodResult);
            }
        }

        #region IDiposable implementation

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    StopPolling();
                }

                // The object is marked disposed even when disposing is false, so a later call does
                // nothing.
                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        public void StartPolling()
        {
            MethodResult methodResult = MethodResult.OK;

            // The name is built on the first start and reused, so a restart addresses the same
            // thread name, which StopPolling also relies on.
            Name = Name ?? ("FirstNodePinger" + Entrypoint);

            prevPingSuccess = null;

            // The stop callback clears threadRunning so Run's loop ends. Errors from creating and
            // starting the thread show only in the log line below and are not returned.
            ThreadManager.CreateThread(Name, Run, () => {threadRunning = false;}, 10, ref methodResult);
            ThreadManager.StartThreadBlocking(Name, ref methodResult);

            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, $"FirstNodePinger: Pinging started on entrypoint {Entrypoint}, interval {pollInterval}ms, result={methodResult}.");
        }

        public void StopPolling()
        {
            MethodResult methodResult = MethodResult.OK;

            ThreadManager.StopThread(Name, ref methodResult);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, $"FirstNodePinger: Pinging stopped on entrypoint {Entrypoint}, result={methodResult}.");
            // The flag is cleared after StopThread, so a Run loop that is still alive exits after
            // its current sleep.
            threadRunning = false;
        }
    }
}
