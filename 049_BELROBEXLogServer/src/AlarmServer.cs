/*
 * Runs the alarm server behind a WCF service: it keeps the set of active alarms, the registered
 * clients, and a timer that reports long stretches with no alarms. Startup reads the configured
 * component id, loads settings, registers an internal client and connects or accepts a log server,
 * then marks the server started. Every WCF operation except Ping, Stop and the settings calls
 * takes a reader/writer lock with a configurable timeout, does its work and turns exceptions into
 * error codes on the MethodResult. Changes to alarms end by pushing the full alarm list to
 * subscribers through the notification handler. Callers are identified by their WCF callback
 * channel, which is matched against the registered clients.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading;

using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.LogServer.Alarms;

namespace BELROBEX.LogServer
{
    public class AlarmServer : WCFAlarmServer
    {
        #region Readonly values

        /// <summary>
        /// Resolved from the IoC container on first access, and DefaultComponentId is set from id
        /// at that moment. Init assigns id before ReadSettings first reads this, so the settings
        /// are scoped to the configured server; if id changes later, the cached instance keeps the
        /// old value.
        /// </summary>
        public IAppSettings AppSettings
        {
            get
            {
                if (appSettings == null)
                {
                    appSettings = IoContainer.Container.GetInstanceOf<IAppSettings>();
                    appSettings.DefaultComponentId = id;
                }
                return appSettings;
            }
        }

        /// <summary>
        /// A new AlarmCode is built on each read, so comparisons against it must use Equals, as the
        /// duplicate syslog check in AddAlarm does, rather than reference equality.
        /// </summary>
        public static AlarmCode SyslogAlarmCode
        {
            get { return new AlarmCode(1, 8); }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Stays -1 when the configuration database lookup in Init fails; it is then passed on as
        /// the default component id for settings.
        /// </summary>
        private int id = -1;
        /// <summary>
        /// Write lock for operations that change alarms, clients or subscriptions, read lock for
        /// RetrieveAlarms and RetrieveAlarmIDs. Waits are bounded by LockTimeout milliseconds, and
        /// a timeout is reported as lockTimeout without doing any work.
        /// </summary>
        private ReaderWriterLockSlim lockAlarmServer = new ReaderWriterLockSlim();

		//thread-safe
        private ThreadsafeDictionary<ulong, Alarm> alarmList = new ThreadsafeDictionary<ulong, Alarm>();
        /// <summary>
        /// Plain list matched by callback reference; the WCF operations here change it under the
        /// write lock, and RegisteredClients hands out copies so callers can iterate safely.
        /// </summary>
        private List<AlarmClient> registeredClients = new List<AlarmClient>();
        /// <summary>
        /// Id for the next newly created alarm, starting at 1 and incremented only after a new
        /// alarm is built. ulong.MaxValue is what the public AddAlarm returns on failure.
        /// </summary>
        private ulong nextAlarmId = 1;

        private bool autoAcknowledge;
        /// <summary>
        /// Set true at the end of Init and false in Dispose; Ping reports
        /// alarmServerNotFullyStarted while it is false.
        /// </summary>
        private bool started;
        /// <summary>
        /// Null while the no-alarm check is inactive; created lazily in ResetTimerForNoAlarm and
        /// disposed when the check is switched off.
        /// </summary>
        private Timer timerForNoAlarm;
        private int noAlarmTimeout;
        private bool checkNoAlarmTimeout;

        /// <summary>
        /// Internal client registered during ReadSettings with component id -1 and no callback.
        /// </summary>
        private AlarmClient client;

        private IWCFLogServer logServer;
        private IAppSettings appSettings;
        private AlarmNotificationHandler alarmNotificationHandler = new AlarmNotificationHandler();
        
        #endregion

        #region Tracing
        
        // Do not remove this line
        private TraceListener<AlarmServer> tracer = new TraceListener<AlarmServer>();
        #endregion

        #region Construction
        
        public AlarmServer()
        {
            Init(new AlarmServerStartupParameters());
        }

        public AlarmServer(AlarmServerStartupParameters startupParameters)
        {
            Init(startupParameters);
        }

        /// <summary>
        /// Order matters: id must come from the configuration database before ReadSettings touches
        /// AppSettings, and started is set last so Ping only succeeds once settings and the log
        /// server are in place.
        /// </summary>
        private void Init(AlarmServerStartupParameters startupParameters)
        {
           
            ConfigDbAccess configDb = new ConfigurationDatabaseAccess.ConfigDbAccess();
            MethodResult result = MethodResult.OK;
            // On failure the returned component is not used and id stays -1; startup continues
            // either way.
            Belrobex_Component configuredAlarmServer = configDb.GetConfiguredAlarmServer(ref result);
            if (result.Success)
            {
                id = configuredAlarmServer.Comp_Id;
            }

            ReadSettings();

            // An injected log server is used as given. Otherwise one is built from configuration,
            // which can block startup until it answers.
            if (startupParameters.LogServer == null)
            {
                InitLogServer();
            }
            else
            {
                logServer = startupParameters.LogServer;
            }

            

            started = true;
        }

        /// <summary>
        /// Looks up the configured log server, opens a WCF client to its endpoint and pings with a
        /// new Guid every 50 ms until a ping succeeds, then publishes it as LogHelper.LogClient. If
        /// none is configured, only a warning is written and logServer stays null, so Dispose has
        /// nothing to release.
        /// </summary>
        private void InitLogServer()
        {
            MethodResult result = new MethodResult();
            Belrobex_Component logServerInfo = new ConfigDbAccess().GetConfiguredLogServer(ref result);
            if (logServerInfo != null)
            {
                logServer = new WCFLogServerClient(logServerInfo.Comp_WCF_ClientEndPointName);
                Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Connecting log-server.");
                // The loop has no retry limit, so Init does not return until the log server
                // answers.
                do
                {
                    logServer.Ping(Guid.NewGuid(), out result);
                    Thread.Sleep(50);
                } while (!result.Success);
                Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Connected log-server.");

                LogHelper.LogClient = logServer;
            }
            else
            {
                Logging.Write(KnownTracer.Alarms, TracingLevel.Warning, "No log-server configured.");
            }
        }

        /// <summary>
        /// Loads each setting with its default and logs the effective values. The assignments go
        /// through the property setters, so side effects such as timer resets and
        /// auto-acknowledging run here too.
        /// </summary>
        private void ReadSettings()
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Reading settings for AS (id:{0})", id);

            MethodResult result = MethodResult.OK;

            // Registered before any WCF caller, so it sits first in registeredClients.
            client = new AlarmClient(-1, null);
            RegisterClient(client, ref result);

            // Default 540000 ms, so a lock wait can last up to nine minutes before lockTimeout is
            // returned.
            LockTimeout = AppSettings.GetSetting<int>("AMLockTimeout", 540000);
            AutoAcknowledge = AppSettings.GetSetting<bool>("AutoAcknowledge", false);
            WriteAlarmLog = AppSettings.GetSetting<bool>("WriteAlarmLog", true);
            // Order traced with defaults: setting CheckNoAlarmTimeout runs ResetTimerForNoAlarm
            // while NoAlarmTimeout is still 0, so the getter is false and no timer is made.
            // Setting NoAlarmTimeout to 3600000 then creates and starts the timer.
            CheckNoAlarmTimeout = AppSettings.GetSetting<bool>("CheckNoAlarmTimeout", true);
            NoAlarmTimeout = AppSettings.GetSetting<int>("NoAlarmTimeout", 3600000);
            CheckSysLog = AppSettings.GetSetting<bool>("CheckSysLog", false);
            ShowSysLog = AppSettings.GetSetting<bool>("ShowSysLog", true);

            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Lock Timeout: {0}", LockTimeout);
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Auto Acknowledge: {0}", AutoAcknowledge);
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Write Alarm Log: {0}", WriteAlarmLog);
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Check No Alarm Timeout: {0}", CheckNoAlarmTimeout);
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "No Alarm Timeout: {0}", NoAlarmTimeout);
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Sys logs in alarm list: {0}", CheckSysLog);
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Show/Hide seperate Sys log list: {0}", ShowSysLog);
            
            // Restarts the timer already started by the NoAlarmTimeout setter; the effect is the
            // same, a full period from now.
            if (CheckNoAlarmTimeout)
            {
                ResetTimerForNoAlarm();
            }
        }

        #endregion

        #region No Alarms timeout logic

        /// <summary>
        /// Each call pushes the next no-alarm warning a full NoAlarmTimeout away. Callers run this
        /// whenever an alarm is created or reraised, so the warning only fires after a quiet period
        /// of that length.
        /// </summary>
        private void ResetTimerForNoAlarm()
        {
            // can deactivate trigger by setting CheckNoAlarmTimeout=false
            if (!CheckNoAlarmTimeout)
            {
                if (timerForNoAlarm != null)
                {
                    timerForNoAlarm.Dispose();
                    timerForNoAlarm = null;
                }
                return;
            }

            if (timerForNoAlarm == null)
            {
                // Built with only a callback, so it does not fire until Change gives it a due
                // time.
                timerForNoAlarm = new Timer(RaiseNoAlarmsWarning);
            }

            // Due time and period are both NoAlarmTimeout. With 3600000 ms the warning fires one
            // hour after the last reset and then every hour until the next reset.
            timerForNoAlarm.Change(NoAlarmTimeout, NoAlarmTimeout);
        }

        /// <summary>
        /// Runs on a thread-pool thread without taking lockAlarmServer. It checks the setting again
        /// because the timer may fire just as the check is turned off.
        /// </summary>
        private void RaiseNoAlarmsWarning(object state)
        {
            if (!CheckNoAlarmTimeout)
                return;

            // write an info message to the log-Server that no alarms are present
            LogHelper.AddLogEvent(new Cookie(), LogEventCode.NoAlarmForQuiteAWhile, null);
        }
        #endregion

        #region AlarmClient Administration

        /// <summary>
        /// Linear search comparing callback references; returns the first match or null. A caller
        /// with a null callback matches any registered client whose Client is null.
        /// </summary>
        private AlarmClient FindClient(IWCFAlarmServerCallback callback)
        {
            AlarmClient foundClient = null;
            foreach (AlarmClient otherClient in registeredClients)
            {
                if (otherClient.Client == callback)
                {
                    foundClient = otherClient;
                    break;
                }
            }
            return foundClient;
        }

        /// <summary>
        /// Duplicate registration is keyed on the callback channel, not the component id. A second
        /// client with the same callback adds clientAlreadyRegistered to result and leaves the list
        /// unchanged.
        /// </summary>
        private void RegisterClient(AlarmClient client, ref MethodResult result)
        {
            if (FindClient(client.Client) != null)
            {
                result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.clientAlreadyRegistered, client.ComponentId));
            }
            else
            {
                registeredClients.Add(client);
            }
        }

        private void RemoveRegisteredClient(AlarmClient client)
        {
            registeredClients.Remove(client);
        }

        /// <summary>
        /// Identifies the caller of the current WCF operation by its callback channel; null means
        /// the caller never registered.
        /// </summary>
        private AlarmClient RetrieveCurrentClient()
        {
            IWCFAlarmServerCallback currentClient = GetCallbackClient();
            return FindClient(currentClient);
        }


        /// <summary>
        /// Returns a new list on each read, so iterating it is not affected by concurrent
        /// registrations or removals.
        /// </summary>
        public List<AlarmClient> RegisteredClients
        {
            get
            {
                return new List<AlarmClient>(registeredClients);
            }
        }

        #endregion

        #region Alarm Administration

        /// <summary>
        /// Stores the alarm under its AlarmId and attaches every registered client whose
        /// subscription profile matches it. Clients that register later are not added to alarms
        /// that already exist.
        /// </summary>
        internal void AddAlarm(Alarm alarm)
        {
            alarmList.Add(alarm.AlarmId, alarm);

            // Check alarms
            foreach (AlarmClient client in RegisteredClients)
            {
                if (client.FitsSubscriptionProfile(alarm))
                {
                    alarm.AddSubscriber(client);
                }
            }

            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AddAlarm : number of alarms present = {0}", alarmList.Count);
        }

        /// <summary>
        /// Removes the alarm from the active set, detaches it from its owning client and writes a
        /// Removed entry through the alarm's own log method.
        /// </summary>
        internal void RemoveAlarm(Alarm alarm)
        {
            alarmList.Remove(alarm.AlarmId);
            alarm.Owner.RemoveOwnedAlarm(alarm);

            alarm.WriteToLog("Removed");

            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "RemoveAlarm : number of alarms present = {0}", alarmList.Count);
        }

        /// <summary>
        /// Returns null rather than throwing when the id is unknown; every caller checks for null
        /// and reports alarmNotFound.
        /// </summary>
        internal Alarm RetrieveAlarm(ulong id)
        {
            Alarm foundAlarm = null;
            if (alarmList.ContainsKey(id))
            {
                foundAlarm = alarmList[id];
            }

            return foundAlarm;
        }

        /// <summary>
        /// Snapshot of the current alarms, which is what the change callbacks and subscription
        /// updates receive.
        /// </summary>
        public List<Alarm> AlarmList
        {
            get
            {
                return new List<Alarm>(alarmList.Values);
            }
        }
        #endregion

        #region Settings

        /// <summary>
        /// Milliseconds passed to TryEnterReadLock and TryEnterWriteLock.
        /// </summary>
        private int LockTimeout { get; set; }

        /// <summary>
        /// Turning the setting on also acknowledges every existing alarm that is neither acked nor
        /// auto-clear, then sends one change callback for all alarms. Turning it off leaves
        /// existing acknowledgements unchanged.
        /// </summary>
        public bool AutoAcknowledge { get {return autoAcknowledge; } 
            set
            {
                autoAcknowledge = value;
                if (autoAcknowledge)
                {
                    foreach (var alarm in alarmList.Values.Where(alarm => 
                        !alarm.Acked && !alarm.IsAutoClear))
                    {
                        alarm.Acknowledge();
                    }
                    SendAlarmChangeCallbacks();
                }
            } }

        public bool WriteAlarmLog { get; set; }

		public bool CheckSysLog { get; set; }

        public bool ShowSysLog { get; set; }

        /// <summary>
        /// Reads true only when the flag is set and NoAlarmTimeout is positive. For example, flag
        /// true with a timeout of 0 reads false. Every assignment reschedules or stops the timer.
        /// </summary>
        public bool CheckNoAlarmTimeout
        {
            get
            {
                return checkNoAlarmTimeout && NoAlarmTimeout > 0;
            }
            set
            {
                checkNoAlarmTimeout = value;
                ResetTimerForNoAlarm();
            }
        }

        /// <summary>
        /// Every assignment restarts the no-alarm timer with the new period, or stops it when the
        /// value is 0 or less.
        /// </summary>
        public int NoAlarmTimeout
        {
            get { return noAlarmTimeout; }
            set { noAlarmTimeout = value; ResetTimerForNoAlarm(); }
        }

        /// <summary>
        /// Unsubscribing is a subscription change to a null profile, applied against the current
        /// alarm snapshot.
        /// </summary>
        private void Unsubscribe(AlarmClient client)
        {
            Subscribe(client, null);
        }
        private void Subscribe(AlarmClient client, SubscriptionProfile profile)
        {
            client.ChangeSubscription(profile, AlarmList);
        }
        #endregion

        #region Write Logfile
        /// <summary>
        /// Forwards a single alarm change to the notification handler.
        /// </summary>
        internal void SendCallbacks(Alarm alarm, AlarmChangeType changeType)
        {
            alarmNotificationHandler.SendCallbacks(alarm, changeType);
        }

        /// <summary>
        /// Sends the full alarm snapshot rather than a delta, so subscribers always get the
        /// complete current list.
        /// </summary>
        private void SendAlarmChangeCallbacks()
        {
            alarmNotificationHandler.SendAlarmChangeCallbacks(AlarmList);
        }
        #endregion

        #region IDisposable Members

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"> True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {

            // Runs once; later calls only set IsDisposed again. Clearing started makes Ping report
            // the server as not started after Stop.
            if (IsDisposed == false)
            {
                if (disposing == true)
                {
                    // Free other state (managed objects). 
                    started = false;
                    if (timerForNoAlarm != null)
                    {
                        timerForNoAlarm.Dispose();
                    }

                    if (logServer != null)
                    {
                        logServer.Dispose();
                    }
                }
            }
            IsDisposed = true;
        }

        
        /// <summary>
        /// Also reached through the WCF Stop operation.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region WCFAlarmManagementIntf

        /// <summary>
        /// Only a registered client flagged as alarm raiser may add alarms. The returned id is the
        /// new or reraised alarm's id, or ulong.MaxValue when the lock times out, the caller is
        /// rejected or an exception is caught.
        /// </summary>
        public override ulong AddAlarm(AlarmData newAlarm, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: AddAlarm({0})", newAlarm);
            Stopwatch watch = Stopwatch.StartNew();
            Alarm alarm = null;
            ulong alarmId = ulong.MaxValue;  

            result = MethodResult.OK;
            // The lock is entered before the caller lookup because registeredClients and the alarm
            // set are read and changed together.
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {

                    AlarmClient currentClient = RetrieveCurrentClient();
                    if (currentClient == null || !currentClient.IsAlarmRaiser)
                    {
                        result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.clientNotRegistered));
                    }

                    if (result.Success)
                    {
                        alarmId = AddAlarm(newAlarm, currentClient, ref result);
                    }

                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    // Released in finally so a failing alarm never leaves the write lock held.
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                // The lock was never held here, so nothing is released on this path.
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: AddAlarm({0}): result = {1} (time in method: {2} ms)", alarm, result, watch.ElapsedMilliseconds);
            return alarmId;
        }

        // Client method
        private ulong AddAlarm(AlarmData alarm, AlarmClient owner, ref MethodResult result)
        {
            // Check if the alarm has already been raised
            // Repeated Alarms
            Alarm existingAlarm = RetrieveAlarm(alarm.AlarmId);
            // Three outcomes. An existing alarm with the same id, code and element address is
            // reraised with the new raised timestamp. A syslog alarm with the same address and
            // message is reraised. Anything else becomes a new alarm. Every outcome resets the
            // no-alarm timer and sends a full-list change callback.
            if (existingAlarm != null && existingAlarm.AlarmCode.Equals(alarm.AlarmCode)
                && existingAlarm.ElementAddress.Equals(alarm.ElementAddress))
            {
                if (CheckNoAlarmTimeout)
                {
                    ResetTimerForNoAlarm();
                }

                // Only the raised timestamp is taken from the incoming data; other fields of the
                // existing alarm are kept.
                existingAlarm.AlarmData.RaisedTimestamp = alarm.RaisedTimestamp;
                existingAlarm.Reraise();
                existingAlarm.WriteToLog("Reraised");
                SendAlarmChangeCallbacks();
                return existingAlarm.AlarmId;
            }

			// Repeated syslogs
	        if (alarm.AlarmCode.Equals(SyslogAlarmCode))
	        {
                // Syslog matches ignore the incoming AlarmId and scan all active alarms, so
                // identical messages from one address collapse into a single reraised entry.
                foreach (
#pragma warning disable 660,661
                     Alarm alarmInList in alarmList.Values)
#pragma warning restore 660,661
                {
					// Message text is compared with ordinal string equality, so a difference in
					// case or whitespace creates a separate alarm.
					if (alarmInList.AlarmCode.Equals(SyslogAlarmCode)
                        && alarmInList.ElementAddress.Equals(alarm.ElementAddress)
						&& alarmInList.AlarmData.Message == alarm.Message)
		            {
			            if (CheckNoAlarmTimeout)
			            {
				            ResetTimerForNoAlarm();
			            }

				        alarmInList.Reraise();
					    SendAlarmChangeCallbacks();
						return alarmInList.AlarmId;
		            }
				}
	        }

			// The Alarm receives this server and its owner; it is attached to the owner after
			// auto-acknowledge so the owner gets an already acknowledged alarm when that setting
			// is on.
			Alarm generatedAlarm = new Alarm(nextAlarmId, alarm, owner, this);
			generatedAlarm.WriteToLog("Created");

            // Auto-clear alarms are never auto-acknowledged, matching the rule in the
            // AutoAcknowledge setter.
            if (AutoAcknowledge && !generatedAlarm.IsAutoClear)
            {
                generatedAlarm.Acknowledge();
            }

            if (CheckNoAlarmTimeout)
            {
                ResetTimerForNoAlarm();
            }
            
            owner.AddOwnedAlarm(generatedAlarm);

            // Incremented only on this path, so a reraise never uses up an id.
            nextAlarmId++;
            
            SendAlarmChangeCallbacks();
            
            return generatedAlarm.AlarmId;
        }

        /// <summary>
        /// Only the client that owns the alarm may update it. The checks stop at the first failure:
        /// not registered, alarm not found, or wrong owner.
        /// </summary>
        public override void UpdateAlarm(AlarmData alarm, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: UpdateAlarm({0})", alarm);
            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {
                    AlarmClient currentClient = RetrieveCurrentClient();
                    if (currentClient == null)
                    {
                        result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.clientNotRegistered));
                    }

                    if (result.Success)
                    {
                        Alarm alarmToUpdate = RetrieveAlarm(alarm.AlarmId);
                        if (alarmToUpdate == null)
                        {
                            result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.alarmNotFound, alarm.AlarmId));
                        }

                        // Reached only when the alarm was found, because an alarmNotFound error
                        // makes result.Success false first.
                        if (result.Success && alarmToUpdate.Owner != currentClient)
                        {
                            result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.alarmCanOnlyBeUpdateByOwner));
                        }

                        if (result.Success)
                        {
                            alarmToUpdate.CopyFrom(alarm, ref result);
                        }
                    }
                    // Sent whether or not the update succeeded, as long as no exception was
                    // thrown.
                    SendAlarmChangeCallbacks();
                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));

                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: UpdateAlarm({0}): result = {1} (time in method: {2} ms)", alarm, result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Unlike UpdateAlarm, any caller may acknowledge, and no registration check is made.
        /// Unknown ids each add one alarmNotFound error while the remaining ids are still
        /// processed. For example, ids {3, 99} with 99 missing acknowledge 3 and return one error.
        /// </summary>
        public override void AcknowledgeAlarms(ICollection<UInt64> alarmIDs, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: AcknowledgeAlarms({0})", alarmIDs.ToCommaSeparatedString());
            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {

                    foreach (var id in alarmIDs)
                    {
                        Alarm alarm = RetrieveAlarm(id);
                        if (alarm == null)
                        {
                            result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.alarmNotFound, id));
                            continue;
                        }

                        // Alarms that are already acknowledged are skipped, so a repeated call
                        // does not acknowledge them again with the new cookie.
                        if (!alarm.Acked)
                        {
                            alarm.Acknowledge(cookie);
                        }
                    }

                    SendAlarmChangeCallbacks();


                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: AcknowledgeAlarms({0}): result = {1} (time in method: {2} ms)", alarmIDs.ToCommaSeparatedString(), result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Mirror of AcknowledgeAlarms: unknown ids are reported and skipped, and only acknowledged
        /// alarms are changed.
        /// </summary>
        public override void UnacknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: UnacknowledgeAlarms({0})", alarmIDs.ToCommaSeparatedString());
            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {
                    foreach (var id in alarmIDs)
                    {
                        Alarm alarm = RetrieveAlarm(id);
                        if (alarm == null)
                        {
                            result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.alarmNotFound, id));
                            continue;
                        }

                        if (alarm.Acked)
                        {
                            alarm.Unacknowledge(cookie);
                        }
                    }

                    SendAlarmChangeCallbacks();

                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: UnacknowledgeAlarms({0}): result = {1} (time in method: {2} ms)", alarmIDs.ToCommaSeparatedString(), result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Clears any alarm by id regardless of owner; already cleared alarms are left as they are
        /// and missing ids are reported one by one.
        /// </summary>
        public override void ClearAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: ClearAlarms({0})", alarmIDs.ToCommaSeparatedString());
            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {
                    foreach (var id in alarmIDs)
                    {
                        Alarm alarm = RetrieveAlarm(id);
                        if (alarm == null)
                        {
                            result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.alarmNotFound, id));
                        }
                        else if (!alarm.Cleared)
                        {
                            alarm.Clear();
                        }
                    }

                    SendAlarmChangeCallbacks();

                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: ClearAlarms({0}): result = {1} (time in method: {2} ms)", alarmIDs.ToCommaSeparatedString(), result, watch.ElapsedMilliseconds);
        }
        /// <summary>
        /// Unlike ClearAlarms, this acts only on the caller's own alarms and fails with
        /// clientNotRegistered for unknown callers. A full-list callback is still sent in that
        /// case.
        /// </summary>
        public override void ClearAllMyAlarms(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: ClearAllMyAlarms()");

            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {
                    // Only own alarms can be cleared
                    AlarmClient currentClient = RetrieveCurrentClient();
                    if (currentClient == null)
                    {
                        result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.clientNotRegistered));
                    }

                    if (result.Success)
                    {
                        // Clears every owned alarm without checking whether it is already cleared.
                        foreach (var alarm in currentClient.OwnedAlarms)
                        {
                            alarm.Clear();
                        }
                    }

                    SendAlarmChangeCallbacks();

                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: ClearAllMyAlarms(): result = {0} (time in method: {1} ms)", result, watch.ElapsedMilliseconds);


        }
        /// <summary>
        /// Returns the AlarmData of each found alarm in request order; missing ids are reported and
        /// left out, so the result can be shorter than the request.
        /// </summary>
        public override List<AlarmData> RetrieveAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: RetrieveAlarms({0})", alarmIDs.ToCommaSeparatedString());
            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;

            List<AlarmData> alarms = new List<AlarmData>();

            // A read lock, so several retrievals can run together but wait for any write in
            // progress.
            if (lockAlarmServer.TryEnterReadLock(LockTimeout))
            {
                try
                {
                    foreach (var id in alarmIDs)
                    {
                        Alarm alarm = RetrieveAlarm(id);
                        if (alarm == null)
                        {
                            result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.alarmNotFound, id));
                            continue;
                        }

                        alarms.Add(alarm.AlarmData);
                    }


                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));

                }
                finally
                {
                    lockAlarmServer.ExitReadLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: RetrieveAlarms({0}): result = {1} (time in method: {2} ms)", alarmIDs.ToCommaSeparatedString(), result, watch.ElapsedMilliseconds);
            return alarms;
        }
        /// <summary>
        /// Snapshot of all active alarm ids under the read lock; an empty list also comes back on
        /// lock timeout, so callers must check result.
        /// </summary>
        public override List<UInt64> RetrieveAlarmIDs(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: RetrieveAlarms()");
            result = MethodResult.OK;
            Stopwatch watch = Stopwatch.StartNew();

            List<UInt64> alarmIDs = new List<UInt64>();

            if (lockAlarmServer.TryEnterReadLock(LockTimeout))
            {
                try
                {
                    alarmIDs.AddRange(alarmList.Keys);


                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));

                }
                finally
                {
                    lockAlarmServer.ExitReadLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: RetrieveAlarmIDs(): result = {0} (time in method: {1} ms)", result, watch.ElapsedMilliseconds);
            return alarmIDs;
        }

        /// <summary>
        /// Registers the caller's callback channel under componentID. With no callback channel
        /// nothing is registered and the result stays OK.
        /// </summary>
        public override void RegisterAlarmRaiser(int componentID, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: RegisterAlarmRaiser({0})", componentID);
            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {
                    IWCFAlarmServerCallback callback = GetCallbackClient();
                    if (callback != null)
                    {
                        AlarmClient client = new AlarmClient(componentID, callback);
                        RegisterClient(client, ref result);
                    }
                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: RegisterAlarmRaiser(): result = {0} (time in method: {1} ms)", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Removes the caller's client from the registry; its alarms stay in the active set.
        /// </summary>
        public override void UnregisterAlarmRaiser(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: UnregisterAlarmRaiser()");

            Stopwatch watch = Stopwatch.StartNew();
            
            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {
                    AlarmClient currentClient = RetrieveCurrentClient();
                    if (currentClient == null)
                    {
                        result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.clientNotRegistered));
                    }

                    if (result.Success)
                    {
                        // Removes by the AlarmClient reference found for this callback.
                        RemoveRegisteredClient(currentClient);
                    }
                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: UnregisterAlarmRaiser(): result = {0} (time in method: {1} ms)", result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Goes through GetClient, so an unknown caller with a callback channel is registered on
        /// the spot instead of being rejected.
        /// </summary>
        public override void Subscribe(SubscriptionProfile profile, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: Subscribe({0})", profile);

            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {
                    alarmNotificationHandler.SubScribe(profile, GetClient());
                    // Tile subscribers get the current full alarm list right away instead of
                    // waiting for the next change.
                    if (profile.SubscriptionType == SubscriptionProfile.AlarmSubscriptionType.TileNotifications)
                    {
                        alarmNotificationHandler.SendTileNotifications(AlarmList, true);
                    }
                
                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: Subscribe({0}): result = {1} (time in method: {2} ms)", profile, result, watch.ElapsedMilliseconds);

        }
        /// <summary>
        /// Clears the caller's subscription through the client's ChangeSubscription with a null
        /// profile; unknown callers get clientNotRegistered.
        /// </summary>
        public override void Unsubscribe(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: Unsubscribe()");
            Stopwatch watch = Stopwatch.StartNew();

            result = MethodResult.OK;
            if (lockAlarmServer.TryEnterWriteLock(LockTimeout))
            {
                try
                {
                    AlarmClient currentClient = RetrieveCurrentClient();
                    if (currentClient == null)
                    {
                        result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.clientNotRegistered));
                    }
                    else
                    {
                        Unsubscribe(currentClient);
                    }
                }
                catch (Exception ex)
                {

                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
                }
                finally
                {
                    lockAlarmServer.ExitWriteLock();
                }
            }
            else
            {
                result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
            }

            watch.Stop();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "AlarmServer: Unsubscribe(): result = {0} (time in method: {1} ms)", result, watch.ElapsedMilliseconds);
        }
        
        /// <summary>
        /// Takes no lock. Once the server has started, it calls back through the caller's channel
        /// to check the duplex path and, only if that works, records the callback with the supplied
        /// Guid as a static notification client.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // Before Init finishes or after Dispose, no callback is attempted.
                if (!started)
                {
                    result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.alarmServerNotFullyStarted));
                }
                else
                {
                    IWCFAlarmServerCallback callback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFAlarmServerCallback>();
                    if (callback != null)
                    {
                        try
                        {
                            callback.PingCallback();
                            // Runs only after PingCallback returns, so a channel that cannot call
                            // back is never recorded.
                            WCFAlarmServerNotificationHandler.AddStaticClient(callback, guid);
                        }
                        catch (Exception exception)
                        {
                            Logging.Write(KnownTracer.Alarms, TracingLevel.Warning, "PingCallback failed {0}", exception.ToString());
                            result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new AlarmMethodResult(AlarmErrorCode.unknownException, ex.ToString()));
            }
        }

        /// <summary>
        /// Always returns OK; the server is disposed in place.
        /// </summary>
        public override void Stop(out MethodResult result)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Disposing");

            result = MethodResult.OK;
            Dispose();
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Disposed");
        }

        /// <summary>
        /// The value is stored through AppSettings first, then applied to the matching in-memory
        /// property. Unknown keys are stored but change nothing here.
        /// </summary>
        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            AppSettings.AddOrUpdateSetting(settingKey, value, out result);

            // Convert throws on text that cannot be parsed, such as "abc" for NoAlarmTimeout. The
            // exception reaches the caller after the value has already been stored.
            switch (settingKey)
            {
                case "AMLockTimeout":
                    LockTimeout = Convert.ToInt32(value);
                    break;
                case "AutoAcknowledge":
                    AutoAcknowledge = Convert.ToBoolean(value);
                    break;
                case "WriteAlarmLog":
                    WriteAlarmLog = Convert.ToBoolean(value);
                    break;
                case "CheckNoAlarmTimeout":
                    CheckNoAlarmTimeout = Convert.ToBoolean(value);
                    break;
                case "NoAlarmTimeout":
                    NoAlarmTimeout = Convert.ToInt32(value);
                    break;
                case "CheckSysLog":
                    CheckSysLog = Convert.ToBoolean(value);
                    break;
                case "ShowSysLog":
                    ShowSysLog = Convert.ToBoolean(value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Known keys are answered from the in-memory values; any other key is read from the
        /// configuration database for this alarm server.
        /// </summary>
        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            switch (settingKey)
            {
                case "AMLockTimeout":
                    return LockTimeout.ToString();
                case "AutoAcknowledge":
                    return AutoAcknowledge.ToString();
                case "WriteAlarmLog":
                    return WriteAlarmLog.ToString();
                case "CheckNoAlarmTimeout":
                    // Returns the effective value, so a stored "True" with NoAlarmTimeout 0 reads
                    // back as "False".
                    return CheckNoAlarmTimeout.ToString();
                case "NoAlarmTimeout":
                    return NoAlarmTimeout.ToString();
                case "CheckSysLog":
                    return CheckSysLog.ToString();
                case "ShowSysLog":
                    return ShowSysLog.ToString();
                default:
                    // Looks up the alarm server id again instead of using id, then reads the
                    // setting with -1 as the first argument.
                    ConfigDbAccess configDbAccess = new ConfigDbAccess();
                    int alarmServerId = configDbAccess.GetConfiguredAlarmServer(ref result).Comp_Id;
                    return configDbAccess.GetBelrobexComponentSetting(-1, alarmServerId, settingKey, ref result).Comp_Setting_Value;

            }
        }

        /// <summary>
        /// Returns a new MethodResult and takes no other action.
        /// </summary>
        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = new MethodResult();
        }

        /// <summary>
        /// Returns a new MethodResult and takes no other action.
        /// </summary>
        public override void CheckWCFConnections(out MethodResult result)
        {
            result = new MethodResult();
        }


        /// <summary>
        /// Passes the request to the tracer and returns its text; an exception is returned as its
        /// string instead of being thrown.
        /// </summary>
        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);
            Stopwatch watch = Stopwatch.StartNew();
            
            string traceResult;
            
            try
            {
                traceResult = this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception e)
            {
                traceResult = e.ToString();
            }
            
            watch.Stop();
             Logging.Write(KnownTracer.Alarms, TracingLevel.Information, "Trace() -> {0}. Time = {1}", traceResult, watch.ElapsedMilliseconds);
    
            return traceResult;
        }

        #endregion


        /// <summary>
        /// Returns the registered client for the current callback, registering a new AlarmClient
        /// built from that callback if none exists. Returns null when the caller has no callback
        /// channel.
        /// </summary>
        public AlarmClient GetClient()
        {
            var result = RetrieveCurrentClient();
            if (result == null)
            {
                var callback = GetCallbackClient();
                if (callback != null)
                {

                    MethodResult methodResult = MethodResult.OK;
                    result = new AlarmClient(callback);
                    // The registration result is not checked; FindClient has just returned no
                    // match for this callback, so no duplicate is expected.
                    RegisterClient(result, ref methodResult);
                }
            }
            return result;
        }
    }
}
