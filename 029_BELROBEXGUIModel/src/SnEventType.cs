namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Event type enums.
  /// </summary>
  public enum SnEventType
  {
    /// <summary>
    /// Counter events from the back-end; zero-based order carries the meaning.
    /// </summary>
    CountersAdded = 0,
    CountersRemoved
  };
}
