/*
 * Converts the SNMP manager list between its stored text form and a list of IP address and port
 * pairs, and gathers the string keys used to look up component settings. DeserializeManagers reads
 * the text form and SerializeManagers writes the same slash-separated "ip:port" format back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace BELROBEX.ConfigurationDatabaseAccess.AppSettings
{
    public static class ComponentSettings
    {
        public const string SnmpIpAddressKey = "SnmpIpAddress";

        public const string SnmpPortNumberKey = "SnmpPortNumber";

        public const string SnmpRedundantIpAddressKey = "SnmpRedundantIpAddress";

        public const string SnmpRedundantPortNumberKey = "SnmpRedundantPortNumber";

        public const string SnmpRefreshIntervalKey = "SnmpRefreshInterval";

        public const string SnmpV2EnabledKey = "SnmpV2Enabled";

        public const string SnmpCommunityKey = "SnmpCommunity";

        public const string SnmpV3EnabledKey = "SnmpV3Enabled";

        public const string SnmpAuthProtocolKey = "SnmpAuthProtocol";

        public const string SnmpAuthPasswordKey = "SnmpAuthPassword";

        public const string SnmpEncrProtocolKey = "SnmpEncrProtocol";

        public const string SnmpEncrPasswordKey = "SnmpEncrPassword";

        public const string SnmpAuthProtocolAdminKey = "SnmpAuthProtocolAdmin";

        public const string SnmpAuthPasswordAdminKey = "SnmpAuthPasswordAdmin";

        public const string SnmpEncrProtocolAdminKey = "SnmpEncrProtocolAdmin";

        public const string SnmpEncrPasswordAdminKey = "SnmpEncrPasswordAdmin";

        public const string SnmpHeartbeatEnabledKey = "SnmpHeartbeatEnabled";

        /// <summary>
        /// The value stored under this key is the slash-separated "ip:port" text handled by
        /// DeserializeManagers and SerializeManagers.
        /// </summary>
        public const string SnmpManagersKey = "SnmpManagers";

        /// <summary>
        /// These three keys and the two below have no Key suffix, but they hold setting key names
        /// just like the constants above.
        /// </summary>
        public const string ReportDirectory = "ReportDirectory";

        public const string ReportTemplateDirectory = "ReportTemplateDirectory";

        public const string ScriptingPassword = "ScriptingPassword";

        public const string ScriptingUser = "ScriptingUser";

        public const string ReportEventReportTypeTimeLimit = "ReportEventReportTypeTimeLimit";

        /// <summary>
        /// Returns an empty list for null, empty or whitespace-only input, and never returns null.
        /// </summary>
        public static List<Tuple<IPAddress, int>> DeserializeManagers(string managersData)
        {
            List<Tuple<IPAddress, int>> result = new List<Tuple<IPAddress, int>>();
            if (!String.IsNullOrWhiteSpace(managersData))
            {
                string[] managers = managersData.Split(new char[] { '/' });
                foreach (string manager in managers)
                {
                    string[] items = manager.Split(new char[] { ':' });
                    if (items.Length >= 2)
                    {
                        IPAddress ip;
                        int port;

                        // An entry whose address or port does not parse is skipped without an
                        // error, so "host:162" adds nothing while the other entries are still
                        // read.
                        if (IPAddress.TryParse(items[0], out ip) && Int32.TryParse(items[1], out port))
                        {
                            result.Add(new Tuple<IPAddress, int>(ip, port));
                        }
                    }
                }
            }

            return result;
        }

        public static string SerializeManagers(List<Tuple<IPAddress, int>> managersData)
        {
            // An empty list gives an empty string, which DeserializeManagers reads back as an
            // empty list.
            return String.Join("/", managersData.Select(m => String.Format("{0}:{1}", m.Item1, m.Item2)));
        }
    }
}
