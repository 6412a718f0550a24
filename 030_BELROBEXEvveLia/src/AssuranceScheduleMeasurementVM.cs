/*
 * Backs a form that schedules a measurement: a start time and, when periodic, an interval split
 * into days, hours, minutes and seconds, plus a repeat count or a repeat-forever flag. The
 * constructor defaults to a single run one minute from now. Setters raise change notifications for
 * the derived Is...Configurable flags, so dependent values are re-read together. IsValid requires
 * a future start time and, for periodic schedules, either a nonzero day, hour or minute part or at
 * least MIN_INTERVAL_TIME_SEC seconds.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using System;
using System.Windows;

namespace BELROBEX.EvveLia
{
    public class AssuranceScheduleMeasurementVM : BaseControl
    {
        /// <summary>
        /// Serves as the floor that MinTimeIntervalSecs enforces and as the threshold that
        /// IsTimeIntervalValid tests.
        /// </summary>
        private readonly static int MIN_INTERVAL_TIME_SEC = 30; //30 sec is the least valid value

        private DateTime startTime;
        private bool periodic;
        private int timeIntervalDays;
        private int timeIntervalHours;
        private int timeIntervalMins;
        private int timeIntervalSecs;
        private int configuredRepeats;
        private bool repeatingForever;

        public AssuranceScheduleMeasurementVM(string measurementName)
        {
            this.MeasurementName = measurementName;

            // Set one minute ahead so the default passes the StartTime test in IsValid; it is not
            // refreshed, so once that minute passes IsValid returns false until StartTime is set
            // again.
            this.StartTime = DateTime.Now + new TimeSpan(0, 1, 0);
            this.PeriodicChecked = false;
            this.RepeatingForever = false;
            this.ConfiguredTimeIntervalDays = 0;
            this.ConfiguredTimeIntervalHours = 0;
            this.ConfiguredTimeIntervalMins = 0;
            this.ConfiguredTimeIntervalSecs = 0;
            this.ConfiguredRepeats = 1;
            this.ParametersInvalidated = false;
        }

        private string measurementName;
        public string MeasurementName {
            get { return measurementName; }
            set { measurementName = value; }
        }

        public DateTime StartTime {
            get { return startTime;  }
            set
            {
                this.startTime = value;
                CheckValid();
                this.OnPropertyChanged("StartTime");
            }
        }

        public bool PeriodicChecked {
            get { return periodic; }
            set
            {
                this.periodic = value;
                CheckValid();
                this.OnPropertyChanged("PeriodicChecked");
                this.OnPropertyChanged("IsTimeIntervalConfigurable");
                this.OnPropertyChanged("IsRepeatsConfigurable");
                this.OnPropertyChanged("IsRepeatingForeverConfigurable");
            }
        }

        public int ConfiguredTimeIntervalDays {
            get { return timeIntervalDays; }
            set
            {
                this.timeIntervalDays = value;
                CheckValid();
                this.OnPropertyChanged("ConfiguredTimeIntervalDays");
                this.OnPropertyChanged("MinTimeIntervalSecs");
            }
        }

        public int ConfiguredTimeIntervalHours {
            get { return timeIntervalHours; }
            set
            {
                this.timeIntervalHours = value;
                CheckValid();
                this.OnPropertyChanged("ConfiguredTimeIntervalHours");
                this.OnPropertyChanged("MinTimeIntervalSecs");
            }
        }
        public int ConfiguredTimeIntervalMins {
            get { return timeIntervalMins; }
            set
            {
                this.timeIntervalMins = value;
                CheckValid();
                this.OnPropertyChanged("ConfiguredTimeIntervalMins");
                this.OnPropertyChanged("MinTimeIntervalSecs");
            }
        }

        /// <summary>
        /// Reading this property also writes ConfiguredTimeIntervalSecs. For example, 0 days, 0
        /// hours, 0 minutes and 10 seconds becomes 30 seconds. The day, hour and minute setters
        /// raise its change notification, so it is re-evaluated after each of those changes. When
        /// any higher part is nonzero it returns 0 as the lower bound.
        /// </summary>
        public int MinTimeIntervalSecs
        {
            get
            {
                //if all of the higher measures are zero,
                //then ConfiguredTimeIntervalSecs must be at least
                //the value defined by the static readonly field
                if (ConfiguredTimeIntervalDays == 0 &&
                    ConfiguredTimeIntervalHours == 0 &&
                    ConfiguredTimeIntervalMins == 0)
                {
                    if (ConfiguredTimeIntervalSecs < MIN_INTERVAL_TIME_SEC )
                    {
                        ConfiguredTimeIntervalSecs = MIN_INTERVAL_TIME_SEC;
                    }
                    return MIN_INTERVAL_TIME_SEC;
                }

                return 0;
            }
        }

        public int ConfiguredTimeIntervalSecs {
            get { return timeIntervalSecs; }
            set
            {
                this.timeIntervalSecs = value;
                CheckValid();
                this.OnPropertyChanged("ConfiguredTimeIntervalSecs");
            }
        }
        public bool IsTimeIntervalConfigurable
        {
            get { return periodic; }
        }

        /// <summary>
        /// Examples as days/hours/minutes/seconds: 0/0/1/0 is valid, 0/0/0/29 is not and 0/0/0/30
        /// is. Negative higher parts are not greater than zero, so those cases fall through to the
        /// seconds test.
        /// </summary>
        public bool IsTimeIntervalValid
        {
            get
            {
                if (ConfiguredTimeIntervalDays > 0 ||
                    ConfiguredTimeIntervalHours > 0 ||
                    ConfiguredTimeIntervalMins > 0)
                {
                    return true;
                }
                else if (ConfiguredTimeIntervalSecs >= MIN_INTERVAL_TIME_SEC)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// IsValid does not use this value, and it is not range-checked here.
        /// </summary>
        public int ConfiguredRepeats {
            get { return configuredRepeats; }
            set
            {
                this.configuredRepeats = value;
                this.OnPropertyChanged("ConfiguredRepeats");
            }
        }
        /// <summary>
        /// True only for periodic schedules that do not repeat forever; the RepeatingForever setter
        /// re-raises it.
        /// </summary>
        public bool IsRepeatsConfigurable {
            get { return periodic && !RepeatingForever; }
        }

        public bool RepeatingForever {
            get { return repeatingForever; }
            set
            {
                this.repeatingForever = value;
                this.OnPropertyChanged("RepeatingForever");
                this.OnPropertyChanged("IsRepeatsConfigurable");
            }
        }
        public bool IsRepeatingForeverConfigurable {
            get { return periodic; }
        }

        private void CheckValid()
        {
        }

        public bool ParametersInvalidated { get; set; }

        /// <summary>
        /// Compared against the clock on each read, so the result can change from true to false
        /// without any property being set. Non-periodic schedules ignore all interval fields.
        /// </summary>
        public bool IsValid {
            get {
                if (StartTime < DateTime.Now)
                {
                    return false;
                }

                return (!periodic || IsTimeIntervalValid);
            }
        }
    }
}
