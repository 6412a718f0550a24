using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Alarms;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// This is the wcf alarmserver interface for communications with the HTTP alarm server
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFAlarmServerHttp : IWCFAlarmServerHttp
    {
        /// <summary>
        /// Retrieve all alarm IDs in alarm server
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>List of alarm IDs</returns>
        public abstract List<ulong> RetrieveAlarmIDs(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieve a list of alarms
        /// </summary>
        /// <param name="alarmIDs">IDs of alarms</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>List of AlarmData</returns>
        public abstract List<AlarmData> RetrieveAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Acknowledge a list of alarms
        /// </summary>
        /// <param name="alarmIDs">IDs of alarms</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        public abstract void AcknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);
    }
}
