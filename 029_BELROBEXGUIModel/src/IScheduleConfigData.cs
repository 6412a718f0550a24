/*
 * Holds a measurement's schedule settings: an active flag, a start time, and a periodic interval
 * split into days, hours, minutes and seconds. It also has a repeat count or a repeat-forever
 * flag, run statistics, and string forms for display.
 */
using System;
namespace BELROBEX.GUIModel
{
  public interface IScheduleConfigData
  {
    bool ScheduleActive { get; set; }
    DateTime StartTime { get; set; }
    bool PeriodicChecked { get; set;}
    int ConfiguredTimeIntervalDays { get; set; }
    int ConfiguredTimeIntervalHours { get; set; }
    int ConfiguredTimeIntervalMins { get; set; }
    int ConfiguredTimeIntervalSecs { get; set; }
    int ConfiguredRepeats { get; set; }
    bool RepeatingForever { get; set; }
    int MeasurementScheduledNumRuns { get; set; }
    /// <summary>
    /// Nullable, so the absence of any scheduled start can be represented.
    /// </summary>
    DateTime? LastScheduledStartDateTime { get; set; }
    bool LastScheduledStartOk { get; set; }
    int MeasurementScheduledNumRunsInit { get; set; }
    string MeasurementIsScheduled { get; set; }
    string MeasurementScheduledLastRun { get; set; }
    string MeasurementScheduledLastRunStarted { get; set; }
  }
}
