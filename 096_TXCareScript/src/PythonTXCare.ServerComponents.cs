/*
 * Manages optional server components and the voice service wizard settings from script commands.
 * SNMP Northbound, CAR IP and the report engine are each enabled by adding a component and taking
 * a license, disabled by removing it and releasing the license, and configured by writing
 * key/value settings. Each of these steps first looks up the component's endpoint, and a null
 * endpoint means "disabled". Methods that assign a server call's `out result` straight into the
 * caller's `result` replace whatever it held. The counter methods instead read into a local result
 * and copy only its error codes across. The TxStation methods only change properties of an
 * in-memory wizard data handler and never change `result`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IWCF;
using BELROBEX.UserDatabaseAccess;
using EndPoint = BELROBEX.Common.EndPoint;
using VoiceServiceWizardDataHandler = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardDataHandler;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region SNMP Northbound

        #region Component

        /// <summary>
        /// Prints every stored SNMP Northbound setting, or "disabled" when no endpoint exists. A
        /// failed endpoint lookup is reported and ends the method. A failed settings read does not
        /// end it: the settings are replaced with an empty dictionary, so each missing key prints
        /// as an empty value after its label.
        /// </summary>
        internal static void ReportSnmpNorthboundSettings(ref MethodResult result)
        {
            var endPoint = GetSnmpNorthboundEndPoint(ref result);

            // Checked before the null test, because a failed lookup and a disabled service can
            // both return a null endpoint.
            if (!result.Success)
            {
                Report("ReportSnmpNorthboundSettings", result: result);
                return;
            }

            if (endPoint != null)
            {
                // `out result` overwrites the caller's result, so a failed settings read leaves
                // `result` failed even though the report still prints.
                var componentSettings = MasterBootDaemon.GetComponentSettings(endPoint.Id, out result);
                if (!result.Success)
                {
                    componentSettings = new Dictionary<string, string>();
                }

                Console.WriteLine("SNMP Northbound enabled");

                string value;

                // `TryGetValue` sets the out string to null when a key is absent, and string
                // concatenation prints null as nothing, so "IP Address: :" appears when both keys
                // are missing.
                componentSettings.TryGetValue("SnmpIpAddress", out value);
                string snmpPort;
                componentSettings.TryGetValue("SnmpPortNumber", out snmpPort);

                Console.WriteLine("IP Address: " + value + ":" + snmpPort);

                string redundantIpAddress;
                componentSettings.TryGetValue("SnmpRedundantIpAddress", out redundantIpAddress);
                string redundantSnmpPort;
                componentSettings.TryGetValue("SnmpRedundantPortNumber", out redundantSnmpPort);

                Console.WriteLine("Redundant IP Address: " + redundantIpAddress + ":" + redundantSnmpPort);

                string refreshInterval;
                componentSettings.TryGetValue("SnmpRefreshInterval", out refreshInterval);

                Console.WriteLine("Refresh interval: " + refreshInterval);

                string snmpV2Enabled;
                componentSettings.TryGetValue("SnmpV2Enabled", out snmpV2Enabled);

                Console.WriteLine("SNMP V2 enabled: " + snmpV2Enabled);

                string communityString;
                componentSettings.TryGetValue("SnmpCommunity", out communityString);

                Console.WriteLine("Community: " + communityString);

                string snmpV3Enabled;
                componentSettings.TryGetValue("SnmpV3Enabled", out snmpV3Enabled);

                Console.WriteLine("SNMP V3 enabled: " + snmpV3Enabled);

                string authProtocol;
                componentSettings.TryGetValue("SnmpAuthProtocol", out authProtocol);

                Console.WriteLine("Authentication protocol: " + authProtocol);

                string authPassword; componentSettings.TryGetValue("SnmpAuthPassword", out authPassword);

                // Only the length of the decrypted password is shown, as asterisks: a
                // six-character password prints as "******".
                Console.WriteLine("Authentication password: " + new string('*', Encryption.GetDecryptedPassword(authPassword).Length));

                string encrProtocol;
                componentSettings.TryGetValue("SnmpEncrProtocol", out encrProtocol);

                Console.WriteLine("Encryption protocol: " + encrProtocol);

                string encrPassword; componentSettings.TryGetValue("SnmpEncrPassword", out encrPassword);

                Console.WriteLine("Encryption password: " + new string('*', Encryption.GetDecryptedPassword(encrPassword).Length));

                string managersString;
                componentSettings.TryGetValue("SnmpManagers", out managersString);
                // The managers value is one serialized string that is turned back into (IP
                // address, port) tuples; `AddSnmpNorthboundManager` writes it with the matching
                // serializer.
                var managers = BELROBEX.ConfigurationDatabaseAccess.AppSettings.ComponentSettings.DeserializeManagers(managersString);

                Console.WriteLine("Managers:");
                foreach (var manager in managers) Console.WriteLine(string.Format("\t{0}:{1}", manager.Item1, manager.Item2));

                string heartbeatEnabled;
                componentSettings.TryGetValue("SnmpHeartbeatEnabled", out heartbeatEnabled);

                Console.WriteLine("Heartbeat enabled: " + heartbeatEnabled);
            }
            else
                Console.WriteLine("SNMP Northbound disabled");
        }

        /// <summary>
        /// Adds the component only when the lookup succeeded and found no endpoint, so enabling an
        /// already enabled service changes nothing and just reports.
        /// </summary>
        internal static void EnableSnmpNorthbound(ref MethodResult result)
        {
            var endPoint = GetSnmpNorthboundEndPoint(ref result);

            if (result.Success &&
                endPoint == null)
            {
                // The license is consumed only after the component was added. If the license call
                // fails, the component stays added and `result` carries the license error.
                MasterBootDaemon.AddComponent(1, ComponentType.SN, out result);

                if (result.Success)
                    LicenseManager.ConsumeLicense(LicenseType.SnmpNorthbound, null, true, Context.Cookie, out result);
            }

            Report("EnableSnmpNorthbound", result: result);
        }

        /// <summary>
        /// The reverse of `EnableSnmpNorthbound`: the component is removed first, and the license
        /// is released only if the removal succeeded. If no endpoint exists, nothing is called.
        /// </summary>
        internal static void DisableSnmpNorthbound(ref MethodResult result)
        {
            var endPoint = GetSnmpNorthboundEndPoint(ref result);

            if (result.Success &&
                endPoint != null)
            {
                // `endPoint.Id` identifies the component instance to remove; it is the same id
                // used for reading and writing its settings.
                MasterBootDaemon.RemoveComponent(endPoint.Id, out result);

                if (result.Success)
                    LicenseManager.ReleaseLicense(LicenseType.SnmpNorthbound, null, Context.Cookie, out result);
            }

            Report("DisableSnmpNorthbound", result: result);
        }

        internal static void SetSnmpNorthboundAddress(IPAddress ipAddress, int portNumber, ref MethodResult result)
        {
            // The range check runs before any service call, so an out-of-range port throws without
            // touching stored settings: -1 throws, while 0 is accepted.
            if (portNumber < 0.0  || portNumber > PortNumberRangeMaximum)
                throw new ArgumentException(string.Format("The port number cannot be smaller than {0} or bigger than {1}.", 0.0, PortNumberRangeMaximum));

            // Writes the address and port together as strings in one settings call. This throws if
            // the service is not enabled; see `SetSnmpNorthboundComponentSettings`.
            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpIpAddress", ipAddress.ToString() },
                { "SnmpPortNumber", portNumber.ToString() }
            }, ref result);

            Report("SetSnmpNorthboundAddress", new []{ ipAddress.ToString(), portNumber.ToString() }, result);
        }

        /// <summary>
        /// Same checks and flow as `SetSnmpNorthboundAddress`, but it writes the redundant address
        /// keys that `ReportSnmpNorthboundSettings` prints on the "Redundant IP Address" line.
        /// </summary>
        internal static void SetSnmpNorthboundRedundantAddress(IPAddress ipAddress, int portNumber, ref MethodResult result)
        {
            if (portNumber < 0.0 || portNumber > PortNumberRangeMaximum)
                throw new ArgumentException(string.Format("The port number cannot be smaller than {0} or bigger than {1}.", 0.0, PortNumberRangeMaximum));

            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpRedundantIpAddress", ipAddress.ToString() },
                { "SnmpRedundantPortNumber", portNumber.ToString() }
            }, ref result);

            Report("SetSnmpNorthboundRedundantAddress", new[] { ipAddress.ToString(), portNumber.ToString() }, result);
        }

        internal static void SetSnmpNorthboundRefreshInterval(double refreshInterval, ref MethodResult result)
        {
            // The lower bound is 1.0, so 0.5 throws, while 1.0 and the configured maximum are both
            // accepted.
            if (refreshInterval < 1.0 || refreshInterval > RefreshIntervalRangeMaximum)
                throw new ArgumentException(string.Format("The refresh interval cannot be smaller than {0} or bigger than {1}.", 1.0, RefreshIntervalRangeMaximum));

            // The invariant culture makes 2.5 always stored as "2.5", never "2,5", whatever the
            // machine's locale.
            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpRefreshInterval", refreshInterval.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            }, ref result);

            Report("SetSnmpNorthboundRefreshInterval", new[] { refreshInterval.ToString(System.Globalization.CultureInfo.InvariantCulture) }, result);
        }

        /// <summary>
        /// `bool.ToString()` stores "True" or "False". The community string is stored as given and
        /// also passed to `Report` as given.
        /// </summary>
        internal static void SetSnmpNorthboundV2Settings(bool enabled, string community, ref MethodResult result)
        {
            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpV2Enabled", enabled.ToString() },
                { "SnmpCommunity", community }
            }, ref result);

            Report("SetSnmpNorthboundV2Settings", new[] { enabled.ToString(), community }, result);
        }

        /// <summary>
        /// Stores the user and the admin credential sets in one write. The four passwords are
        /// encrypted before storing, and the protocols are stored as their enum names.
        /// </summary>
        internal static void SetSnmpNorthboundV3Settings(bool enabled, 
            AuthenticationProtocol authProtocol, string authPassword, PrivacyProtocol encrProtocol, string encrPassword,
            AuthenticationProtocol authProtocolAdmin, string authPasswordAdmin, PrivacyProtocol encrProtocolAdmin, string encrPasswordAdmin, ref MethodResult result)
        {
            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpV3Enabled", enabled.ToString() },
                { "SnmpAuthProtocol", authProtocol.ToString() },
                { "SnmpAuthPassword", Encryption.GetEncryptedPassword(authPassword) },
                { "SnmpEncrProtocol", encrProtocol.ToString() },
                { "SnmpEncrPassword", Encryption.GetEncryptedPassword(encrPassword) },
                { "SnmpAuthProtocolAdmin", authProtocolAdmin.ToString() },
                { "SnmpAuthPasswordAdmin", Encryption.GetEncryptedPassword(authPasswordAdmin) },
                { "SnmpEncrProtocolAdmin", encrProtocolAdmin.ToString() },
                { "SnmpEncrPasswordAdmin", Encryption.GetEncryptedPassword(encrPasswordAdmin) }
            }, ref result);

            // Only the non-admin values go to `Report`, with both passwords replaced by "******".
            // The admin set is not passed to `Report` at all.
            Report("SetSnmpNorthboundV3Settings", new[]
            {
                enabled.ToString(),
                authProtocol.ToString(), "******", encrProtocol.ToString(), "******"
            }, result);
        }

        /// <summary>
        /// Appends one (IP, port) pair to the stored manager list and writes the whole list back.
        /// The list starts empty and is loaded only when the endpoint exists and the managers key
        /// is present. No duplicate check is made, so the same pair can be stored twice.
        /// </summary>
        internal static void AddSnmpNorthboundManager(IPAddress ipAddress, int portNumber, ref MethodResult result)
        {
            var managers = new List<Tuple<IPAddress, int>>();
            var endPoint = GetSnmpNorthboundEndPoint(ref result);
            if (result.Success &&
                endPoint != null)
            {
                var componentSettings = MasterBootDaemon.GetComponentSettings(endPoint.Id, out result);
                if (!result.Success)
                {
                    componentSettings = new Dictionary<string, string>();
                }

                string managerString;
                // When the key is absent, the limit check is skipped and the list holds just the
                // new manager.
                if (componentSettings.TryGetValue("SnmpManagers", out managerString))
                {
                    managers = BELROBEX.ConfigurationDatabaseAccess.AppSettings.ComponentSettings.DeserializeManagers(managerString);
                    // The limit is checked before adding, so with a maximum of 4, a fourth manager
                    // is accepted and a fifth throws. The stored list is left unchanged when it
                    // throws.
                    if (managers.Count >= MaximumNumberManagers)
                        throw new InvalidOperationException("You already have the maximum amount of managers. Please clear the list of managers first.");
                }
            }

            var manager = new Tuple<IPAddress, int>(ipAddress, portNumber);

            // If no endpoint was found, the list stays empty here, and the following settings
            // write throws because the service is not enabled.
            managers.Add(manager);

            // The full serialized list replaces the stored value under the single managers key.
            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpManagers", BELROBEX.ConfigurationDatabaseAccess.AppSettings.ComponentSettings.SerializeManagers(managers) }
            }, ref result);

            Report("AddSnmpNorthboundManager", new[] { manager.Item1.ToString(), manager.Item2.ToString() }, result);
        }

        /// <summary>
        /// Clearing stores an empty string under the managers key rather than removing the key.
        /// </summary>
        internal static void ClearSnmpNorthboundManagers(ref MethodResult result)
        {
            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpManagers", string.Empty }
            }, ref result);

            Report("ClearSnmpNorthboundManagers", result: result);
        }

        /// <summary>
        /// Stores "True" under the heartbeat key. `DisableSnmpNorthboundHeartbeat` stores "False"
        /// under the same key.
        /// </summary>
        internal static void EnableSnmpNorthboundHeartbeat(ref MethodResult result)
        {
            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpHeartbeatEnabled", true.ToString() }
            }, ref result);

            Report("EnableSnmpNorthboundHeartbeat", result: result);
        }

        internal static void DisableSnmpNorthboundHeartbeat(ref MethodResult result)
        {
            SetSnmpNorthboundComponentSettings(new Dictionary<string, string>
            {
                { "SnmpHeartbeatEnabled", false.ToString() }
            }, ref result);

            Report("DisableSnmpNorthboundHeartbeat", result: result);
        }

        #endregion

        #region Counters

        /// <summary>
        /// Prints each configured counter's full identifier and extra data, or a notice when the
        /// list is empty.
        /// </summary>
        internal static void ReportSnmpCounters(ref MethodResult result)
        {
            MethodResult countersResult;
            // A failed read is passed on to result and nothing is printed.
            var counters = SNMPNorthbound.GetAllCounters(Context.Cookie, out countersResult);
            if (!countersResult.Success)
            {
                result.AddErrorCodes(countersResult);
                return;
            }

            // An empty list is not an error; the notice is printed and `result` is left as it was.
            if (counters.Count == 0)
            {
                Console.WriteLine("No counters added to the SNMP Northbound service.");
                return;
            }

            Console.WriteLine("SNMP Northbound counters");

            foreach (var counter in counters)
            {
                Console.WriteLine(string.Format("{0} (Extra Data: {1})", counter.FullPropertyIdentifier, counter.ExtraData));
            }
        }

        /// <summary>
        /// Returns the counter list without printing; the service's result replaces the caller's
        /// `result`.
        /// </summary>
        internal static List<CounterData> GetSnmpCounters(out MethodResult result)
        {
            return SNMPNorthbound.GetAllCounters(Context.Cookie, out result);
        }

        /// <summary>
        /// The three `AddSnmpCounter` overloads differ only in how the property is identified: by
        /// name alone, by name plus row index, or by table, name and row index. Each builds one
        /// counter, sends it as a one-element list, appends any error codes to `result`, and always
        /// calls `Report`.
        /// </summary>
        internal static void AddSnmpCounter(Address address, string propertyName, string extraData, ref MethodResult result)
        {
            // The counter is the card `address` plus the property identifier, along with the
            // caller's extra data.
            var counter = new CounterData(new FullPropertyIdentifier(address, new PropertyIdentifier(propertyName)), extraData);

            MethodResult methodResult;
            SNMPNorthbound.AddCounters(new List<CounterData> { counter }, Context.Cookie, out methodResult);
            // Errors are added rather than assigned, so earlier errors in `result` are kept.
            if (!methodResult.Success) result.AddErrorCodes(methodResult);
            Report("AddSnmpCounter", result: result);
        }

        /// <summary>
        /// Row-indexed variant: the same property name with a different `rowIndex` identifies a
        /// different counter.
        /// </summary>
        internal static void AddSnmpCounter(Address address, string propertyName, string rowIndex, string extraData, ref MethodResult result)
        {
            var counter = new CounterData(new FullPropertyIdentifier(address, new PropertyIdentifier(propertyName, rowIndex)), extraData);

            MethodResult methodResult;
            SNMPNorthbound.AddCounters(new List<CounterData> { counter }, Context.Cookie, out methodResult);
            if (!methodResult.Success) result.AddErrorCodes(methodResult);
            Report("AddSnmpCounter", result: result);
        }

        /// <summary>
        /// Table-qualified variant. The argument order to `PropertyIdentifier` is table, property,
        /// row.
        /// </summary>
        internal static void AddSnmpCounter(Address address, string tableName, string propertyName, string rowIndex, string extraData, ref MethodResult result)
        {
            var counter = new CounterData(new FullPropertyIdentifier(address, new PropertyIdentifier(tableName, propertyName, rowIndex)), extraData);

            MethodResult methodResult;
            SNMPNorthbound.AddCounters(new List<CounterData> { counter }, Context.Cookie, out methodResult);
            if (!methodResult.Success) result.AddErrorCodes(methodResult);
            Report("AddSnmpCounter", result: result);
        }

        /// <summary>
        /// The `RemoveSnmpCounter` overloads mirror the `AddSnmpCounter` identifier forms. They
        /// build the counter without extra data, so only the full property identifier is sent for
        /// removal.
        /// </summary>
        internal static void RemoveSnmpCounter(Address address, string propertyName, ref MethodResult result)
        {
            var counter = new CounterData(new FullPropertyIdentifier(address, new PropertyIdentifier(propertyName)));

            MethodResult methodResult;
            SNMPNorthbound.RemoveCounters(new List<CounterData> { counter }, Context.Cookie, out methodResult);
            if (!methodResult.Success) result.AddErrorCodes(methodResult);
            Report("RemoveSnmpCounter", result: result);
        }

        /// <summary>
        /// Row-indexed removal; the row index must match the one used when the counter was added.
        /// </summary>
        internal static void RemoveSnmpCounter(Address address, string propertyName, string rowIndex, ref MethodResult result)
        {
            var counter = new CounterData(new FullPropertyIdentifier(address, new PropertyIdentifier(propertyName, rowIndex)));

            MethodResult methodResult;
            SNMPNorthbound.RemoveCounters(new List<CounterData> { counter }, Context.Cookie, out methodResult);
            if (!methodResult.Success) result.AddErrorCodes(methodResult);
            Report("RemoveSnmpCounter", result: result);
        }

        /// <summary>
        /// Table-qualified removal, with the same argument order to `PropertyIdentifier` as the
        /// matching add overload.
        /// </summary>
        internal static void RemoveSnmpCounter(Address address, string tableName, string propertyName, string rowIndex, ref MethodResult result)
        {
            var counter = new CounterData(new FullPropertyIdentifier(address, new PropertyIdentifier(tableName, propertyName, rowIndex)));

            MethodResult methodResult;
            SNMPNorthbound.RemoveCounters(new List<CounterData> { counter }, Context.Cookie, out methodResult);
            if (!methodResult.Success) result.AddErrorCodes(methodResult);
            Report("RemoveSnmpCounter", result: result);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Shared writer for every SNMP Northbound setter. Only the keys in `componentSettings` are
        /// sent, and the write's result replaces the caller's `result`.
        /// </summary>
        internal static void SetSnmpNorthboundComponentSettings(Dictionary<string, string> componentSettings, ref MethodResult result)
        {
            var endPoint = GetSnmpNorthboundEndPoint(ref result);

            // A failed endpoint lookup returns quietly with the error in `result`, without
            // throwing or writing.
            if (!result.Success)
                return;

            // A missing endpoint means the service is disabled. Writing is then refused with an
            // exception, so setters must run after `EnableSnmpNorthbound`.
            if (endPoint != null)
                MasterBootDaemon.AddOrUpdateComponentSettings(endPoint.Id, componentSettings, out result);
            else
                throw new InvalidOperationException("Error trying to configure the SNMP Northbound service. The service is not enabled.");
        }
        #endregion

        #endregion

        #region CAR IP Service

        #region Helpers

        /// <summary>
        /// Finds the configured CI component among all configured components. It returns null both
        /// when none exists and when the component query fails. Only a failure adds error codes to
        /// `result`, so callers must check `result.Success` to tell the two cases apart.
        /// </summary>
        private static EndPoint GetCarIpEndPoint(ref MethodResult result)
        {
            EndPoint carIpEndPoint = null;
            MethodResult componentsResult;
            var endPoints = MasterBootDaemon.GetConfiguredComponents(out componentsResult);

            if (componentsResult.Success)
            {
                // `SingleOrDefault` throws `InvalidOperationException` if more than one CI
                // component is configured.
                carIpEndPoint = endPoints.SingleOrDefault(ep => ep.ComponentType == ComponentType.CI);
            }
            else
            {
                // Error codes are appended, not assigned, so earlier errors in `result` survive.
                result.AddErrorCodes(componentsResult);
            }

            return carIpEndPoint;
        }

        #endregion

        #region Component

        /// <summary>
        /// Prints and returns whether the CI endpoint exists. A failed lookup also prints False,
        /// with the error left in `result`.
        /// </summary>
        internal static bool IsCarIpEnabled(ref MethodResult result)
        {
            var enabled = GetCarIpEndPoint(ref result) != null;
            Console.WriteLine(string.Format("IsCarIpEnabled: {0}", enabled));
            return enabled;
        }

        /// <summary>
        /// A failed lookup is reported; otherwise only the enabled or disabled state is printed,
        /// since no CI settings are read here.
        /// </summary>
        internal static void ReportCarIpSettings(ref MethodResult result)
        {
            var endPoint = GetCarIpEndPoint(ref result);

            if (!result.Success)
            {
                Report("ReportCarIpSettings", result: result);
                return;
            }

            if (endPoint != null)
            {
                Console.WriteLine("CAR IP enabled");
            }
            else
                Console.WriteLine("CAR IP disabled");
        }

        /// <summary>
        /// Same order as `EnableSnmpNorthbound`: the component is added only when none exists, and
        /// the CarIp license is consumed only after the add succeeds.
        /// </summary>
        internal static void EnableCarIp(ref MethodResult result)
        {
            var endPoint = GetCarIpEndPoint(ref result);

            if (result.Success &&
                endPoint == null)
            {
                MasterBootDaemon.AddComponent(1, ComponentType.CI, out result);

                if (result.Success)
                    LicenseManager.ConsumeLicense(LicenseType.CarIp, null, true, Context.Cookie, out result);
            }

            Report("EnableCarIp", result: result);
        }

        /// <summary>
        /// Removes the CI component and, only on success, releases the CarIp license. It does
        /// nothing beyond reporting when no endpoint exists.
        /// </summary>
        internal static void DisableCarIp(ref MethodResult result)
        {
            var endPoint = GetCarIpEndPoint(ref result);

            if (result.Success &&
                endPoint != null)
            {
                MasterBootDaemon.RemoveComponent(endPoint.Id, out result);

                if (result.Success)
                    LicenseManager.ReleaseLicense(LicenseType.CarIp, null, Context.Cookie, out result);
            }

            Report("DisableCarIp", result: result);
        }

        /// <summary>
        /// Writes CI settings, returning quietly on a failed lookup and throwing when the service
        /// is not enabled, like `SetSnmpNorthboundComponentSettings`.
        /// </summary>
        internal static void SetCarIpComponentSettings(Dictionary<string, string> componentSettings, ref MethodResult result)
        {
            var endPoint = GetCarIpEndPoint(ref result);

            if (!result.Success)
                return;

            if (endPoint != null)
                MasterBootDaemon.AddOrUpdateComponentSettings(endPoint.Id, componentSettings, out result);
            else
                throw new InvalidOperationException("Error trying to configure the CAR IP service. The service is not enabled.");
        }
        #endregion

        #endregion

        #region Report Engine

        #region Helpers

        /// <summary>
        /// Same lookup as `GetCarIpEndPoint`, but it selects the REP component, with the same
        /// null-on-failure behaviour and the same exception if more than one REP component exists.
        /// </summary>
        private static EndPoint GetReportEngineEndPoint(ref MethodResult result)
        {
            EndPoint reportEngineEndPoint = null;
            MethodResult componentsResult;
            var endPoints = MasterBootDaemon.GetConfiguredComponents(out componentsResult);

            if (componentsResult.Success)
            {
                reportEngineEndPoint = endPoints.SingleOrDefault(ep => ep.ComponentType == ComponentType.REP);
            }
            else
            {
                result.AddErrorCodes(componentsResult);
            }

            return reportEngineEndPoint;
        }

        #endregion

        #region Component

        /// <summary>
        /// Prints and returns whether the REP endpoint exists; a failed lookup prints False.
        /// </summary>
        internal static bool IsReportEngineEnabled(ref MethodResult result)
        {
            var enabled = GetReportEngineEndPoint(ref result) != null;
            Console.WriteLine(string.Format("IsReportEngineEnabled: {0}", enabled));
            return enabled;
        }

        /// <summary>
        /// Reports a failed lookup, or else prints only whether the report engine is enabled.
        /// </summary>
        internal static void ReportReportEngineSettings(ref MethodResult result)
        {
            var endPoint = GetReportEngineEndPoint(ref result);

            if (!result.Success)
            {
                Report("ReportReportEngineSettings", result: result);
                return;
            }

            if (endPoint != null)
            {
                Console.WriteLine("ReportEngine enabled");
            }
            else
                Console.WriteLine("ReportEngine disabled");
        }

        /// <summary>
        /// The component is added first, and the ReportingEngine license is consumed only if that
        /// add succeeded.
        /// </summary>
        internal static void EnableReportEngine(ref MethodResult result)
        {
            var endPoint = GetReportEngineEndPoint(ref result);

            if (result.Success &&
                endPoint == null)
            {
                MasterBootDaemon.AddComponent(1, ComponentType.REP, out result);

                if (result.Success)
                    LicenseManager.ConsumeLicense(LicenseType.ReportingEngine, null, true, Context.Cookie, out result);
            }

            Report("EnableReportEngine", result: result);
        }

        /// <summary>
        /// The component is removed first, and the ReportingEngine license is released only if that
        /// removal succeeded.
        /// </summary>
        internal static void DisableReportEngine(ref MethodResult result)
        {
            var endPoint = GetReportEngineEndPoint(ref result);

            if (result.Success &&
                endPoint != null)
            {
                MasterBootDaemon.RemoveComponent(endPoint.Id, out result);

                if (result.Success)
                    LicenseManager.ReleaseLicense(LicenseType.ReportingEngine, null, Context.Cookie, out result);
            }

            Report("DisableReportEngine", result: result);
        }

        /// <summary>
        /// Writes report engine settings; throws when the service is not enabled.
        /// </summary>
        internal static void SetReportEngineComponentSettings(Dictionary<string, string> componentSettings, ref MethodResult result)
        {
            var endPoint = GetReportEngineEndPoint(ref result);

            if (!result.Success)
                return;

            if (endPoint != null)
                MasterBootDaemon.AddOrUpdateComponentSettings(endPoint.Id, componentSettings, out result);
            else
                throw new InvalidOperationException("Error trying to configure the ReportEngine service. The service is not enabled.");
        }
        #endregion

        #endregion

        #region Generic devices

        /// <summary>
        /// Passes straight through to the boot daemon, and its result replaces the caller's.
        /// </summary>
        internal static void GenerateGenericDevices(out MethodResult result)
        {
            MasterBootDaemon.GenerateGenericDevices(out result);
        }

        #endregion

        #region TxStation

        /// <summary>
        /// Script-facing entry points: each converts its string arguments inside the lambda given
        /// to `Try` and calls the typed overload of the same name with the lambda's `result`. A
        /// conversion failure therefore happens within the `Try` call.
        /// </summary>
        public static void SetServiceMode(string mode)
        {
            Try(result =>
            {
                SetServiceMode(GetEnum<BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode>(mode), ref result);
            });
        }

        public static void SetDhcpIpConfiguration(string enabled)
        {
            Try(result =>
            {
                SetDhcpIpConfiguration(GetBool(enabled), ref result);
            });
        }

        public static void SetRoutableConfiguration(string enabled, string ip)
        {
            Try(result =>
            {
                SetRoutableConfiguration(GetBool(enabled), GetIpAddress(ip), ref result);
            });
        }

        public static void SetModulesNetworkMask(string mask)
        {
            Try(result =>
            {
                SetModulesNetworkMask(GetIpAddress(mask), ref result);
            });
        }

        public static void SetModuleIpAddress(string cardAddress, string ip)
        {
            Try(result =>
            {
                SetModuleIpAddress(GetCardAddress(cardAddress), GetIpAddress(ip), ref result);
            });
        }

        public static void SetEthernetPortQos(string portAddress, string voiceChannels, string userBandwidth, string userBurstSize)
        {
            Try(result =>
            {
                SetEthernetPortQos(GetPortAddress(portAddress), GetInt(voiceChannels), GetIntOptional(userBandwidth), GetIntOptional(userBurstSize), ref result);
            });
        }

        public static void SetEthernetAverageFrameSize(string avgFramesize)
        {
            Try(result =>
            {
                SetEthernetAverageFrameSize(GetInt(avgFramesize), ref result);
            });
        }

        /// <summary>
        /// Sets the mode that the other TxStation setters check: DHCP, routable and frame-size
        /// changes are skipped in ServerLess mode. Setting the mode first keeps later calls from
        /// being ignored.
        /// </summary>
        internal static void SetServiceMode(BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode mode, ref MethodResult result)
        {
            GetDataHandlerOfType<VoiceServiceWizardDataHandler>().SelectedMode = mode;
            Report("SetServiceMode", new []{mode.ToString()}, result);
        }

        /// <summary>
        /// In ServerLess mode, the DHCP flag is left unchanged and a warning is printed; `Report`
        /// is still called with the requested value.
        /// </summary>
        internal static void SetDhcpIpConfiguration(bool enabled, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<VoiceServiceWizardDataHandler>();

            if (dataHandler.SelectedMode != BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess)
                dataHandler.UseDhcpIpConfiguration = enabled;
            else
                Console.WriteLine("Warning: SetDhcpIpConfiguration() is not available in ServerLess mode.");

            Report("SetDhcpIpConfiguration", new[] { enabled.ToString() }, result);
        }

        /// <summary>
        /// `IsRoutableService` becomes true only when `enabled` is true and an IP is given. For
        /// example, enabled with a null IP sets it false and leaves the gateway unchanged.
        /// Disabling also keeps the previous gateway address.
        /// </summary>
        internal static void SetRoutableConfiguration(bool enabled, IPAddress ip, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<VoiceServiceWizardDataHandler>();

            if (dataHandler.SelectedMode != BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess)
            {
                dataHandler.IsRoutableService = enabled && ip != null;

                if (enabled && ip != null)
                    dataHandler.GatewayIpAddress = ip;
            }
            else
                Console.WriteLine("Warning: SetRoutableConfiguration() is not available in ServerLess mode.");

            // A null IP is passed to `Report` as null rather than as text.
            Report("SetRoutableConfiguration", new[] { enabled.ToString(), (ip != null) ? ip.ToString() : null }, result);
        }

        /// <summary>
        /// A null mask leaves the current mask unchanged. This setting is applied in every mode,
        /// including ServerLess.
        /// </summary>
        internal static void SetModulesNetworkMask(IPAddress mask, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<VoiceServiceWizardDataHandler>();

            if (mask != null)
                dataHandler.IpAssignmentRangeNetworkMask = mask;

            Report("SetModulesNetworkMask", new[] { (mask != null) ? mask.ToString() : null }, result);
        }

        /// <summary>
        /// Maps a card address to a fixed IP in the handler's assignment dictionary. A null IP
        /// removes the card's entry, and a null card address changes nothing.
        /// </summary>
        internal static void SetModuleIpAddress(Address cardAddress, IPAddress ip, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<VoiceServiceWizardDataHandler>();

            if (cardAddress != null)
            {
                if (ip == null)
                    dataHandler.CardIpAddressAssignmentDictionary.Remove(cardAddress);
                else
                    dataHandler.CardIpAddressAssignmentDictionary[cardAddress] = ip;
            }

            Report("SetModuleIpAddress", new[] { (cardAddress != null) ? cardAddress.ToString() : null, (ip != null) ? ip.ToString() : null }, result);
        }

        /// <summary>
        /// Sets or removes per-port QoS. A null `voiceChannels` removes the port's settings;
        /// otherwise, missing bandwidth and burst values become 0. For example, 4 channels with no
        /// bandwidth stores VoiceChannels 4 and AdditionalUserBandwidth 0.
        /// </summary>
        internal static void SetEthernetPortQos(Address portAddress, int? voiceChannels, int? userBandwidth, int? userBurstSize, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<VoiceServiceWizardDataHandler>();

            if (portAddress != null)
            {
                if (!voiceChannels.HasValue)
                    dataHandler.RemoveEthernetPortQosSettings(portAddress);
                else
                {
                    dataHandler
                        .AddEthernetPortQosSettings(portAddress,
                            new BELROBEX.NetworkConfigurator.VoiceServiceWizard.EthernetPortQosSettings
                            {
                                VoiceChannels = voiceChannels.Value,
                                AdditionalUserBandwidth = userBandwidth ?? 0,
                                AdditionalUserBurstSizeBandwidth = userBurstSize ?? 0
                            });
                }
            }

            // `ToString()` on a nullable without a value gives an empty string, so omitted
            // optional values are reported as "".
            Report("SetEthernetPortQos", new[] { (portAddress != null) ? portAddress.ToString() : null, voiceChannels.ToString(), userBandwidth.ToString(), userBurstSize.ToString() }, result);
        }

        /// <summary>
        /// Sets the average frame size used for additional user bandwidth. It is skipped with a
        /// warning in ServerLess mode, and the requested value is reported either way.
        /// </summary>
        internal static void SetEthernetAverageFrameSize(int avgFramesize, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<VoiceServiceWizardDataHandler>();

            if (dataHandler.SelectedMode != BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess)
                dataHandler.AdditionalUserBandwidthAverageFrameSize = avgFramesize;
            else
                Console.WriteLine("Warning: SetEthernetAverageFrameSize() is not available in ServerLess mode.");

            Report("SetEthernetAverageFrameSize", new[] {avgFramesize.ToString()}, result);
        }

        #endregion
    }
}
