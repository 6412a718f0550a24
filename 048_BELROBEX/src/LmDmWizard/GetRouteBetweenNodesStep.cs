/*
 * Computes the possible routes between two nodes of a service and stores them on the wizard data
 * handler. HandleThisStep checks the service and both nodes, then works only when both nodes are
 * inserted in the service. A two-connection service with a hitless connection has its WAN links
 * traced through the data and hitless connections and converted by AddConnectionToResultRoutes.
 * Any other service supplies LSP chains, which are narrowed to the longest per start/end pair,
 * padded with ring LSPs and converted by CreateResultRoutes. Every converted route holds link
 * addresses, protection link addresses and pseudowire IDs derived from the LSPs that the route or
 * connection uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.LmDm;
using Match = System.Text.RegularExpressions.Match;

namespace BELROBEX.LmDmWizard
{
    public class GetRouteBetweenNodesStep : PropertyWizardStepHandler<LmDmDataHandler>
    {
        public GetRouteBetweenNodesStep(BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Turns each WAN-link route of one connection into a RouteBetweenNodes, keeping the input
        /// order; an empty routes list gives an empty result.
        /// </summary>
        private List<RouteBetweenNodes> AddConnectionToResultRoutes(BELROBEX.NetworkConfigurator.INode sourceNode, BELROBEX.NetworkConfigurator.INode destinationNode, BELROBEX.NetworkConfigurator.Service.IService service, IXtranConnection connection, List<List<IWanLink>> routes)
        {
            List<RouteBetweenNodes> result = new List<RouteBetweenNodes>();

            foreach (var route in routes)
            {
                RouteBetweenNodes currentRoute = new RouteBetweenNodes();
                     
                currentRoute.SourceNode = sourceNode.Address;
                currentRoute.DestinationNode = destinationNode.Address;
                currentRoute.LinkAddresses = route.ToAddressList();
                // Protection links come from the protection LSPs of the connection's LSPs along
                // this route, not from the other routes.
                currentRoute.ProtectionLinkAddresses = GetProtectionLinks(route, connection).ToAddressList();
                currentRoute.PseudowireIds = ToPseudowireIds(route, connection, service);
                result.Add(currentRoute);
            }
            return result;
        }

        /// <summary>
        /// Copies only the first route's links into the protection addresses; an empty routes list
        /// leaves r unchanged.
        /// </summary>
        private void SetRouteProtectionPath(RouteBetweenNodes r, List<List<IWanLink>> routes)
        {
            foreach (var route in routes)
            {
                r.ProtectionLinkAddresses = route.ToAddressList();
                break;
            }
        }

        /// <summary>
        /// Succeeds only for exactly two connections, both Xtran, plus a hitless connection on the
        /// service. The data connection is the one of the pair that is not the hitless connection:
        /// connection1 when the hitless one equals connection2, otherwise connection2.
        /// hitlessConnection is written whenever the count is two, even if the result is false.
        /// </summary>
        private bool IsTdmServiceWithHitlessSwitching(BELROBEX.NetworkConfigurator.Service.IService service, List<IConnection> connections, ref IXtranConnection dataConnection, ref IXtranConnection hitlessConnection)
        {
            bool result = false;

            if (connections.Count == 2)
            {
                hitlessConnection = service.GetHitlessConnection() as IXtranConnection;

                IXtranConnection connection1 = connections[0] as IXtranConnection;
                IXtranConnection connection2 = connections[1] as IXtranConnection;
                if ((hitlessConnection != null) && (connection1 != null) && (connection2 != null))
                {
                    dataConnection = hitlessConnection.Equals(connection2) ? connection1 : connection2;
                    result = true;
                }
            }
            return result;
        }

        public override void HandleThisStep(LmDmDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Each check below records one error and returns, so PossibleRoutes is left untouched
            // on failure.
            IService service = FindElement<IService>(wizardDataHandler.Service);
            if (service == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.Service));
                return;
            }

            if (service.IsLocalService)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.LmDmNotAllowedForLocalService, wizardDataHandler.Service));
                return;
            }

            // First check LM type is allowed for the service
            if (service.ConnectionList.Any(conn => conn.ConnectionType == NCDefinitions.ConnectionTypes.Pseudowire))
            {
                 result.AddErrorCode(new NCMethodResult(NCErrorCode.createMeasurementNotAllowedForService, wizardDataHandler.Service));
                 return;
            }

            INode sourceNode = FindElement<INode>(wizardDataHandler.SourceNode);
            if (sourceNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.SourceNode));
                return;
            }
            INode destinationNode = FindElement<INode>(wizardDataHandler.DestinationNode);
            if (destinationNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.DestinationNode));
                return;
            }

            // Only connections that contain both endpoints are kept; the hitless check depends on
            // this filtered count.
            List<IConnection> connections = service.ConnectionList.Where(conn => conn.ContainsAllNodes(new List<INode>() { sourceNode, destinationNode })).ToList();

            List<RouteBetweenNodes> routes = new List<RouteBetweenNodes>();
                    
            List<RouteBetweenNodes> calculatedRoutes = new List<RouteBetweenNodes>();
            IXtranConnection dataConn = null, hitlessConn = null;
            // If either node is not inserted in the service, no route is computed and
            // PossibleRoutes is set to an empty list.
            if ((service.InsertedNodes.Contains(sourceNode)) && (service.InsertedNodes.Contains(destinationNode)))
            {
                if (IsTdmServiceWithHitlessSwitching(service, connections, ref dataConn, ref hitlessConn))
                {
                    var routes1 = dataConn.FindRouteThroughConnection(sourceNode, destinationNode, true);
                    calculatedRoutes = AddConnectionToResultRoutes(sourceNode, destinationNode, service, dataConn, routes1);
                    // AddConnectionToResultRoutes returns an empty list when the data connection
                    // yields no route.
                    if (calculatedRoutes.Count > 0 && calculatedRoutes[0] != null)
                    {
                        var routes2 = hitlessConn.FindRouteThroughConnection(sourceNode, destinationNode, true);
                        List<RouteBetweenNodes> routes3 = AddConnectionToResultRoutes(sourceNode, destinationNode, service, hitlessConn, routes2);
                        if (routes3.Count > 0 && routes3[0] != null)
                        {
                            // The first hitless route is turned into a pure protection path: its
                            // protection addresses are replaced by the first traced route and its
                            // own link list is emptied.
                            SetRouteProtectionPath(routes3[0], routes2);
                            routes3[0].LinkAddresses.Clear();
                        }
                        // Hitless routes are placed before the data routes in the final list.
                        routes.AddRange(routes3);
                    }
                    routes.AddRange(calculatedRoutes);
                }
                else
                {
                    List<INode> visitedNodes = new List<INode>() { sourceNode };
                    List<ILSP> lastVisitedLsp = new List<ILSP>();

                    // For each distinct (first LSP, last LSP) pair only the chain with the most
                    // LSPs is kept; for example, chains [A,B] and [A,X,B] share the pair (A,B), so
                    // only [A,X,B] survives.
                    List<List<ILSP>> calculatedRoutess =
                        service.CalculateRoutes(sourceNode, destinationNode, visitedNodes, lastVisitedLsp, null)
                            .Select(
                                r =>
                                    new
                                    {
                                        Start = r.First(),
                                        End = r.Last(),
                                        Route = r
                                    })
                            .GroupBy(key => new KeyValuePair<ILSP, ILSP>(key.Start, key.End), g => g.Route,
                                (key, g) => new { Key = key, Routes = g })
                            .Select(
                                g => g.Routes.OrderByDescending(routeCollection => routeCollection.Count).First())
                            .ToList();

                    // Ring padding runs before conversion, so the inserted ring LSPs add their
                    // links and pseudowire IDs to the result.
                    ExtendRoutesWithRingLsps(ref calculatedRoutess, service.ConnectionList, sourceNode, destinationNode);

                    List<RouteBetweenNodes> resultRoutes = CreateResultRoutes(service, sourceNode, destinationNode, calculatedRoutess);

                    routes.AddRange(resultRoutes);
                }
            }

            wizardDataHandler.PossibleRoutes = routes;
        }

        /// <summary>
        /// For each non-empty LSP chain, finds the ring connections that its LSPs use and that
        /// belong to the service. SingleOrDefault throws if more than one such ring contains the
        /// source node, or the destination node, as a regular node.
        /// </summary>
        private void ExtendRoutesWithRingLsps(ref List<List<ILSP>> routes, List<IConnection> connections,
            INode sourceNode, INode destinationNode)
        {
            foreach (var route in routes)
            {
                if (route.Count == 0)
                    continue;

                var ringConnectionsRelevant =
                    route.SelectMany(lsp => lsp.Connections).OfType<IRingXtranConnection>()
                        .Where(r => r != null)
                        .Distinct()
                        .Intersect(connections)
                        .OfType<IRingXtranConnection>()
                        .ToList();

                var ringConnection1 =
                    ringConnectionsRelevant.SingleOrDefault(r => r.RegularNodes.Contains(sourceNode));
                var ringConnection2 =
                    ringConnectionsRelevant.SingleOrDefault(r => r.RegularNodes.Contains(destinationNode));

                var processedConnections = new List<IRingXtranConnection>();
                processedConnections.Add(ringConnection1);
                processedConnections.Add(ringConnection2);

                // Extend missing ring nodes
                foreach (IRingXtranConnection connection in ringConnectionsRelevant.Except(processedConnections).ToList())
                {
                    if (!(connection.ConnectedNodes.Contains(sourceNode) || connection.ConnectedNodes.Contains(destinationNode)))
                    {
                        // At least one LSP of the ring is in the route, because the ring was found
                        // through the route's LSPs, so the maximum index is never -1. For example,
                        // with route [A,B,C] and ring LSPs {B,X,Y}, the index is 1 and the result
                        // is [A,X,Y,B,C].
                        int lspIndex = connection.LSPs.Select(lsp => route.LastIndexOf(lsp)).OrderByDescending(i => i).First();

                        route.InsertRange(lspIndex, connection.LSPs.Except(route));
                    }
                }
            }
        }

        /// <summary>
        /// Converts each LSP chain into a RouteBetweenNodes whose links are the concatenation of
        /// every LSP's links in chain order.
        /// </summary>
        private List<RouteBetweenNodes> CreateResultRoutes(IService service, INode sourceNode, INode destinationNode,
            List<List<ILSP>> visitedLinksCollection)
        {
            List<RouteBetweenNodes> resultRoutes = new List<RouteBetweenNodes>();
            
            foreach (var resultLink in visitedLinksCollection)
            {
                IPseudoWire lastPw = null;
                List<IWanLink> normalLinks = new List<IWanLink>();
                List<int> pwIdList = new List<int>();
                List<Address> protectionLinks = new List<Address>();

                foreach(var lsp in resultLink)
                {
                    foreach(var sink in lsp.Links)
                    {
                        normalLinks.Add(sink);
                    }
                    IPseudoWire pw = lsp.FindPseudowireForService(service);
                    // A pseudowire ID is added only when it differs from the previous one, so
                    // consecutive LSPs on the same pseudowire count once.
                    if((pw != null) && (pw != lastPw))
                    {
                        pwIdList.Add(pw.PseudowireID);
                        lastPw = pw;
                    }

                    ILSP protectionLsp = lsp.ProtectionLsp;
                    if (protectionLsp != null)
                    {
                        // Protection links are appended for every LSP that has a protection LSP,
                        // with no removal of duplicates.
                        foreach (var link in protectionLsp.Links)
                        {
                            protectionLinks.Add(link.Address);
                        }
                    }
                }

                RouteBetweenNodes newRoute = new RouteBetweenNodes
                {
                    SourceNode = sourceNode.Address,
                    DestinationNode = destinationNode.Address,
                    LinkAddresses = normalLinks.ToAddressList(),
                    ProtectionLinkAddresses = protectionLinks,
                    PseudowireIds = pwIdList
                };

                resultRoutes.Add(newRoute);
            }
            return resultRoutes;
        }

        /// <summary>
        /// Finds the connection's LSP on each link and its pseudowire for the service, recording an
        /// ID only when the pseudowire changes; for example, links on pseudowires P,P,Q give [P.id,
        /// Q.id].
        /// </summary>
        private List<int> ToPseudowireIds(List<IWanLink> links, IXtranConnection connection, IService service)
        {
            List<int> resultPwIds = new List<int>();
            IPseudoWire lastPw = null;

            foreach (IWanLink link in links)
            {
                IPseudoWire pw = link.LSPs.Find(lsp => lsp.Connections.Contains(connection)).FindPseudowireForService(service);

                if(pw != lastPw)
                {
                    resultPwIds.Add(pw.PseudowireID);
                    lastPw = pw;
                }

            }
            return resultPwIds;
        }

        /// <summary>
        /// Each distinct LSP of the connection along the links adds the links of its protection LSP
        /// once, in the order the LSPs are first met.
        /// </summary>
        private List<IWanLink> GetProtectionLinks(IEnumerable<IWanLink> normalLinks, IConnection connection)
        {
            List<IWanLink> protectionLinks = new List<IWanLink>();
            List<ILSP> normalLsps = new List<ILSP>();

            foreach (var normalLink in normalLinks)
            {
                ILSP normalLsp =
                    normalLink.LSPs.Find(l => l.Connections.Contains(connection));

                // Links that carry no LSP of the connection are skipped, as are LSPs already
                // handled for an earlier link.
                if (normalLsp != null && !normalLsps.Contains(normalLsp))
                {
                    normalLsps.Add(normalLsp);

                    //Gets all the Links of the ProtectionLsp
                    var lspProtection = normalLsp.ProtectionLsp;
                    if (lspProtection != null)
                        foreach (var link in lspProtection.Links)
                            protectionLinks.Add(link);

                }
            }
            return protectionLinks;
        }
    }
}
