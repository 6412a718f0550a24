/*
 * Selects what a subscription covers: configured or measured model or links, entry points, logging
 * or element sets.
 */
namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Subscription profile
  /// </summary>
  public enum SubscriptionProfile
  {
    ConfiguredModel = 0,
    MeasuredModel,
    ConfiguredLinks,
    MeasuredLinks,
    EntryPoints,
    ncElements,
    Logging,
    AssuranceElements,
    nmElements
  }
}
