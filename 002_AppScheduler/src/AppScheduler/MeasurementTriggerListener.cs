/*
 * Counts the firings of one measurement's trigger and reports each firing and each completion
 * through the shared AppScheduler notification handler. Each report also carries the total number
 * of firings expected. The count lives in this listener instance and starts at zero when the
 * listener is created.
 */
using System;
using BELROBEX.Common;
using Quartz;
using System.Threading;
using System.Threading.Tasks;

namespace AppScheduler
{
    class MeasurementTriggerListener : ITriggerListener
    {
        public string Name { get; private set; }

        /// <summary>
        /// Total number of firings expected: NumberRepeats + 1, or -1 for endless schedules.
        /// </summary>
        private int numberOccurencesInit;
        private int numberOccurences;
        private DateTime startTime;

        private Address measurementAddress;
            
        public async Task TriggerFired(ITrigger trigger, IJobExecutionContext context, CancellationToken c)
        {
            numberOccurences++;

            // Reported as not complete; with NumberRepeats 2, the second firing sends count 2 of
            // 3.
            AppScheduler.NotificationHandler.ScheduledMeasurementTriggerStats(DateTime.Now, measurementAddress, numberOccurences, numberOccurencesInit, false);
        }

        public async Task<bool> VetoJobExecution(ITrigger trigger, IJobExecutionContext context, CancellationToken c)
        {
            return false;
        }

        public async Task TriggerMisfired(ITrigger trigger, CancellationToken c)
        {
        }

        public async Task TriggerComplete(ITrigger trigger, IJobExecutionContext context, SchedulerInstruction triggerInstructionCode, CancellationToken c)
        {
            // Sends the same figures with the completion flag set; the count is not changed here.
            AppScheduler.NotificationHandler.ScheduledMeasurementTriggerStats(DateTime.Now, measurementAddress, numberOccurences, numberOccurencesInit, true);
        }


        public MeasurementTriggerListener(Address address,  AppSchedulerTimeInfo timeInfo)
        {
            if (!timeInfo.IsRepeatForever)
            {
                // Quartz fires once plus the repeat count, so 2 repeats mean 3 firings.
                numberOccurencesInit = timeInfo.NumberRepeats + 1;
            }
            else
            {
                numberOccurencesInit = -1;
            }
            numberOccurences = 0;
            if (timeInfo.StartTime != null)
                startTime = timeInfo.StartTime.Value;
            measurementAddress = address;
            Name = address.ToString();

        }
    }
}
