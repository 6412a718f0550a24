/*
 * Extension methods on network nodes for verification routing: they check a node's links, gather
 * the LSPs on its WAN links, and collect the backend ports of its cards. The two methods that take
 * a MethodResult by ref add their error codes to it and do not throw. This lets one result gather
 * problems across many nodes.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;
using System.Collections.Generic;
using System.Linq;

namespace VerificationRouting.ExtensionMethods
{
    public static class NodeExtensionMethods
    {
        /// <summary>
        /// Checks every connected link instead of stopping at the first failure, so one call
        /// reports all broken back-references. Each link that does not list this node adds a
        /// CrossReferenceFailure. A node with no links returns true.
        /// </summary>
        public static bool Valid(this INode node, ref MethodResult mresults)
        {
            var allOk = true;
            foreach (var link in node.ConnectedLinks)
            {
                if (!link.Nodes.Contains(node))
                {
                    mresults.AddErrorCode(new VRMethodResult(VRErrorCode.CrossReferenceFailure, node.ToString(), link.ToString()));
                    allOk = false;
                }
            }
            return allOk;
        }

        /// <summary>
        /// With Termination.All the per-LSP termination test is skipped. An LSP that runs over two
        /// of the node's WAN links is added once, in first-seen order.
        /// </summary>
        public static List<ILSP> GetLSPs(this INode node, Termination termination = Termination.All)
        {
            var res = new List<ILSP>();
            foreach (var link in node.ConnectedWanLinks)
            {
                foreach (var lsp in link.LSPs)
                {
                    if (termination == Termination.All || lsp.Termination(node) == termination)
                    {
                        if (!res.Contains(lsp))
                        {
                            res.Add(lsp);
                        }
                    }
                }
            }
            return res;
        }

        public static List<IBackendPort> GetBackEndPorts(this INode node, ref MethodResult result)
        {
            var res = new List<IBackendPort>();
            // Child lookup errors go to a local result first. On failure only those codes are
            // copied to the caller's result, and an empty list is returned.
            var mr = MethodResult.OK;
            var cards = node.GetChildren<ICard>(ref mr);
            if (!mr.Success)
            {
                result.AddErrorCodes(mr);
                return res;
            }

            foreach (var card in cards.Where(c => c.HasBackendPorts))
            {
                foreach (IBackendPort port in card.PortList.Where(p => p is IBackendPort))
                {
                    res.Add(port as IBackendPort);
                }
            }

            return res;
        }
    }
}
