/*
 * Holds a report's schedule settings for binding: the start date and time, whether the report
 * repeats, the repeat interval split into days, hours, minutes and seconds, and either a repeat
 * count or an endless flag. The constructor fills these from the first scheduler entry of a report
 * that is already scheduled. The Is...Configurable properties are derived from PeriodicChecked and
 * RepeatingForever. The setters of those two properties raise notices for them, so bound controls
 * enable and disable together.
 */
using System;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class ScheduleCommonConfigControlVM : BaseControl
    {
        public string ReportName { get; set; }

        private DateTime startTime;
        public DateTime StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        private DateTime startDate;
        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        private bool periodic;
        public bool PeriodicChecked
        {
            get { return periodic; }
            set
            {
                periodic = value;
                OnPropertyChanged("PeriodicChecked");
                // Each derived property reads PeriodicChecked, so all three must be told to
                // refresh whenever it changes.
                OnPropertyChanged("IsTimeIntervalConfigurable");
                OnPropertyChanged("IsRepeatsConfigurable");
                OnPropertyChanged("IsRepeatingForeverConfigurable");
            }
        }

        private int timeIntervalDays;
        public int ConfiguredTimeIntervalDays
        {
            get { return timeIntervalDays; }
            set
            {
                timeIntervalDays = value;
                OnPropertyChanged("ConfiguredTimeIntervalDays");
                // Changing the days, hours or minutes part also raises a notice for
                // MinTimeIntervalSecs, so anything bound to it reads it again.
                OnPropertyChanged("MinTimeIntervalSecs");
            }
        }

        private int timeIntervalHours;
        public int ConfiguredTimeIntervalHours
        {
            get { return timeIntervalHours; }
            set
            {
                timeIntervalHours = value;
                OnPropertyChanged("ConfiguredTimeIntervalHours");
                OnPropertyChanged("MinTimeIntervalSecs");
            }
        }

        private int timeIntervalMins;
        public int ConfiguredTimeIntervalMins
        {
            get { return timeIntervalMins; }
            set
            {
                timeIntervalMins = value;
                OnPropertyChanged("ConfiguredTimeIntervalMins");
                OnPropertyChanged("MinTimeIntervalSecs");
            }
        }

        private int timeIntervalSecs;
        public int ConfiguredTimeIntervalSecs
        {
            get { return timeIntervalSecs; }
            set
            {
                timeIntervalSecs = value;
                OnPropertyChanged("ConfiguredTimeIntervalSecs");
            }
        }

        public bool IsTimeIntervalConfigurable
        {
            get { return PeriodicChecked; }
        }

        private int configuredRepeats;
        public int ConfiguredRepeats
        {
            get { return configuredRepeats; }
            set
            {
                configuredRepeats = value;
                OnPropertyChanged("ConfiguredRepeats");
            }
        }

        public bool IsRepeatsConfigurable
        {
            // True only when the schedule repeats but not forever. For example, PeriodicChecked
            // true with RepeatingForever true gives false, which locks the repeat count.
            get { return PeriodicChecked && !RepeatingForever; }
        }

        private bool repeatingForever;
        public bool RepeatingForever
        {
            get { return repeatingForever; }
            set
            {
                repeatingForever = value;
                OnPropertyChanged("RepeatingForever");
                // IsRepeatsConfigurable depends on this flag, so its notice is raised here as
                // well.
                OnPropertyChanged("IsRepeatsConfigurable");
            }
        }

        public bool IsRepeatingForeverConfigurable
        {
            get { return PeriodicChecked; }
        }

        public ScheduleCommonConfigControlVM(ReportType report)
        {
            // Values are loaded only for a non-null report with a positive ScheduledActionId and
            // at least one scheduler entry, and only the first entry is read. In every other case
            // each property keeps its default: false, zero, or DateTime.MinValue.
            if (report != null && report.ScheduledActionId > 0 && report.SchedulerTimeInfos.Count > 0)
            {
                // ToLocalTime treats a time whose Kind is Unspecified as UTC. Date then drops the
                // time of day, so StartDate holds midnight of the local day.
                StartDate = report.SchedulerTimeInfos[0].StartTime.ToLocalTime().Date;
                // Date and time are filled separately, both from the start time converted to
                // local time.
                StartTime = report.SchedulerTimeInfos[0].StartTime.ToLocalTime();

                // A repeat count of zero means a single run. The periodic options are switched off
                // and every interval and repeat field is cleared.
                if (report.SchedulerTimeInfos[0].NumberRepeats == 0)
                {
                    PeriodicChecked = false;
                    ConfiguredTimeIntervalDays = 0;
                    ConfiguredTimeIntervalHours = 0;
                    ConfiguredTimeIntervalMins = 0;
                    ConfiguredTimeIntervalSecs = 0;
                    ConfiguredRepeats = 0;
                    RepeatingForever = false;
                }
                else
                {
                    PeriodicChecked = true;

                    // Only -1 sets RepeatingForever. Any other count, including other negative
                    // values, is copied as it is into ConfiguredRepeats.
                    if (report.SchedulerTimeInfos[0].NumberRepeats == -1)
                    {
                        RepeatingForever = true;
                        ConfiguredRepeats = 0;
                    }
                    else
                    {
                        RepeatingForever = false;
                        ConfiguredRepeats = report.SchedulerTimeInfos[0].NumberRepeats;
                    }

                    // The interval is split into TimeSpan components rather than totals: 1 day 2 h
                    // 30 min 15 s gives 1, 2, 30 and 15. Days can exceed 6, hours stay within 0 to
                    // 23, and milliseconds are not carried over.
                    ConfiguredTimeIntervalDays = report.SchedulerTimeInfos[0].TimeSpan.Days;
                    ConfiguredTimeIntervalHours = report.SchedulerTimeInfos[0].TimeSpan.Hours;
                    ConfiguredTimeIntervalMins = report.SchedulerTimeInfos[0].TimeSpan.Minutes;
                    ConfiguredTimeIntervalSecs = report.SchedulerTimeInfos[0].TimeSpan.Seconds;
                }
            }
        }
    }
}
