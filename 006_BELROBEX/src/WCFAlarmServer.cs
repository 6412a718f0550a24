using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Alarms;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// This is the wcf alarmserver interface for communications with the alarm server
    /// </summary>
    /// <remarks>
    /// The service behaviour is singleton. The Instancecontext mode is automatically specified by wcf, based on this setting.
    /// The class has no state and therefore no ConcurrencyMode.Reentrant is needed.
    /// Multiple threads are allowed and no synchronization context is used.
    /// </remarks>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFAlarmServer : IWCFAlarmServer
    {
        /// <summary>
        /// Dispose
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Add a new alarm to the alarm server.
        /// </summary>
        /// <param name="newAlarm">Alarm data for new alarm</param>
        /// <param name="result">Method result</param>
        /// <returns>Alarm ID for added alarm</returns>
        public abstract ulong AddAlarm(AlarmData newAlarm, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Update an alarm in the alarm server.
        /// </summary>
        /// <param name="alarm">Alarm data for the updated alarm</param>
        /// <param name="result">Method result</param>
        public abstract void UpdateAlarm(AlarmData alarm, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Acknowledge alarms by using list of IDs.
        /// </summary>
        /// <param name="alarmIDs">IDs of alarms to acknowledge</param>
        /// <param name="result">Method result</param>
        public abstract void AcknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unacknowledge alarms by using list of IDs.
        /// </summary>
        /// <param name="alarmIDs">IDs of alarms to unacknowledge</param>
        /// <param name="result">Method result</param>
        public abstract void UnacknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Clear alarms by using list of IDs.
        /// </summary>
        /// <param name="alarmIDs">IDs of alarms to clear</param>
        /// <param name="result">Method result</param>
        public abstract void ClearAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Clear all alarms from alarm raiser.
        /// </summary>
        /// <param name="result">Method result</param>
        public abstract void ClearAllMyAlarms(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieve a list of alarms
        /// </summary>
        /// <param name="alarmIDs">IDs of alarms</param>
        /// <param name="result">Method result</param>
        /// <returns>List of AlarmData</returns>
        public abstract List<AlarmData> RetrieveAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieve all alarm IDs in alarm server
        /// </summary>
        /// <param name="result">Method result</param>
        /// <returns>List of alarm IDs</returns>
        public abstract List<ulong> RetrieveAlarmIDs(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Register alarm raiser
        /// </summary>
        /// <param name="componentID">ID of alarm raiser</param>
        /// <param name="result">Method result</param>
        public abstract void RegisterAlarmRaiser(int componentID, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unregister alarm raiser
        /// </summary>
        /// <param name="result">Method result</param>
        public abstract void UnregisterAlarmRaiser(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Subscribe to alarm updates
        /// </summary>
        /// <param name="profile">Client profile</param>
        /// <param name="result">Method result</param>
        /// <param name="cookie">Cookie</param>
        public abstract void Subscribe(SubscriptionProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unsubscribe alarm updates
        /// </summary>
        /// <param name="result">Method result</param>
        /// <param name="cookie">Cookie</param>
        public abstract void Unsubscribe(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get callback interface of alarm server, for callbacks to client.
        /// </summary>
        /// <returns>Callback interface</returns>
        public virtual IWCFAlarmServerCallback GetCallbackClient()
        {
            // Returns null when called outside a WCF operation, since there is then no
            // OperationContext to take a callback channel from; callers must check for null.
            IWCFAlarmServerCallback callBackChannel = null;
            if (OperationContext.Current != null)
            {
                // GetCallbackChannel only works on a duplex contract, so this relies on
                // IWCFAlarmServer being bound to IWCFAlarmServerCallback as its callback contract.
                callBackChannel = OperationContextWrapper.GetCurrentCallbackChannel<IWCFAlarmServerCallback>();
            }
            return callBackChannel;
        }

        #region IWCFPingable members

        /// <summary>
        /// Ping the server with a guid created by the client.
        /// </summary>
        /// <param name="guid">Guid created by the client application</param>
        /// <param name="result">Method result</param>
        public abstract void Ping(System.Guid guid, out MethodResult result);
        #endregion

        #region IServer members

        /// <summary>
        /// Stop server
        /// </summary>
        /// <param name="result">Method result</param>
        public abstract void Stop(out MethodResult result);

        /// <summary>
        /// Updates a component setting
        /// </summary>
        /// <param name="settingKey">The setting key identifying the component setting</param>
        /// <param name="value">Value of setting</param>
        /// <param name="result">Method result</param>
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        /// <summary>
        /// Gets the component setting
        /// </summary>
        /// <param name="settingKey">The setting key identifying the component setting</param>
        /// <param name="result">Method result</param>
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        /// <summary>
        /// Switch server connection
        /// </summary>
        /// <param name="componentId">ID of client requesting server switch</param>
        /// <param name="ipAddress">IP address of server to switch to</param>
        /// <param name="port">Port of server to switch to</param>
        /// <param name="result">Method result</param>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        /// <summary>
        /// Checks all WCF connections
        /// </summary>
        /// <param name="result">Method result</param>
        public abstract void CheckWCFConnections(out MethodResult result);
        #endregion

        #region IWCFTracer member

        /// <summary>
        /// The Trace method traces the sent trace conditions and parameters
        /// </summary>
        /// <param name="tracer">The trace condition names</param>
        /// <param name="parameters">The parameters sent for the trace conditions</param>
        public abstract string Trace(string tracer, string parameters);
        #endregion
    }
}
