/*
 * Enumerates measurement summary and parameter change events, each with an Aready-named variant.
 */
namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Event type enums.
  /// </summary>
  public enum MgEventType
  {
    MeasurementSummaryChangedEvent = 0,
    MeasurementSummaryAreadyChangedEvent,
    MeasurementParametersAreadyChangedEvent,
    MeasurementParametersChangedEvent
  };
}
