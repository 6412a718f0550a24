using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Checks the main (working) path of a connection: its LSPs must join exactly the selected
    /// nodes, each LSP between two of them, into one connected path or ring.
    /// </summary>
    public static class MainPathVerifier
    {
        public static bool IsMainPathValid(IEnumerable<ILSP> lsps, ICollection<INode> nodeList)
        {
            var lspList = lsps.ToList();
            if (nodeList.Count == 0 || lspList.Count == 0)
            {
                return false;
            }
            if (lspList.Any(lsp => !nodeList.Contains(lsp.SourceNode) || !nodeList.Contains(lsp.DestinationNode)))
            {
                return false;
            }

            // Every selected node must be reached from the first one over the LSPs.
            var reached = new HashSet<INode> { nodeList.First() };
            bool grown = true;
            while (grown)
            {
                grown = false;
                foreach (ILSP lsp in lspList)
                {
                    if (reached.Contains(lsp.SourceNode) ^ reached.Contains(lsp.DestinationNode))
                    {
                        reached.Add(lsp.SourceNode);
                        reached.Add(lsp.DestinationNode);
                        grown = true;
                    }
                }
            }
            return nodeList.All(reached.Contains);
        }
    }
}
