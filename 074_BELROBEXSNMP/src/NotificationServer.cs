/*
 * Receives SNMP traps through one SNMPManager per local trap port and, if enabled, syslog messages
 * through a SysLog listener, and maps each sender IP to a node Address through loggingNodes.
 * Callers must register IP translations (RegisterNodeIpTranslation or UpdateNodeIpTranslation) and
 * trap properties (RegisterTrapProperties) before traffic arrives; otherwise a trap is logged as a
 * warning and dropped. A trap for a registered address is routed by its OID to the ITrapProperty
 * objects that were registered for that address. A syslog message goes to the log server, and if
 * it is severe enough and its node is known it also raises an alarm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;

namespace BELROBEX.SNMP
{
    /// <summary>
    /// A server for administering SNMP trap notifications
    /// Incoming notifications are logged to BELROBEX/NMS event log via IWCFLogServer.
    /// MIB records defined by <see cref="ITrapOidRegistrationOwner.TrapOidRegistration"/> are updated with information from the traps.
    /// </summary>
    public class NotificationServer : IDisposable
    {
        public const Int32 LOCAL_EM_SNMP_TRAP_PORT = 6021;
        public const Int32 LOCAL_IM_SNMP_TRAP_PORT = 6022;
        public const Int32 REMOTE_BACKUPCARD_EM_TRAP_PORT = 22021;
        public const Int32 REMOTE_BACKUPCARD_IM_TRAP_PORT = 22022;
        private INetworkElement root;
        /// <summary>
        /// Keyed by local trap port, with at most one manager per port. Dispose sets this to null.
        /// </summary>
        private ThreadsafeDictionary<Int32, SNMPManager> snmpManagers = new ThreadsafeDictionary<Int32, SNMPManager>();
        /// <summary>
        /// Maps a sender IP string to a node address. Both registration methods call RemoveAllNames
        /// before storing, so these keys and those in trappedProperties are stored in the same
        /// form.
        /// </summary>
        private readonly ThreadsafeDictionary<String, Address> loggingNodes = new ThreadsafeDictionary<String, Address>();
        /// <summary>
        /// For each element address, maps an OID (or OID prefix) to the properties that a trap with
        /// that OID updates.
        /// </summary>
        private readonly ThreadsafeDictionary<Address, ThreadsafeDictionary<String, ThreadsafeList<ITrapProperty>>> trappedProperties = new ThreadsafeDictionary<Address, ThreadsafeDictionary<string, ThreadsafeList<ITrapProperty>>>();
        private readonly ICollection<String> ignoredOids;
        private SysLog sysLog;
        private int componentId;
        private BELROBEX.Common.Cookie cookie;
        private IWCFAlarmServer alarmServerClient;
        private IWCFLogServer logServerClient;

        public NotificationServer(int componentId, bool activateSysLog, IWCFAlarmServer alarmServerClient, IWCFLogServer logServerClient, ICollection<String> ignoredOids, INetworkElement root)
        {
            this.componentId = componentId;
            // This single admin, trusted cookie is sent with every log-event and alarm call.
            cookie = new BELROBEX.Common.Cookie { IsAdmin = true, IsTrusted = true };
            this.alarmServerClient = alarmServerClient;
            this.logServerClient = logServerClient;
            if (activateSysLog)
            {
                sysLog = new SysLog();
                // MessageReceived is called for each syslog message received on the literal port
                // 6020.
                sysLog.StartListening(MessageReceived, 6020);
            }
            this.ignoredOids = ignoredOids;
            this.root = root;
        }

        public void StartListening(Int32 localSNMPTrapPort)
        {
            // The lock makes the check and the add one step, so two concurrent calls for the same
            // port cannot both create a manager. A repeated call for the same port does nothing.
            lock (snmpManagers)
            {
                if (snmpManagers.ContainsKey(localSNMPTrapPort))
                {
                    return;
                }

                Logging.Write(KnownTracer.SNMP, TracingLevel.Information, "Start SNMPManager for NotificationServer");
                snmpManagers.Add(localSNMPTrapPort, new SNMPManager(localSNMPTrapPort, TrapReceived));
            }
        }

        public void Addv3TrapUser(Int32 localSNMPTrapPort, Byte[] engineId, SNMPSecurityParameters securityParameters)
        {
            // If StartListening has not yet been called for this port, the user is silently not
            // added.
            if (snmpManagers.ContainsKey(localSNMPTrapPort))
            {
                snmpManagers[localSNMPTrapPort].Addv3TrapUser(engineId, securityParameters);
            }
        }

        public void Removev3TrapUser(Int32 localSNMPTrapPort, Byte[] engineId)
        {
            if (snmpManagers.ContainsKey(localSNMPTrapPort))
            {
                snmpManagers[localSNMPTrapPort].Removev3TrapUser(engineId);
            }
        }

        private void TrapReceived(IPEndPoint ipAddress, string contextName, string oid, object value)
        {
            // A trap whose sender port equals either backup-card port is dropped before any
            // lookup.
            if (ipAddress.Port == REMOTE_BACKUPCARD_EM_TRAP_PORT || ipAddress.Port == REMOTE_BACKUPCARD_IM_TRAP_PORT)
            {
                return;
            }
            // Only the IP part of the endpoint is used, so senders on different ports of the same
            // host resolve to the same node.
            var nodeAddress = ResolveNodeIp(ipAddress.Address.ToString());
            if (nodeAddress == null)
            {
                Logging.Write(KnownTracer.SNMP, TracingLevel.Warning, "Received a trap for node with IP {0} but this node was not registered", ipAddress);
                return;
            }

            if (!string.IsNullOrEmpty(contextName))
            {
                // A context such as "IFM2" becomes card index 1, and the trap is then routed to
                // that card's address. If the text left after removing "IFM" is not numeric,
                // Convert.ToInt32 throws.
                if (contextName.Contains("IFM"))
                {
                    //*** Converting string 1 (IFM1) to integer 0 (First IFM) ***/
                    var ifmCard = Convert.ToInt32(contextName.Replace("IFM", "")) - 1;
                    nodeAddress = Address.CreateCardAddress(nodeAddress, ifmCard);
                }
                else
                {
                    // Any other non-empty context name is rejected. An empty or null context
                    // routes the trap to the node itself.
                    Logging.Write(KnownTracer.SNMP, TracingLevel.Error, "Received a trap or node with IP {0} with an incorrect contextName : {1}", ipAddress, contextName);
                    return;
                }
            }

            var methodResult = MethodResult.OK;
            var correctElementAddress = nodeAddress;
            // The element lookup only supplies the address shown in log messages. Routing still
            // uses nodeAddress, and if the lookup fails the log falls back to nodeAddress.
            var element = root.GetElement<INetworkElement>(nodeAddress, ref methodResult);
            if (methodResult.Success)
            {
                correctElementAddress = element.GetElementAddress();
            }

            ThreadsafeDictionary<String, ThreadsafeList<ITrapProperty>> propertyDictionary;
            if (!trappedProperties.TryGetValue(nodeAddress, out propertyDictionary))
            {
                Logging.Write(KnownTracer.SNMP, TracingLevel.Warning, "Received a trap for element {0} but this element was not registered for traps", correctElementAddress);
                return;
            }

            ThreadsafeList<ITrapProperty> properties;
            // An exact OID match updates every property in the list, each with an empty sub-index.
            if (propertyDictionary.TryGetValue(oid, out properties))
            {
                foreach (ITrapProperty property in properties)
                {
                    Logging.Write(KnownTracer.SNMP, TracingLevel.Debug, "Updating property {0} on element {1} for trap with OID {2}", property, correctElementAddress, oid);
                    property.UpdateSnmpValue(value, "");
                }
            }
            else
            {
                // Ignored prefixes are checked only when there is no exact match, so an exact
                // registration still takes effect even if it falls under an ignored prefix.
                if (ignoredOids.Any(x => oid.StartsWith(x)))
                {
                    return;
                }

                foreach (var item in propertyDictionary)
                {
                    if (oid.StartsWith(item.Key))
                    {
                        var subIndex = oid.Substring(item.Key.Length);
                        foreach (var iTrapProperty in item.Value)
                        {
                            Logging.Write(KnownTracer.SNMP, TracingLevel.Debug, "Updating property {0} on element {1} for trap with OID {2} (entry was {3})", iTrapProperty, correctElementAddress, oid, item.Key);
                            iTrapProperty.UpdateSnmpValue(value, subIndex);
                        }

                        // break and stop searching to prevent updating more than once
                        break;
                    }
                }

                // This warning is logged whether or not a prefix entry matched.
                Logging.Write(KnownTracer.SNMP, TracingLevel.Warning, "Received a trap for OID {0} on element {1} but this OID was not registered. Trying entries whose OID starts with current one", oid, correctElementAddress);
            }
        }

        #region SysLogMessage
        private void MessageReceived(SysLogMessage message)
        {
            var methodResult = MethodResult.OK;
            // If the sender IP is not registered, nodeAddress is null. The log event is still
            // sent, but no alarm is raised.
            var nodeAddress = ResolveNodeIp(((IPEndPoint) message.Source).Address.ToString());
            var element = root.GetElement<INetworkElement>(nodeAddress, ref methodResult);
            if (methodResult.Success)
            {
                nodeAddress = element.GetElementAddress();
            }

            // Passing a null char array makes TrimEnd remove trailing whitespace.
            var stripped = message.Message.TrimEnd((Char[]) null);
            // Text before the first "MELREMEX" is dropped and every "MELREMEX" becomes "OPS", e.g. "x MELREMEX
            // up" becomes "OPS up".
            stripped = stripped.Contains("MELREMEX") ? stripped.Substring(stripped.IndexOf("MELREMEX")).Replace("MELREMEX", "OPS") : stripped;
            var line = $"{nodeAddress} ({message.Source}) [{message.Priority.Severity}] - {stripped}";
            Logging.Write(KnownTracer.SNMP, TracingLevel.Debug, message.ToString());
            Logging.Write(KnownTracer.SNMP, TracingLevel.Information, line);

            // The call's methodResult is written but never checked, so a failure to log does not
            // stop the alarm step.
            logServerClient.AddLogEvent(cookie.SessionId, new WCFLogEvent(nodeAddress, LogEventCode.SysLog, stripped), cookie, out methodResult);

            // An alarm is raised only for severities that compare at or below Error, and only when
            // the sender resolved to a node.
            if (message.Priority.Severity <= SysLogSeverity.Error && nodeAddress != null)
            {
                var alarmData = new AlarmData(new AlarmCode(Compound.EventRelay, ManagedEvents.SystemLog),
                                              this.GetAlarmSeverity(message.Priority.Severity),
                                              stripped,
                                              string.Empty,
                                              string.Empty)
                                    {
                                        ElementAddress = nodeAddress,
                                        AutoClear = true
                                    };
                alarmServerClient.AddAlarm(alarmData, cookie, out methodResult);
            }
        }

        private AlarmSeverity GetAlarmSeverity(SysLogSeverity severity)
        {
            // Log Server will overwrite the severity when it parses it anyway, so send something generic
            return AlarmSeverity.None;
        }

        /// <summary>
        /// Returns null for any IP that has not been registered.
        /// </summary>
        private Address ResolveNodeIp(String nodeIpAddress)
        {
            Address address;
            return loggingNodes.TryGetValue(nodeIpAddress, out address) ? address : null;
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            // Returns early only when both conditions hold. With no syslog listener, IsDisposed is
            // already true, so the first call still disposes the managers.
            if (IsDisposed && snmpManagers == null)
            {
                return;
            }

            if (disposing)
            {
                if (snmpManagers != null)
                {
                    foreach (var manager in snmpManagers.Values)
                    {
                        manager.Dispose();
                    }

                    // Nulling the dictionary makes a repeated Dispose skip the manager loop.
                    snmpManagers = null;
                }

                if (sysLog != null)
                {
                    sysLog.Dispose();
                }
            }
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Derived from the syslog listener alone. It is always true when syslog was not activated,
        /// even before Dispose.
        /// </summary>
        public bool IsDisposed
        {
            get { return sysLog == null || sysLog.IsDisposed; }
        }
        #endregion

        public void RegisterNodeIpTranslation(String nodeIp, Address nodeAddress)
        {
            nodeAddress.RemoveAllNames();
            // Registering an IP that is already known overwrites its previous address.
            loggingNodes.AddOrUpdate(nodeIp, nodeAddress);
        }

        /// <summary>
        /// Makes the set of IPs that map to nodeAddress equal to otherIps. For example, existing
        /// {A,B} with otherIps {B,C} adds C and removes A. Null entries are not added. An IP in
        /// otherIps that currently maps to a different node is reassigned to this node.
        /// </summary>
        public void UpdateNodeIpTranslation(Address nodeAddress, IList<String> otherIps)
        {
            nodeAddress.RemoveAllNames();
            var existingIps = this.loggingNodes.Where(kvp => kvp.Value.Equals(nodeAddress)).Select(kvp => kvp.Key).ToList();

            var newIps = otherIps.Except(existingIps).NonNulls().ToList();
            var ipsToRemove = existingIps.Except(otherIps).ToList();

            foreach (var newIp in newIps)
            {
                loggingNodes.AddOrUpdate(newIp, nodeAddress);
            }

            foreach (var ipToRemove in ipsToRemove)
            {
                loggingNodes.Remove(ipToRemove);
            }
        }

        public void RegisterTrapProperties(ITrapOidRegistrationOwner element)
        {
            var address = element.GetElementAddress();
            address.RemoveAllNames();
            // Stores the element's own OidToProperty dictionary and replaces any earlier
            // registration for the same address.
            trappedProperties[address] = element.TrapOidRegistration.OidToProperty;
        }
    }
}
