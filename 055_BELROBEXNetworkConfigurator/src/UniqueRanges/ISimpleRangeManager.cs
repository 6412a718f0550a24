using System.Collections.Generic;

using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
  /// <summary>
  /// Manages the reservation of ids within a range
  /// </summary>
  public interface ISimpleRangeManager
  {
    /// <summary>
    /// Takes a free ID and reserves it in a single call, so no other caller can get the same ID in
    /// between.
    /// </summary>
    int GetNextFreeIdAndReserve(ref MethodResult result);

    /// <summary>
    /// Failures, such as an ID outside the range or already reserved, are reported through result.
    /// </summary>
    void ReserveId(int id, ref MethodResult result);

    void UnReserveId(int id, ref MethodResult result);

    List<int> AvailableIds { get; }
  }
}
