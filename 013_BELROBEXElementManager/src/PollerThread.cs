/*
 * Polls a set of network elements on a dedicated thread registered with the thread manager. Each
 * call to Run queues the elements that are due into a steady-state queue and drains the combined
 * scheduler, running each enabled element and reporting its result to the owner's manager. If
 * nothing is due, Run sleeps until the earliest element is due, or until StartPolling or
 * cancellation signals the wait handle. The elements being polled are shared with other callers
 * through the thread-safe list, and the element currently running is shared with CancelPolling
 * through a field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.SNMP;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Shows the thread name and how many elements are assigned, whether or not polling is enabled
    /// for them.
    /// </summary>
    [DebuggerDisplay("{ToString()}: {TotalNumberOfElements} Elements")]
    class PollerThread : IPollerThread, IBin, IDisposable
    {
        /// <summary>
        /// Every element assigned to this thread, including those the owner has currently disabled;
        /// the Elements property filters these.
        /// </summary>
        private readonly ThreadsafeList<IPolledElement> allElements = new ThreadsafeList<IPolledElement>();

        private readonly string myName;
        private readonly IScheduler<IPolledElement> pollingWork;
        /// <summary>
        /// Auto-reset, so one Set from StartPolling wakes a single wait and then clears itself.
        /// </summary>
        private readonly AutoResetEvent waitHandle = new AutoResetEvent(false);

        /// <summary>
        /// The element whose Run is in progress, or null between runs; CancelPolling reads it from
        /// another thread to stop that element's SNMP work.
        /// </summary>
        private IPolledElement currentElement;

        public PollerThread(IElementPoller owner, int myName)
        {
            Owner = owner;
            MyNameInt = myName;
            this.myName = $"PollerThread_{owner.NamePrefix}_{myName}";
            // The queue fields are declared further down but, being field initializers, they are
            // already set when this line runs.
            pollingWork = new Scheduler<StrictPriorityQueue<IQueue<IPolledElement>>, IPolledElement>(prioQueue, steadyStateQueue);

            Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information,
                    $"ElementPoller: PollerThread({this.myName}) constructed.");

            var result = MethodResult.OK;
            // Registers Run as the thread body and CancelPolling as its cancel callback, then
            // starts the thread under the same name.
            ThreadManager.CreateThreadWork(this.myName, Run, CancelPolling, ref result);
            ThreadManager.StartThread(this.myName, ref result, null);
        }

        private void CancelPolling()
        {
            // The null-conditional read covers cancellation arriving between runs, when no element
            // is active.
            if (currentElement?.SnmpManager != null)
            {
                currentElement.SnmpManager.StopPolling = true;
            }
        }

        private readonly IQueue<IPolledElement> prioQueue = new RoundRobinQueue<IPolledElement>(0);
        private readonly IQueue<IPolledElement> steadyStateQueue = new RoundRobinQueue<IPolledElement>(1);

        private void Run(CancellationToken token)
        {
            try
            {
                // Snapshot of the enabled elements only, so disabled ones are never queued here.
                var connectedElements = Elements.Cast<IPolledElement>().ToArray();
                var now = DateTime.Now;

                // An element is due when the time since its last poll is at least its cycle; due
                // elements with shorter cycles go in first.
                var toBeAdded = connectedElements
                                .Select(el => new {el, interval = el.PollCycleInterval})
                                .Where(a => now.Subtract(a.el.LastPolledTimestamp) >= a.interval)
                                .OrderBy(a => a.interval)
                                .Select(a => a.el)
                                .ToArray();
                steadyStateQueue.EnqueueRange(toBeAdded);

                if (toBeAdded.Length > 0)
                {
                    Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information, $"ElementPoller: PollerThread({myName}): Enqueue {toBeAdded.Length} PolledElements. ({toBeAdded.ToCommaSeparatedString()}, #Connected={connectedElements.Length})");
                }
                
                if (pollingWork.HasWork)
                {
                    IPolledElement currentElement = null;
                    // The dequeue happens before the cancellation check, so once cancellation is
                    // seen the loop stops with that dequeued element not run.
                    while (pollingWork.TryDequeue(out currentElement) && !token.IsCancellationRequested)
                    {
                        // Polling may have been disabled after the element was queued, so it is
                        // checked again here.
                        if (!Owner.IsPollingEnabled(currentElement))
                        {
                            continue;
                        }

                        var result = MethodResult.OK;
                        // Captured before Run so the log in finally can show how far Run moved the
                        // element's timestamp.
                        var lastPolledTimestamp = currentElement.LastPolledTimestamp;
                        
                        var sw = Stopwatch.StartNew();
                        try
                        {
                            // Publishes the element to CancelPolling for exactly the span of its
                            // Run.
                            this.currentElement = currentElement;

                            // When overrides are set but the element has no SnmpManager, Run is
                            // called without the overrides.
                            if (Owner.SnmpRetries != null || Owner.SnmpTimeout != null)
                            {
                                var snmpManager = currentElement.SnmpManager;
                                if (snmpManager != null)
                                {
                                    // The element is currently still active and polling. So temporarily change
                                    // SNMP timeout properties of the existing element.
                                    lock (snmpManager)
                                    {
                                        // The using block disposes the custom parameters even when
                                        // Run throws; the lock keeps other code that locks on the
                                        // same manager out for that span.
                                        using (new CustomSnmpParameters(snmpManager, Owner.SnmpRetries, Owner.SnmpTimeout))
                                        {
                                            currentElement.Run(Owner.IsUpdateFaultyEnabled, ref result);
                                        }
                                    }
                                }
                                else
                                {
                                    currentElement.Run(Owner.IsUpdateFaultyEnabled, ref result);
                                }
                            }
                            else // no timeout and retries are provided, so run plain
                            {
                                currentElement.Run(Owner.IsUpdateFaultyEnabled, ref result);
                            }
                        }
                        catch (Exception exp)
                        {
                            // The exception is recorded both on the element and in the result, so
                            // ReportResult below still reports a failed run.
                            currentElement.ReportRunError(exp);
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, new object[] { exp.ToString() }));
                        }
                        finally
                        {
                            sw.Stop();
                            // Cleared before anything else can throw, so a later cancel never
                            // reaches an element that has finished.
                            this.currentElement = null;

                            var timeSpent = currentElement.PollCycleInterval;
                            // ActualCycle is the timestamp change across Run: polled last at
                            // 10:00:00 and now stamped 10:00:30 gives 30s; if Run left the
                            // timestamp unchanged it shows zero.
                            Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information, $"ElementPoller: PollerThread({myName}, {currentElement}): LastPoll={lastPolledTimestamp}, PollCycle={timeSpent}s, Run={sw.Elapsed}s, ActualCycle={TimeSpan.FromSeconds((currentElement.LastPolledTimestamp - lastPolledTimestamp).TotalSeconds)}s");
                        }

                        

                        // Checked again because polling may have been turned off while the element
                        // was running; in that case the result is dropped.
                        if (Owner.IsPollingEnabled(currentElement))
                        {
                            ElementPollerManager.ReportResult(this, currentElement, result);
                        }
                    }
                }
                else
                {
                    IPolledElement[] connected;
                    // Taken under the same lock as StartPolling, so the snapshot and the
                    // enqueue-plus-signal there do not interleave.
                    lock (allElements)
                    {
                        connected = Elements.Cast<IPolledElement>().ToArray();
                    }

                    if (connected.Length > 0)
                    {
                        now = DateTime.Now;
                        // Time until each element is next due, floored at zero; with a last poll
                        // at 10:00:00, a 30s cycle and now at 10:00:20 this gives 10000 ms, and
                        // the smallest value wins.
                        var next = connected.Select(e => new Tuple<long, IPolledElement>(Math.Max(0, (long) (e.LastPolledTimestamp - now + e.PollCycleInterval).TotalMilliseconds), e)).OrderBy(t => t.Item1).First();

                        // Adds 2 ms past the computed due time, so the due check on the next pass
                        // is already met when the wait times out.
                        var sleepTime = TimeSpan.FromMilliseconds(next.Item1 + 2);
                        Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information, $"ElementPoller: PollerThread({myName}): Sleep for {sleepTime}s, next node={next.Item2}, because there is no work right now.");
                        // Returns on a StartPolling signal, on cancellation, or when the timeout
                        // runs out, whichever comes first.
                        WaitHandle.WaitAny(new WaitHandle[] { waitHandle, token.WaitHandle }, sleepTime);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information, $"ElementPoller: PollerThread({myName}): Sleep thread, because there are no connected elements on this PollingThread. (all={AllElements.ToCommaSeparatedString()})");
                        // No timeout: only StartPolling or cancellation ends this wait.
                        WaitHandle.WaitAny(new WaitHandle[] { waitHandle, token.WaitHandle });
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception is logged and swallowed, so Run returns normally to its caller.
                Logging.Write(KnownTracer.ElementPoller, TracingLevel.Error, $"ElementPoller: PollerThread({myName}): exception={exp}");
            }
        }

        public void StartPolling(IEnumerable<IPolledElement> priorityPolledElements)
        {
            Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information,
                    $"ElementPoller: PollerThread({myName}): Start, because elements are connected: {priorityPolledElements.ToCommaSeparatedString()}");
            
            lock (allElements)
            {
                // Intersect drops elements not assigned to this thread and duplicates in the
                // input; the signal wakes a Run that is sleeping.
                prioQueue.EnqueueRange(priorityPolledElements.Intersect(AllElements));
                waitHandle.Set();
            }
        }

        /// <summary>
        /// Adding an element already in the list leaves the list unchanged.
        /// </summary>
        public void AddElement(IPolledElement element) => allElements.AddIfNotInList(element);

        public void RemoveElement(IPolledElement element) => allElements.Remove(element);

        public IElementPoller Owner { get; }
        public int MyNameInt { get; }
        public bool IsDisposed { get; private set; }
        public static string ThreadManagerName => "PollerThreadThreadManager";
        private IElementPollerManager ElementPollerManager => Owner.ElementPollerManager;

        public int TotalNumberOfElements => allElements.Count;
        public List<IPolledElement> AllElements => allElements.ToList(false);
        public int NumberOfElements => Elements.Count;

        /// <summary>
        /// Rebuilt on every access from the owner's current enabled state, so callers get a new
        /// snapshot each time.
        /// </summary>
        public IList<IRearangableElement> Elements => allElements.Where(e => Owner.IsPollingEnabled(e)).ToList<IRearangableElement>();

        /// <summary>
        /// Resolved from the container by name on each access, not cached.
        /// </summary>
        private IThreadManager ThreadManager => IoContainer.Container.GetInstanceOfTypeByName<IThreadManager>(ThreadManagerName);


        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    try
                    {
                        MethodResult result = MethodResult.OK;
                        ThreadManager.StopThread(myName, ref result);
                    }
                    catch (ThreadAbortException)
                    {
                        // Cancels an abort raised on the disposing thread during StopThread, so
                        // IsDisposed is still set and disposal completes.
                        Thread.ResetAbort();
                    }
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public override string ToString()
        {
            return $"{myName}";
        }
    }
}
