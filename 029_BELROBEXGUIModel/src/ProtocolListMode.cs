namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Chooses which kind of protocol list is shown: configuration, monitoring or network monitor.
  /// </summary>
  public enum ProtocolListMode
  {
    Config,
    Monitor,
    NetworkMonitor
  }
}
