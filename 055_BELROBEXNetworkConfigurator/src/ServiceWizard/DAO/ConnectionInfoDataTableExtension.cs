/*
 * Defines two serializable records used with ConnectionInfo: a ring connection that adds owner and
 * neighbour addresses, and LSPInfo, a snapshot of one LSP that FromLsp builds from an ILSP.
 * LSPInfo compares by id, ports, protection and sharing flags, and IsRingRedundant uses that
 * comparison or an edge-node check to tell whether an LSP belongs to a ring connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [Serializable]
    [DataContract]
    public class RingConnectionInfo : ConnectionInfo
    {
        /// <summary>
        /// Only the base properties are copied; OwnerAddress and NeighbourAddress stay null until
        /// set, even when info is itself a RingConnectionInfo.
        /// </summary>
        public RingConnectionInfo(ConnectionInfo info) : base(info)
        {
            
        }

        [SerializeInDataTable]
        [DataMember]
        public Address OwnerAddress { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public Address NeighbourAddress { get; set; }

    }

    [Serializable]
    [DataContract]
    public class LSPInfo
    {
        [SerializeInDataTable]
        [DataMember]
        public int LspId { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public bool IsShareableLsp { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public List<Address> ConnectionList { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int BfdInterval { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int TunnelId { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int MegId { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public string TunnelIndex { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public List<Address> SwitchNodes { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public List<Address> EdgeNodes { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public Address SourcePort { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public Address DestinationPort { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public List<LinkAddress> Links { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public bool IsProtection { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int MaintenanceId { get; set; }

        /// <summary>
        /// Determines if this LSP is part of the given RingConnection
        /// </summary>
        /// <param name="connection">The Connection to be validated against this LSP</param>
        /// <returns>Returns true if the connection contains this LSP</returns>
        public bool IsRingRedundant(ConnectionInfo connection)
        {
            // A connection that is not a RingConnectionInfo gives false.
            var ringConnection = connection as RingConnectionInfo;
            if (ringConnection != null)
            {
                // If the TopologyType is HotStandby and the connection contains exactly two LSPs,
                //   the result is whether the second LSP is the same as "this" one
                if (connection.LSPs.Count == 2 && connection.TopologyType == NCDefinitions.TopologyTypes.Ring)
                {
                    // With exactly two LSPs on a Ring topology only the second LSP counts, matched
                    // by the five-value Equals below, and the edge-node check is skipped.
                    return connection.LSPs[1].Equals(this);
                }
                else
                {
                    // Otherwise, if the edge nodes equals those of the ring => true
                    if (EdgeNodes.IsEqualSet(new List<Address> {ringConnection.OwnerAddress, ringConnection.NeighbourAddress}, new AddressEqualityComparer()))
                    {
                        // Reached when the LSP count is not two or the topology is not Ring, and
                        // EdgeNodes matches the owner and neighbour pair, for example three LSPs
                        // with EdgeNodes holding the owner and the neighbour.
                        return true;
                    }
                }
            }
            return false;
        }

        public static LSPInfo FromLsp(ILSP lsp)
        {
            CreateCfmData data = lsp.ToCreateCfmData();
            LSPInfo info = new LSPInfo();
            info.LspId = lsp.DatabaseId;
            info.IsShareableLsp = lsp.IsShareableLsp;
            info.ConnectionList = lsp.Connections.Select(c => c.Address).ToList();
            info.BfdInterval = lsp.BfdSessionInterval;
            info.TunnelId = lsp.TunnelID;
            // MegId and MaintenanceId are both taken from BfdSessionId.
            info.MegId = lsp.BfdSessionId;
            info.TunnelIndex = string.Format("{0}.{1}.{2}.{3}", data.TunnelId, data.TunnelInstanceId,
                                             data.TunnelStartNode.NodeId,
                                             data.TunnelEndNode.NodeId);
            info.EdgeNodes = new List<Address>() { lsp.SourceNode.Address, lsp.DestinationNode.Address };
            // Switch nodes are the route nodes other than the two ends; a route A, B, C, D from A
            // to D gives B and C.
            info.SwitchNodes =
                new List<Address>(
                    lsp.Route.Select(node => node.Address).Where(
                        address => !address.Equals(lsp.SourceNode.Address) &&
                                   !address.Equals(lsp.DestinationNode.Address)));
            info.SourcePort = lsp.SourcePort.Address;
            info.DestinationPort = lsp.DestinationPort.Address;
            info.Links = lsp.Links.Select(x => x.LinkAddress).ToList();
            info.IsProtection = lsp.IsProtectionLsp;
            info.MaintenanceId = lsp.BfdSessionId;
            return info;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact-type check means an instance of a derived type never equals an LSPInfo
            // here.
            if (obj.GetType() != typeof(LSPInfo))
            {
                return false;
            }
            return Equals((LSPInfo)obj);
        }

        public bool Equals(LSPInfo other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Only these five values decide equality; links, nodes, tunnel data and BFD settings
            // are ignored. The static Equals lets either port be null.
            return
                other.LspId == LspId &&
                Equals(other.SourcePort, SourcePort) &&
                Equals(other.DestinationPort, DestinationPort) &&
                other.IsProtection.Equals(IsProtection) &&
                other.IsShareableLsp.Equals(IsShareableLsp);
        }

        public override int GetHashCode()
        {
            // ToString prints the same five values that Equals compares, so the hash follows them;
            // they should not change while the object is a key in a hash-based collection.
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("LSP {0}: {1} -> {2} (protection: {3}, shared={4})", LspId, SourcePort, DestinationPort, IsProtection, IsShareableLsp);
        }

        public string GetName()
        {
            var name = "";
            // Gives "first <-> second" from the first two edge nodes; with fewer than two the name
            // stays an empty string.
            if (EdgeNodes.Count > 1)
            {
                name += string.Format("{0} <-> {1}", EdgeNodes[0], EdgeNodes[1]);
            }
            return name;
        }
    }
}
