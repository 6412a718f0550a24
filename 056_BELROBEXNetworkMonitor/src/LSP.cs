/*
 * Models one LSP as a monitored sub-element. It holds the LSP's id, its end ports, its link
 * addresses and the addresses of its switch and edge nodes, and turns those addresses into Port
 * and Node objects through NetworkMonitor when asked. Each LSP keeps the Connection objects that
 * use it, and when the last one is removed it tells every CSM to stop monitoring it. Protection
 * works in both directions: an LSP lists the LSPs it protects, and ProtectionLsp searches the
 * owner Connection's LSPs for the one whose first protected LSP is this one. State queries combine
 * the CSM monitoring states of this LSP and of the LSPs it protects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkMonitor
{
    public class LSP : MonitoredSubElement
    {
        private FullPropertyIdentifier tunnelOperationalStatus;
        /// <summary>
        /// LSPs that this one protects; ProtectedLsp exposes only the first entry, while
        /// ProtectedState considers all of them.
        /// </summary>
        private List<LSP> protectedLsps = new List<LSP>();
        private readonly List<Connection> connections = new List<Connection>();

        /// <summary>
        /// The given lists are stored as they are, not copied, so later changes by the caller show
        /// through Links, SwitchNodes and EdgeNodes.
        /// </summary>
        public LSP(int lspId, bool shareable, IMonitoredElement owner, IPort sourcePort, IPort destinationPort, List<LinkAddress> links, List<Address> switchNodes, List<Address> edgeNodes)
                        : base(owner)
        {
            LspId = lspId;
            IsShareable = shareable;
            SourcePort = sourcePort;
            DestinationPort = destinationPort;
            Links = links;
            SwitchNodes = switchNodes;
            EdgeNodes = edgeNodes;
        }

        /// <summary>
        /// Recomputes the local alarm severity of every connection using this LSP, iterating the
        /// copy that Connections returns.
        /// </summary>
        public override void UpdateOwnerLocalAlarmSeverity()
        {
            foreach (var connection in Connections)
            {
                connection.UpdateLocalAlarmSeverity();
            }
        }

        public int LspId { get; private set; }
        public bool IsShareable { get; private set; }

        public IPort SourcePort { get; private set; }

        public INode SourceNode
        {
            get { return SourcePort.GetParent<INode>(); }
        }

        public IPort DestinationPort { get; private set; }

        public List<LinkAddress> Links { get; private set; }

        public List<Address> SwitchNodes { get; private set; }

        public List<Address> EdgeNodes { get; private set; }

        public INode DestinationNode
        {
            get { return DestinationPort.GetParent<INode>(); }
        }

        public FullPropertyIdentifier TunnelOperationalStatus
        {
            get { return this.tunnelOperationalStatus; }
            set { this.tunnelOperationalStatus = value; }
        }

        public void AddProtectedLsp(LSP lsp)
        {
            this.protectedLsps.AddIfNotInList(lsp);
        }

        /// <summary>
        /// True when nothing is protected, or when at least one protected LSP still has a CSM in
        /// Active or Initialization; false only when every protected LSP has left both states.
        /// </summary>
        public bool ProtectedState
        {
            get
            {
                if (this.protectedLsps.Count == 0) return true;

                foreach (var p in this.protectedLsps)
                {
                    if (p.CombinedState)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only the first protected LSP is returned; null when none is registered.
        /// </summary>
        public LSP ProtectedLsp
        {
            get
            {
                LSP result = null;
                if (this.protectedLsps.Count > 0)
                {
                    result = this.protectedLsps[0];
                }
                return result;
            }
        }

        /// <summary>
        /// Example: if the owner connection's Lsps holds A and B and B.ProtectedLsp is A, then
        /// A.ProtectionLsp is B; null when the owner is not a Connection or no entry matches.
        /// </summary>
        public LSP ProtectionLsp
        {
            get
            {
                LSP result = null;

                var monitoredConnection = Owner as Connection;
                if (monitoredConnection != null) // Should always be the case
                {
                    foreach (var entry in monitoredConnection.Lsps)
                    {
                        if (entry.ProtectedLsp == this)
                        {
                            result = entry;
                            break;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns a copy, so callers can add or remove connections while iterating the result.
        /// </summary>
        public List<Connection> Connections
        {
            get { return this.connections.ToList(); }
        }

        public void AddConnection(Connection connection)
        {
            this.connections.AddIfNotInList(connection);
        }

        /// <summary>
        /// Once no connection is left, Cleanup detaches this LSP from every CSM; this also happens
        /// when the given connection was not listed and the list was already empty.
        /// </summary>
        public void RemoveConnection(Connection connection)
        {
            this.connections.Remove(connection);
            if (!this.connections.Any())
            {
                Cleanup();
            }
        }

        /// <summary>
        /// Collects the node's ports at either end of every link, one per matching endpoint, so a
        /// node in the middle of links A-B and B-C yields two ports for B. Failed or null lookups
        /// are skipped, and the local MethodResult is not passed back to the caller.
        /// </summary>
        public List<IPort> GetPortsForLSRNode(Node lsrNode)
        {
            MethodResult result = new MethodResult();
            var ports = new List<IPort>();

            foreach (var entry in Links)
            {
                if (entry.FirstEndPoint.NodeAddress.Equals(lsrNode.GetElementAddress()))
                {
                    var p = NetworkMonitor.GetElement<Port>(entry.FirstEndPoint, ref result);
                    if (result.Success && p != null)
                    {
                        ports.Add(p);
                    }
                }

                if (entry.SecondEndPoint.NodeAddress.Equals(lsrNode.GetElementAddress()))
                {
                    var p = NetworkMonitor.GetElement<Port>(entry.SecondEndPoint, ref result);
                    if (result.Success && p != null)
                    {
                        ports.Add(p);
                    }
                }
            }

            return ports;
        }

        /// <summary>
        /// Resolves the SwitchNodes addresses to Node objects and leaves out any address that fails
        /// to resolve.
        /// </summary>
        public List<Node> GetLSRNodes()
        {
            MethodResult result = new MethodResult();
            var nodes = new List<Node>();
            foreach (var entry in SwitchNodes)
            {
                var n = this.NetworkMonitor.GetElement<Node>(entry, ref result);
                if (result.Success && n != null)
                {
                    nodes.Add(n);
                }
            }
            return nodes;
        }

        /// <summary>
        /// Same lookup as GetLSRNodes, over EdgeNodes; unresolved addresses are left out, so the
        /// list can be shorter than EdgeNodes.
        /// </summary>
        public List<Node> GetLERNodes()
        {
            MethodResult result = new MethodResult();
            var nodes = new List<Node>();
            foreach (var entry in EdgeNodes)
            {
                var n = this.NetworkMonitor.GetElement<Node>(entry, ref result);
                if (result.Success && n != null)
                {
                    nodes.Add(n);
                }
            }
            return nodes;
        }

        /// <summary>
        /// True as soon as any value in CSMs contains Active or Initialization; false when no CSM
        /// is registered.
        /// </summary>
        public override bool CombinedState
        {
            get
            {
                foreach (var csm in CSMs.Keys)
                {
                    if (CSMs[csm].Contains(MonitoringStates.Active) || CSMs[csm].Contains(MonitoringStates.Initialization))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Registers this LSP with the given CSM; Cleanup reverses this for every CSM in CSMs.
        /// </summary>
        public override void InitializeCSM(ICSM csm)
        {
            csm.InitializeLSPMonitoring(this);
        }

        public override void Cleanup()
        {
            foreach (var csm in CSMs.Keys)
            {
                csm.CleanupLSPMonitoring(this);
            }
        }

        /// <summary>
        /// Matches on id, on the very same port and owner objects, and on equal link and node
        /// collections; IsShareable is not compared.
        /// </summary>
        public bool EqualTo(LSP other)
        {
            return (LspId == other.LspId) &&
                   (SourcePort == other.SourcePort) &&
                   (DestinationPort == other.DestinationPort) &&
                   Links.IsEqualCollection(other.Links) &&
                   EdgeNodes.IsEqualCollection(other.EdgeNodes) &&
                   SwitchNodes.IsEqualCollection(other.SwitchNodes) &&
                   Owner == other.Owner;
        }

        /// <summary>
        /// Returns whether the LSP was in the protected list.
        /// </summary>
        public bool RemoveProtectedLsp(LSP otherProtected)
        {
            return protectedLsps.Remove(otherProtected);
        }

        /// <summary>
        /// Allow this LSP to remove itself from other LSPs
        /// </summary>
        public void PrepareToRemove()
        {
            // For each LSP this one protects, finds that LSP's protection LSP through its owner
            // connection and removes this LSP from that protection LSP's protected list.
            foreach (var protectedLsp in protectedLsps)
            {
                var protectionLsp = protectedLsp.ProtectionLsp;
                if (protectionLsp != null)
                {
                    protectionLsp.RemoveProtectedLsp(this);
                }
            }
        }

    }
}
