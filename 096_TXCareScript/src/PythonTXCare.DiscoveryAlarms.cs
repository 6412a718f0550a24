using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Alarms;
using BELROBEX.Links;



namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region DeleteLink
        public static void DeleteLink(string fromPortAddress, string toPortAddress)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    // Both endpoints are parsed before the delete call, so an unparsable address
                    // throws and is reported by the catch without any delete being tried.
                    DeleteLinkWithAddress(new LinkAddress(GetAddress(fromPortAddress), GetAddress(toPortAddress)), out result);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Delete a link
        /// </summary>
        /// <param name="linkAddress"></param>
        /// <param name="result"></param>
        public static void DeleteLinkWithAddress(LinkAddress linkAddress, out MethodResult result)
        {
            NetworkConfigurator.DeleteLink(linkAddress, Context.Cookie, out result);
            Report("DeleteLink", new String[] { linkAddress.FirstEndPoint.ToString(), linkAddress.SecondEndPoint.ToString() }, result);
        }
        #endregion

        /// <summary>
        /// Print all configured links to the console.
        /// </summary>
        public static void PrintConfiguredLinks()
        {
            MethodResult result;
            List<LinkData> links = NetworkConfigurator.GetAllConfiguredLinks(Context.Cookie, out result);
            if (result.Success)
            {
                foreach (LinkData link in links)
                {
                    Console.WriteLine("Link = " + link.LinkAddress.FirstEndPoint + " -> " + link.LinkAddress.SecondEndPoint);
                }
            }
            // An empty-string argument is reported because this operation takes no parameters.
            Report("PrintConfiguredLinks", new String[]{ "" }, result);
        }

        #region port-ipsettings

        /// <summary>
        /// Receives and prints the data of the IP address, subnet mask and gateway of a given port on a given management IP address
        /// </summary>
        /// <param name="ipAddress">IP Address(web-interface) of the element where is the port we want to check its ip settings </param>
        public static void GetNodeFrontPortIpAddressSettings(string ipAddress)
        {    
            Try((MethodResult result) => { GetNodeFrontPortIpAddressSettings(ipAddress, ref result); });
        }
    
        /// <summary>
        /// Sets the data of the IP address, subnet mask and gateway of a given port on a given management IP address
        /// </summary>
        /// <param name="ipAddress">IP Address(web-interface) of the element where is the port we want to check its ip settings </param>
        public static void SetNodeFrontPortIpAddressSettings(string ipAddress, string frontPortAddress, string frontPortNetMask, string gatewayAddress)
        {    
            PortIpSettings settings = new PortIpSettings() { FrontPortIpAddress = frontPortAddress, FrontPortNetworkMask = frontPortNetMask, GatewayIpAddress = gatewayAddress };
            Try((MethodResult result) => { SetNodeFrontPortIpAddressSettings(ipAddress, settings, ref result); });
        }

        /// <summary>
        /// Clears the data of the IP address, subnet mask and gateway of a given port on a given management IP address
        /// </summary>
        /// <param name="ipAddress">IP Address(web-interface) of the element where is the port we want to check its ip settings </param>
        public static void ClearNodeFrontPortIpAddressSettings(string ipAddress)
        {    
            Try((MethodResult result) => { ClearNodeFrontPortIpAddressSettings(ipAddress, ref result); });
        }

        /// <summary>
        /// Receives and prints the data of the IP address, subnet mask and gateway of a given port on a given management IP address
        /// </summary>
        /// <param name="ipAddress">IP Address(web-interface) of the element where is the port we want to check its ip settings </param>
        /// <param name="result">Result of the operation</param>
        private static void GetNodeFrontPortIpAddressSettings(string ipAddress, ref MethodResult result)
        {
            // This value is overwritten straight away by the out parameter below; it only keeps
            // the ref contract of always assigning result.
            result = MethodResult.OK;
            PortIpSettings settings = InventoryManager.PingNodeFrontPortIpAddressSettings(ipAddress, Context.Cookie, out result);
            if (result.Success)
            {
                Console.WriteLine(string.Format(" Front port IP settings at node {0}", ipAddress));
                Console.WriteLine(string.Format("  - Front Port IP Address: {0}", settings.FrontPortIpAddress));
                Console.WriteLine(string.Format("  - Front Port Network Mask: {0}", settings.FrontPortNetworkMask));
                Console.WriteLine(string.Format("  - Remote network IP Address: {0}", settings.TxCareIpAddress));
                Console.WriteLine(string.Format("  - Remote network mask: {0}", settings.TxCareNetworkMask));
                Console.WriteLine(string.Format("  - Gateway IP Address: {0}", settings.GatewayIpAddress));
            }
            Report("GetNodeFrontPortIpAddressSettings", new String[]{ ipAddress }, result);
        }

        internal static PortIpSettings RetrieveNodeFrontPortIpAddressSettings(string ipAddress, ref MethodResult result)
        {
            result = MethodResult.OK;
            PortIpSettings settings = InventoryManager.PingNodeFrontPortIpAddressSettings(ipAddress, Context.Cookie, out result);
            return settings;
        }

        /// <summary>
        /// Sets the data of the IP address, subnet mask and gateway of a given port on a given management IP address
        /// </summary>
        /// <param name="ipAddress">IP Address(web-interface) of the element where is the port we want to check its ip settings </param>
        /// <param name="settings">The data to be filled.</param>
        /// <param name="result">Result of the operation</param>
        internal static void SetNodeFrontPortIpAddressSettings(string ipAddress, PortIpSettings settings, ref MethodResult result)
        {
            result = MethodResult.OK;
            InventoryManager.SetNodeFrontPortIpAddressSettings(ipAddress, settings, Context.Cookie, out result);
            Report("SetNodeFrontPortIpAddressSettings", new String[] { ipAddress, settings.FrontPortIpAddress, settings.FrontPortNetworkMask, settings.GatewayIpAddress }, result);
        }

        /// <summary>
        /// Clears the data of the IP address, subnet mask and gateway of a given port on a given management IP address
        /// </summary>
        /// <param name="ipAddress">IP Address(web-interface) of the element where is the port we want to check its ip settings </param>
        /// <param name="result">Result of the operation</param>
        internal static void ClearNodeFrontPortIpAddressSettings(string ipAddress, ref MethodResult result)
        {
            result = MethodResult.OK;
            InventoryManager.ClearNodeFrontPortIpAddressSettings(ipAddress, Context.Cookie, out result);
            Report("ClearNodeFrontPortIpAddressSettings", new String[] { ipAddress },  result);
        }
        #endregion


        #region port-discovery
        /// <summary>
        /// Create a discovery entry to be used by network elements in the deployment area to get in contact with TxCare.
        /// If a valid range cannot be determined, it will try to detect the subnet mask of the management IP address and create the entry based on this subnet mask.
        /// After creation, the given RED IP address is set static to the entry point.
        /// Details on how to determine the range can be found in the user manual in the section "Discovery".
        /// Note: To ensure a correct configuration (e.g. including the DiscoveryServer setting on DCN), do not create entry points with the same address scope via TXCare, because they will not be configured on the inventory elements.
        /// </summary>
        /// <param name="name">Entry point name</param>
        /// <param name="ipAddress">Management IP address</param>
        /// <param name="redIPAddress">Red IP address</param>
        /// <param name="gateway">Gateway</param>
        /// <param name="deploymentStart">For an element to be deployed at this entry point, it has to have an IP address greater than this IP address</param>
        /// <param name="deploymentMask">For an element to be deployed at this entry point, it has to have an IP address greater than this IP address, and lower than this one after being masked with the given mask.</param>
        /// <param name="authPassword">SNMP Authentication password. Maximum length is 32 characters. If no authentication password is set default password is used</param>
        /// <param name="privPassword">SNMP Privacy password. Maximum length is 32 characters. If no privacy password is set default password is used</param>
        public static void CreateDiscoveryEntryPoint(string name, string ipAddress, string redIPAddress, string gateway, string deploymentStart, string deploymentMask, string authPassword, string privPassword)
        {
            Try((MethodResult result) => { CreateDiscoveryEntryPoint(name, ipAddress, redIPAddress, gateway, deploymentStart, deploymentMask, authPassword, privPassword, ref result); });
        }

        /// <summary>
        /// Create a discovery entry to be used by network elements in the deployment area to get in contact with TxCare.
        /// The given RED IP address is set as the backup IP address of the given redundant entry point.
        /// Note: To ensure a correct configuration (e.g. including the DiscoveryServer setting on DCN), do not create entry points with the same address scope via TXCare, because they will not be configured on the inventory elements.
        /// </summary>
        /// <param name="name">Entry point name</param>
        /// <param name="ipAddress">Management IP address</param>
        /// <param name="redIPAddress">Red IP address</param>
        /// <param name="gateway">Gateway</param>
        /// <param name="activeEntryPointName">Name of the active entry point to which the new entry point shall be backup</param>
        public static void CreateRedundantDiscoveryEntryPoint(string name, string ipAddress, string redIPAddress, string gateway, string activeEntryPointName)
        {
            Try((MethodResult result) => { CreateRedundantDiscoveryEntryPoint(name, ipAddress, redIPAddress, gateway, activeEntryPointName, ref result); });
        }

        /// <summary>
        /// Delete a Discovery Entry Point
        /// </summary>
        /// <param name="name">Name of the Discovery Entry Point to delete</param>
        public static void DeleteDiscoveryEntryPoint(string name)
        {
            Try((MethodResult result) => { DeleteDiscoveryEntryPoint(name, ref result); });
        }

        /// <summary>
        /// Create a discovery entry to be used by network elements in the deployment area to get in contact with TxCare.
        /// If a valid range cannot be determined, it will try to detect the subnet mask of the management IP address and create the entry based on this subnet mask.
        /// After creation, the given RED IP address is set static to the entry point.
        /// Details on how to determine the range can be found in the user manual in the section "Discovery".
        /// </summary>
        /// <param name="name">Entry point name</param>
        /// <param name="ipAddress">Management IP address</param>
        /// <param name="redIPAddress">Red IP address</param>
        /// <param name="gateway">Gateway</param>
        /// <param name="deploymentStart">For an element to be deployed at this entry point, it has to have an IP address greater than this IP address</param>
        /// <param name="deploymentMask">For an element to be deployed at this entry point, it has to have an IP address greater than this IP address, and lower than this one after being masked with the given mask.</param>
        /// <param name="authPassword">SNMP Authentication password. Maximum length is 32 characters. If no authentication password is set default password is used</param>
        /// <param name="privPassword">SNMP Privacy password. Maximum length is 32 characters. If no privacy password is set default password is used</param>
        /// <param name="result">Result of the operation</param>
        public static void CreateDiscoveryEntryPoint(string name, string ipAddress, string redIPAddress, string gateway, string deploymentStart, string deploymentMask, string authPassword, string privPassword, ref MethodResult result)
        {
            MethodResult temp = MethodResult.OK;
            // An empty or null password falls back to the shared default constant; a given
            // password is encrypted before use, so passOne and passTwo are always in the form the
            // inventory calls expect.
            string passOne = string.IsNullOrEmpty(authPassword) ? BELROBEX.Common.DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL : Encryption.GetEncryptedPassword(authPassword);
            string passTwo = string.IsNullOrEmpty(privPassword) ? BELROBEX.Common.DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL : Encryption.GetEncryptedPassword(privPassword);
            // Both values are reset to null only when both are null or empty; if only one is
            // empty, both keep their strings and reach the range check and CreateEntryPoint
            // unchanged.
            if (string.IsNullOrEmpty(deploymentStart) && string.IsNullOrEmpty(deploymentMask))
            {
                deploymentStart = null;
                deploymentMask = null;
            }
            // The range is built from deploymentStart and deploymentMask, so both take part in
            // the validity check.
            BELROBEX.InventoryManager.Helpers.DeploymentRange range = new BELROBEX.InventoryManager.Helpers.DeploymentRange(deploymentStart, deploymentMask);
            // When the given range is not valid, the subnet is detected from the node itself over
            // SNMP with the same credentials the entry point will use, so a failure here usually
            // means the node could not be reached or rejected those credentials.
            if (!range.IsValid) // Check if valid, if not try to detect subnet range
            {
                var subnetRange = InventoryManager.DetectSubnetRange(ipAddress, gateway, BELROBEX.Common.DEFINES.USE_SNMPv2_BUNKERHILL, BELROBEX.Common.DEFINES.SNMP_COMMUNITY_BUNKERHILL,
                                    BELROBEX.Common.DEFINES.SNMP_USER_BUNKERHILL, passOne, passTwo, Context.Cookie, out temp);
                // The detection result is merged into result even on failure, so a failed
                // detection makes result.Success false and stops the creation below, even if a
                // range was somehow valid.
                result.AddErrorCodes(temp);
                if (temp.Success)
                {
                    range = new BELROBEX.InventoryManager.Helpers.DeploymentRange(subnetRange);
                }
            }
            // Both checks are needed: range.IsValid covers a detection that succeeded but returned
            // an unusable subnet, and result.Success covers errors already merged in from the
            // caller or from detection.
            if (range.IsValid && result.Success)
            {
                // The original deploymentStart and deploymentMask are passed here, not the
                // detected range, so a detected subnet only decides whether creation goes ahead;
                // it is not written into the entry point.
                InventoryManager.CreateEntryPoint(name, ipAddress, gateway, deploymentStart, deploymentMask, BELROBEX.Common.DEFINES.USE_SNMPv2_BUNKERHILL, BELROBEX.Common.DEFINES.SNMP_COMMUNITY_BUNKERHILL,
                BELROBEX.Common.DEFINES.SNMP_USER_BUNKERHILL, passOne, passTwo, Context.Cookie, out temp);
                result.AddErrorCodes(temp);
                // The red IP address is set in a second call after creation, because it is a
                // property of the existing entry point addressed by name; if creation failed there
                // is nothing to set it on.
                if (temp.Success && !string.IsNullOrEmpty(redIPAddress)) // Don't do it if RedIP was not passed
                {
                    // Set static red ip address
                    var properties = new Dictionary<PropertyData, SetTo>() { { new GenericPropertyData<string>() { PropertyName = "RedundantIpAddress", Value = redIPAddress }, SetTo.SuppliedValue } };
                    List<MethodResult> subResults;
                    // Each property write returns its own result, and all of them are merged so
                    // that one failed property marks the whole operation as failed.
                    InventoryManager.SetPropertyValues(new Address() { AddressType = AddressType.NetworkAddress, Name = name }, properties, Context.Cookie, out subResults);
                    foreach (MethodResult subResult in subResults)
                    {
                        result.AddErrorCodes(subResult);
                    }
                }
            }
            // Passwords are logged as "***" so the report never carries them; the range values are
            // logged after the null reset above, so empty input shows as null.
            Report("CreateDiscoveryEntryPoint", new String[] { name, ipAddress, redIPAddress, gateway, deploymentStart, deploymentMask, "***", "***"}, result);
        }

        /// <summary>
        /// Create a discovery entry to be used by network elements in the deployment area to get in contact with TxCare.
        /// The given RED IP address is set as the backup IP address of the given redundant entry point.
        /// </summary>
        /// <param name="name">Entry point name</param>
        /// <param name="ipAddress">Management IP address</param>
        /// <param name="redIPAddress">Red IP address</param>
        /// <param name="gateway">Gateway</param>
        /// <param name="activeEntryPointName">Name of the active entry point to which the new entry point shall be backup</param>
        internal static void CreateRedundantDiscoveryEntryPoint(string name, string ipAddress, string redIPAddress, string gateway, string activeEntryPointName, ref MethodResult result)
        {
            // temp is assigned by the out parameter, so no initial value is needed; the caller's
            // result keeps any errors it already had, since codes are only added.
            MethodResult temp;
            InventoryManager.CreateBackupEntryPoint(name, ipAddress, gateway, activeEntryPointName, Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            // Same rule as for a normal entry point: the red IP is only written once the backup
            // entry point exists and only when one was given.
            if (temp.Success && !string.IsNullOrEmpty(redIPAddress)) // Don't do it if RedIP was not passed
            {
                // Set static red ip address
                var properties = new Dictionary<PropertyData, SetTo>() { { new GenericPropertyData<string>() { PropertyName = "RedundantIpAddress", Value = redIPAddress }, SetTo.SuppliedValue }};
                List<MethodResult> subResults;
                InventoryManager.SetPropertyValues(new Address() { AddressType = AddressType.NetworkAddress, Name = name }, properties, Context.Cookie, out subResults);
                foreach (MethodResult subResult in subResults)
                {
                    result.AddErrorCodes(subResult);
                }
            }
            Report("CreateRedundantDiscoveryEntryPoint", new String[] { name, ipAddress, redIPAddress, gateway, activeEntryPointName }, result);
        }

        /// <summary>
        /// Delete a Discovery Entry Point
        /// </summary>
        /// <param name="name">Name of the Discovery Entry Point to delete</param>
        internal static void DeleteDiscoveryEntryPoint(string name, ref MethodResult result)
        {
            MethodResult temp;
            InventoryManager.DeleteEntryPoint(name, Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            Report("DeleteDiscoveryEntryPoint", new String[] { name }, result);
        }
        #endregion

        #region alarm
        #region alarm/create
        public static void CreateAlarm(string id, string type, string moduleId, string code, string severity, string acknowledged, string cleared, string address, string dateTimeCreated, string dateTimeModified, string message, string text, string help, string parameters)
        {
            Try((MethodResult result) => { CreateAlarm(ToUlong(id), ToEnum<AlarmType>(type, AlarmType.None), moduleId.ToInt(), code.ToInt(), ToEnum<AlarmSeverity>(severity, AlarmSeverity.Warning), 
                                         ToBool(acknowledged), ToBool(cleared), GetAddress(address), ToDateTime(dateTimeCreated), ToDateTime(dateTimeModified), message, text, help, parameters, ref result); });
        }

        /// <summary>
        /// Add an alarm in TXCare.
        /// </summary>
        /// <param name="id">the alarm id</param>
        /// <param name="result">the result</param>
        internal static void CreateAlarm(ulong id, AlarmType type, int moduleId, int code, AlarmSeverity severity, Address address, ref MethodResult result)
        {
            // Short form for callers that need only the identity of an alarm: not acknowledged,
            // not cleared, both timestamps set to now and all texts empty.
            CreateAlarm(id, type, moduleId, code, severity, false, false, address, DateTime.Now, DateTime.Now, string.Empty, string.Empty, string.Empty, string.Empty, ref result);
        }

        internal static void CreateAlarm(ulong id, AlarmType type, int moduleId, int code, AlarmSeverity severity, bool acknowledged, bool cleared, Address address, DateTime dateTimeCreated, DateTime dateTimeModified, string message, string text, string help, string parameters, ref MethodResult result)
        {
            MethodResult temp; // Do not use temp result outside this scope
            // The creation time is passed twice, for the created and one further timestamp, and
            // parameters are split on tab characters, so "a\tb" becomes two parameter values; a
            // null parameters string makes Regex.Split throw.
            AlarmData alarm = new AlarmData(id, type, new AlarmCode(moduleId, code), severity, acknowledged, cleared, address, dateTimeCreated, dateTimeModified, dateTimeCreated, message, text, help, false, Regex.Split(parameters, "\t"));
            // The ID the server assigns may differ from the requested one, so both are reported.
            ulong alarmId = AlarmServer.AddAlarm(alarm, Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            Report("CreateAlarm", new String[]{ alarmId.ToString(), id.ToString() }, result);
        }
        #endregion
        
        #region alarm/printIds
        /// <summary>
        /// Print the IDs of all the Alarms in Txcare to the console.
        /// </summary>
        public static void GetAlarmIds()
        {
            Try((MethodResult result) => { PrintAlarmIds(ref result); });
        }

       
        internal static List<ulong> GetAlarmIds(ref MethodResult result)
        {
            MethodResult temp;
            List<ulong> ids = AlarmServer.RetrieveAlarmIDs(Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            return ids;
        }

        /// <summary>
        /// Print the IDs of all the Alarms in Txcare to the console.
        /// </summary>
        /// <param name="result">Result of the operation</param>
        internal static void PrintAlarmIds(ref MethodResult result)
        {
            GetAlarmIds(ref result).ToCommaSeparatedString().WriteLineToConsole("AlarmIds: ");
            Report("GetAlarmIds", new String[]{ "" }, result);
        }
        #endregion

        #region alarm/printAlarm
        /// <summary>
        /// Print the data of given Alarm to the console.
        /// </summary>
        /// <param name="id">The ID of the Alarm to print to the console</param>
        public static void PrintAlarm(string id)
        {
            Try((MethodResult result) => { PrintAlarm(id, ref result); });
        }
        

        internal static void PrintAlarm(String id, ref MethodResult result)
        {
            MethodResult temp;
            List<AlarmData> alarms = AlarmServer.RetrieveAlarms(new List<ulong>() { ToUlong(id) }, Context.Cookie, out temp);
            // alarms[0] is read only on success; a successful call that returns an empty list
            // would throw here, which Try is left to handle.
            if (temp.Success)
            {
                PrintAlarm(alarms[0]);
            }
            result.AddErrorCodes(temp);
            Report("PrintAlarm", new String[] { id }, result);
        }

        /// <summary>
        /// Print the data of given Alarm to the console.
        /// </summary>
        /// <param name="alarm">The Alarm to print to the console</param>
        private static void PrintAlarm(AlarmData alarm)
        {
            alarm.AlarmId.ToString().WriteLineToConsole("          Id");
            alarm.AlarmCode.ToString().WriteLineToConsole("   AlarmCode");
            alarm.AlarmType.ToString().WriteLineToConsole("        Type");
            alarm.Severity.ToString().WriteLineToConsole("    Severity");
            (alarm.Cleared ? "Yes" : "No").WriteLineToConsole("     Cleared");
            (alarm.Acked ? "Yes" : "No").WriteLineToConsole("Acknowledged");
            alarm.Created.ToString().WriteLineToConsole("     Created");
            alarm.Modified.ToString().WriteLineToConsole("    Modified");
            alarm.ParameterValues.ToCommaSeparatedString().WriteLineToConsole("  Parameters");
            alarm.Message.WriteLineToConsole("     Message");
            alarm.Text.WriteLineToConsole("        Text");
            alarm.Help.WriteLineToConsole("        Help");
        }
        #endregion

        #region alarm-printAlarmsOfElement

        /// <summary>
        /// Print all the Alarms that have the given Element as the source
        /// </summary>
        /// <param name="address">The Element that should be the source of the Alarms</param>
        public static void PrintAlarmsOfElement(string address)
        {
            Try((MethodResult result) => { PrintAlarmsOfElement(address, ref result); });
        }

        /// <summary>
        /// Print all the Alarms that have the given Element as the source
        /// </summary>
        /// <param name="address">The Element that should be the source of the Alarms</param>
        /// <param name="result">Result of the operation</param>
        internal static void PrintAlarmsOfElement(string address, ref MethodResult result)
        {
            Address element = GetAddress(address);
            // Every alarm in the system is fetched and filtered here, so the cost grows with the
            // whole alarm list, not with the alarms of this element. temp is reused, so only the
            // second call's result reaches result; a failure in the ID lookup is reported only
            // through what RetrieveAlarms returns.
            IList<AlarmData> alarms = AlarmServer.RetrieveAlarms(AlarmServer.RetrieveAlarmIDs(Context.Cookie, out MethodResult temp), Context.Cookie, out temp);
            foreach (AlarmData alarm in alarms)
            {
                if (alarm.ElementAddress.Equals(element))
                {
                    PrintAlarm(alarm);
                    Console.WriteLine("************");
                }
            }
            result.AddErrorCodes(temp);
            Report("PrintAlarmsOfElement", new String[]{ address }, result);
        }
        #endregion
        #region alarm-isPresentAlarmOfElementWithCode
        /// <summary>
        /// Check if an Alarm with the given code is present.
        /// </summary>
        /// <param name="address">The element that should be the source of the Alarm.</param>
        /// <param name="code">The code of the Alarm to look for.</param>
        public static void IsPresentAlarmOfElementWithCode(string address, string code)
        {
            Try((MethodResult result) => { IsPresentAlarmOfElementWithCode(address, code.ToInt(), ref result); });
        }

        /// <summary>
        /// Check if an Alarm with the given code is present.
        /// </summary>
        /// <param name="address">The element that should be the source of the Alarm.</param>
        /// <param name="code">The code of the Alarm to look for.</param>
        /// <param name="result">Result of the operation</param>
        /// <returns>True if an Alarm with the given code is present, false otherwise.</returns>
        internal static bool IsPresentAlarmOfElementWithCode(string address, int code, ref MethodResult result)
        {
            Address element = GetAddress(address);
            // Same full fetch as above; the loop does not stop at the first match, so isPresent
            // stays true once any alarm of this element has the code.
            IList<AlarmData> alarms = AlarmServer.RetrieveAlarms(AlarmServer.RetrieveAlarmIDs(Context.Cookie, out MethodResult temp), Context.Cookie, out temp);
            bool isPresent = false;
            foreach (AlarmData alarm in alarms)
            {
                if (alarm.ElementAddress.Equals(element) && alarm.AlarmCode.Code.Equals(code))
                {
                    isPresent = true;
                }
            }
            result.AddErrorCodes(temp);
            Report("IsPresentAlarmOfElementWithCode", new String[]{ isPresent.ToString() }, result);
            return isPresent;
        }
        #endregion

        #region alarm-isPresentAlarmOfElementWithMessage
        /// <summary>
        /// Check if an Alarm with the given message is present.
        /// </summary>
        /// <param name="address">The element that should be the source of the Alarm.</param>
        public static void IsPresentAlarmOfElementWithMessage(string address, string message, string printStr)
        {
            // Only the exact lowercase string "yes" turns printing on; "Yes", "true" or any other
            // value means no printing, and a null printStr throws before Try is reached.
            bool print = printStr.Equals("yes");
            Try((MethodResult result) => { IsPresentAlarmOfElementWithMessage(address, message, print, ref result); });
        }

        /// <summary>
        /// Check if an Alarm with the given message is present.
        /// </summary>
        /// <param name="address">The element that should be the source of the Alarm.</param>
        /// <param name="message">the message</param>
        /// <param name="result">Result of the operation</param>
        internal static void IsPresentAlarmOfElementWithMessage(string address, string message, bool print, ref MethodResult result)
        {
            Address element = GetAddress(address);
            // Same full fetch; with print enabled every matching alarm is printed, not just the
            // first.
            IList<AlarmData> alarms = AlarmServer.RetrieveAlarms(AlarmServer.RetrieveAlarmIDs(Context.Cookie, out MethodResult temp), Context.Cookie, out temp);
            bool isPresent = false;
            foreach (AlarmData alarm in alarms)
            {
                if (alarm.ElementAddress.Equals(element) && alarm.Message.Equals(message))
                {
                    if (print)
                    {
                        PrintAlarm(alarm);
                        Console.WriteLine("************");
                    }
                    isPresent = true;
                }
            }
            result.AddErrorCodes(temp);
            Report("IsPresentAlarmsOfElementWithMessage", new String[] { isPresent.ToString() }, result);
        }
        #endregion

        #region alarm-acknowledgeAlarm
        /// <summary>
        /// Sets the acknowledged state of the alarm with the given ID to acknowledged
        /// </summary>
        /// <param name="id">The ID of the Alarm to acknowledge.</param>
        public static void AcknowledgeAlarm(string id)
        {
            Try((MethodResult result) => { AcknowledgeAlarm(id, ref result); });
        }

        /// <summary>
        /// Sets the acknowledged state of the alarm with the given ID to acknowledged
        /// </summary>
        /// <param name="id">The ID of the Alarm to acknowledge.</param>
        /// <param name="result">Result of the operation</param>
        internal static void AcknowledgeAlarm(string id, ref MethodResult result)
        {
            MethodResult temp;
            AlarmServer.AcknowledgeAlarms(new List<ulong>() { Convert.ToUInt64(id), }, Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            Report("AcknowledgeAlarm", new String[] { id }, result);
        }

        /// <summary>
        /// Sets the acknowledged state of all the alarms to acknowledged
        /// </summary>
        public static void AcknowledgeAllAlarms()
        {
            Try((MethodResult result) => { AcknowledgeAllAlarms(ref result); });
        }

        /// <summary>
        /// Sets the acknowledged state of all the alarms to acknowledged
        /// </summary>
        /// <param name="result">Result of the operation</param>
        internal static void AcknowledgeAllAlarms(ref MethodResult result)
        {
            MethodResult temp;
            // temp is overwritten by the acknowledge call, so an error while listing IDs is not
            // merged into result unless the acknowledge call reports it too.
            List<UInt64> ids = AlarmServer.RetrieveAlarmIDs(Context.Cookie, out temp);
            AlarmServer.AcknowledgeAlarms(ids, Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            Report("AcknowledgeAllAlarms", null, result);
        }
        #endregion
        #region alarm-unacknowledgeAlarm
        /// <summary>
        /// Sets the acknowledged state of the alarm with the given ID to NOT acknowledged
        /// </summary>
        /// <param name="id">The ID of the Alarm to unacknowledge.</param>
        public static void UnacknowledgeAlarm(string id)
        {
            Try((MethodResult result) => { UnacknowledgeAlarm(id, ref result); });
        }

        /// <summary>
        /// Sets the acknowledged state of the alarm with the given ID to NOT acknowledged
        /// </summary>
        /// <param name="id">The ID of the Alarm to unacknowledge.</param>
        /// <param name="result">Result of the operation</param>
        internal static void UnacknowledgeAlarm(string id, ref MethodResult result)
        {
            MethodResult temp;
            AlarmServer.UnacknowledgeAlarms(new List<ulong>() { Convert.ToUInt64(id) }, Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            Report("UnacknowledgeAlarm", new String[] { id }, result);
        }

        /// <summary>
        /// Sets the acknowledged state of all the alarms to NOT acknowledged
        /// </summary>
        public static void UnacknowledgeAllAlarms()
        {
            Try((MethodResult result) => { UnacknowledgeAllAlarms(ref result); });
        }

        /// <summary>
        /// Sets the acknowledged state of all the alarms to NOT acknowledged
        /// </summary>
        /// <param name="result">Result of the operation</param> 
        internal static void UnacknowledgeAllAlarms(ref MethodResult result)
        {
            MethodResult temp;
            // As with acknowledging, only the second call's temp reaches result.
            List<UInt64> ids = AlarmServer.RetrieveAlarmIDs(Context.Cookie, out temp);
            AlarmServer.UnacknowledgeAlarms(ids, Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            Report("UnacknowledgeAllAlarms", null, result);
        }
        #endregion

        #region alarm/clear
        /// <summary>
        /// Sets the cleared state of the alarm to True
        /// </summary>
        /// <param name="id">The ID of the Alarm to clear.</param>
        public static void ClearAlarm(string id)
        {
            Try((MethodResult result) => { ClearAlarm(id, ref result); });
        }

        /// <summary>
        /// Sets the cleared state of the alarm to True
        /// </summary>
        /// <param name="id">The ID of the Alarm to clear.</param>
        /// <param name="result">Result of the operation</param> 
        internal static void ClearAlarm(string id, ref MethodResult result)
        {
            MethodResult temp;
            AlarmServer.ClearAlarms(new List<ulong>() { Convert.ToUInt64(id) }, Context.Cookie, out temp);
            result.AddErrorCodes(temp);
            Report("ClearAlarm", new String[] { id }, result);
        }

        #endregion
        #endregion



        #region logevent

        public static void CreateLogEvent(string id, string eventText)
        {
            Try((MethodResult result) => { CreateLogEvent(id, eventText, ref result); });
        }

        /// <summary>
        /// Create a log event on LogServer
        /// </summary>
        /// <param name="id">ID of the log event</param>
        /// <param name="eventText">Event text</param>
        internal static void CreateLogEvent(string id, string eventText, ref MethodResult result)
        {
            MethodResult temp;
            Guid jobId = Guid.NewGuid();
            WCFLogEvent log = new WCFLogEvent(null,
                        LogEventCode.ManualEvent, ToUlong(id), eventText);
            // A fresh Cookie is used here instead of Context.Cookie, and a new job ID is made on
            // every call, so no two log events share a job.
            long logId = LogServer.AddLogEvent(jobId, log, new Cookie(), out temp);
            result.AddErrorCodes(temp);
            Report("CreateLogEvent", new String[]{ logId.ToString() }, result);
        }
        #endregion



        #region linkagg 
        /// <summary>
        /// Create a LinkAggregation
        /// </summary>
        public static void CreateLinkAgg()
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    // Creating a link aggregation only opens the wizard at its first step; the
                    // ports, description and protocol are set by later script calls before the
                    // wizard is finished.
                    CreateDataHandlerOfType<BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler>("LinkAggregationWizard").LinkAggregationWizardStepSelection = BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler.LinkAggregationWizardStep.getAvailablePorts;
                    Report("CreateLinkAgg", null, result);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Modify a LinkAggregation
        /// </summary>
        /// <param name="address">The address in the form LagX.Y.Z where the Y.Z is the address of the element where the LinkAggregation exists</param>
        public static void ModifyLinkAgg(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler handler = CreateDataHandlerOfType<BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler>("LinkAggregationWizard");
                    handler.IsModifying = true;
                    // The wizard is taken through the selection step on the server so that the
                    // existing aggregation's data are loaded into the handler before it moves on
                    // to the options step.
                    handler.LinkAggregationWizardStepSelection = BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler.LinkAggregationWizardStep.getLinkAggregationConfiguration;
                    handler.CreatedLinkAggregation = GetAddress(address);
                    // TakeWizardStep replaces Context.WizardData, so the handler must load the
                    // returned data before its step is changed; doing it in the other order would
                    // show the options of an empty aggregation.
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    handler.LoadWizardData(Context.WizardData);
                    handler.LinkAggregationWizardStepSelection = BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler.LinkAggregationWizardStep.modifyLinkAggregationConfiguration;
                    Report("ModifyLinkAgg", new String[]{ address }, result);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Delete a LinkAggregation
        /// </summary>
        /// <param name="address">The address in the form LagX.Y.Z where the Y.Z is the address of the element where the LinkAggregation exists</param>
        public static void DeleteLinkAgg(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    List<string> failedElements;
                    NetworkConfigurator.DeletePort(GetAddress(address), Context.Cookie, out failedElements, out result);
                    Report("DeleteLinkAgg", new String[]{ address }, result);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets the description of the LinkAggregation
        /// </summary>
        /// <param name="value">The new description</param>
        public static void SetDescription(string value)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    // This acts on the data handler already present in Context, so CreateLinkAgg
                    // or ModifyLinkAgg must have run first.
                    GetDataHandlerOfType<BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler>().LinkAggregationPortDescription = value;
                    Report("SetDescription", new String[]{ value }, result);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Enables the LACP with the required configuration.
        /// </summary>
        /// <param name="enable">The boolean string indicating if LACP is enabled</param>
        public static void EnableLACP(string enable)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    // bool.Parse accepts only "True" or "False" in any case; any other text throws
                    // and is reported through the catch below.
                    EnableLACP(bool.Parse(enable));
                    Report("EnableLACP", new String[]{ enable }, result);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Enables the LACP with the required configuration.
        /// </summary>
        /// <param name="enable">The boolean indicating if LACP is enabled</param>
        public static void EnableLACP(bool enable)
        {
            BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler handler = GetDataHandlerOfType<BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler>();
            // When an existing aggregation is being modified, the protocol is left as it is, so
            // this call has no effect in that case.
            if (!handler.IsModifying)
            {
                handler.Protocol = enable ? BELROBEX.NetworkConfigurator.LinkAggregation.LinkAggregation.LinkAggregationProtocol.LACP : BELROBEX.NetworkConfigurator.LinkAggregation.LinkAggregation.LinkAggregationProtocol.Manual;
            }
        }

        /// <summary>
        /// Print the LinkAggregation and its properties
        /// </summary>
        /// <param name="address">The address in the form LagX.Y.Z where the Y.Z is the address of the element where the LinkAggregation exists</param>
        public static void PrintLinkAgg(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    RetrieveLinkAggConfiguration(GetAddress(address), out result);
                    Report("PrintLinkAgg", new String[]{ address }, result);
                    // The printout reads Context.WizardData, which RetrieveLinkAggConfiguration
                    // has just replaced; it is printed even when the retrieval failed.
                    ReportLinkAgg(Context.WizardData);
                }
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Get the sinks of the LinkAggregation passed in the address and its configuration in an object to iterate over it or check something (Description, Protocol, IfIndex, etc.)
        /// </summary>
        /// <param name="address">The address of the LinkAggregation.</param>
        /// <param name="result">The result of the operation</param>
        /// <param name="returnOriginalPortAddresses">If false, fetch sinks(which are on) considering the NE flooding bits. If true, consider bits that are off</param>
        /// <returns>The object containing the information of the ports and the LinkAggregation itself</returns>
        public static BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.ILinkAggregationWizardDataHandler RetrieveLinkAggConfiguration(Address address, out MethodResult result, bool returnOriginalPortAddresses = false)
        {
            BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler handler = CreateDataHandlerOfType<BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler>("LinkAggregationWizard");
            // Must be set before the wizard step is taken, since the step decides which port
            // addresses are returned.
            handler.ReturnOriginalPortAddresses = returnOriginalPortAddresses;
            handler.LinkAggregationWizardStepSelection = BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler.LinkAggregationWizardStep.getLinkAggregationConfiguration;
            handler.CreatedLinkAggregation = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            return handler;
        }

        /// <summary>
        /// Print to the console the data of a link aggregation
        /// </summary>
        /// <param name="wizardData">The data of the link aggregation you want to print.</param>
        private static void ReportLinkAgg(BELROBEX.WCFWizardData wizardData)
        {
            BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler handler = GetDataHandlerOfType<BELROBEX.NetworkConfigurator.LinkAggregation.Wizard.LinkAggregationWizardDataHandler>(wizardData);

            foreach (Address address in handler.InsertedPorts)
            {
                Console.WriteLine(address.ToString());
            }
            Console.WriteLine("Description: " + handler.LinkAggregationPortDescription);
            Console.WriteLine("Protocol: " + handler.Protocol);
            Console.WriteLine();
        }
        #endregion
    }
}
