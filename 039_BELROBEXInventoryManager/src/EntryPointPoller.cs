/*
 * Runs a background polling loop, through the thread manager taken from the IoC container, that
 * keeps measuring the node children of one entry point and waits between cycles. Each cycle first
 * updates the entry point's poll state from its children. While the entry point is Connecting it
 * measures its Connecting nodes in parallel; while it is UpToDate it measures all nodes one after
 * another. It then checks for undiscovered nodes and requests a commit callback. One cancellation
 * token source, guarded by one lock, is shared by the wait between cycles and by both measuring
 * phases, so ForceRepoll can cut short whichever is active. StartPolling creates and starts the
 * loop thread; StopPolling and Dispose end it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;

namespace BELROBEX.InventoryManager
{
    public class EntryPointPoller : IEntryPointPoller
    {
        /// <summary>
        /// Resolved from the container on every access rather than stored in a field.
        /// </summary>
        private IThreadManager ThreadManager => IoContainer.Container.GetInstanceOf<IThreadManager>();

        /// <summary>
        /// Thread name used as the key for every ThreadManager call; it stays null until
        /// StartPolling builds it from the entry point.
        /// </summary>
        private string Name { get; set; }

        /// <summary>
        /// Wait in milliseconds between cycles while the entry point is UpToDate; other states wait
        /// a hundredth of it by integer division, e.g. 30000 gives 300 and anything below 100 gives
        /// 0.
        /// </summary>
        private readonly int pollInterval;
        /// <summary>
        /// Upper bound in milliseconds for the parallel measuring step; the wait on nodes that are
        /// already measuring uses a tenth of it.
        /// </summary>
        private readonly int dcnReconfigureTimeout;

        public IEntryPoint Entrypoint { get; }

        /// <summary>
        /// Non-null only while a delay or a measuring phase is running. Each phase creates it and
        /// sets it back to null at its end, so IsRunningCancellableAction reports it and
        /// ForceRepoll cancels it.
        /// </summary>
        private CancellationTokenSource measureNodeCancellationTokenSource;
        private readonly object measureNodeCancellationTokenSourceLock = new object();
        /// <summary>
        /// Set when Run starts and cleared by StopPolling or by the thread manager's stop callback;
        /// the loop leaves at its next condition check.
        /// </summary>
        private bool threadRunning;

        public EntryPointPoller(IEntryPoint entrypoint, int pollInterval, int dcnReconfigureTimeout)
        {
            Entrypoint = entrypoint;
            this.pollInterval = pollInterval;
            this.dcnReconfigureTimeout = dcnReconfigureTimeout;
        }

        public bool IsPolling
        {
            get
            {
                MethodResult result = MethodResult.OK;
                // When threadRunning is true the thread manager is not asked and result stays OK;
                // otherwise the answer is IsAlive, and only if that call left the result
                // successful.
                return (threadRunning || ThreadManager.IsAlive(Name, ref result)) && result.Success;
            }
        }

        public bool IsRunningCancellableAction
        {
            get
            {
                lock (measureNodeCancellationTokenSourceLock)
                {
                    return measureNodeCancellationTokenSource != null;
                }
            }
        }

        /// <summary>
        /// Cancels whatever phase holds the token so the loop moves on at once. A delay ends early
        /// and the next cycle starts. The sequential pass stops before its next node, and the
        /// measuring calls, which receive the token, see the cancel. A second call on an already
        /// cancelled token, or a call between phases, only logs.
        /// </summary>
        public void ForceRepoll()
        {
            lock (measureNodeCancellationTokenSourceLock)
            {
                if (measureNodeCancellationTokenSource != null)
                {
                    if (measureNodeCancellationTokenSource.IsCancellationRequested)
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"EntryPointPoller: ForceRepoll {Entrypoint}, already cancelled.");
                        return;
                    }

                    measureNodeCancellationTokenSource.Cancel();
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntryPointPoller: ForceRepoll {Entrypoint}, cancelling measure node tasks.");
                }
                else
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"EntryPointPoller: ForceRepoll {Entrypoint}, nothing to cancel.");
                }
            }
        }

        /// <summary>
        /// Thread body: polls once, then waits a full pollInterval if the cycle left the entry
        /// point UpToDate, or a hundredth of it otherwise. A ThreadAbortException raised by
        /// stopping the thread ends the loop and is only logged.
        /// </summary>
        private void Run()
        {
            threadRunning = true;

            try
            {
                while (threadRunning && Entrypoint != null)
                {
                    PollEntrypoint();

                    if (Entrypoint.MyPollState == PollState.Values.UpToDate)
                    {
                        Delay(pollInterval);
                    }
                    else
                    {
                        // poll faster until state is up to date
                        Delay(pollInterval / 100);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"EntrypointPoller poll thread {Entrypoint} stopped.");
            }
        }

        /// <summary>
        /// Waits ms milliseconds under a fresh token source so ForceRepoll can end the wait early.
        /// The token source is cleared in finally, so no stale token stays registered between
        /// phases.
        /// </summary>
        private void Delay(int ms)
        {
            lock (measureNodeCancellationTokenSourceLock)
            {
                measureNodeCancellationTokenSource =  new CancellationTokenSource();
            }

            try
            {
                // Wait with the same token throws OperationCanceledException once the token is
                // cancelled; the catch below swallows it, so an early end behaves like a finished
                // wait.
                Task.Delay(ms, measureNodeCancellationTokenSource.Token)
                    .ContinueWith(t =>
                    {
                        if (t.IsCanceled)
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"EntrypointPoller: Entrypoint {Entrypoint} wait({ms}ms) canceled.");
                        }
                    })
                    .Wait(measureNodeCancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                lock (measureNodeCancellationTokenSourceLock)
                {
                    measureNodeCancellationTokenSource = null;
                }
            }
        }

        /// <summary>
        /// One poll cycle. The child list is read once and reused for the state update and for
        /// measuring. An entry point in any state other than Connecting or UpToDate measures
        /// nothing, but still runs the undiscovered-node check and the commit callback request.
        /// </summary>
        private void PollEntrypoint()
        {
            MethodResult result = MethodResult.OK;
            var nodeChildren = Entrypoint.GetChildren<INodeMeasuredModel>(ref result).ToList();

            // Update entrypoint state for start of poller cycle
            if (Entrypoint.EntryPointStateHelper.NotifyChildrenStateChange(nodeChildren))
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                              $"EntryPoint {Entrypoint} state change to {Entrypoint.MyPollState} because start poll cycle");
            }


            // Stays false unless a measuring phase ends with its token not cancelled, and then
            // only decides whether the elapsed time is logged.
            var stateChanged = false;
            var stopwatch = Stopwatch.StartNew();
            if (Entrypoint.MyPollState == PollState.Values.Connecting)
            {
                var connectingNodes = nodeChildren.Where(c => c.ConnectionState == NodeConnectionState.Values.Connecting).ToList();
                stateChanged = UpdateNodesInParallel(connectingNodes);
            }
            else if (Entrypoint.MyPollState == PollState.Values.UpToDate)
            {
                stateChanged = UpdateNodesSequentially(nodeChildren);
            }

            Entrypoint.CheckForUndiscoveredNodes();

            stopwatch.Stop();

            // Requested every cycle, whether or not anything was measured or changed.
            Entrypoint.CommitCallbacksHelper.RequestCommitCallback(true);

            if (stateChanged == true)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"EntrypointPoller: Entrypoint {Entrypoint} updated in {stopwatch.Elapsed}");
            }
        }

        /// <summary>
        /// Measures Connecting nodes in two steps under one fresh token: it starts nodes that are
        /// not yet measuring, then waits for nodes that are measuring. It returns false when the
        /// token is cancelled by the end, either by ForceRepoll or by WaitForMeasuringNodes, which
        /// cancels it itself after its wait. So if any node reports measuring after step one, the
        /// result is false.
        /// </summary>
        private bool UpdateNodesInParallel(IList<INodeMeasuredModel> connectingNodes)
        {
            bool result = true;
            try
            {

                lock (measureNodeCancellationTokenSourceLock)
                {
                    measureNodeCancellationTokenSource = new CancellationTokenSource();
                }

                // Step two re-reads IsMeasuring after this step returns, so any node measuring at
                // that point is waited on.
                UpdateNonMeasuringNodesInParallel(connectingNodes);

                WaitForMeasuringNodes(connectingNodes);
            }
            finally
            {
                lock (measureNodeCancellationTokenSourceLock)
                {
                    if (measureNodeCancellationTokenSource != null && measureNodeCancellationTokenSource.IsCancellationRequested)
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"EntrypointPoller: Entrypoint {Entrypoint} UpdateNodesInParallel() cancelled.");
                        result = false;
                    }
                    measureNodeCancellationTokenSource = null;
                }
            }
            return result;
        }

        private void UpdateNonMeasuringNodesInParallel(IList<INodeMeasuredModel> connectingNodes)
        {
            // Nodes that are already measuring at the start are left to WaitForMeasuringNodes
            // rather than started a second time.
            var nodesNotMeasuringBeforeUpdate = connectingNodes.Where(n => !n.IsMeasuring).NonNulls().ToList();

            if (nodesNotMeasuringBeforeUpdate.Any())
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug,
                              $"EntrypointPoller: Parallel update nodes for entrypoint {Entrypoint} ({nodesNotMeasuringBeforeUpdate.Count}): {nodesNotMeasuringBeforeUpdate.ToCommaSeparatedString()}");
                var tasks = new List<Task>();
                foreach (var node in nodesNotMeasuringBeforeUpdate)
                {
                    // One task per node, all sharing the same token, so a single Cancel reaches
                    // every one of them.
                    tasks.Add(Task.Factory.StartNew(() =>
                                                        {
                                                            node.MeasureNode(measureNodeCancellationTokenSource.Token);
                                                        }));
                }

                try
                {
                    // Blocks for at most dcnReconfigureTimeout ms. Tasks still running after that
                    // go on in the background while the method returns. A task failure arrives as
                    // an AggregateException and is logged; ObjectDisposedException is ignored;
                    // ThreadAbortException is not caught, so stopping the thread still works.
                    Task.WaitAll(tasks.ToArray(), dcnReconfigureTimeout);
                }
                catch (ObjectDisposedException)
                {
                }
                catch (Exception e) when (!(e is ThreadAbortException))
                {
                    Logging.LogException(e, KnownTracer.InventoryManager);
                }
            }
        }

        /// <summary>
        /// Does nothing if the token is already cancelled. Otherwise it blocks until every
        /// measuring node's wait handle is signalled, until dcnReconfigureTimeout / 10 ms pass
        /// (e.g. 60000 gives 6000), or until the token is cancelled. It then cancels the token
        /// itself, which signals the token's wait handle and lets the watch task return.
        /// </summary>
        private void WaitForMeasuringNodes(IList<INodeMeasuredModel> connectingNodes)
        {
            if (!measureNodeCancellationTokenSource.IsCancellationRequested)
            {
                IList<INodeMeasuredModel> measuringNodes = connectingNodes.Where(n => n.IsMeasuring).ToList();

                if (measuringNodes.Any())
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug,
                                  $"EntrypointPoller: Waiting for nodes to be measured for entrypoint {Entrypoint} ({measuringNodes.Count}): {measuringNodes.Select(n => n.GetElementAddress()).ToCommaSeparatedString()}");

                    WaitHandle[] waitHandles = measuringNodes.Select(n => n.MeasuringWaitHandle).ToArray();
                    // WaitHandle.WaitAll runs on its own task so WaitAny below can race it against
                    // the token's wait handle.
                    Task waitAllTask = Task.Run(() => WaitHandle.WaitAll(waitHandles, dcnReconfigureTimeout / 10), measureNodeCancellationTokenSource.Token);
                    Task cancellationTask =
                        Task.Run(() => measureNodeCancellationTokenSource.Token.WaitHandle.WaitOne(), measureNodeCancellationTokenSource.Token);
                    Task.WaitAny(waitAllTask, cancellationTask);
                    measureNodeCancellationTokenSource.Cancel();
                }
            }
        }

        /// <summary>
        /// Clears every node's NodeIdentifier, then measures the nodes one at a time under a fresh
        /// token. It stops early when the token is cancelled or when a node turns Unreachable
        /// during its own measurement. Returns false only if the token was cancelled; stopping at
        /// an unreachable node still returns true.
        /// </summary>
        private bool UpdateNodesSequentially(List<INodeMeasuredModel> nodes)
        {
            bool result = true;
            foreach (var node in nodes)
            {
                // Cleared for every node before measuring starts, including nodes the loop never
                // reaches after an early stop.
                node.NodeIdentifier = "";
            }
            try
            {
                lock (measureNodeCancellationTokenSourceLock)
                {
                    measureNodeCancellationTokenSource = new CancellationTokenSource();
                }

                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug,
                              $"EntrypointPoller: Sequencial update nodes for entrypoint {Entrypoint} ({nodes.Count}): {nodes.Select(n => n.GetElementAddress()).ToCommaSeparatedString()}");
                foreach (var node in nodes)
                {
                    if (measureNodeCancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }

                    var initialConnectionState = node?.ConnectionState;
                    node?.MeasureNode(measureNodeCancellationTokenSource.Token);

                    var newConnectionState = node?.ConnectionState;
                    // Only a change into Unreachable caused by this measurement stops the pass; a
                    // node that was already Unreachable is measured and passed over.
                    if (initialConnectionState != newConnectionState &&
                        node != null &&
                        node.ConnectionState == NodeConnectionState.Values.Unreachable)
                    {
                        // when one node falls off stop measuring rest of the nodes. Don't waste polling time.
                        // See ITR 741596
                        var targetAddress = node.GetElementAddress();
                        // Neighbours are the nodes of each link end point under the failed node's
                        // parent whose link contains the failed node's address, minus any already
                        // Unreachable. That filter also drops the failed node itself.
                        var neighbours = node.Parent.GetAllChildrenOfType<ILinkEndPoint>()
                                             .Where(lep => lep.MyLink?.Nodes.Contains(targetAddress) ?? false)
                                             .SelectMany(e => e.Nodes)
                                             .Where(n => n.ConnectionState != NodeConnectionState.Values.Unreachable)
                                             .Distinct()
                                             .ToList();
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                                      $"EntrypointPoller: Sequencial update interrupted because {node} is unreachable. Neighbour nodes={neighbours.Select(n => n.GetElementAddress()).ToCommaSeparatedString()}.");
                        foreach (var neighbour in neighbours)
                        {
                            // Marked Connecting, so they are among the nodes the parallel path
                            // measures while the entry point is Connecting.
                            neighbour.ConnectionState = NodeConnectionState.Values.Connecting;
                        }

                        break;
                    }
                }
            }
            finally
            {
                lock (measureNodeCancellationTokenSourceLock)
                {
                    if (measureNodeCancellationTokenSource != null && measureNodeCancellationTokenSource.IsCancellationRequested)
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"EntrypointPoller: Entrypoint {Entrypoint} UpdateNodesSequentially() cancelled.");
                        result = false;
                    }
                    measureNodeCancellationTokenSource = null;
                }
            }


            return result;
        }

        #region IDisposable methods

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Stops polling only on the first disposing call; later calls do nothing. Without
        /// disposing it only marks the object as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    StopPolling();
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion // IDisposable methods

        /// <summary>
        /// Names the thread on the first start only. It registers Run with a stop callback that
        /// clears threadRunning, then starts the thread with the blocking start call. A failure in
        /// either call shows up only in the logged result.
        /// </summary>
        public void StartPolling()
        {
            MethodResult result = MethodResult.OK;

            if (Name == null)
            {
                Name = "EntryPointPoller" + Entrypoint;
            }

            ThreadManager.CreateThread(Name, Run, () =>
                                                  {
                                                      threadRunning = false;
                                                  }, 10, ref result);

            ThreadManager.StartThreadBlocking(Name, ref result);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntrypointPoller: Polling started on entrypoint {Entrypoint}, interval {pollInterval}ms, result={result}");
        }

        /// <summary>
        /// Clears threadRunning after asking the thread manager to stop, so the loop condition
        /// fails even if the thread is still running.
        /// </summary>
        public void StopPolling()
        {
            MethodResult result = MethodResult.OK;
            ThreadManager.StopThread(Name, ref result);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntrypointPoller: Polling stopped on entrypoint {Entrypoint}, result={result}");
            threadRunning = false;
        }
    }
}
