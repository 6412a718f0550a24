/*
 * LINQ helpers over connection and LSP lists. Lsps gathers the LSPs of the xTran connections in a
 * list, and the filters split them into shareable or private ones, or by node. Two lookups map an
 * LSP or a connection from another model onto the matching object in a list of connections.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
  public static class LspListExtensions
  {
    public static IEnumerable<ILSP> Lsps(this IEnumerable<IConnection> connections)
    {
      // Reference equality returns an LSP shared by several connections once, but keeps two
      // separate objects that describe the same LSP.
      var comparer = ReferenceEqualityComparer<ILSP>.Default;
      return connections
        .OfType<IXtranConnection>()
        .SelectMany(c => c.LSPs)
        .Distinct(comparer);
    }

    public static IEnumerable<ILSP> SharedLsps(this IEnumerable<ILSP> lsps)
    {
      return lsps.Where(lsp => lsp.IsShareableLsp);
    }

    /// <summary>
    /// The shareable LSPs that start or end at the given node.
    /// </summary>
    public static IEnumerable<ILSP> SharedLsps(this IEnumerable<ILSP> lsps, INode node)
    {
      return lsps.SharedLsps().Where(lsp => lsp.SourceNodeId == node.NodeId || lsp.DestinationNodeId == node.NodeId);
    }

    /// <summary>
    /// The LSP of these connections that matches the given LSP of another model (see
    /// IXtranConnection.FindLspFromOtherLsp); null when none does.
    /// </summary>
    public static ILSP FindLspFromOtherLsp(this List<IConnection> connections, ILSP lsp)
    {
      // Each xTran connection is asked in list order, stopping at the first non-null match;
      // connections that are not xTran are skipped.
      return connections.OfType<IXtranConnection>().Select(c => c.FindLspFromOtherLsp(lsp)).FirstOrDefault(found => found != null);
    }

    public static IEnumerable<ILSP> PrivateLsps(this IEnumerable<ILSP> lsps)
    {
      return lsps.Where(lsp => !lsp.IsShareableLsp);
    }

    public static IEnumerable<ILSP> MyLsps(this IEnumerable<ILSP> lsps, INode node)
    {
      // Keeps any LSP whose used node ids include the node, not only LSPs that start or end there.
      return lsps.Where(lsp => lsp.UsedNodeIds.Contains(node.NodeId));
    }

    public static T FindConnectionFromOtherConnection<T>(this List<IConnection> myConnections, IConnection otherConnection)
      where T: class, IConnection
    {
      // Matches by Guid. SingleOrDefault throws if two connections share that Guid, and the cast
      // gives null when the match is not a T.
      return myConnections.SingleOrDefault(my => my.Guid.Equals(otherConnection.Guid)) as T;
    }
  }
}
