/*
 * Quartz job that starts a network measurement. It recovers the measurement address from the key
 * of the trigger that fired and asks the selected network monitor to start the measurement. It
 * then logs the outcome and reports it through the shared notification handler.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using Quartz;
using System;
using System.Threading.Tasks;

namespace AppScheduler
{
    public class MeasurementsJob : IJob
    { 
        private string TriggerToMeasurementString(string triggerKeyString)
        {
            // Skips the group name and the dot after it in the group.name key, so with a
            // 5-character group "ABCDE.xyz" becomes "xyz"; this requires the trigger to be in the
            // measurement group.
            int indexStart = MeasurementsScheduler.GROUPNAME.Length;
            return triggerKeyString.Substring(indexStart + 1);
        }

        public async Task Execute(IJobExecutionContext context)
        {
            MethodResult result = new MethodResult();

            string strTriggerKey = context.Trigger.Key.ToString();
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "MeasurementJob with Id {0} Will be started (time = {1})", strTriggerKey, DateTime.Now.ToString("r"));

            Address address = MeasurementsScheduler.MeasurementStringToAddress(TriggerToMeasurementString(strTriggerKey));

            MeasurementsScheduler.SelectedNetworkMonitor.StartMeasurement(address, MeasurementsScheduler.TrustedCookie, out result);
            if (result.Success)
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Measurement successfully started.");
            else
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Measurement not started! reason={0} ", result.ToMultiLineString());

            // Notifies on failure as well, passing result.Success.
            AppScheduler.NotificationHandler.MeasurementStartTrigger(DateTime.Now, address, result.Success);
        }
    }
}
