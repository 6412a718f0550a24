using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
  /// <summary>
  /// Hands out ids that are unique per node within the range [Minimum, Maximum)
  /// </summary>
  public interface IUniqueNumberGenerator
  {
    string Name { get; }

    int Minimum { get; }

    int Maximum { get; }

    /// <summary>
    /// IDs are unique per node and recorded under owner, so ReleaseOwnedIds can free all of them
    /// together.
    /// </summary>
    List<int> RetrieveUniqueIdsForNode(INode node, Guid owner, int number = 1);

    /// <summary>
    /// Marks IDs already in use on the node so that they are never handed out again.
    /// </summary>
    void ReserveUsedIdsForNode(INode node, Guid owner, List<int> reservation);

    void ReleaseOwnedIds(Guid owner);
  }
}
