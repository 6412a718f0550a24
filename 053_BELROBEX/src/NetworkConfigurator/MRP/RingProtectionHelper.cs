using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.MRP
{
    /// <summary>
    /// Works out which connections a protected ring covers, including the master ring and the
    /// subrings needed to reach it.
    /// </summary>
    public static class RingProtectionHelper
    {
        /// <summary>
        /// Returns the connections between the ports that are being inserted in a service.
        /// </summary>
        /// <returns>The connections between the ports that are being inserted in a service.</returns>
        public static List<IXtranConnection> GetInvolvedConnections(List<INCPort> insertedPorts, IService service, ref MethodResult result)
        {
            var connections = new List<IXtranConnection>();

            INode startNode = insertedPorts[0].Node;
            INode endNode = insertedPorts[1].Node;

            if (startNode != null && endNode != null)
            {
                /* Ring Insertion */
                var visited = new List<INode>(); // A list containing all visited nodes.
                var pathsToTravel = new List<ILSP>(); // A list containing the LSPs to travel along.
                // Routes are ordered by the number of LSPs, so First() picks the route with the
                // fewest hops.
                var availableRoutes = service.CalculateRoutes(startNode, endNode, visited, pathsToTravel).OrderBy(l => l.Count);
                if (availableRoutes.Any()) // Routes found
                {
                    // Only connections that belong to the service are kept, and Distinct drops
                    // those shared by several LSPs on the route.
                    connections = availableRoutes.First().SelectMany(l => l.Connections.Where(c => service.ConnectionList.Contains(c))).Distinct().ToList();
                    
                    // Add the master ring and the sub rings that link the route to it.
                    connections.AddRange(AddMissingConnections(connections));
                }
            }
            else //something unexpected happened
            {
                // Nothing is added to connections here, so the caller gets an empty list plus the
                // error.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound));
            }

            // Check that there is at most one master ring
            if (connections.OfType<IRingXtranConnection>().ToList().NonNulls().ToList().Count(r => !r.IsSubring) > 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionServiceContainsTooManyMainRings));
            }

            return connections;
        }

        /// <summary>
        /// Returns only the rings to add, not the input. For each subring whose master is absent,
        /// it adds the master and then walks interconnection nodes outward through other subrings
        /// of that master until master-ring nodes are reached.
        /// </summary>
        public static List<IXtranConnection> AddMissingConnections(List<IXtranConnection> connections)
        {
            var missingConnections = new List<IXtranConnection>();

            foreach (IXtranConnection connection in connections)
            {
                IRingXtranConnection ringConnection = connection as IRingXtranConnection; 
                if (ringConnection != null && ringConnection.IsSubring)
                {
                    IRingXtranConnection masterRing = ringConnection.MasterRing;
                    // Contains checks only the original input list, so each subring of a missing
                    // master is walked; the master and the subrings walked are added only once.
                    if (!connections.Contains(masterRing))
                    {
                        missingConnections.AddIfNotInList(masterRing);
                        List<IRingXtranConnection> allSubRings = masterRing.SubRings.ToList();
                        // The starting subring is excluded so the walk cannot re-add it as a link
                        // toward the master.
                        allSubRings.Remove(ringConnection); // We don't need to search for the current connection

                        var interConnectionNodes = new List<INode>();
                        interConnectionNodes.AddRingInterConnectionNodes(ringConnection);

                        while (interConnectionNodes.Count > 0)
                        {
                            INode nodeToCheck = interConnectionNodes.First();
                            // Nodes already on the master ring end the walk along this branch.
                            if (!masterRing.ConnectedNodes.Contains(nodeToCheck))
                            {
                                IRingXtranConnection connectionToRemove = null;
                                foreach (IRingXtranConnection subRing in allSubRings)
                                {
                                    // A subring counts as the next link only if it touches the
                                    // node without having it as one of its own interconnection
                                    // points. This stops a step back to the ring the node came
                                    // from.
                                    if (subRing.ConnectedNodes.Contains(nodeToCheck) && !subRing.InterConnectedNodes.Contains(nodeToCheck))
                                    {
                                        // The chosen subring's interconnection nodes are queued so
                                        // the walk continues toward the master ring.
                                        interConnectionNodes.AddRingInterConnectionNodes(subRing);

                                        interConnectionNodes.Remove(nodeToCheck);
                                        missingConnections.AddIfNotInList(subRing);
                                        connectionToRemove = subRing;
                                        break;
                                    }
                                }
                                if (connectionToRemove != null)
                                {
                                    // Each subring is used at most once, which also bounds the
                                    // loop.
                                    allSubRings.Remove(connectionToRemove);
                                }
                            }
                            // Removes the node that was checked. If it was already removed above,
                            // Remove just returns false, so every pass shortens the queue by at
                            // least this entry.
                            interConnectionNodes.Remove(nodeToCheck);
                        }
                    }
                }
            }

            return missingConnections;
        }

        public static void AddRingInterConnectionNodes(this List<INode> interConnectionNodes, IRingXtranConnection ring)
        {
            interConnectionNodes.AddRange(ring.InterConnectedNodes.ToList());
        }
    }
}
