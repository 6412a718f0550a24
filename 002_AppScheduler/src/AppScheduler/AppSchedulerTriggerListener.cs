/*
 * Quartz trigger listener that passes each firing of its trigger to a callback supplied by the
 * caller, together with the data given at construction. The other trigger events are only written
 * to the console.
 */
using System;
using Quartz;
using System.Threading;
using System.Threading.Tasks;

namespace AppScheduler
{
    class AppSchedulerTriggerListener : ITriggerListener
    {
        public string Name { get; private set; }

        TriggerCallbackFired CbFired { get; set; }
        object CbDataFired { get; set; }

        public async Task TriggerFired(ITrigger trigger, IJobExecutionContext context, CancellationToken c)
        {
            Console.WriteLine("TriggerListener Fired: {0}", trigger.Key);

            // INVOKE CALLBACK //
            if (CbFired != null)
            {
                // The key string has Quartz's group.name form, so a trigger with id "x" in group
                // "g" passes "g.x".
                CbFired.Invoke(trigger.Key.ToString(), CbDataFired);
            }
        }

        public async Task<bool> VetoJobExecution(ITrigger trigger, IJobExecutionContext context, CancellationToken c)
        {
            Console.WriteLine("TriggerListener Veto: {0} return false", trigger.Key);
            // Never vetoes, so every firing runs its job.
            return false;
        }

        public async Task TriggerMisfired(ITrigger trigger, CancellationToken c)
        {
            Console.WriteLine("TriggerListener MisFired: {0}", trigger.Key);
        }

        public async Task TriggerComplete(ITrigger trigger, IJobExecutionContext context, SchedulerInstruction triggerInstructionCode, CancellationToken c)
        {
            Console.WriteLine("TriggerListener Complete: {0}", trigger.Key);
        }

        public AppSchedulerTriggerListener(string id, TriggerCallbackFired cbFired, object dataFired)
        {
            Name = id;
            CbFired = cbFired;
            CbDataFired = dataFired;
        }
    }


}
