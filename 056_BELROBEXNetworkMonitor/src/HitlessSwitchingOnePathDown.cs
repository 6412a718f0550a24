using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Indicates the service is protected and at least one of the protection paths is down.
    /// </summary>
    public class HitlessSwitchingOnePathDown : ServiceAlarmState
    {
        /// <summary>
        /// Severity restates the service default of minor critical.
        /// </summary>
        public HitlessSwitchingOnePathDown(IMonitoredElement monitoredElement) : base(monitoredElement) { }

        public override AlarmCodes Code
        {
            get { return AlarmCodes.HitlessSwitchingOnePathDown; }
        }

        public override AlarmSeverity Severity
        {
            get { return AlarmSeverity.Minor; }
        }
    }
}
