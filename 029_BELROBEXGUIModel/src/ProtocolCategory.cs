namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Protocol category for grouping protocols
  /// </summary>
  public enum ProtocolCategory
  {
    /// <summary>
    /// Zero means Hidden, so an unset or default category keeps a protocol out of the grouped
    /// lists.
    /// </summary>
    Hidden = 0,
    Layer2,
    Layer3,
    Other,
    ProtocolInteraction,
    Security,
  }
}
