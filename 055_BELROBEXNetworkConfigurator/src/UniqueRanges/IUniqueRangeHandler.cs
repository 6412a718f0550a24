/*
 * Groups several id ranges by resource name; the calls mirror IUniqueNumberGenerator, with a
 * leading resourceName that picks the range.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
  /// <summary>
  /// Handles several named ranges of unique ids
  /// </summary>
  public interface IUniqueRangeHandler
  {
    void AddRange(string resourceName, int minValue, int maxValue);

    /// <summary>
    /// Omitting number asks for a single id.
    /// </summary>
    List<int> RetrieveUniqueIdsForNode(string resourceName, INode node, Guid owner, int number = 1);

    void ReserveUsedIdsForNode(string resourceName, INode node, Guid owner, List<int> reservation);

    void ReleaseOwnedIds(string resourceName, Guid owner);
  }
}
