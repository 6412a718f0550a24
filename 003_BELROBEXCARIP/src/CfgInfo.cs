/*
 * Holds the program's settings, read from an IConfigureFileHelper and forced into allowed values.
 * The helper-based constructor reads each setting and replaces zero or out-of-range numbers with
 * fixed defaults. It turns YES text into flags, and checks IP text with ValidateIPAddress before
 * IPAddress.Parse, falling back to loopback. It then creates six string-to-int dictionaries and
 * passes each to the helper's ReadMappings to be filled. The parameterless constructor only
 * creates the empty dictionaries.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace BELROBEX.CARIP
{
    public class CfgInfo
    {
        public IPAddress CORBAServices_Localhost { get; set; }

        public IPAddress Ip_Ip_address { get; set; }

        public int Ip_Ip_port { get; set; }

        public int Ip_ReceiveIp_port { get; set; }

        public int Protocol_ProtocolVersion { get; set; }

        public int Protocol_NodeNumberUseStationNumber { get; set; }

        public int Protocol_SubSystemCode { get; set; }

        public bool Time_UTC { get; set; }

        public int Flow_max_retries { get; set; }

        public int Flow_delay { get; set; }

        public bool Heartbeat_heartbeat { get; set; }

        public int Heartbeat_rythm { get; set; }

        public int Heartbeat_error_rythm { get; set; }

        public int Heartbeat_error_max_retries { get; set; }

        /// <summary>
        /// Get-only, so the constructor fixes the dictionary reference, but callers and
        /// ReadMappings can still add or change entries; the same holds for the five mappings
        /// below.
        /// </summary>
        public Dictionary<string, int> SlotMapping { get; }

        public Dictionary<string, int> FemPortMapping { get; }

        public Dictionary<string, int> TxCarePortMapping { get; }

        public Dictionary<string, int> NodeMapping { get; }

        public Dictionary<string, int> AlarmCodeMapping { get; }
        
        public Dictionary<string, int> FEMNodeMapping { get; }

        /// <summary>
        /// None of the other constructor's defaults apply here: the IP properties stay null and
        /// every number stays 0.
        /// </summary>
        public CfgInfo()
        {
            SlotMapping = new Dictionary<string, int>();
            FemPortMapping = new Dictionary<string, int>();
            TxCarePortMapping = new Dictionary<string, int>();
            NodeMapping = new Dictionary<string, int>();
            AlarmCodeMapping = new Dictionary<string, int>();
            FEMNodeMapping = new Dictionary<string, int>();
        }

        public CfgInfo(IConfigureFileHelper cfgHelper)
        {
            string coRBAServices_Localhost = cfgHelper.ReadValue("CORBAServices", "Localhost");
            if (ValidateIPAddress(coRBAServices_Localhost))
            {
                // Parse runs on the trimmed text, the same text the regex accepted.
                CORBAServices_Localhost = IPAddress.Parse(coRBAServices_Localhost.Trim());
            }
            else
            {
                CORBAServices_Localhost = IPAddress.Parse("127.0.0.1");
            }

            string ip_ip_address = cfgHelper.ReadValue("Ip", "Ip_address");
            // Both ports are read before the address check; a value of zero or below is replaced
            // further down with a fixed default.
            Ip_Ip_port = cfgHelper.ReadIntValue("Ip", "Ip_port");
            Ip_ReceiveIp_port = cfgHelper.ReadIntValue("Ip", "ReceiveIp_port");

            if (ValidateIPAddress(ip_ip_address))
            {
                Ip_Ip_address = IPAddress.Parse(ip_ip_address.Trim());
            }
            else
            {
                Ip_Ip_address = IPAddress.Parse("127.0.0.1");
            }

            if (Ip_Ip_port <= 0)
            {
                Ip_Ip_port = 5555;
            }

            if (Ip_ReceiveIp_port <= 0)
            {
                Ip_ReceiveIp_port = 5556;
            }

            Protocol_ProtocolVersion = cfgHelper.ReadIntValue("Protocol", "ProtocolVersion");
            Protocol_NodeNumberUseStationNumber = cfgHelper.ReadIntValue("Protocol", "NodeNumberUseStationNumber");
            Protocol_SubSystemCode = cfgHelper.ReadIntValue("Protocol", "SubSystemCode");
            // An out-of-range version resets to 1 instead of being clamped, so 5 becomes 1, not 4.
            if (Protocol_ProtocolVersion < 1 || Protocol_ProtocolVersion > 4)
            {
                Protocol_ProtocolVersion = 1;
            }

            // Only 1 and 2 are kept; 0 or 3 becomes 1.
            if (Protocol_NodeNumberUseStationNumber < 1 || Protocol_NodeNumberUseStationNumber > 2)
            {
                Protocol_NodeNumberUseStationNumber = 1;
            }

            if (Protocol_SubSystemCode <= 0)
            {
                Protocol_SubSystemCode = 1;
            }

            string text = cfgHelper.ReadValue("Time", "UTC");
            // The comparison ignores case, so "yes" sets true, while other text such as "true"
            // sets false.
            if (text.ToUpper() == "YES")
            {
                Time_UTC = true;
            }
            else
            {
                Time_UTC = false;
            }

            Flow_max_retries = cfgHelper.ReadIntValue("Flow", "max_retries");
            Flow_delay = cfgHelper.ReadIntValue("Flow", "delay");

            // Both branches give 5, so the net rule is a floor of 5: 0, 3 or -2 become 5, while 8
            // is kept.
            if (Flow_max_retries == 0)
            {
                Flow_max_retries = 5;
            }
            else if (Flow_max_retries < 5)
            {
                Flow_max_retries = 5;
            }

            // Zero gets 10000; any other value under 1000, negatives included, is raised to 1000,
            // so 500 becomes 1000 and 2500 stays.
            if (Flow_delay == 0)
            {
                Flow_delay = 10000;
            }
            else if (Flow_delay < 1000)
            {
                Flow_delay = 1000;
            }

            string text2 = cfgHelper.ReadValue("Heartbeat", "Heartbeat");
            Heartbeat_rythm = cfgHelper.ReadIntValue("Heartbeat", "rythm");
            Heartbeat_error_rythm = cfgHelper.ReadIntValue("Heartbeat", "error_rythm");
            Heartbeat_error_max_retries = cfgHelper.ReadIntValue("Heartbeat", "error_max_retries");
            if (text2.ToUpper() == "YES")
            {
                Heartbeat_heartbeat = true;
            }
            else
            {
                Heartbeat_heartbeat = false;
            }

            // Same pattern as the flow delay: 0 becomes 120000, other values under 1000 become
            // 1000.
            if (Heartbeat_rythm == 0)
            {
                Heartbeat_rythm = 120000;
            }
            else if (Heartbeat_rythm < 1000)
            {
                Heartbeat_rythm = 1000;
            }

            // 0 becomes 15000, other values under 1000 become 1000.
            if (Heartbeat_error_rythm == 0)
            {
                Heartbeat_error_rythm = 15000;
            }
            else if (Heartbeat_error_rythm < 1000)
            {
                Heartbeat_error_rythm = 1000;
            }

            // As with the flow retries, both branches give a floor of 5.
            if (Heartbeat_error_max_retries == 0)
            {
                Heartbeat_error_max_retries = 5;
            }
            else if (Heartbeat_error_max_retries < 5)
            {
                Heartbeat_error_max_retries = 5;
            }

            // These must exist before the ReadMappings calls below, which fill the instances
            // passed in.
            SlotMapping = new Dictionary<string, int>();
            FemPortMapping = new Dictionary<string, int>();
            TxCarePortMapping = new Dictionary<string, int>();
            NodeMapping = new Dictionary<string, int>();
            AlarmCodeMapping = new Dictionary<string, int>();
            FEMNodeMapping = new Dictionary<string, int>();

            cfgHelper.ReadMappings("Slot", SlotMapping);
            cfgHelper.ReadMappings("FEMPort", FemPortMapping);
            cfgHelper.ReadMappings("TXCarePort", TxCarePortMapping);
            cfgHelper.ReadMappings("Node", NodeMapping);
            cfgHelper.ReadMappings("Alarms", AlarmCodeMapping);
            cfgHelper.ReadMappings("FEMNode", FEMNodeMapping);
        }

        /// <summary>
        /// Accepts only dotted-quad IPv4 text after trimming; an empty string returns false without
        /// running the regex.
        /// </summary>
        private static bool ValidateIPAddress(string ipAddress)
        {
            Regex regex = new Regex("^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$");
            if (ipAddress != "" && regex.IsMatch(ipAddress.Trim()))
            {
                return true;
            }

            return false;
        }
    }
}
