using System;
using System.Linq;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common;

namespace VerificationRouting.ExtensionMethods
{
    /// <summary>
    /// Encompasses EATS extension methods defined by the Network Configurator that EATS consumes for accessing
    /// attributes and properties of objects. This class includes attributes and properties derived from the
    /// relationship among Xtran level modeling objects (i.e., LSP) and peer objects.
    /// </summary>
    public static class LspExtensionMethods
    {

        /// <summary>
        /// Check the validity of method call...
        /// If Links.Count > 0, check the number of IEdgeNodes in the LSP is two;
        /// for each PseudoWire in the LSP, PseudoWire.UsedLSP must be the same as the LSP.
        /// </summary>
        /// <param name="lsp">The LSP you would like to validate.</param>
        /// <param name="mresults">MethodResult instance for recording error (i.e. VRErrorCode) encountered.
        /// The ErrorCodes that correspond to Errors are as follows...
        /// 
        /// ErrorCode VRErrorCode.LSPNotContiguous occurs when LSP is not contiguous, there are no links between source and
        /// destination nodes.  This ErrorCode corresponds to following log message.
        /// Error=LSP({0}) not contiguous: {1}
        /// {0} is the LSP.Address, {Links} are the elements in LSP.Links.
        /// 
        /// ErrorCode VRErrorCode.CrossReferenceFailure occurs when an inconsistency is found in the Pseudowires associated with the LSP.
        /// This Errorcode corresponds to log message Error=LSP({0}) to Pseudowire({1}) inconsistency
        /// where {0} is the LSP.Address and {1} is the NCPseudowire.Address.
        /// </param>
        /// <returns>True if the object has all its necessary initializations without conflict and false
        /// otherwise.</returns>
        public static bool Valid(this ILSP lsp, ref MethodResult mresults)
        {
            bool valid = true;

            // An LSP with no links is exempt. Otherwise its links must leave exactly two edge
            // nodes, its source and destination.
            if ((lsp.Links.Count != 0) && (lsp.EdgeNodes.Count != 2))
            {
                mresults.AddErrorCode(new VRMethodResult(VRErrorCode.LSPNotContiguous, lsp.Address));
                valid = false;

                String s1 = "Links = {";
                foreach (IWanLink link in lsp.Links)
                {
                    s1 += " (";
                    s1 += link.Address;
                    s1 += ")";
                }
                s1 += " }";
                // The link list is logged at INTERNAL level, while each edge node found is logged
                // at SIGNIFICANT level.
                BELROBEX.Common.Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Warning, "LSP({0}) not contiguous: {1}", new Object[] { lsp.Address, s1 });

                foreach (INode node in lsp.EdgeNodes)
                {
                    BELROBEX.Common.Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Debug, "LSP({0}) ends in Node({1})", new Object[] { lsp.Address, node.Address });
                }
            }

            foreach (IPseudoWire pw in lsp.PseudoWires)
            {
                // This checks back-references by reference identity. A pseudowire that points to a
                // different LSP object is reported, even if that object is equal.
                if (pw.UsedLSP != lsp)
                {
                    // This reuses the LinkToLsp code for a pseudowire mismatch, with ToString
                    // values in place of addresses.
                    mresults.AddErrorCode(new VRMethodResult(VRErrorCode.CrossReferenceFailure, lsp.ToString(), pw.ToString()));
                    valid = false;
                }

            }
            return valid;

        }


        /// <summary>
        /// Return the termination of a Node for a given LSP.
        /// 
        /// The conditions using the lsp pass and node pass as parameters in the following table.
        /// 
        ///        lsp |   node
        ///   
        ///     statusquo|  0  0       Undefined
        ///     statusquo|  0  1       Edge
        ///     statusquo|  1  0       Undefined
        ///     statusquo|  1  1       Undefined
        ///     (2 nodes) must be disambiguated by logical order in the "to be" state.
        ///     (<> 2 nodes) not advanced functionality --> error level is 0
        /// 
        /// The "routeNodes"[0] indicates the lsp source node and 
        /// the "routeNodes"[length()-1] indicates the lsp destination 
        ///        node. Nodes between are Termination.Transit.
        /// </summary>
        /// <param name="lsp">LSP to use</param>
        /// <param name="node">Node for which you want to find the Termination</param>
        /// <returns>Undefined if the node is not in the LSP.  Edge="" if the nodes is one end or 
        /// the other end of the Node Termination for the given LSP.</returns>
        public static Termination Termination(this ILSP lsp, INode node)
        {
            // Nodes that are not on the route stay Undefined.
            Termination result = VerificationRouting.Termination.Undefined;
            if (lsp.Route.Contains(node))
            {
                // On a one-hop route both nodes are edges, so nothing is Transit. Only nodes
                // strictly between the source and the destination are Transit.
                if ((node == lsp.SourceNode) || (node == lsp.DestinationNode))
                {
                    result = VerificationRouting.Termination.Edge;
                }
                else
                {
                    result = VerificationRouting.Termination.Transit;
                }
            }
            return result;
        }

        /// <summary>
        /// Return the "IsNew" status that the route calculation must take into account.
        /// </summary>
        /// <param name="lsp"></param>
        /// <returns></returns>
        public static bool GetVrIsNew(this ILSP lsp)
        {
            // This is true only if the LSP's connection is in NewElements; a null NewElements
            // throws.
            return Network.NewElements.Contains(lsp.Connection);
        }


    }
}
