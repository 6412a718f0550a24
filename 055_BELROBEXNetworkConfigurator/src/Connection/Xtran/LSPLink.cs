using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// One WAN link of an LSP: the MPLS labels the LSP uses on it in both directions and the
    /// interface (cross-connect) id the LSP has on each node at the link's ends.
    /// </summary>
    public class LSPLink
    {
        private readonly Dictionary<INode, int> interfaceIds = new Dictionary<INode, int>();

        public LSPLink(ILSP lsp, IWanLink link)
        {
            Lsp = lsp;
            Link = link;
        }

        public ILSP Lsp { get; private set; }

        public IWanLink Link { get; private set; }

        public int ForwardLabel { get; set; }

        public int ReverseLabel { get; set; }

        /// <summary>
        /// The interface id on the given node, or -1 when none is assigned.
        /// </summary>
        public int GetInterfaceId(INode node)
        {
            int id;
            return node != null && interfaceIds.TryGetValue(node, out id) ? id : -1;
        }

        /// <summary>
        /// Gives each end node of the link an interface id: the one already assigned to that node
        /// for this LSP, else the lowest id from 1 up that is not excluded; the node is then
        /// recorded as assigned, so the LSP's other links reuse its id.
        /// </summary>
        public void InitInterfaceIds(Dictionary<INode, int> nodesWithXConnIdAlreadyAssigned, List<int> excludedLspIds)
        {
            foreach (INode node in new[] { Link.FromNode, Link.ToNode })
            {
                if (node == null)
                {
                    continue;
                }
                int id;
                if (!nodesWithXConnIdAlreadyAssigned.TryGetValue(node, out id))
                {
                    id = 1;
                    while (excludedLspIds.Contains(id))
                    {
                        id++;
                    }
                    nodesWithXConnIdAlreadyAssigned[node] = id;
                }
                interfaceIds[node] = id;
            }
        }

        /// <summary>
        /// Takes the interface ids of the given link (of another LSP model) for the nodes at the
        /// same positions on this link.
        /// </summary>
        public void CopyInteraceIdsFrom(LSPLink other)
        {
            if (other == null)
            {
                return;
            }
            interfaceIds.Clear();
            if (Link.FromNode != null)
            {
                interfaceIds[Link.FromNode] = other.GetInterfaceId(other.Link.FromNode);
            }
            if (Link.ToNode != null)
            {
                interfaceIds[Link.ToNode] = other.GetInterfaceId(other.Link.ToNode);
            }
        }
    }
}
