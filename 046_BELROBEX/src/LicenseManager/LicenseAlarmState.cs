/*
 * Tracks the one licence alarm this component keeps on an alarm server, and raises, updates or
 * clears it there. AlarmServer gets the client lazily: a cached client is pinged before reuse,
 * otherwise the configured server is looked up, created, pinged and registered as an alarm raiser.
 * Raise and Clear lock on the instance and keep State in step with the server. AlarmId is set
 * while an alarm is open, RecentAlarmId holds the last id the server returned, and Severity holds
 * the last severity the server accepted.
 */
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using System;
using System.Collections.Generic;

namespace BELROBEX.LicenseManager
{
    public class LicenseAlarmState
    {
        private IWCFAlarmServer alarmServer;
        private AlarmState state = new AlarmState();
        /// <summary>
        /// Sent with every call to the alarm server.
        /// </summary>
        private Cookie trustedCookie = new Cookie { IsAdmin = true, IsTrusted = true };
        /// <summary>
        /// Identifies this instance in each Ping.
        /// </summary>
        private Guid guid = Guid.NewGuid();
        /// <summary>
        /// Component id passed when registering with the alarm server as an alarm raiser.
        /// </summary>
        private const int FIXED_LM_COMPONENT_ID = 9999;

        public AlarmState State
        {
            get { return this.state; }
        }

        /// <summary>
        /// Resolved from the container on every read; a null result is logged and still returned.
        /// </summary>
        private IConfigDbAccess Database
        {
            get
            {
                var database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
                if (database == null)
                {
                    Logging.Write(KnownTracer.LicenseManager, TracingLevel.Error, "!!configurad database is null!!");
                }
                return database;
            }
        }

        /// <summary>
        /// Every read pings the cached client, so AddAlarm, UpdateAlarm and Clear, which read this
        /// property more than once, ping it more than once per call. Whenever ping or registration
        /// fails, the client is dropped and null is returned. The next read then starts again from
        /// the configured-server lookup.
        /// </summary>
        public IWCFAlarmServer AlarmServer
        {
            get
            {
                MethodResult result = new MethodResult();
                if (alarmServer != null)
                {
                    alarmServer.Ping(guid, out result);
                    if (result.Success)
                    {
                        return alarmServer;
                    }
                    else
                    {
                        alarmServer = null;
                    }
                }
                // Drops the failed ping's errors so result holds only the lookup's outcome.
                result.Clear();
                var belrobex_Component = Database.GetConfiguredAlarmServer(ref result);
                if (belrobex_Component != null)
                {
                    // The endpoint name fills the string constructor argument set up in
                    // DefaultBindings.
                    alarmServer = IoContainer.Container.GetInstanceOf<IWCFAlarmServer>(new Dictionary<string, object>() { { "endpointName", belrobex_Component.Comp_WCF_ClientEndPointName } });
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connecting alarm-server.");
                    alarmServer.Ping(guid, out result);
                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connected alarm-server.");
                        alarmServer.RegisterAlarmRaiser(FIXED_LM_COMPONENT_ID, trustedCookie, out result);
                        if (!result.Success)
                        {
                            alarmServer = null;
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "Registration with alarm-server failed : {0}", result);
                        }
                    }
                    else
                    {
                        alarmServer = null;
                        Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Connection with alarm-server failed.");
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "No alarm-server configured.");
                }

                return alarmServer;
            }
        }

        /// <summary>
        /// With no open alarm, a new one is added, reusing RecentAlarmId as its id, or 0 before any
        /// alarm was added. With an open alarm, only a change of severity is sent as an update;
        /// repeating the current severity does nothing. Example: Raise(A), Raise(A), Raise(B) adds
        /// once, then updates that same id to B.
        /// </summary>
        public void Raise(AlarmSeverity severity)
        {
            lock (this)
            {
                if (!this.state.AlarmId.HasValue)
                {
                    var alarmdata = CreateAlarmData(severity, !this.state.RecentAlarmId.HasValue ? 0 : this.state.RecentAlarmId.Value);
                    this.AddAlarm(severity, alarmdata);
                }
                else if (this.state.Severity != severity)
                {
                    var alarmdata = CreateAlarmData(severity, this.state.AlarmId.Value);
                    this.UpdateAlarm(alarmdata);
                }
            }
        }

        /// <summary>
        /// On success the server's id becomes both the open and the recent id. On failure State is
        /// untouched, so the next Raise tries to add again. The severity argument is used only in
        /// the log line.
        /// </summary>
        private void AddAlarm(AlarmSeverity severity, AlarmData alarmdata)
        {
            if (this.AlarmServer != null)
            {
                MethodResult result;
                ulong? ids = this.AlarmServer.AddAlarm(alarmdata, this.trustedCookie, out result);
                if (result.Success)
                {
                    Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "Updated license alarm {0} with severity {1}", ids, severity);
                    this.state.AlarmId = ids;
                    this.state.RecentAlarmId = ids;
                    this.state.Severity = alarmdata.Severity;
                    return;
                }
            }
            else
            {
                Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "Raising license alarm failed, no alarm server.");
            }
        }

        /// <summary>
        /// Severity changes only on success, so after a failed update the next Raise with the same
        /// severity sends it again.
        /// </summary>
        private void UpdateAlarm(AlarmData alarmdata)
        {
            if (this.AlarmServer != null)
            {
                MethodResult result;
                this.AlarmServer.UpdateAlarm(alarmdata, this.trustedCookie, out result);
                if (result.Success)
                {
                    Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "Raised license alarm {0} with severity {1}", alarmdata.AlarmId, alarmdata.Severity);
                    this.state.Severity = alarmdata.Severity;
                    return;
                }
            }
            else
            {
                Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "Raising license alarm failed, no alarm server.");
            }
        }

        /// <summary>
        /// Every licence alarm uses the same code, texts from AlarmTexts and the all-nodes address;
        /// only severity and id vary. The 22 here matches the group number in the AlarmTexts keys.
        /// </summary>
        private static AlarmData CreateAlarmData(AlarmSeverity severity, ulong alarmId)
        {
            var alarmCode = AlarmCodes.LicenseAlarm;
            return new AlarmData(new AlarmCode(22, (int)alarmCode), severity, AlarmTexts.GetMessage(alarmCode), AlarmTexts.GetText(alarmCode), AlarmTexts.GetHelp(alarmCode))
                   {
                       AlarmType = AlarmType.License,
                       ElementAddress = AllNodesAddress.CreateAllNodesAddress(),
                       AlarmId = alarmId
                   };
        }

        /// <summary>
        /// The alarm counts as cleared when the call succeeds or result contains code 3; any other
        /// failure keeps AlarmId, so a later Clear retries. With a server but no open alarm,
        /// nothing happens.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                if (this.AlarmServer != null)
                {
                    if (this.state.AlarmId.HasValue)
                    {
                        MethodResult result;
                        var enumerable = new List<ulong> { this.state.AlarmId.Value };
                        this.AlarmServer.ClearAlarms(enumerable, this.trustedCookie, out result);
                        if (result.Success || result.Contains(3))
                        {
                            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "Cleared connection alarm {0}", this.state.AlarmId);
                            this.state.AlarmId = null;
                            this.state.Severity = AlarmSeverity.None;
                        }
                    }
                }
                else
                {
                    // Without a reachable server the local state is reset anyway, so the next
                    // Raise adds a fresh alarm rather than updating.
                    Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "Clearing license alarm failed, no alarm server.");
                    this.state.AlarmId = null;
                    this.state.Severity = AlarmSeverity.None;
                }
            }
        }
    }
}
