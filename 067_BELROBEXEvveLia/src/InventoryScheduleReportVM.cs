/*
 * View model for scheduling a report run. It holds a start date and time, an optional periodic
 * interval split into days, hours, minutes and seconds, and a repeat count or repeat-forever flag.
 * Setters raise change notifications, including those for derived flags, so bound views refresh
 * together. IsValid requires a start moment that is not in the past and, for periodic schedules, a
 * valid interval.
 */
using System;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BELROBEX.EvveLia
{
    public class InventoryScheduleReportVM : BaseControl
    {
        /// <summary>
        /// Shortest allowed interval in seconds, enforced only when days, hours and minutes are all
        /// zero.
        /// </summary>
        private static readonly int MIN_INTERVAL_TIME_SEC = 30;

        public string ReportName { get; set; }

        #region Time Session Properties

        private DateTime startTime;
        private DateTime startDate;
        private bool periodic;

        public DateTime StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                CheckValid();
                OnPropertyChanged("StartTime");
            }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                CheckValid();
                OnPropertyChanged("StartDate");
            }
        }

        public Boolean PeriodicChecked
        {
            get { return periodic; }
            set
            {
                periodic = value;
                CheckValid();
                OnPropertyChanged("PeriodicChecked");
                // These three derived flags read PeriodicChecked, so their notifications are
                // raised here.
                OnPropertyChanged("IsTimeIntervalConfigurable");
                OnPropertyChanged("IsRepeatsConfigurable");
                OnPropertyChanged("IsRepeatingForeverConfigurable");
            }
        }

        #endregion

        #region Time Interval Properties

        private int timeIntervalDays;
        private int timeIntervalHours;
        private int timeIntervalMins;
        private int timeIntervalSecs;

        public int ConfiguredTimeIntervalDays
        {
            get { return timeIntervalDays; }
            set
            {
                timeIntervalDays = value;
                CheckValid();
                OnPropertyChanged("ConfiguredTimeIntervalDays");
                // MinTimeIntervalSecs depends on days, hours and minutes, so each of those setters
                // re-raises it; the seconds setter does not.
                OnPropertyChanged("MinTimeIntervalSecs");
            }
        }

        public int ConfiguredTimeIntervalHours
        {
            get { return timeIntervalHours; }
            set
            {
                timeIntervalHours = value;
                CheckValid();
                OnPropertyChanged("ConfiguredTimeIntervalHours");
                OnPropertyChanged("MinTimeIntervalSecs");
            }
        }
        
        public int ConfiguredTimeIntervalMins
        {
            get { return timeIntervalMins; }
            set
            {
                timeIntervalMins = value;
                CheckValid();
                OnPropertyChanged("ConfiguredTimeIntervalMins");
                OnPropertyChanged("MinTimeIntervalSecs");
            }
        }

        /// <summary>
        /// Reading this getter can change state. With days, hours and minutes all zero and 10
        /// seconds configured, it sets ConfiguredTimeIntervalSecs to 30, which raises that
        /// property's notification, and returns 30. With 1 minute configured, it returns 0 and
        /// leaves the seconds alone.
        /// </summary>
        public int MinTimeIntervalSecs
        {
            get
            {
                if (ConfiguredTimeIntervalDays == 0 && ConfiguredTimeIntervalHours == 0 && ConfiguredTimeIntervalMins == 0)
                {
                    if (ConfiguredTimeIntervalSecs < MIN_INTERVAL_TIME_SEC)
                    {
                        ConfiguredTimeIntervalSecs = MIN_INTERVAL_TIME_SEC;
                    }
                    
                    return MIN_INTERVAL_TIME_SEC;
                }

                return 0;
            }
        }

        public int ConfiguredTimeIntervalSecs
        {
            get { return timeIntervalSecs; }
            set
            {
                timeIntervalSecs = value;
                CheckValid();
                OnPropertyChanged("ConfiguredTimeIntervalSecs");
            }
        }

        public bool IsTimeIntervalConfigurable
        {
            get { return PeriodicChecked; }
        }

        public bool IsTimeIntervalValid
        {
            get
            {
                // With 0 days, 0 hours, 0 minutes and 29 seconds this is false; 30 seconds alone,
                // or 1 hour with 0 seconds, gives true.
                if (ConfiguredTimeIntervalDays > 0 || ConfiguredTimeIntervalHours > 0 || ConfiguredTimeIntervalMins > 0 ||
                    (ConfiguredTimeIntervalSecs >= MIN_INTERVAL_TIME_SEC))
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region Repeat Properties

        private int configuredRepeats;
        private bool repeatingForever;

        public int ConfiguredRepeats
        {
            get { return configuredRepeats; }
            set 
            { 
                configuredRepeats = value;
                OnPropertyChanged("ConfiguredRepeats");
            }
        }

        /// <summary>
        /// False whenever the schedule is one-shot or repeats forever.
        /// </summary>
        public bool IsRepeatsConfigurable
        {
            get { return PeriodicChecked && !RepeatingForever; }
        }

        public bool RepeatingForever
        {
            get { return repeatingForever; }
            set
            {
                repeatingForever = value;
                OnPropertyChanged("RepeatingForever");
                // IsRepeatsConfigurable also depends on this flag, so it is raised here as well as
                // from PeriodicChecked.
                OnPropertyChanged("IsRepeatsConfigurable");
            }
        }

        public bool IsRepeatingForeverConfigurable
        {
            get { return PeriodicChecked; }
        }

        #endregion

        public InventoryScheduleReportVM(string reportName)
        {
            ReportName = reportName; 
            
            // Defaults to one minute from now so that a fresh schedule passes IsValid's past-time
            // check; IsValid uses only the time-of-day part of StartTime.
            StartTime = DateTime.Now + new TimeSpan(0, 1, 0);
            StartDate = DateTime.Now;
            PeriodicChecked = false;
            RepeatingForever = false;

            ConfiguredTimeIntervalDays = 0;
            ConfiguredTimeIntervalHours = 0;
            ConfiguredTimeIntervalMins = 0;
            ConfiguredTimeIntervalSecs = 0;

            ConfiguredRepeats = 1;

            // After this line, ParametersInvalidated changes only through its public setter.
            ParametersInvalidated = false;
        }

        private void CheckValid()
        {

        }

        public bool ParametersInvalidated { get; set; }

        public bool IsValid
        {
            get
            {
                // Combines StartDate's calendar date with StartTime's time of day, so date D with
                // 10:00 gives D at 10:00. The check runs against local now on every read, so a
                // valid schedule becomes invalid once that moment passes.
                if (StartDate.Date + StartTime.TimeOfDay < DateTime.Now)
                {
                    return false;
                }

                // One-shot schedules need only a future start. Periodic ones must also pass
                // IsTimeIntervalValid, and the repeat settings are never checked.
                if (PeriodicChecked)
                {
                    return IsTimeIntervalValid;
                }

                return true;
            }
        }
    }
}
