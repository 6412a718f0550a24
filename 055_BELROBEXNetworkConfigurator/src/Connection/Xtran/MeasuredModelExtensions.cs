/*
 * Finds the measured-model pseudowire that corresponds to a given one. It looks up the service by
 * Guid and keeps the LSPs of its xTran connections that use the measure node and join the same two
 * end nodes as the pseudowire's LSP, in either direction. It then picks the pseudowire that
 * matches by ID and service Guid.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
  public static class MeasuredModelExtensions
  {
    public static IPseudoWire FindPseudoWire(this IMeasuredModel measuredModel, INode measureNode, IPseudoWire pseudoWire)
    {
      var comp = new PseudoWireEqualityComparer();
      var senderLsps = measuredModel.FindNetworkElement<Service.IService>(pseudoWire.Service.Guid).ConnectionList.OfType<IXtranConnection>()
                                    .SelectMany(c => c.LSPs);
      var pwNodeIds = new List<int>() { pseudoWire.UsedLSP.SourceNodeId, pseudoWire.UsedLSP.DestinationNodeId };

      return senderLsps.Where(lsp => lsp.UsedNodeIds.Contains(measureNode.NodeId) &&
                                     pwNodeIds.Contains(lsp.SourceNodeId) && pwNodeIds.Contains(lsp.DestinationNodeId))
                       .SelectMany(lsp => lsp.PseudoWires)
                       .Single(pw => comp.Equals(pw, pseudoWire));

    }
  }
}
