/*
 * Holds the display state of one measurement schedule row, copied from an IScheduleConfigData by
 * the constructor and refreshed by UpdateSchedule. Several read-only strings are derived from the
 * stored values and fall back to EmptyScheduleInfo ("-"). Setters whose values feed those strings
 * also raise notifications for them, so bound views re-read the derived text. No setter compares
 * old and new values, so each assignment always notifies.
 */
using BELROBEX.GUIModel;
using System;

namespace BELROBEX.EvveLia
{

    public class MeasurementScheduleViewRowTag : ElementRowTag
    {
        /// <summary>
        /// Starts as "-", the same text that EmptyScheduleInfo returns.
        /// </summary>
        private string measurementScheduled = "-";
        private string startTime;
        private bool periodic;

        private int timeIntervalDays;
        private int timeIntervalHours;
        private int timeIntervalMins;
        private int timeIntervalSecs;

        private int configuredRepeats;
        private bool repeatingForever;

        private bool scheduleActive;

        private bool lastScheduledStartOk;
        private DateTime? lastScheduledStartDateTime;
        private int numScheduledRuns;
        private int numScheduledRunsInit;

        public string StartTime
        {
            get
            {
                // The stored start time is shown only while the schedule is active. The
                // ScheduleActive setter raises no StartTime notification, so a bound view re-reads
                // StartTime only when StartTime itself is set.
                if (ScheduleActive)
                {
                    return startTime.ToString();
                }
                else
                {
                    return  string.Empty;
                }
            }
            set { startTime = value; OnPropertyChanged("StartTime"); }
        }

        public bool PeriodicChecked
        {
            get { return periodic; }
            set { periodic = value; OnPropertyChanged("PeriodicChecked"); }
        }

        public int ConfiguredTimeIntervalDays
        {
            get { return timeIntervalDays; }
            set { timeIntervalDays = value;  OnPropertyChanged("ConfiguredTimeIntervalDays"); }
        }
        
        public int ConfiguredTimeIntervalHours
        {
            get { return timeIntervalHours; }
            set { timeIntervalHours = value; OnPropertyChanged("ConfiguredTimeIntervalHours"); }
        }
        
        public int ConfiguredTimeIntervalMins
        {
            get { return timeIntervalMins; }
            set { timeIntervalMins = value; OnPropertyChanged("ConfiguredTimeIntervalMins"); }
        }
        
        public int ConfiguredTimeIntervalSecs
        {
            get { return timeIntervalSecs; }
            set { timeIntervalSecs = value; OnPropertyChanged("ConfiguredTimeIntervalSecs"); }
        }

        public int ConfiguredRepeats
        {
            get { return configuredRepeats; }
            set { configuredRepeats = value; OnPropertyChanged("ConfiguredRepeats"); }
        }

        public bool RepeatingForever
        {
            get { return repeatingForever; }
            set { repeatingForever = value; OnPropertyChanged("RepeatingForever"); }
        }

        public bool ScheduleActive
        {
            get { return scheduleActive; }
            set { scheduleActive = value; OnPropertyChanged("ScheduleActive"); }
        }

        public bool LastScheduledStartOk
        {
            get { return lastScheduledStartOk; }
            set
            {
                lastScheduledStartOk = value;
                OnPropertyChanged("LastScheduledStartOk");
                // Both strings below read this flag, so their notifications are raised here too.
                OnPropertyChanged("MeasurementScheduledLastRun");
                OnPropertyChanged("MeasurementScheduledLastRunStarted");
            }
        }

        public DateTime? LastScheduledStartDateTime
        {
            get { return lastScheduledStartDateTime; }
            set
            {
                lastScheduledStartDateTime = value;
                OnPropertyChanged("LastScheduledStartDateTime");
                OnPropertyChanged("MeasurementScheduledLastRun");
                OnPropertyChanged("MeasurementScheduledLastRunStarted");
            }
        }

        public string MeasurementIsScheduled
        {
            // A run count of 0 hides the stored text and shows "-" instead. Changing the run count
            // raises no notification for this property.
            get { return (MeasurementScheduledNumRunsInit != 0) ? measurementScheduled : EmptyScheduleInfo; }
            set { measurementScheduled = value; OnPropertyChanged("MeasurementIsScheduled"); }
        }

        public string MeasurementScheduledRunsInfo
        {
            get {
                string runInfo;
                // -1 marks endless repetition. Examples: init -1 with 5 runs gives "5 runs (repeat
                // forever)"; init 0 gives "-"; init 10 with 3 runs gives "3 / 10".
                if (MeasurementScheduledNumRunsInit != -1) 
                {
                    runInfo = (MeasurementScheduledNumRunsInit == 0) ? EmptyScheduleInfo : string.Format("{0} / {1}", MeasurementScheduledNumRuns, MeasurementScheduledNumRunsInit);
                }
                else
                {
                    runInfo = string.Format("{0} runs (repeat forever)", MeasurementScheduledNumRuns);
                }
                return runInfo;
            }
        }

        public int MeasurementScheduledNumRuns
        {
            get { return numScheduledRuns; }
            set
            {
                numScheduledRuns = value;
                OnPropertyChanged("MeasurementScheduledNumRuns");
                OnPropertyChanged("MeasurementScheduledRunsInfo");
            }
        }

        public int MeasurementScheduledNumRunsInit
        {
            get { return numScheduledRunsInit; }
            set
            {
                numScheduledRunsInit = value;
                OnPropertyChanged("MeasurementScheduledNumRunsInit");
                OnPropertyChanged("MeasurementScheduledRunsInfo");
            }
        }

        public string MeasurementScheduledLastRun
        {
            get
            {
                // Uses the default DateTime.ToString, so the text follows the current culture.
                return LastScheduledStartDateTime != null ? LastScheduledStartDateTime.Value.ToString() : EmptyScheduleInfo;
            }
        }

        public string MeasurementScheduledLastRunStarted
        {
            get
            {
                 // With no start date the result is "-"; otherwise the OK flag picks "Started" or
                 // "Not Started".
                 return LastScheduledStartDateTime != null ? LastScheduledStartOk ? "Started" : "Not Started" : EmptyScheduleInfo;
            }
        }


        public string EmptyScheduleInfo
        {
            get { return "-"; }
        }

        /// <summary>
        /// The schedule row has no parent element. The configuration values are written straight to
        /// the fields without notifications, while the run counters and last-run data go through
        /// their setters so that the derived strings get notified.
        /// </summary>
        public MeasurementScheduleViewRowTag(BELROBEX.GuiRD.IElement element, IScheduleConfigData scheduleConfigData) : 
            base(element, null, false, false, "", "")
        {
            //データをコピー
            scheduleActive = scheduleConfigData.ScheduleActive;
            // The start time is kept as text produced at copy time, not as the source value.
            startTime = scheduleConfigData.StartTime.ToString();
            periodic = scheduleConfigData.PeriodicChecked;
            timeIntervalDays = scheduleConfigData.ConfiguredTimeIntervalDays;
            timeIntervalHours = scheduleConfigData.ConfiguredTimeIntervalHours;
            timeIntervalMins = scheduleConfigData.ConfiguredTimeIntervalMins;
            timeIntervalSecs = scheduleConfigData.ConfiguredTimeIntervalSecs;
            configuredRepeats = scheduleConfigData.ConfiguredRepeats;
            repeatingForever = scheduleConfigData.RepeatingForever;
            MeasurementScheduledNumRuns = scheduleConfigData.MeasurementScheduledNumRuns;
            LastScheduledStartDateTime = scheduleConfigData.LastScheduledStartDateTime;
            MeasurementScheduledNumRunsInit = scheduleConfigData.MeasurementScheduledNumRunsInit;
            MeasurementIsScheduled = scheduleConfigData.MeasurementIsScheduled;
            LastScheduledStartOk = scheduleConfigData.LastScheduledStartOk;
            LastScheduledStartDateTime = scheduleConfigData.LastScheduledStartDateTime;
        }

        //GUI以外から設定が更新された時に表示テーブルを更新する場合等
        public void UpdateSchedule(IScheduleConfigData scheduleConfigData) 
        {

            // ScheduleActive is set before StartTime, so the StartTime notification fires after
            // the active flag already holds its new value.
            ScheduleActive = scheduleConfigData.ScheduleActive;
            StartTime = scheduleConfigData.StartTime.ToString();
            PeriodicChecked = scheduleConfigData.PeriodicChecked;
            ConfiguredTimeIntervalDays = scheduleConfigData.ConfiguredTimeIntervalDays;
            ConfiguredTimeIntervalHours = scheduleConfigData.ConfiguredTimeIntervalHours;
            ConfiguredTimeIntervalMins = scheduleConfigData.ConfiguredTimeIntervalMins;
            ConfiguredTimeIntervalSecs = scheduleConfigData.ConfiguredTimeIntervalSecs;
            ConfiguredRepeats = scheduleConfigData.ConfiguredRepeats;
            RepeatingForever = scheduleConfigData.RepeatingForever;
            MeasurementScheduledNumRuns = scheduleConfigData.MeasurementScheduledNumRuns;
            LastScheduledStartDateTime = scheduleConfigData.LastScheduledStartDateTime;
            MeasurementScheduledNumRunsInit = scheduleConfigData.MeasurementScheduledNumRunsInit;
            // MeasurementIsScheduled is set after MeasurementScheduledNumRunsInit, so its
            // notification sees the new run count.
            MeasurementIsScheduled = scheduleConfigData.MeasurementIsScheduled;
            LastScheduledStartOk = scheduleConfigData.LastScheduledStartOk;
            LastScheduledStartDateTime = scheduleConfigData.LastScheduledStartDateTime;
        }


    }
}
