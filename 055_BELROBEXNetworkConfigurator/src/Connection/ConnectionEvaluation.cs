using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.NetworkConfigurator.Connection
{
    /// <summary>
    /// Static checks over a selection of connections: whether they join all chosen nodes, how they
    /// group into clouds, where they overlap, whether they loop, and whether overlaps and types are
    /// allowed.
    /// </summary>
    public class ConnectionEvaluation
    {
        /// <summary>
        /// Returns each connection that alone contains every node of the list. With zero or one
        /// node the list stays empty and no error is added.
        /// </summary>
        public static ICollection<IConnection> FindConnection(ICollection<INode> nodeList
                                                             , ICollection<IConnection> externalLanList
                                                             , ref MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator,TracingLevel.Information, "Find connection between {0} nodes", nodeList.Count);
            var foundList = new List<IConnection>();

            // if there are more than 1 node, we have to return at least one connection
            if (nodeList.Count > 1)
            {                            
                foreach (var externalLAN in externalLanList)
                {
                    // if every node of the list is somehow connected to the external lan we have 
                    // found a fitting connection
                    if (externalLAN.ContainsAllNodes(nodeList))
                    {
                        foundList.Add(externalLAN);

                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, " - {0} matches", externalLAN);
                    }
                }

                // did we find at least one connection?
                if (foundList.Count == 0)
                {
                    // Only reached with two or more nodes, since a single node needs no
                    // connection.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotAvailable));
                }
            }
            
            return foundList;
        }

        /// <summary>
        /// Copies the connections into a new list so the partitioning never works on the caller's
        /// collection.
        /// </summary>
        public static bool IsFittingConnectionList(ICollection<IConnection> connectionList, ICollection<INode> nodeList)
        {
            var cloudList = new List<IConnection>();
            foreach (var connection in connectionList)
            {
                cloudList.Add(connection);      
            }
            return ConnectionEvaluation.IsFittingCloudList(cloudList, nodeList);
        }

        public static bool IsFittingCloudList(ICollection<IConnection> cloudList, ICollection<INode> nodeList)
        {
            // Zero or one node is always fitting, even with an empty cloud list.
            if (nodeList.Count < 2)
            {
                // if there are less than 2 nodes the cloud does not matter
                return true;
            }
            // The selection fits if any single partition reaches every node; nodes spread over two
            // separate clouds do not count.
            var cloudPartitions = ConnectionEvaluation.PartitionExternalLanList(cloudList);
            // test if every cloud partition is a fitting one - one is sufficient
            foreach (var cloudPartition in cloudPartitions)
            {
                if (ConnectionEvaluation.IsFittingCloudPartition(nodeList, cloudPartition))
                {
                    return true;
                } 
            }

            //Faulty selection:
            // -> some nodes remain unconnected
            return false;
        }

        public static bool IsFittingCloudPartition(IEnumerable<INode> nodeList, ICollection<IConnection> partition)
        {
            // get all connected nodes in this partition
            var connectedNodeList = ConnectionEvaluation.GetConnectedNodes(partition);
            // test if every node is contained by the nodeList
            var result = true;
            // The elements are cast to Node, so a node list holding another INode type throws an
            // InvalidCastException here.
            foreach (Node node in nodeList)
            {
                if (!connectedNodeList.Contains(node))
                {
                    result = false;
                    break;
                }
            }
            if (result)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns all nodes that are connected
        /// </summary>
        /// <param name="externalLanNetwork"></param>
        /// <returns></returns>
        internal static ICollection<INode> GetConnectedNodes(ICollection<IConnection> externalLanNetwork)
        {
            // Reference equality, so two distinct node objects that compare equal by value are
            // both kept and a lookup needs the same instance.
            ICollection<INode> list = new HashSet<INode>(Common.Extensions.ReferenceEqualityComparer<INode>.Default);
            foreach (var connection in externalLanNetwork)
            {
                foreach (Node node in connection.ConnectedNodes)
                {
                    list.Add(node);
                }               
            }
            return list;
        }

        /// <summary>
        /// Returns a partitioned list of connections and makes it a unit of connections
        /// with models: A&B &C&D A&E&F => ABDE C AEF
        /// </summary>
        /// <param name="cloudList"></param>
        /// <returns></returns>
        public static ICollection<ICollection<IConnection>> PartitionExternalLanList(ICollection<IConnection> cloudList)
        {
            // Splits the connections into groups that share nodes. Every connection lands in
            // exactly one partition, in input order; an empty input gives no partitions.
            ICollection<ICollection<IConnection>> partitionList = new List<ICollection<IConnection>>();
            var internalList = new List<IConnection>(cloudList);

            while (internalList.Count > 0)
            {
                ICollection<IConnection> partition = new List<IConnection>();
                partition.Add(internalList[0]);
                var partitionConnectedNodeList = new List<INode>(internalList[0].ConnectedNodes);
                internalList.RemoveAt(0);
                bool addedNewConnection;
                do
                {
                    addedNewConnection = false;
                    // Iterates over a copy because matching connections are removed from the list
                    // inside the loop.
                    foreach (var connection in internalList.ToArray())
                    {
                        bool addConnection = false;
                        var newConnectedNodes = new List<INode>(connection.ConnectedNodes);
                        // search for node in connection that connects it with the cloud
                        foreach (Node node in connection.ConnectedNodes)
                        {
                            // we found an overlap -> we have to add it to the partition;
                            if (partitionConnectedNodeList.Contains(node))
                            { 
                                addConnection = true;
                                // Shared nodes are dropped from the copy so the partition node
                                // list does not gain duplicates for them.
                                newConnectedNodes.Remove(node);
                            }
                            // else we can continue (DO NOT REMOVE THE NODE! we will use the node multiple will finding
                            // each overlap ...
                        }                    
                        
                        // if an overlapping node was found, we add this connection to this partition
                        if (addConnection)
                        {                            
                            partition.Add(connection);
                            partitionConnectedNodeList.AddRange(newConnectedNodes);
                            // delete connection from internal list
                            internalList.Remove(connection);

                            // A connection added later can link ones already skipped in this pass,
                            // so the pass repeats until nothing more is added.
                            addedNewConnection = true;
                        }
                    }
                }
                while (addedNewConnection);

                partitionList.Add(partition);               
            }

            return partitionList;
        }

        /// <summary>
        /// Walks from overlap node to overlap node; reaching an already visited overlap node again
        /// means the partition contains a loop. Without overlap nodes there is no loop.
        /// </summary>
        public static bool PartitionContainsLoops(ICollection<IConnection> partition)
        {
            var internalList = new List<IConnection>(partition); 
            var overlapNodes = GetOverlapNodes(partition);
            var visitedOverlapNodes = new List<Address>();
            return overlapNodes.Any() &&
                   DetectPartitionLoop(overlapNodes.First(), internalList, overlapNodes, visitedOverlapNodes, internalList);
        }

        private static bool DetectPartitionLoop(Address currentNode, List<IConnection> unvisitedConnections, List<Address> overlapNodes, List<Address> visitedOverlapNodes, List<IConnection> allSelectedConnections)
        {   
            // Subrings are left out of the walk; their nodes are reached through the master ring
            // via GetAllNodesForMasterAndSubRings.
            unvisitedConnections = unvisitedConnections.Where(c => !(c is IRingXtranConnection) || !((IRingXtranConnection)c).IsSubring).ToList();

            visitedOverlapNodes.Add(currentNode);

            var searchConnections = unvisitedConnections
                                    .Where(x => x is IRingXtranConnection
                                                ? ((IRingXtranConnection)x).GetAllNodesForMasterAndSubRings(allSelectedConnections).Select(y => y.Address).Contains(currentNode)
                                                : x.ConnectedNodes.Select(y => y.Address).Contains(currentNode))
                                    .ToList();

            // The same list instance is shared by all recursion levels, so removing a connection
            // here keeps deeper calls from walking back over it.
            foreach (var connectionCopy in searchConnections.ToList())
            {
                unvisitedConnections.Remove(connectionCopy);
                foreach (var node in overlapNodes.Where(x => !currentNode.Equals(x) &&
                                                             (connectionCopy is IRingXtranConnection
                                                              ? ((IRingXtranConnection)connectionCopy).GetAllNodesForMasterAndSubRings(allSelectedConnections).Select(y => y.Address).Contains(x)
                                                              : connectionCopy.ConnectedNodes.Select(y => y.Address).Contains(x))))
                // all overlap nodes that are not equal to the current node and that are connected by the connection that is on search for next overlap node
                {
                    // Reaching a visited overlap node through a not yet used connection closes a
                    // cycle. Example: A and B each joined by two different connections.
                    if (visitedOverlapNodes.Contains(node))
                    {
                        // we detected a loop and finished recursion
                        return true;
                    }
                    else if (DetectPartitionLoop(node, unvisitedConnections, overlapNodes, visitedOverlapNodes, allSelectedConnections))
                    {
                        // we detected a loop
                        return true;
                    }
                }
            }
            
            // we did not find a loop
            return false;
        }


        /// <summary>
        /// Checks every pair of connections once (i &lt; j), so n connections cost n*(n-1)/2
        /// overlap queries. Each address appears once, in the order first found.
        /// </summary>
        public static List<Address> GetOverlapNodes(ICollection<IConnection> partition)
        {
            List<Address> overlapNodes = new List<Address>();
            var conList = partition.ToArray();
            for (int i = 0; i < conList.Length - 1; i++)
            {
                var firstCon = conList[i];
                for (int j = i + 1; j < conList.Length; j++)
                {
                    var secondCon = conList[j];
                    var overlaps = firstCon.GetOverlappedNodesWithConnection(secondCon);
                    if (overlaps != null)
                    {
                        foreach (var overlap in overlaps)
                        {
                            if (!overlapNodes.Contains(overlap))
                            {
                                overlapNodes.Add(overlap);
                            }
                        }
                    }
                }
            }
            return overlapNodes;
        }
        /// <summary>
        /// Returns a list of all points that are needed to connect the connection list
        /// </summary>
        /// <param name="externalLanList"></param>
        /// <returns></returns>
        internal static List<Node> GetConnectionPoints(ICollection<IConnection> externalLanList)
        {
            var connectionPointsList = new List<Node>();
            // a single connection does not need a connection point
            if (externalLanList.Count > 1)
            {
                // first count node occurences
                var occurencesDic = CountNodes(externalLanList);
                var connectedNodeList = new List<INode>(GetConnectedNodes(externalLanList));
                var externalLanInstanceList = new List<IConnection>(externalLanList);

                var tempList = new List<INode>(connectedNodeList);
                // loop until every node in the selection is connected
                while (tempList.Count > 0)
                {
                    // find node with maximum occurence that has not been used for connection points yet                
                    int maxOccurence = 1;
                    Node connectionPoint = null;
                    foreach (Node node in connectedNodeList)
                    {
                        // Throws KeyNotFoundException if a connected node does not equal its key
                        // in CountNodes, since that dictionary uses default equality while
                        // GetConnectedNodes uses reference equality.
                        if (occurencesDic[node] > maxOccurence && (!connectionPointsList.Contains(node)))
                        {
                            // we only use connection points with number of connections > 1
                            foreach (IConnection externalLan in externalLanInstanceList)
                            {
                                if (externalLan.ConnectedNodes.Contains(node))
                                {
                                    connectionPoint = node;
                                    maxOccurence = occurencesDic[node];
                                }
                            }
                        }
                    }
                    // no remaining node lies on two connections, so no further connection point exists
                    if (connectionPoint == null)
                    {
                        break;
                    }
                    // remove all the nodes of the connections that are already connected with the connection point
                    foreach (var connection in externalLanList)
                    {
                        // connectionPoint is never null here, since the loop stops when no
                        // remaining node lies on two connections.
                        if (connection.ConnectedNodes.Contains(connectionPoint))
                        {
                            foreach (Node tempNode in connection.ConnectedNodes)
                            {
                                tempList.Remove(tempNode);
                            }
                        }
                    }
                    // add the found node to the list of connection points
                    connectionPointsList.Add(connectionPoint);
                }
            }
            return connectionPointsList;
        }


        /// <summary>
        /// Returns all nodes with the number of connections how often they are connected
        /// </summary>
        /// <param name="externalLanList"></param>
        /// <returns></returns>
        internal static Dictionary<Node, int> CountNodes(ICollection<IConnection> externalLanList)
        {
            Dictionary<Node, int> occurencesDic = new Dictionary<Node, int>();
            foreach (var externalLAN in externalLanList)
            {
                foreach (Node node in externalLAN.ConnectedNodes)
                {
                    if (occurencesDic.ContainsKey(node))
                    {
                        occurencesDic[node]++;
                    }
                    else
                    {
                        occurencesDic.Add(node, 1);
                    }
                }
            }
            return occurencesDic;
        }

        #region Connection overlap checks

        public static bool IsConnectionOverlapValid(IConnection firstConnection, IConnection secondConnection, ref MethodResult result)
        {
            bool success = true;
            // Two connections may share at most one node; sharing two or more always counts as a
            // forbidden overlap.
            int count = firstConnection.GetOverlappedNodesWithConnection(secondConnection).Count();
            if (count > 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionListOverlapsMultipleNodes, firstConnection.Address, secondConnection.Address));
                success = false;
            }
            // Two ring connections may not share even a single node; only non ring pairs may meet
            // at one point.
            if (count == 1)
            {
                var xFirstConnection = firstConnection as XtranConnection;
                var xSecondConnection = secondConnection as XtranConnection;
                if (xFirstConnection != null && xSecondConnection != null &&
                    xFirstConnection.TopologyType == NCDefinitions.TopologyTypes.Ring &&
                    xSecondConnection.TopologyType == NCDefinitions.TopologyTypes.Ring)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionListOverlapsMultipleNodes, firstConnection.Address, secondConnection.Address));
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Checks if every pair of connections in a partition overlaps one or less nodes
        /// </summary>
        /// <param name="partition"></param>
        /// <returns></returns>
        public static bool AreConnectionOverlapsValid(IEnumerable<IConnection> partition, ref MethodResult result)
        {
            var success = true; 
            var conList = partition.ToArray();
            for (int i = 0; i < conList.Length - 1; i++)
            {
                for (int j = i + 1; j < conList.Length; j++)
                {
                    var firstCon = conList[i];
                    var secCon = conList[j];
                    if (!IsConnectionOverlapValid(firstCon, secCon, ref result))
                    {
                        success = false;
                    }
                }
            }
            return success;
        }
        #endregion
        
        /// <summary>
        /// Checks if all conection types are valid for the service type ethernet (normal xtran connections are not allowed)
        /// </summary>
        /// <param name="partition"></param>
        /// <returns></returns>
        public static bool AreConnectionTypesValidForEthernetService(IEnumerable<IConnection> partition, ref MethodResult result)
        {
            var success = true;
            // Reports every Simple topology connection, not just the first one.
            foreach (var connection in partition)
            {
                var cast = connection as IXtranConnection;
                if (cast != null && cast.TopologyType == NCDefinitions.TopologyTypes.Point2Point)
                {
                    success = false;
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionListContainsInvalidConnectionType, cast.Address));
                }
            }
            return success;
        }

        /// <summary>
        /// Checks if any dependent connections are missing for multi rings or subrings
        /// </summary>
        /// <returns></returns>
        public static bool HasMissingDependentConnections(List<IConnection> selectedConnectionList)
        {
            foreach (var conn in selectedConnectionList)
            {
                if (conn.HasMissingDependentConnections(selectedConnectionList))
                {
                    return true;
                }

            }
            return false;
        }
    }
}
