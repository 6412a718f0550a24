namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Chooses which kind of protocol list is shown: configuration, monitoring, network monitor or
  /// protection pairs (which the IP ACL type does not support).
  /// </summary>
  public enum ProtocolListMode
  {
    Config,
    Monitor,
    NetworkMonitor,
    ProtectionPair,
    /// <summary>No list: a protocol type may refuse it (the MAC ACL type does).</summary>
    None
  }
}
