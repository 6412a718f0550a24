/*
 * Holds the settings of one schedule as edited in a GUI: whether it is active, its start time,
 * whether it repeats, an interval split into day, hour, minute and second parts, and a repeat
 * count or a repeat-forever flag. A second group of auto-properties records the state of scheduled
 * measurement runs. The class only stores values; nothing here checks them or combines the
 * interval parts.
 */
namespace BELROBEX.GUIModel
{
    using System;
    using System.Threading.Tasks;

    public class ScheduleConfigData : IScheduleConfigData
    {
        #region Private Fields

        private DateTime startTime;
        private bool periodic;
        private bool scheduleActive;        
        private int timeIntervalDays;
        private int timeIntervalHours;
        private int timeIntervalMins;
        private int timeIntervalSecs;
        private int configuredRepeats;
        private bool repeatingForever;

        #endregion Private Fields

        #region Public Constructors

        public ScheduleConfigData()
        {
            // Init GUI
            ScheduleActive = false;
            // The start defaults to local time at construction, since DateTime.Now is local rather
            // than UTC.
            StartTime = DateTime.Now;
            // The schedule starts out not periodic, not repeating forever and with zero repeats
            // until the GUI fills in values.
            PeriodicChecked = false;
            RepeatingForever = false;
            ConfiguredRepeats = 0;
            // The four interval parts are stored separately and never normalized; for example, 90
            // minutes stays 90 minutes rather than becoming 1 hour and 30 minutes.
            ConfiguredTimeIntervalDays = 0;
            ConfiguredTimeIntervalHours = 0;
            ConfiguredTimeIntervalMins = 0;
            ConfiguredTimeIntervalSecs = 0;

            // Init Common Task handling            
            MeasurementScheduledLastRun = string.Empty;
            MeasurementScheduledLastRunStarted = string.Empty;
            // The measurement properties not set here keep the type defaults of false, 0 and null;
            // MeasurementIsScheduled therefore starts as null, unlike the two last-run strings.
            MeasurementScheduledNumRuns = 0;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// These properties are plain pass-throughs to the private fields, with no checks and no
        /// change notifications.
        /// </summary>
        public bool ScheduleActive
        {
            get
            {
                return scheduleActive;
            }
            set
            {
                scheduleActive = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return startTime;
            }

            set
            {
                startTime = value;
            }
        }

        /// <summary>
        /// Exposes the periodic field under the name PeriodicChecked.
        /// </summary>
        public bool PeriodicChecked
        {
            get
            {
                return periodic;
            }

            set
            {
                periodic = value;
            }
        }

        /// <summary>
        /// There is no range check, so negative or oversized values are stored as given.
        /// </summary>
        public int ConfiguredTimeIntervalDays
        {
            get
            {
                return timeIntervalDays;
            }

            set
            {
                timeIntervalDays = value;
            }
        }

        public int ConfiguredTimeIntervalHours
        {
            get
            {
                return timeIntervalHours;
            }
            set
            {
                timeIntervalHours = value;
            }
        }

        public int ConfiguredTimeIntervalMins
        {
            get
            {
                return timeIntervalMins;
            }

            set
            {
                timeIntervalMins = value;
            }
        }

        public int ConfiguredTimeIntervalSecs
        {
            get
            {
                return timeIntervalSecs;
            }
            set
            {
                timeIntervalSecs = value;
            }
        }

        /// <summary>
        /// Kept independently of RepeatingForever; neither setter changes the other value.
        /// </summary>
        public int ConfiguredRepeats
        {
            get
            {
                return configuredRepeats;
            }

            set
            {
                configuredRepeats = value;
            }
        }

        public bool RepeatingForever
        {
            get
            {
                return repeatingForever;
            }
            set
            {
                repeatingForever = value;
            }
        }

        // Measurement related
        public bool LastScheduledStartOk { get; set; }

        // Measurement related
        public int MeasurementScheduledNumRunsInit { get; set; }

        // Measurement related
        public string MeasurementIsScheduled { get; set; }

        // Measurement related
        public int MeasurementScheduledNumRuns { get; set; }

        // Measurement related
        public Nullable<DateTime> LastScheduledStartDateTime { get; set; }

        // Measurement related
        public string MeasurementScheduledLastRun { get; set; }

        // Measurement related
        public string MeasurementScheduledLastRunStarted { get; set; }

        #endregion Public Properties
    }
}
