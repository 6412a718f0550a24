/*
 * Groups LAN nodes of one network into named LANs. LanNet.Create keeps the nodes from allLanNodes
 * that are also in netLanNodes, keeping their input order. It then groups them by Lan key, in the
 * order each key first appears, and builds one Lan per group. Both types expose only read-only
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELROBEX.NetworkConfigurator
{
    public class Lan
    {
        private readonly string name;
        private readonly ReadOnlyCollection<string> nodes;

        private Lan(string name, ReadOnlyCollection<string> nodes)
        {
            this.name = name;
            this.nodes = nodes;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Setters such as Add throw NotSupportedException, because the IList is a
        /// ReadOnlyCollection.
        /// </summary>
        public IList<string> Nodes
        {
            get { return nodes; }
        }

        /// <summary>
        /// The group key becomes the name, and each member's Node fills Nodes in group order, with
        /// duplicates kept.
        /// </summary>
        public static Lan Create(IGrouping<string, LanNode> lanNodeGroup)
        {
            var lanName = lanNodeGroup.Key;
            var lanNodes = lanNodeGroup.Select(lanNode => lanNode.Node).ToList();

            return new Lan(lanName, lanNodes.AsReadOnly());
        }
    }

    public class LanNet
    {
        private readonly ReadOnlyCollection<LanNode> lanNodes;
        private readonly ReadOnlyCollection<Lan> lans;
        private readonly int netId;

        private LanNet(int netId, ReadOnlyCollection<Lan> lans, ReadOnlyCollection<LanNode> lanNodes)
        {
            this.netId = netId;
            this.lans = lans;
            this.lanNodes = lanNodes;
        }

        public int NetId
        {
            get { return netId; }
        }

        public IList<Lan> Lans
        {
            get { return lans; }
        }

        public IList<LanNode> LanNodes
        {
            get { return lanNodes; }
        }

        /// <summary>
        /// Example: for allLanNodes A(X), B(Y), C(X) and netLanNodes {C, A}, LanNodes is [A, C] and
        /// there is one Lan X holding [A.Node, C.Node].
        /// </summary>
        public static LanNet Create(int netId, HashSet<LanNode> netLanNodes, IList<LanNode> allLanNodes)
        {
            // De originele volgorde bewaren
            var relevantLanNodes = allLanNodes.Where(netLanNodes.Contains).ToList();

            // Het is belangrijk dat de netwerk(en) en lans in de 
            // originele orde terecht komen!!!
            var lanNetLans = relevantLanNodes.ToLookup(lanNode => lanNode.Lan).Select(lanGroup => Lan.Create(lanGroup)).ToList();

            return new LanNet(netId, lanNetLans.AsReadOnly(), relevantLanNodes.AsReadOnly());
        }
    }
}
