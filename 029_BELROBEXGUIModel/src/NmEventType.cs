/*
 * Enumerates monitor notifications for alarm and connection state, measurements, results, groups,
 * group children and links; with no explicit value, the first member is zero.
 */
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Event type enums.
  /// </summary>
  public enum NmEventType
  {
    MonitorAlarmSeverityChanged,
    ConnectionStateChange,
    AlarmStateChange,
    MeasurementAdded,
    MeasurementDeleted,
    MeasurementSummaryChanged,
    ResultAdded,
    ResultDeleted,
    ResultSummaryChanged,
    ResultDetailsChanged,
    GroupAdded,
    GroupRenamed,
    GroupDeleted,
    ChildsAdded,
    ChildsRemoved,
    LinkAdded,
    LinkDeleted
  };
}
