/*
 * Wraps the alarm server's WCF contract on the client side and also receives its callbacks. Each
 * forwarded operation follows one pattern: preset the out result to OK, call Connect, forward the
 * call through Client, and on any exception call CloseConnection, append a generalWCFException
 * entry and return a fallback value instead of throwing. The incoming callbacks AlarmChanges and
 * TileNotification are turned into the AlarmChangesEvent and TileNotificationEvent events, and
 * exceptions from subscribers are logged rather than passed back. Both callback methods are
 * virtual, so a subclass can move the raising of events onto its own thread.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.Alarms;

namespace BELROBEX
{
    /// <summary>
    /// Callback WCF client interface with handling for connection errors.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WCFAlarmServerClient : WCFClient<IWCFAlarmServer>, IWCFAlarmServer, IWCFAlarmServerCallback
    {
        #region Properties
        
        /// <summary>
        /// Id of alarm server.
        /// </summary>
        public Guid AlarmServerId { get; set; }

        /// <summary>
        /// Set by the GUI's ping round while a non-critical alarm server does not answer, so that it
        /// reconnects once when the server answers again.
        /// </summary>
        public bool ConnectServers { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Construct client with endpoint name from application configuration.
        /// </summary>
        /// <param name="endpointName">Name of WCF endpoint</param>
        public WCFAlarmServerClient(string endpointName)
            : base(endpointName, true)
        {
            // The ID is a fresh random Guid and is not taken from the endpoint, so two clients to
            // the same endpoint still have different IDs.
            AlarmServerId = Guid.NewGuid();
        }

        /// <summary>
        /// Construct passing client
        /// </summary>
        /// <param name="client">Client to pass on</param>
        public WCFAlarmServerClient(WCFAlarmServerClient client)
            : base(client)
        {
            // The copy also draws a new Guid instead of taking client.AlarmServerId, so the copy
            // and the original can be told apart by ID.
            AlarmServerId = Guid.NewGuid();
        }

        /// <summary>
        /// A critical alarm server (the system's own) fails the GUI's start and ping round when it does not
        /// answer; a subclass for other alarm servers says otherwise.
        /// </summary>
        public virtual bool IsCritical()
        {
            // Base clients are always critical; only an override changes this.
            return true;
        }

        /// <summary>
        /// Finalize object
        /// </summary>
        ~WCFAlarmServerClient()
        {
            // Do not re-create Dispose clean-up code here.
            Dispose(false);
        }

        #region IServer members

        /// <summary>
        /// Stop server
        /// </summary>
        public void Stop(out MethodResult result)
        {
            // Preset so the out parameter is assigned on every path, including when Connect throws
            // before the server call writes it; the catch then appends its error to this value.
            result = MethodResult.OK;

            try
            {
                // Each operation calls Connect itself, so callers never open the connection first.
                Connect();

                ((IWCFServer) Client).Stop(out result);
            }
            catch (Exception exception)
            {
                // Any exception type ends up here, including one from Connect or from the cast,
                // and the connection is closed before the error is recorded.
                CloseConnection();
                // The error entry carries the operation name and the full exception text as its
                // two arguments. The method then returns normally, so the caller learns of the
                // failure only through result.
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "Stop", exception.ToString() }));
            }
        }

        /// <summary>
        /// Updates a component setting
        /// </summary>
        /// <param name="settingKey">The setting key identifying the component setting</param>
        /// <param name="value">Value of setting</param>
        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                ((IWCFServer) Client).UpdateComponentSetting(settingKey, value, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                // Same handling as Stop: nothing is thrown, and the failure shows only in result.
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "UpdateComponentSetting", exception.ToString() }));
            }
        }

        /// <summary>
        /// Gets the component setting
        /// </summary>
        /// <param name="settingKey">The setting key identifying the component setting</param>
        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                // The server's value is returned directly, and result is whatever the server
                // reported.
                return ((IWCFServer) Client).GetComponentSetting(settingKey, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "GetComponentSetting", exception.ToString() }));
                // On failure an empty string comes back, which looks the same as an empty setting;
                // only result tells the two apart.
                return string.Empty;
            }
        }

        /// <summary>
        /// Switch server connection
        /// </summary>
        /// <param name="componentId">ID of client requesting server switch</param>
        /// <param name="ipAddress">IP address of server to switch to</param>
        /// <param name="port">Port of server to switch to</param>
        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                // ipAddress and port are forwarded unchanged; this client does not check them.
                Connect();

                ((IWCFServer) Client).SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "SwitchServer", exception.ToString() }));
            }
        }

        /// <summary>
        /// Checks all WCF connections
        /// </summary>
        public void CheckWCFConnections(out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                ((IWCFServer) Client).CheckWCFConnections(out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "CheckWCFConnections", exception.ToString() }));
            }
        }

        #endregion

        #region IWCFTracer members

        /// <summary>
        /// The Trace method traces the sent trace conditions and parameters
        /// </summary>
        /// <param name="tracer">The trace condition names</param>
        /// <param name="parameters">The parameters sent for the trace conditions</param>
        public string Trace(string tracer, string parameters)
        {
            // Trace has no result parameter, so a failure can only be reported as this fixed
            // message in place of the trace output. Callers cannot tell the message from a real
            // reply by its type.
            try
            {
                Connect();

                // The cast to IWCFTracer reaches Trace through Client; a failed cast is caught
                // like any other exception.
                return ((IWCFTracer) Client).Trace(tracer, parameters);
            }
            catch (Exception)
            {
                CloseConnection();
                return "Exception while connecting to server!";
            }
        }

        #endregion

        #region IWCFAlarm Members

        /// <summary>
        /// The new alarm and the cookie are forwarded unchanged, and the server's ID for the added
        /// alarm is returned.
        /// </summary>
        public ulong AddAlarm(AlarmData newAlarm, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                return Client.AddAlarm(newAlarm, cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "AddAlarm", exception.ToString() })); ;
                // ulong.MaxValue is the failure value for the ID, so callers must check result
                // before using it. WCFCommunicationAlarmState.Raise stores the ID only when
                // result.Success holds.
                return ulong.MaxValue;
            }
        }

        /// <summary>
        /// There is no return value, so the outcome is only in result.
        /// </summary>
        public void UpdateAlarm(AlarmData alarm, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.UpdateAlarm(alarm, cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "UpdateAlarm", exception.ToString() }));
            }
        }

        /// <summary>
        /// The ID collection is forwarded exactly as given, whether it is empty or has duplicates.
        /// </summary>
        public void AcknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.AcknowledgeAlarms(alarmIDs, cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "AcknowledgeAlarms", exception.ToString() }));
            }
        }

        public void UnacknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.UnacknowledgeAlarms(alarmIDs, cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "UnacknowledgeAlarms", exception.ToString() }));
            }
        }

        /// <summary>
        /// WCFCommunicationAlarmState.Clear calls this with a one-element list and also accepts one
        /// specific error code as a clear.
        /// </summary>
        public void ClearAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.ClearAlarms(alarmIDs, cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "ClearAlarms", exception.ToString() }));
            }
        }

        /// <summary>
        /// No ID list is taken; only the cookie goes to the server.
        /// </summary>
        public void ClearAllMyAlarms(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.ClearAllMyAlarms(cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "ClearAllMyAlarms", exception.ToString() }));
            }
        }

        public List<AlarmData> RetrieveAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                return Client.RetrieveAlarms(alarmIDs, cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "RetrieveAlarms", exception.ToString() }));
                // A new empty list is returned on failure rather than null. Callers can iterate
                // without a null check, but they must read result to tell a failure from no
                // alarms.
                return new List<AlarmData>();
            }
        }

        public List<ulong> RetrieveAlarmIDs(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                return Client.RetrieveAlarmIDs(cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "RetrieveAlarmIDs", exception.ToString() }));
                // Same empty-list fallback as RetrieveAlarms, here for the ID list.
                return new List<ulong>();
            }
        }

        /// <summary>
        /// componentID and cookie are forwarded unchanged.
        /// </summary>
        public void RegisterAlarmRaiser(int componentID, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.RegisterAlarmRaiser(componentID, cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "RegisterAlarmRaiser", exception.ToString() }));
            }
        }

        public void UnregisterAlarmRaiser(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.UnregisterAlarmRaiser(cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "UnregisterAlarmRaiser", exception.ToString() }));
            }
        }

        /// <summary>
        /// profile and cookie are forwarded unchanged.
        /// </summary>
        public void Subscribe(SubscriptionProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.Subscribe(profile, cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "Subscribe", exception.ToString() }));
            }
        }

        public void Unsubscribe(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();

                Client.Unsubscribe(cookie, out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.generalWCFException, new object[] { "Unsubscribe", exception.ToString() }));
            }
        }

        #endregion

        #endregion

        #region Delegates

        /// <summary>
        /// The sender argument is this client, so one handler attached to several clients can tell
        /// the servers apart, for example by AlarmServerId.
        /// </summary>
        public delegate void AlarmChangesOccuredDelegate(WCFAlarmServerClient sender, List<AlarmCallback> callbacks);

        public delegate void TileNotificationDelegate(WCFAlarmServerClient sender, int amountOfAlarms, AlarmSeverity highestSeverity, bool hasNewAlarms);

        #endregion

        #region Events

        /// <summary>
        /// The CallbackBehavior uses ConcurrencyMode.Multiple and no synchronization context, so
        /// this event can be raised on several threads at once and never on a UI thread. Handlers
        /// must do their own locking and thread marshalling.
        /// </summary>
        public event AlarmChangesOccuredDelegate AlarmChangesEvent;

        public event TileNotificationDelegate TileNotificationEvent;

        #endregion

        #region IWCFAlarmServerCallback Members

        /// <summary>
        /// This is virtual so WCFAlarmServerQueuedCallbackClient can enqueue the list first and
        /// call this base version later from its event queue thread.
        /// </summary>
        public virtual void AlarmChanges(List<AlarmCallback> callbacks)
        {
            // make sure an exception is not thrown an on up the call stack
            try
            {
                if(AlarmChangesEvent != null)
                {
                    // Invoking a delegate stops at the first exception, so if one subscriber
                    // throws, the later subscribers miss this callback.
                    AlarmChangesEvent(this, callbacks);
                }
            }
            catch (Exception e)
            {
                // The exception is logged at Information level and swallowed, so it never travels
                // back into the WCF callback dispatch.
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// This is also overridden by the queued subclass, which calls it later from its queue
        /// thread.
        /// </summary>
        public virtual void TileNotification(int amountOfAlarms, AlarmSeverity highestSeverity, bool hasNewAlarms)
        {
            // make sure an exception is not thrown an on up the call stack
            try 
            {
                if(TileNotificationEvent != null)
                {
                    // Uses the same null check, raise and swallowed logging as AlarmChanges.
                    TileNotificationEvent(this, amountOfAlarms, highestSeverity, hasNewAlarms);
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "Exception in callback : {0}", e.ToString());
            }
        }

        #endregion
    }
}
