using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Spreads the polled elements over up to maxNumberOfThreads poller threads (each new element
    /// goes to the thread with the fewest, a new thread is started while there are fewer than the
    /// maximum) and polls the connected ones. After every rearrangeThreshold connections the
    /// rearranger balances the threads' workload. The retry poller (the second of the element
    /// manager's two) polls with its own SNMP retries and timeout and is the one that may mark an
    /// element faulty.
    /// </summary>
    public class ElementPoller : IElementPoller
    {
        private readonly object pollerLock = new object();
        private readonly List<IPollerThread> pollerThreads = new List<IPollerThread>();
        private readonly HashSet<IPolledElement> connectedElements = new HashSet<IPolledElement>();
        private readonly IRearanger rearanger = new Rearanger();
        private readonly int maxNumberOfThreads;
        private readonly int rearrangeThreshold;
        private int connectionsSinceRearrange;

        public ElementPoller(IElementPollerManager elementPollerManager, bool isRetryPoller, int maxNumberOfThreads, int rearrangeThreshold, int? snmpRetries = null, int? snmpTimeout = null)
        {
            ElementPollerManager = elementPollerManager;
            IsUpdateFaultyEnabled = isRetryPoller;
            this.maxNumberOfThreads = maxNumberOfThreads;
            this.rearrangeThreshold = rearrangeThreshold;
            SnmpRetries = snmpRetries;
            SnmpTimeout = snmpTimeout;
        }

        public IElementPollerManager ElementPollerManager { get; }

        public string NamePrefix { get; set; }

        public int? SnmpRetries { get; }

        public int? SnmpTimeout { get; }

        public bool IsUpdateFaultyEnabled { get; }

        public void AddElement(IPolledElement element)
        {
            lock (pollerLock)
            {
                if (pollerThreads.Any(t => t.AllElements.Contains(element)))
                    return;
                IPollerThread thread;
                if (pollerThreads.Count < maxNumberOfThreads && pollerThreads.All(t => t.TotalNumberOfElements > 0))
                {
                    thread = new PollerThread(this, pollerThreads.Count);
                    pollerThreads.Add(thread);
                }
                else
                {
                    thread = pollerThreads.OrderBy(t => t.TotalNumberOfElements).First();
                }
                thread.AddElement(element);
            }
        }

        public void RemoveElement(IPolledElement element)
        {
            lock (pollerLock)
            {
                connectedElements.Remove(element);
                foreach (var thread in pollerThreads)
                    thread.RemoveElement(element);
            }
        }

        public bool IsPollingEnabled(IPolledElement element)
        {
            lock (pollerLock)
            {
                return connectedElements.Contains(element);
            }
        }

        /// <summary>
        /// The elements are polled at once (ahead of the regular cycle) by the threads holding them.
        /// </summary>
        public void ConnectElements(IEnumerable<IPolledElement> elements)
        {
            var connected = elements.ToList();
            lock (pollerLock)
            {
                foreach (var element in connected)
                    connectedElements.Add(element);
                connectionsSinceRearrange += connected.Count;
                if (connectionsSinceRearrange >= rearrangeThreshold && pollerThreads.Count > 1)
                {
                    connectionsSinceRearrange = 0;
                    MoveElements(rearanger.DoRearrange(pollerThreads.Cast<IBin>()));
                }
                foreach (var thread in pollerThreads)
                    thread.StartPolling(connected);
            }
        }

        public void DisconnectElements(IEnumerable<IPolledElement> elements)
        {
            lock (pollerLock)
            {
                foreach (var element in elements)
                    connectedElements.Remove(element);
            }
        }

        public void MoveElements(IEnumerable<MoveElementData> moves)
        {
            lock (pollerLock)
            {
                foreach (var move in moves.Where(m => m.From != m.To))
                {
                    var element = (IPolledElement)move.Element;
                    ((IPollerThread)move.From).RemoveElement(element);
                    ((IPollerThread)move.To).AddElement(element);
                }
            }
        }
    }
}
