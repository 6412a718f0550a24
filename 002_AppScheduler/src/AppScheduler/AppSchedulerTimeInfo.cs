/*
 * Describes when a job should start and how often it repeats, and derives the flags
 * AppScheduler.Schedule uses to choose a one-shot, counted or endless Quartz trigger.
 */
using System;

namespace AppScheduler
{
    public class AppSchedulerTimeInfo
    {
        public DateTime? StartTime { get; set; }
        public int NumberRepeats { get; set; }
        public TimeSpan? TimeSpan { get; set; }

        /// <summary>
        /// The value that marks endless repetition; any other non-zero value is the number of extra
        /// firings after the first one.
        /// </summary>
        public static readonly int NumberRepeatsForever = -1;

        public DateTimeOffset? StartTimeOffset
        {
            get
            {
                if (IsValid)
                {
                    // An Unspecified or Local DateTime gets the local UTC offset, and a Utc
                    // DateTime gets offset zero.
                    if (StartTime != null) return new DateTimeOffset(StartTime.Value);
                }
                return null;
            }
        }

        public AppSchedulerTimeInfo(DateTime startTime)
        {
            this.StartTime = startTime;
            NumberRepeats = 0;
        }

        public bool IsPeriodic
        {
            get { return NumberRepeats != 0; }
        }

        public bool IsRepeatForever
        {
            get { return IsPeriodic && NumberRepeats == NumberRepeatsForever; }
        }

        public bool IsValid
        {
            get
            {
                if (StartTime == null)
                    return false;

                // Compared with the local current time, so a start time even a moment in the past
                // makes the schedule invalid.
                if (StartTime < DateTime.Now)
                    return false;

                return true;
            }
        }
    }
}
