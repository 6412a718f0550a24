using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Service
{
  using BELROBEX.NetworkConfigurator.Connection.Xtran;
  using BELROBEX.NetworkConfigurator.ExtensionMethods;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Extension helpers for walking a service's label-switched paths between nodes.
  /// </summary>
  public static class ServiceExtensions
  {
    /// <summary>
    /// Find all routes possible between two nodes
    /// </summary>
    /// <param name="service">Service on which the nodes are</param>
    /// <param name="sourceNode">Node to start from</param>
    /// <param name="destinationNode">Node to end in</param>
    /// <param name="visitedNodes">Don't revisit these nodes!</param>
    /// <param name="visitedLsps">Don't revisit these LSPs!</param>
    /// <param name="currentNode">If this is a recursive call, currentNode is the one to continue from</param>
    public static List<List<ILSP>> CalculateRoutes(this IService service, INode sourceNode, INode destinationNode, List<INode> visitedNodes, List<ILSP> visitedLsps, INode currentNode = null)
    {
      var routes = new List<List<ILSP>>();

      if (currentNode == null) { currentNode = sourceNode; }
      // A route only counts once at least one LSP has been taken, so a call with source equal to
      // destination and no LSPs still searches for loops back to the source.
      if (currentNode == destinationNode && visitedLsps.Count != 0) 
      {
        // The visited list itself becomes the route; each branch owns its own copy, so no later
        // step mutates it.
        routes.Add(visitedLsps);
        return routes;
      } 

      // Only LSPs that share a connection with the service are followed; ToList snapshots the set
      // before recursing.
      foreach (var lsp in currentNode.GetLSPs(false).Where(lsp => service.ConnectionList.Intersect(lsp.Connections).Any()).ToList())
      {
        // LSPs are walked in either direction, so the far end depends on which side the current
        // node is.
        var nextNode = lsp.SourceNode == currentNode ? lsp.DestinationNode : lsp.SourceNode;

        // Check if still new...
        if (!visitedNodes.Contains(nextNode) && !visitedLsps.Contains(lsp) && !lsp.IsProtectionLsp)
        {
          // Copies keep sibling branches independent; sharing one list would leak visits from one
          // branch into the next.
          var newVisitedNodes = visitedNodes.ToList();
          var newVisitedLsps = visitedLsps.ToList();
          newVisitedNodes.Add(nextNode);
          newVisitedLsps.Add(lsp);
          // Depth grows with path length and the number of routes can grow exponentially on meshed
          // topologies.
          var nr = service.CalculateRoutes(sourceNode, destinationNode, newVisitedNodes, newVisitedLsps, nextNode);
          routes.AddRange(nr);
        }
      }
      return routes;
    }
  }
}
