using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for the MPLS Nodes: X-Tran, X-Lite (hides details or accessibility from DCN protocols)
  /// </summary>
  public interface IMPLSNode : INode
  {
    /// <summary>
    /// TunnelIds is used when loading l2-tunnels and LSPs
    /// </summary>
    IndexRange TunnelIds { get; }

    /// <summary>
    /// LinkVlanIds is used when loading L2-Sw
    /// </summary>
    IndexRange LinkVlanIds { get; }

    /// <summary>
    /// ServiceVlanIndces is used when loading vlans for ethernet services
    /// </summary>
    IndexRange ServiceVlanIndices { get; }

    /// <summary>
    /// BfdSessionIds is used when loading BFD
    /// </summary>
    IndexRange BfdSessionIds { get; }

    /// <summary>
    /// Returns the used ids as ACs on this node
    /// </summary>
    System.Collections.Generic.List<int> UsedAcIDs { get; }

    /// <summary>
    /// Gets list of used PW
    /// </summary>
    System.Collections.Generic.List<int> UsedPseudowireIDs { get; }

    /// <summary>
    /// Gets list of used PW Indexes
    /// </summary>
    System.Collections.Generic.List<int> UsedPwIndexes { get; }

    /// <summary>
    /// Returns the used ids as Pseudowires on this node
    /// </summary>
    System.Collections.Generic.List<int> UsedVfiIDs { get; }

    /// <summary>
    /// Returns the minimum value for an MPLSInterface in this node.
    /// </summary>
    int MinMPLSInterfaceID { get; }

    /// <summary>
    /// Get a list of MPLS Interface used in this node.
    /// </summary>
    System.Collections.Generic.List<int> UsedMPLSInterfaceIDs { get; }

    /// <summary>
    /// Returns the minimum value for an XConnSegment in this node.
    /// </summary>
    int MinXConnSegmentID { get; }

    /// <summary>
    /// Get a list of MPLS Interface used in this node.
    /// </summary>
    System.Collections.Generic.List<int> UsedXConnSegmentIDs { get; }

    /// <summary>
    /// Returns the minimum value for an XConn in this node.
    /// </summary>
    int MinXConnID { get; }

    /// <summary>
    /// Get a list of MPLS Interface used in this node.
    /// </summary>
    System.Collections.Generic.List<int> UsedXConnIDs { get; }

    /// <summary>
    /// This method returns an index that has no VlanIndex associated with it.
    /// </summary>
    int GetNextAvailableVlanIndex();
  }
}
