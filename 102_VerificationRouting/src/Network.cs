using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using VerificationRouting.ExtensionMethods;

namespace VerificationRouting
{
    /// <summary>
    /// This class represents a Network to be used with the Routing Algorithm.
    /// </summary>
    public class Network
    {
        /// <summary>
        /// A list of NetworkConfigurator elements of new connections (but not services) that should be 
        /// included in the route calculations.  The assumption is that the network configurator hasn't 
        /// validated this yet, so it's new and not "in production".
        /// </summary>
        public static List<IElementNc> NewElements { get; set; }

        /// <summary>
        /// Construct one with a Network Configurator
        /// </summary>
        /// <param name="nc"></param>
        public Network(INetworkConfigurator nc)
        {
            this.Owner = nc;
        }

        /// <summary>
        /// The NetworkConfigurator instance that this Network is based on
        /// </summary>
        public INetworkConfigurator Owner { get; private set; }

        /// <summary>
        /// Return the collection of Nodes in the NetworkConfigurator
        /// </summary>
        public List<INode> Nodes { get { return this.Owner.NodeList; } }

        /// <summary>
        /// Given a collection of network elements to check, return the nodes that
        /// would be included in the calculation of a route.  This calls other methods
        /// to drill down to the nodes.
        /// </summary>
        /// <param name="elementsToCheck"></param>
        /// <returns></returns>
        public IEnumerable<INode> GetInvolvedNodes(IEnumerable<IElementNc> elementsToCheck)
        {
            // Duplicates are allowed while collecting, because services, connections and links can
            // share nodes; they are removed once at the end.
            List<INode> list = new List<INode>();
            // An empty input yields an empty result, not the whole network.
            foreach (IElementNc element in elementsToCheck)
            {
                // Tests run in order, so an element implementing more than one of these interfaces
                // is handled by the first match.
                if (element is IService)
                {
                    IService service = element as IService;
                    list.AddRange(service.AllInvolvedNodes);
                }
                else
                    if (element is IXtranConnection)
                {
                    IXtranConnection conn = (element as IXtranConnection);
                    list.AddRange(conn.GetInvolvedNodesToLoad());
                }
                else
                        if (element is IWanLink)
                {
                    IWanLink link = (element as IWanLink);
                    list.AddRange(link.Nodes);
                }
                else
                {
                    // Any element of another kind widens the check to every node, discarding what
                    // was collected so far and skipping the remaining elements.
                    return this.Nodes;
                }
            }
            // Distinct uses the default equality of the node type, while other parts of this class
            // compare by reference.
            return list.Distinct();
        }

        /// <summary>
        /// Get all the WAN Links contained in the Network Configurator
        /// </summary>
        public IEnumerable<IWanLink> Links { get { return this.Owner.Links.OfType<IWanLink>(); } }

        /// <summary>
        /// Return all WAN Links that would be involved in a routing calculation
        /// </summary>
        /// <param name="elementsToCheck"></param>
        /// <returns></returns>
        public IEnumerable<IWanLink> GetInvolvedLinks(IEnumerable<IElementNc> elementsToCheck)
        {
            // Same pattern as GetInvolvedNodes: collect with duplicates, deduplicate at the end,
            // and fall back to all links on an unknown element kind.
            List<IWanLink> list = new List<IWanLink>();
            foreach (IElementNc element in elementsToCheck)
            {
                if (element is IService)
                {
                    // Only Xtran connections contribute links; other connection kinds in a service
                    // are skipped without error.
                    foreach (IConnection xconn in ((IService)element).ConnectionList)
                    {
                        IXtranConnection conn = (xconn as IXtranConnection);
                        if (conn != null) list.AddRange(conn.LSPs.SelectMany(lsp => lsp.Links));
                    }
                }
                else if (element is IXtranConnection)
                {
                    IXtranConnection conn = (element as IXtranConnection);
                    list.AddRange(conn.LSPs.SelectMany(lsp => lsp.Links));
                }
                else if (element is IWanLink)
                {
                    IWanLink link = (element as IWanLink);
                    list.Add(link);
                }
                else
                {
                    // An unrecognised element makes the whole link set involved and ends the loop
                    // early.
                    return Links;
                }
            }
            return list.Distinct();
        }

        /// <summary>
        /// Return all the LSPs in the NetworkConfigurator
        /// </summary>
        public List<ILSP> Lsps
        {
            get
            {
                // Several connections can share an LSP, so duplicates are filtered by reference
                // rather than by Equals.
                List<ILSP> list = new List<ILSP>();
                foreach (IConnection xconn in this.Owner.ConnectionList)
                {
                    IXtranConnection conn = (xconn as IXtranConnection);
                    if (conn != null)
                    {
                        foreach (ILSP lsp in conn.LSPs)
                        {
                            if (!list.ContainsReference(lsp)) list.Add(lsp);
                        }
                    }
                }
                // A new list is built on every access, so callers that read this property more
                // than once repeat the walk.
                return list;
            }
        }

        /// <summary>
        /// Return all LSPs that would be included in the calculation of a route
        /// </summary>
        /// <param name="elementsToCheck"></param>
        /// <returns></returns>
        public IEnumerable<ILSP> GetInvolvedLsps(IEnumerable<IElementNc> elementsToCheck)
        {
            // A link contributes the LSPs routed over it, while a service or connection
            // contributes the LSPs it owns.
            List<ILSP> lsps = new List<ILSP>();
            foreach (IElementNc element in elementsToCheck)
            {
                if (element is IService)
                {
                    foreach (IConnection conn in ((IService)element).ConnectionList)
                    {
                        IXtranConnection xconn = (conn as IXtranConnection);
                        if (xconn != null) lsps.AddRange(xconn.LSPs);
                    }
                }
                else if (element is IXtranConnection)
                {
                    IXtranConnection conn = (element as IXtranConnection);
                    lsps.AddRange(conn.LSPs);
                }
                else if (element is IWanLink)
                {
                    IWanLink link = (element as IWanLink);
                    lsps.AddRange(link.LSPs);
                }
                else
                {
                    // Falling back returns every LSP in the network and drops anything already
                    // gathered.
                    return this.Lsps;
                }
            }
            return lsps.Distinct();

        }

        /// <summary>
        /// Return all the PseudoWire in the Network Configurator
        /// </summary>
        public IEnumerable<IPseudoWire> Pseudowires
        {
            get
            {
                return this.Lsps.SelectMany(l => l.PseudoWires).Distinct();
            }
        }

        /// <summary>
        /// Return all the Pseudowires that would be included in the route calculation
        /// </summary>
        /// <param name="elementsToCheck"></param>
        /// <returns></returns>
        public IEnumerable<IPseudoWire> GetInvolvedPseudowires(IEnumerable<IElementNc> elementsToCheck)
        {
            // Xtran connections add nothing here, but unlike other unknown kinds they do not force
            // the full set.
            List<IPseudoWire> pws = new List<IPseudoWire>();
            foreach (IElementNc element in elementsToCheck)
            {
                if (element is IService)
                {
                    IService service = element as IService;
                    foreach (IConnection conn in service.ConnectionList)
                    {
                        IXtranConnection xconn = (conn as IXtranConnection);
                        // For services, only the pseudowire serving that service is taken from
                        // each LSP, not every pseudowire on the LSP.
                        if (xconn != null) pws.AddRange(xconn.LSPs.Select(lsp => lsp.FindPseudowireForService(service)));
                    }
                }
                else if (element is IWanLink)
                {
                    IWanLink link = (element as IWanLink);
                    pws.AddRange(link.LSPs.SelectMany(lsp => lsp.PseudoWires));
                }
                else
                    if (!(element is IXtranConnection))
                    {
                        // Any element that is not a service, link or Xtran connection makes every
                        // pseudowire involved.
                        return this.Pseudowires;
                    }
            }
            return pws.Distinct();
        }

        /// <summary>
        /// Return the first IElementNc matching the address among the Connections in NetworkConfigurator.
        /// </summary>
        /// <typeparam name="T">A NetworkConfigurator element</typeparam>
        /// <param name="address">A valid Address instance</param>
        /// <returns>The Connection matching the address if present, otherwise null</returns>
        public T FindElement<T>(Address address) where T : class, IElementNc
        {
            return Owner.FindElement<T>(address);
        }

        /// <summary>
        /// Validate the Network by checking elements that that routing depends on
        /// </summary>
        /// <param name="mresults">MethodResults to post any error codes encountered</param>
        /// <returns>True if validation passes; no validation false otherwise.</returns>
        public bool Valid(ref MethodResult mresults)
        {
            // The &= operator keeps evaluating every element after the first failure so all error
            // codes are collected in one pass.
            bool valid = true;

            // validate each node
            foreach (INode node in this.Nodes) valid &= node.Valid(ref mresults);

            // validate each link
            foreach (IWanLink link in this.Links) valid &= link.Valid(ref mresults);

            // validate each LSP
            foreach (ILSP lsp in this.Lsps) valid &= lsp.Valid(ref mresults);

            // Each LSP found on a connection must also appear on at least one link; an LSP that no
            // link carries makes the network inconsistent.
            List<ILSP> lsps_in_net = this.Lsps;
            List<ILSP> lsps_in_lsps = new List<ILSP>();
            foreach (IWanLink link in this.Links)
            {
                foreach (ILSP lsp in link.LSPs)
                {
                    if (!lsps_in_lsps.ContainsReference(lsp)) lsps_in_lsps.Add(lsp);
                }
            }
            // Reference comparison matches the ContainsReference filtering used to build both
            // lists, so equal but distinct objects are not merged.
            if (lsps_in_net.Except(lsps_in_lsps, new NcElementReferenceComparer()).Any())
            {
                mresults.AddErrorCode(new VRMethodResult(VRErrorCode.NetworkInconsistent));
                valid = false;

                // The address lists are written to the trace only on failure, so the mismatch can
                // be diagnosed by comparing the two sets.
                String s2 = "{";
                foreach (ILSP element in lsps_in_net)
                {
                    // The cast assumes every ILSP here is the concrete LSP type; any other
                    // implementation throws an InvalidCastException during logging.
                    LSP p = (LSP)(element);
                    s2 += " (";
                    s2 += p.Address;
                    s2 += ")";
                }
                s2 += " }";
                BELROBEX.Common.Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Debug, "Network.Valid - Network LSPs = {0}", new Object[] { s2 });
                String s3 = "{";
                foreach (ILSP element in lsps_in_lsps)
                {
                    LSP p = (LSP)(element);
                    s3 += " (";
                    s3 += p.Address;
                    s3 += ")";
                }
                s3 += " }";
                BELROBEX.Common.Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Debug, "Network.Valid - Link LSPs = {0}", new Object[] { s3 });
            }

            // Reverse check: each link used by an LSP must itself list at least one LSP.
            List<IWanLink> all_links_in_lsps = new List<IWanLink>();
            foreach (ILSP lsp in this.Lsps)
            {
                // LSPs without a Links collection are skipped here, although lsp.Valid above reads
                // Links.Count without this guard.
                if (lsp.Links != null)
                    all_links_in_lsps.AddRange(lsp.Links.Where(l => !all_links_in_lsps.ContainsReference(l)));
            }

            List<IWanLink> links_with_lsps = new List<IWanLink>();
            foreach (IWanLink link in this.Links)
            {
                // Only the presence of LSPs on a link is checked, not which ones; the matching of
                // specific LSPs is done in link.Valid.
                if (link.LSPs.Count != 0)
                    links_with_lsps.Add(link);
            }

            if (all_links_in_lsps.Except(links_with_lsps, new NcElementReferenceComparer()).Any())
            {
                mresults.AddErrorCode(new VRMethodResult(VRErrorCode.NetworkInconsistent));
                valid = false;

                String s1 = "{";
                foreach (IWanLink element in all_links_in_lsps)
                {
                    // As above, this relies on every IWanLink being the concrete Link type.
                    Link l = (Link)(element);
                    s1 += " (";
                    s1 += l.Address;
                    s1 += ")";
                }
                s1 += " }";
                BELROBEX.Common.Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Debug, "Network.Valid - Links in LSPs = {0}", new Object[] { s1 });
                String s2 = "{";
                foreach (IWanLink element in links_with_lsps)
                {
                    Link l = (Link)(element);
                    s2 += " (";
                    s2 += l.Address;
                    s2 += ")";
                }
                s2 += " }";
                BELROBEX.Common.Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Debug, "Network.Valid - Links w/ LSPs = {0}", new Object[] { s2 });
            }

            // Errors are added to mresults even when the method returns true for other parts, so
            // callers should check both.
            return valid;

        }


        /// <summary>
        /// Return a string representation of the Network, useful for tracing
        /// </summary>
        /// <returns>ToString() of the Network</returns>
        public override string ToString()
        {
            string result = "";
            result += Environment.NewLine;
            result += "Nodes = {";
            result += Environment.NewLine;
            foreach (INode node in this.Nodes)
            {
                result += "    " + node.Address;
                result += Environment.NewLine;

                result += "        LSPs = { ";
                // Each node lists its edge LSPs first with (E), then its transit LSPs with (T).
                foreach (ILSP lsp in node.GetLSPs(Termination.Edge))
                {
                    result += lsp.Address + "(E) ";
                }
                foreach (ILSP lsp in node.GetLSPs(Termination.Transit))
                {
                    result += lsp.Address + "(T) ";
                }
                result += "}";

                result += Environment.NewLine;
            }
            result += "}";
            result += Environment.NewLine;

            result += "Links = {";
            result += Environment.NewLine;
            foreach (IWanLink link in this.Links)
            {
                result += "    " + link.Address;
                result += " [" + link.FromNode.Address + "=>" + link.ToNode.Address + "]";

                // The capacity is in bits per second and is divided by 1000, so 2,048,000 b/s is
                // shown as 2048Kb/s.
                result += " Rate=" + link.GetVrCapacity() / (1000.0) + "Kb/s";
                result += Environment.NewLine;
            }
            result += "}";
            result += Environment.NewLine;

            result += "LSPs = {";
            result += Environment.NewLine;
            foreach (ILSP lsp in this.Lsps)
            {
                result += "    " + lsp.Address;
                // This assumes every LSP has both end nodes set; a null end throws while the trace
                // is being built.
                result += " [" + lsp.SourceNode.Address + "=>" + lsp.DestinationNode.Address + "]";
                result += Environment.NewLine;

                result += "        Links = { ";
                foreach (IWanLink link in lsp.Links)
                {
                    result += link.Address + " ";
                }
                result += "}";
                result += Environment.NewLine;

                result += "        PWs = {";
                result += Environment.NewLine;
                foreach (IPseudoWire pw in lsp.PseudoWires)
                {
                    result += "            " + pw.Address;
                    // This reads pw.Service, so a pseudowire without a service would throw here.
                    result += " P=" + pw.Service.ServicePriority;
                    result += " FW=" + pw.GetVrFwPolicerBwpL1();
                    result += " REV=" + pw.GetVrRevPolicerBwpL1();
                    result += Environment.NewLine;
                }
                result += "        }";
                result += Environment.NewLine;
            }
            result += "}";
            result += Environment.NewLine;

            return result;
        }

    }
}
