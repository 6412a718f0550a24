/*
 * Folds the local alarms of a monitored optical low-speed serial service's connections into one
 * service alarm, which is raised while any connection has a local alarm and cleared otherwise or
 * once removal has begun.
 */
using BELROBEX.Common;
  
namespace BELROBEX.NetworkMonitor
{
    public class OpticalLowSpeedSerialService : Service
    {
        private readonly ExternalLanServiceAlarmState externalLanServiceAlarm;
        private bool isRemoving;
      
        public OpticalLowSpeedSerialService(Address address) : base(address)
        {
            externalLanServiceAlarm = new ExternalLanServiceAlarmState(this);
            isRemoving = false;
        }

        public override void UpdateLocalAlarmSeverity()
        {
            // An empty connection list skips the loop and clears the alarm; the first alarmed
            // connection raises it and ends the scan.
            foreach (Connection connection in Connections)
            {
                if (connection.GetLocalAlarmSeverity() != AlarmSeverity.None && !isRemoving)
                {
                   
                    externalLanServiceAlarm.Raise();
                    return;
                }
            }

            externalLanServiceAlarm.Clear();
        }

        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            return externalLanServiceAlarm.State.Severity;
        }

        public override void PrepareForRemoval()
        {
          
            // The flag is set before the base removal, so any later update can only clear the
            // alarm.
            isRemoving = true;
            base.PrepareForRemoval();
            externalLanServiceAlarm.Clear();
        }
    }
}
