/*
 * Connects to every configured alarm server, keeps a copy of their alarms in the CARIP
 * implementation, and passes each later alarm change on to it. The constructor blocks until each
 * server answers a ping, subscribes to all changes, and then loads each server's current alarms.
 * Change callbacks are split into deletes, adds and changes, and forwarded. CheckWCFConnections
 * pings each server on every call; it clears the alarms of a server that stops answering, then
 * subscribes again and reloads them when it comes back. The started flag is set only after
 * construction and cleared on Dispose, and it is what Ping reports.
 */
namespace BELROBEX.CARIP
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;

    using BELROBEX.Alarms;
    using BELROBEX.Common;
    using BELROBEX.ConfigurationDatabaseAccess;
    using BELROBEX.IocContainer;
    using BELROBEX.SNMPNorthbound;

    /// <summary>
    /// Tags an alarm with the id of the server it came from, so the implementation can later drop
    /// all alarms of one server through ClearAlarms.
    /// </summary>
    public class AlarmDataWithAlarmServerId
    {
        public AlarmDataWithAlarmServerId(AlarmData alarm, Guid alarmServerId)
        {
            this.Alarm = alarm;
            this.AlarmServerId = alarmServerId;
        }
        public AlarmData Alarm { get; private set; }
        public Guid AlarmServerId { get; private set; }

    }

    public class Carip : WCFCARIPServer 
    {
        /// <summary>
        /// Takes the Comp_Id of the configured "CI" component, and stays 0 when the database
        /// returns none.
        /// </summary>
        private int id = 0;

        /// <summary>
        /// Resolved from the container at every access rather than stored in a field.
        /// </summary>
        private IConfigDbAccess Database
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            }
        }

        /// <summary>
        /// Identifies this instance in every Ping sent to an alarm server.
        /// </summary>
        private Guid guid = Guid.NewGuid();
        /// <summary>
        /// Trusted admin cookie sent with every Subscribe, RetrieveAlarmIDs and RetrieveAlarms
        /// call.
        /// </summary>
        private Cookie trustedCookie = new Cookie() { IsTrusted = true, IsAdmin = true };
        private TraceListener<Carip> tracer = new TraceListener<Carip>();

        private ICaripImplementation caripImplementation = new CaripImplementation();

        private List<WCFAlarmServerClient> alarmServers = new List<WCFAlarmServerClient>();
        /// <summary>
        /// Holds the servers whose alarms were cleared after a failed check. Membership makes the
        /// clear happen once per outage, and it triggers a new subscription and reload once the
        /// server answers again.
        /// </summary>
        private List<Guid> unreachableAlarmServers = new List<Guid>();

        /// <summary>
        /// Ping reports caripNotFullyStarted while this is false: during construction and after
        /// Dispose.
        /// </summary>
        private bool started = false;

        /// <summary>
        /// Servers are subscribed before the initial sync, so changes made while the sync runs
        /// still arrive as callbacks.
        /// </summary>
        public Carip()
        {
            var result = MethodResult.OK;
            var configComponent = this.Database.GetConfiguredServerComponent("CI", ref result);
            if (configComponent != null)
            {
                this.id = configComponent.Comp_Id;
            }
            this.InitAlarmServers();
            this.SynchroniseAlarms();
            started = true;
        }

        private void InitAlarmServers()
        {
            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Known alarm servers: ");
            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "-----------------");

            var result = MethodResult.OK;
            ICollection<Belrobex_Component> componentList = null;
            // On failure componentList is not iterated, so alarmServers stays empty and
            // construction goes on with no servers.
            this.Database.GetConfiguredAlarmServers(ref componentList, ref result);
            if (result.Success)
            {
                foreach (var comp in componentList)
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "AlarmServer {0} configured with WCF endpoint {1}",
                            comp.Comp_Name, comp.Comp_WCF_ClientEndPointName);
                    // Queued: the handler calls the alarm server back, which under Mono would wait for a reply on the
                    // very thread that runs the callback.
                    var client = new WCFAlarmServerQueuedCallbackClient(comp.Comp_WCF_ClientEndPointName, string.Empty);
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Connecting AlarmServer {0}.", comp.Comp_Name);
                    // Retries every 50 ms with no limit, so the constructor does not return until
                    // this server answers. Each ping overwrites result.
                    do
                    {

                        client.Ping(guid, out result);
                        Thread.Sleep(50);
                    }
                    while (!result.Success);
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Connected AlarmServer {0}.", comp.Comp_Name);

                    // The handler is attached before subscribing, so callbacks sent right after
                    // the subscription are not missed.
                    client.AlarmChangesEvent += this.AlarmServer_AlarmChangesEvent;
                    client.Subscribe(SubscriptionProfile.AllChanges(), trustedCookie, out result);
                    // The client is kept whatever the subscription result is.
                    alarmServers.Add(client);
                }
            }

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "-----------------");
        }

        private void SynchroniseAlarms()
        {
            foreach (var alarmServer in alarmServers)
            {
                SynchroniseAlarms(alarmServer);
            }
        }

        /// <summary>
        /// Fetches every alarm id, then the full alarms, and forwards each one as added with the
        /// server's id. If fetching the ids fails, nothing is forwarded.
        /// </summary>
        private void SynchroniseAlarms(WCFAlarmServerClient alarmServer)
        {
            var result = MethodResult.OK;
            var allIds = alarmServer.RetrieveAlarmIDs(trustedCookie, out result);
            if (result.Success)
            {
                var alarms = alarmServer.RetrieveAlarms(allIds, trustedCookie, out result);
                foreach (var alarm in alarms)
                {
                    this.caripImplementation.AlarmAdded(new AlarmDataWithAlarmServerId(alarm, alarmServer.AlarmServerId));
                }
            }
        }

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Returns at once on a repeat call. Clients are disposed only when disposing is true, but
        /// the implementation is closed in both cases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.IsDisposed)
                return;

            if (disposing)
            {
                this.started = false;
                foreach (var alarmServer in alarmServers)
                {
                    alarmServer.Dispose();
                }
            }
            
            this.caripImplementation.Close();

            this.IsDisposed = true;
        }

        public override void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Deletes are forwarded at once by id. Adds and changes are collected so each group costs
        /// a single RetrieveAlarms call. Example: [Added 5, Changed 7, Deleted 9, Added 6] gives
        /// AlarmDeleted(9), then RetrieveAlarms([5,6]) with AlarmAdded for each, then
        /// RetrieveAlarms([7]) with AlarmChanged. So deletes reach the implementation before the
        /// adds and changes of the same batch, whatever the callback order.
        /// </summary>
        private void AlarmServer_AlarmChangesEvent(WCFAlarmServerClient sender, List<AlarmCallback> callbacks)
        {
            Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Alarms changes : #{0}.", callbacks.Count);
            // Differentiate between added and changed alarms
            var addIds = new List<UInt64>();
            var changeIds = new List<UInt64>();
            foreach (var callback in callbacks)
            {
                if (callback.ChangeType == AlarmChangeType.AlarmDeleted)
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Alarm deleted. Id = {0}.", callback.AlarmID);
                    this.caripImplementation.AlarmDeleted(callback.AlarmID);
                }
                else if (callback.ChangeType == AlarmChangeType.AlarmAdded)
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Alarm added. Id = {0}.", callback.AlarmID);
                    addIds.Add(callback.AlarmID);
                }
                else
                {
                    // Any change type other than deleted or added is treated as a change.
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Alarm changed. Id = {0}.", callback.AlarmID);
                    changeIds.Add(callback.AlarmID);
                }
            }
            
            // Process added alarms
            if (addIds.Count > 0)
            {
                var result = MethodResult.OK;
                var alarms = sender.RetrieveAlarms(addIds, trustedCookie, out result);
                // If retrieval fails, these ids are dropped for good; a later CheckWCFConnections
                // recovery reload could bring them back.
                if (result.Success)
                {
                    foreach (var alarm in alarms)
                    {
                        this.caripImplementation.AlarmAdded(new AlarmDataWithAlarmServerId(alarm, sender.AlarmServerId));
                    }
                }
            }
            
            // Process changed alarms
            if (changeIds.Count > 0)
            {
                var result = MethodResult.OK;
                var alarms = sender.RetrieveAlarms(changeIds, trustedCookie, out result);
                if (result.Success)
                {
                    foreach (var alarm in alarms)
                    {
                        this.caripImplementation.AlarmChanged(new AlarmDataWithAlarmServerId(alarm, sender.AlarmServerId));
                    }
                }
            }
        }

        /// <summary>
        /// The incoming guid is ignored. An exception in the check becomes an unknownException
        /// error code instead of being thrown.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = new MethodResult();

            try
            {
                if (!this.started)
                {
                    result.AddErrorCode(new CIMethodResult(CIErrorCode.caripNotFullyStarted));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new CIMethodResult(CIErrorCode.unknownException, ex.ToString()));
            }
        }
        /// <summary>
        /// result is always OK. Disposal stops the alarm clients and closes the implementation.
        /// </summary>
        public override void Stop(out MethodResult result)
        {
            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Disposing");

            result = MethodResult.OK;
            this.Dispose();
            
            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Disposed");
        }
        /// <summary>
        /// Accepts any key and value and stores nothing.
        /// </summary>
        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
        }
        /// <summary>
        /// Returns an empty string for every key.
        /// </summary>
        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            return string.Empty;
        }
        /// <summary>
        /// Does nothing and returns a result with no error codes.
        /// </summary>
        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = new MethodResult();
        }


        /// <summary>
        /// Works per server, with unreachableAlarmServers as its state. Example: server A fails, so
        /// its error is added, its alarms are cleared and its id is recorded. It fails again, so
        /// only the error is added. It then answers, so it is subscribed again, reloaded, and its
        /// id is removed. Servers that stay reachable add nothing to result.
        /// </summary>
        public override void CheckWCFConnections(out MethodResult result)
        {
            result = new MethodResult();
            foreach (var alarmServer in alarmServers)
            {
                var serverResult = new MethodResult();
                this.PingServer(alarmServer, "AlarmServer", ref serverResult);
                if (serverResult.Success)
                {
                    if (this.unreachableAlarmServers.Contains(alarmServer.AlarmServerId))
                    {
                        alarmServer.Subscribe(SubscriptionProfile.AllChanges(), trustedCookie, out serverResult);
                        result.AddErrorCode(serverResult.ErrorCodes);
                        // The reload puts back the alarms cleared when the outage was detected,
                        // plus any changes made during it.
                        this.SynchroniseAlarms(alarmServer);
                        this.unreachableAlarmServers.Remove(alarmServer.AlarmServerId);
                    }
                }
                else
                {
                    result.AddErrorCode(serverResult.ErrorCodes);
                    if (!this.unreachableAlarmServers.Contains(alarmServer.AlarmServerId))
                    {
                        this.caripImplementation.ClearAlarms(alarmServer.AlarmServerId);
                        this.unreachableAlarmServers.Add(alarmServer.AlarmServerId);
                    }
                }
            }
        }

        /// <summary>
        /// Retries once at once. Errors reach the caller's result only when the second ping also
        /// fails, so a single failed ping is only logged.
        /// </summary>
        private void PingServer(IWCFPingable server, string serverName, ref MethodResult result)
        {
            var localResult = MethodResult.OK;

            server.Ping(guid, out localResult);

            if (!localResult.Success)
            {
                // WCF error 13 only picks which log message is written; both branches retry the
                // same way.
                if (localResult.Contains(ErrorCode.ErrorDomain.Wcf, 13))
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Callback {0} => NM failed", serverName);
                }
                else
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Communication NM => {0} failed", serverName);
                }

                // Clears the first attempt's errors so they do not mix with the retry's result.
                localResult.Clear();

                server.Ping(guid, out localResult);
                if (localResult.Success)
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Restored communication NM => {0}", serverName);
                }
                else
                {
                    result.AddErrorCode(localResult.ErrorCodes);
                }
            }
            else
            {
                Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Communication NM => {0} OK", serverName);
            }
        }

        /// <summary>
        /// Hands the request to the tracer with this instance. An exception's text is returned as
        /// the result instead of being thrown, and the call's duration is logged in milliseconds.
        /// </summary>
        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);

            var sw = System.Diagnostics.Stopwatch.StartNew();

            string result = string.Empty;
            try
            {
                result = this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception ex)
            {
                result = ex.ToString();
            }
            
            sw.Stop();

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Trace() -> {0}. Time = {1}", result, sw.ElapsedMilliseconds);

            return result;
        }
    }
}
