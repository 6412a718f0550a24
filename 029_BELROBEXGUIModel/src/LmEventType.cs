namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Event type enums.
  /// </summary>
  public enum LmEventType
  {
    /// <summary>
    /// Zero is the only code; new codes should be appended so this value stays unchanged.
    /// </summary>
    LicenseUsageChange = 0,
  };
}
