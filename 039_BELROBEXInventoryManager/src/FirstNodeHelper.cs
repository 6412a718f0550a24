/*
 * Runs a background loop, through the thread manager taken from the IoC container, that reads a
 * table of node IP addresses from one first node and keeps the entry point's nodes in step with
 * it. For each IP in a successful read it reads a node number over SNMP. It creates a node under
 * the entry point when no child has that number, and records the IP as known. Known IPs missing
 * from the latest table have their nodes set back to Discovered and are forgotten. The known-IP
 * set is the state carried between reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;

namespace BELROBEX.InventoryManager
{
    public class FirstNodeHelper : IFirstNodeHelper
    {
        private IThreadManager ThreadManager => IoContainer.Container.GetInstanceOf<IThreadManager>();

        private string Name { get; set; }

        public bool IsPolling
        {
            get
            {
                MethodResult result = MethodResult.OK;
                // When threadRunning is true the thread manager is not asked; otherwise the answer
                // is IsAlive, and only if that call left the result successful.
                return (threadRunning || ThreadManager.IsAlive(Name, ref result)) && result.Success;
            }
        }

        private readonly DcnNodeIpAddressProperty nodeIpProperty;

        /// <summary>
        /// IPs whose node number was read successfully, compared with each new table to find IPs
        /// that vanished.
        /// </summary>
        private readonly HashSet<string> knownNodeIps = new HashSet<string>();
        private readonly IEntryPoint entrypoint;

        /// <summary>
        /// True only while the loop runs and at least one table read has succeeded since it
        /// started.
        /// </summary>
        public bool IsFirstNodeTableReadDone => threadRunning && !isFirstTableRead;

        public INodeMeasuredModel FirstNode { get; }

        private readonly int pollInterval;

        public FirstNodeHelper(INodeMeasuredModel firstNode)
        {
            FirstNode = firstNode;
            entrypoint = FirstNode.GetParent<IEntryPoint>();
            nodeIpProperty = new DcnNodeIpAddressProperty(firstNode);
            // Never below 100 ms, e.g. a configured 20 gives 100.
            pollInterval = Math.Max(100, InventoryManager.NODE_TABLE_POLLINTERVAL);
        }

        private bool threadRunning;
        private bool isFirstTableRead;

        private void Run()
        {
            threadRunning = true;
            // Reset on every start, so the next successful read counts as the first one again.
            isFirstTableRead = true;
            try
            {
                while (threadRunning && entrypoint != null && FirstNode != null)
                {
                    ReadNodeTable();

                    // Sleeps the full interval after every read, failed or not.
                    Thread.Sleep(pollInterval);
                }
            }
            catch (ThreadAbortException)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"Node table poll thread {FirstNode} stopped.");
            }
        }

        private void ReadNodeTable()
        {
            MethodResult result = MethodResult.OK;
            // On a failed read nothing is discovered or removed and isFirstTableRead stays set.
            var ips = nodeIpProperty.ReadMeasuredTable(result).ToList();
            if (result.Success)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, $"FrontNodeTable Received Ips ({ips.Count}): {ips.ToCommaSeparatedString()}");

                ips.ForEach(DiscoverNewNode, isFirstTableRead);

                // Runs after discovery, so IPs added in this read take part in the comparison. An
                // IP whose node number could not be read is never added, so it can never count as
                // disappeared.
                CheckForDisappearedNodes(ips);

                isFirstTableRead = false;
            }
        }

        private void CheckForDisappearedNodes(IEnumerable<string> ips)
        {
            // E.g. known {A, B, C} and a table of {A, C} gives B.
            var disapperingNodeIps = knownNodeIps.Except(ips).ToList();
            if (disapperingNodeIps.Any())
            {
                MethodResult result = MethodResult.OK;
                var nodes = entrypoint.GetChildren<INodeMeasuredModel>(ref result);
                foreach (string nodeIp in disapperingNodeIps)
                {
                    // Every node that has this IP is moved back to Discovered.
                    foreach (var node in nodes.Where(n => Equals(n.IpAddress, nodeIp)))
                    {
                        var nodeAddress = node.GetElementAddress();
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Dispose node {nodeAddress} ({nodeIp}), because ip disappeared from Node table.");
                        node.ConnectionState = NodeConnectionState.Values.Discovered;
                    }

                    knownNodeIps.Remove(nodeIp);
                }

                // Called once, after every disappeared IP has been handled.
                entrypoint.CheckForUndiscoveredNodes();
            }
        }

        /// <summary>
        /// Reads the node number at nodeIp while holding a lock on the first node's SNMP manager. A
        /// failed read or a number of 0 only logs a warning and leaves the IP unknown.
        /// </summary>
        private void DiscoverNewNode(string nodeIp)
        {
            MethodResult result = MethodResult.OK;

            int nodenum;
            lock (FirstNode.SnmpManager)
            {
                string nodeNumOid = DEFINES.SYSTEM_OID + ".6.1.1.1.1.1.2.0";
                nodenum = FirstNode.SnmpManager.Read<int>(nodeIp, nodeNumOid, SNMPType.Integer, ref result);
            }

            if (result.Success && nodenum != 0)
            {
                // An existing child with this number is left unchanged; only its IP is recorded as
                // known.
                var node = entrypoint.GetChildById<INodeMeasuredModel>(nodenum, ref result);
                if (node == null)
                {
                    // Create Node, because TIM Node doesn't det discovered if nobody is sending IAmAlive messages.
                    // e.g. TIM runs on nodeX with Ip=203.0.113.42, NodeX sends no IAmAlive, but other Nodes see NodeX working (because of oppositeLEP)
                    node = new NodeMeasuredModel(nodenum, nodeIp, entrypoint, "", false);

                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                              $"Created node {node.GetElementAddress()} ({nodeIp}), because ip is discovered via Node table.");
                }

                lock (knownNodeIps)
                {
                    knownNodeIps.Add(nodeIp);
                }
            }
            else
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "FrontNodeTable: Retrieve node number failed for " + nodeIp + ".");
            }
        }

        #region IDisposable methods

        public bool IsDisposed { get; protected set; }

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
        /// Names the thread on the first start only, registers Run with a stop callback that clears
        /// threadRunning, and starts it with the blocking start call.
        /// </summary>
        public void StartPolling()
        {
            MethodResult result = MethodResult.OK;

            if (Name == null)
            {
                Name = "FirstNodeHelper" + FirstNode.Name;
            }

            ThreadManager.CreateThread(Name, Run, () => { threadRunning = false; }, 10, ref result);
            ThreadManager.StartThreadBlocking(Name, ref result);

            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                          $"FrontNodeTable: Polling started on node {FirstNode}, interval {pollInterval}ms, result={result}.");
        }

        /// <summary>
        /// Clears threadRunning after the stop request, so the loop condition fails even if the
        /// thread is still running.
        /// </summary>
        public void StopPolling()
        {
            MethodResult result = MethodResult.OK;
            ThreadManager.StopThread(Name, ref result);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"FrontNodeTable: Polling stopped on node {FirstNode}, result={result}.");
            threadRunning = false;
        }
    }
}
