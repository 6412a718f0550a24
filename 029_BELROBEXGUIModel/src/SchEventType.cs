namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Event type enums.
  /// </summary>
  public enum SchEventType
  {
    /// <summary>
    /// Exchanged numerically with the back-end; the zero-based order must be preserved.
    /// </summary>
    MeasurementStarted = 0,
    ScheduledMeasurementTriggerStats,
  };
}
