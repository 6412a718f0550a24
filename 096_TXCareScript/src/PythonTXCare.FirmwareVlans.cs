/*
 * Wraps platform operations in script-callable commands: firmware upgrade steps and status,
 * property reads and checks, VLAN and port edits in the open service wizard, E-Tree settings,
 * protocol deletion, node connect and disconnect, and SNMP password changes. Most public methods
 * take strings, parse them, and pass the work to Try or to their own try/catch, which sends
 * exception messages to Context.ReportError. The firmware overloads that take a ref MethodResult
 * do nothing once that result has failed; otherwise they call the platform with Context.Cookie and
 * then Report. Wizard edits first call Context.StartScript or StartScriptRef and need an
 * authenticated Context, then act on the data handler of the wizard held in Context.
 */
using BELROBEX;
using BELROBEX.Common;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.InventoryManager;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Joins the Value collections of the GetAllServices entries, in enumeration order, into
        /// one flat list; result is whatever GetAllServices sets.
        /// </summary>
        public static List<Address> GetConfigueredServices(out MethodResult result)
        {
            return NetworkConfigurator.GetAllServices(Context.Cookie, out result).SelectMany(s => s.Value).ToList();
        }

        /// <summary>
        /// Does the same join as GetConfigueredServices, over the entries returned by
        /// GetAllProtocols.
        /// </summary>
        public static List<Address> GetConfiguredProtocols(out MethodResult result)
        {
            return NetworkConfigurator.GetAllProtocols(Context.Cookie, out result).SelectMany(s => s.Value).ToList();
        }

        /// <summary>
        /// The forceUpgrade text goes through ToBool, and the single address is wrapped in a
        /// one-item list for the batch overload.
        /// </summary>
        public static void StartFirmwareUpgrade(string address, string newFirmwareVersion, string forceUpgrade)
        {
            Try(result => StartFirmwareUpgrade(new List<Address> { GetAddress(address) }, newFirmwareVersion, ToBool(forceUpgrade), ref result));
        }

        /// <summary>
        /// Builds one UpgradeData per address, all with the same target version and force flag, and
        /// sends them in a single StartUpgrade call that replaces result. An empty address sequence
        /// still makes the call, with an empty list.
        /// </summary>
        internal static void StartFirmwareUpgrade(IEnumerable<Address> addresses, string newFirmwareVersion, bool forceUpgrade, ref MethodResult result)
        {
            if (result.Success)
            {
                var upgrades = new List<UpgradeData>();
                foreach (Address address in addresses)
                {
                    var upgrade = new UpgradeData { NetworkElementAddress = address, UpgradeToVersion = newFirmwareVersion, ForceDownload = forceUpgrade };
                    upgrades.Add(upgrade);
                }

                InventoryManager.StartUpgrade(upgrades, null, Context.Cookie, out result);
                // This enumerates addresses a second time and joins them with commas into one
                // report argument.
                Report("StartFirmwareUpgrade", new[] { addresses.Select(a => a.ToString()).ToCommaSeparatedString(), newFirmwareVersion, forceUpgrade.ToString() }, result);
            }
        }

        /// <summary>
        /// The action text becomes the per-address action code through ToInt. The resulting
        /// one-entry map goes to the dictionary overload of CommitFirmwareUpgrade.
        /// </summary>
        public static void CommitFirmwareUpgradeWithAction(string address, string action)
        {
            Try(result => CommitFirmwareUpgrade(new Dictionary<Address, int> { { GetAddress(address), action.ToInt() } }, ref result));
        }

        /// <summary>
        /// Gives every address the fixed action code 2 and commits them all in one call. A repeated
        /// address makes Dictionary.Add throw before any commit is sent.
        /// </summary>
        internal static void CommitFirmwareUpgrade(IEnumerable<Address> addresses, ref MethodResult result)
        {
            if (result.Success)
            {
                var actions = new Dictionary<Address, int>();
                foreach (Address address in addresses)
                {
                    actions.Add(address, 2);
                }

                InventoryManager.CommitUpgrade(actions, null, Context.Cookie, out result);
                Report("CommitFirmwareUpgrade", addresses.Select(a => a.ToString()).ToArray(), result);
            }
        }

        /// <summary>
        /// Sends the caller's address-to-action map unchanged. Because the map is enumerated as
        /// key/value pairs, each report entry has the KeyValuePair text form "[address, action]".
        /// </summary>
        internal static void CommitFirmwareUpgrade(Dictionary<Address, int> addresses, ref MethodResult result)
        {
            if (result.Success)
            {
                InventoryManager.CommitUpgrade(addresses, null, Context.Cookie, out result);
                Report("CommitFirmwareUpgrade", addresses.Select(a => a.ToString()).ToArray(), result);
            }
        }

        public static void AcceptFirmwareUpgrade(string address)
        {
            Try(result => AcceptFirmwareUpgrade(new List<Address> { GetAddress(address) }, ref result));
        }

        /// <summary>
        /// Passes the whole address sequence to AcceptUpgrade in one call, and the call's outcome
        /// replaces result.
        /// </summary>
        internal static void AcceptFirmwareUpgrade(IEnumerable<Address> addresses, ref MethodResult result)
        {
            if (result.Success)
            {
                InventoryManager.AcceptUpgrade(addresses, null, Context.Cookie, out result);
                Report("AcceptFirmwareUpgrade", addresses.Select(a => a.ToString()).ToArray(), result);
            }
        }

        public static void ResetUpgradeStatus(string address)
        {
            Try(result => ResetUpgradeStatus(new List<Address> { GetAddress(address) }, ref result));
        }

        /// <summary>
        /// The reset request for every address goes out in one ResetUpgrade call. Its outcome is
        /// then reported.
        /// </summary>
        internal static void ResetUpgradeStatus(IEnumerable<Address> addresses, ref MethodResult result)
        {
            if (result.Success)
            {
                InventoryManager.ResetUpgrade(addresses, null, Context.Cookie, out result);
                Report("ResetUpgradeStatus", addresses.Select(a => a.ToString()).ToArray(), result);
            }
        }

        public static void RevertFirmwareToBackup(string address)
        {
            Try(result => RevertFirmwareToBackup(new List<Address> { GetAddress(address) }, ref result));
        }

        /// <summary>
        /// Reverting uses InventoryManager.Fallback for all addresses in one call.
        /// </summary>
        internal static void RevertFirmwareToBackup(IEnumerable<Address> addresses, ref MethodResult result)
        {
            if (result.Success)
            {
                InventoryManager.Fallback(addresses, null, Context.Cookie, out result);
                Report("RevertFirmwareToBackup", addresses.Select(a => a.ToString()).ToArray(), result);
            }
        }

        /// <summary>
        /// Gives back the status name only when the lookup succeeded. A failed lookup, or an
        /// exception (after its message goes to Context.ReportError), yields an empty string.
        /// </summary>
        public static string GetFirmwareUpgradeStatus(string address)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                string status = GetFirmwareUpgradeStatus(GetAddress(address), ref result);
                Report("GetFirmwareUpgradeStatus", new[] { address }, result);
                return result.Success ? status : string.Empty;
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the CcUpgradeStatus property for CSM addresses and IfcUpgradeStatus for the rest.
        /// It then turns the raw value into a name of the matching nested Values enum. Enum.Parse
        /// also accepts numbers: a number that matches a member comes back as that member's name,
        /// and one that matches none comes back as its digits. Any value it cannot parse yields
        /// "Unknown", and that includes the empty string given back after a failed read.
        /// </summary>
        public static string GetFirmwareUpgradeStatus(Address address, ref MethodResult result)
        {
            if (!result.Success)
                return string.Empty;

            string value = GetIMPropertyValue(address, address.IsCsmAddress ? typeof(CcUpgradeStatus).Name : typeof(IfcUpgradeStatus).Name, default(Selection), out result);
            try
            {
                return address.IsCsmAddress
                    ? Enum.Parse(typeof(CcUpgradeStatus.Values), value).ToString()
                    : Enum.Parse(typeof(IfcUpgradeStatus.Values), value).ToString();
            }
            catch
            {
                return "Unknown";
            }
        }

        /// <summary>
        /// Hardware elements are read through the element manager with table, property and row. Any
        /// other address is read from the network configurator by property name alone, so there
        /// tableName, rowIndex and selection are not used. If the element manager cannot be
        /// obtained, the empty string comes back together with the failed result.
        /// </summary>
        public static string GetTablePropertyValue(Address address, string tableName, string propertyName, string rowIndex, Selection selection, out MethodResult result)
        {
            string value = string.Empty;
            if (IsHardwareElement(address))
            {
                IWCFElementManager elementManager = GetElementManager(out result);
                if (result.Success)
                {
                    value = elementManager.GetPropertyValueAsString(address, new PropertyIdentifier(tableName, propertyName, rowIndex), selection, Context.Cookie, out result);
                }
            }
            else
            {
                value = NetworkConfigurator.GetPropertyValueAsString(address, propertyName, Context.Cookie, out result);
            }

            return value;
        }

        /// <summary>
        /// Returns Context.FirstElementManager only after a successful StartScript on an
        /// authenticated Context. Otherwise it returns null: either with StartScript's failure, or
        /// with a notAuthenticated error added to result.
        /// </summary>
        private static IWCFElementManager GetElementManager(out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success)
            {
                if (Context.IsAuthenticated)
                    return Context.FirstElementManager;

                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.notAuthenticated));
            }

            return null;
        }

        /// <summary>
        /// Treats selection as a set of letter flags and acts only when it contains
        /// expectedSelection. Then it reads the property for that selection and compares it with
        /// VerifyEquals. A mismatch is sent to Context.ReportError and returns before the success
        /// Report. When the flag is absent nothing is read and result stays OK.
        /// </summary>
        private static void VerifyProperty(string address, string propertyName, string selection, string expectedSelection, string propertyValue, out MethodResult result)
        {
            result = MethodResult.OK;
            if (selection.Contains(expectedSelection))
            {
                string value = GetPropertyValue(GetAddress(address), new PropertyIdentifier(propertyName), GetSelection(expectedSelection), out result);
                if (!VerifyEquals(value, propertyValue))
                {
                    Context.ReportError(string.Format("Expected {0}({1}) to match {2}, but was {3}", propertyName, expectedSelection, propertyValue, value));
                    return;
                }

                Report("VerifyProperty", new[] { address, propertyName, expectedSelection, propertyValue }, result);
            }
        }

        /// <summary>
        /// Reads an optional comparison prefix from the expected value. Two-character operators are
        /// checked before their one-character forms, so "&gt;=10" is not taken as "&gt;" against
        /// "=10". Example: retrieved "12" against "&gt;=10" compares 12 &gt;= 10 as longs and gives
        /// true. "=abc" and "==abc" both compare text with "abc", and a value with no prefix must
        /// match exactly.
        /// </summary>
        private static bool VerifyEquals(string retrievedValue, string expectedValue)
        {
            if (expectedValue.StartsWith("=="))
                return retrievedValue == expectedValue.Substring(2);
            if (expectedValue.StartsWith("="))
                return retrievedValue == expectedValue.Substring(1);
            if (expectedValue.StartsWith(">="))
                return retrievedValue.ToLong() >= expectedValue.Substring(2).ToLong();
            if (expectedValue.StartsWith(">"))
                return retrievedValue.ToLong() > expectedValue.Substring(1).ToLong();
            if (expectedValue.StartsWith("<="))
                return retrievedValue.ToLong() <= expectedValue.Substring(2).ToLong();
            if (expectedValue.StartsWith("<"))
                return retrievedValue.ToLong() < expectedValue.Substring(1).ToLong();

            return retrievedValue == expectedValue;
        }

        /// <summary>
        /// Checks the "M" and then the "C" selection. With selection "MC" both are read and
        /// compared, and with "C" only the second check runs. Each check reports its own outcome,
        /// and the result variable is not read afterwards.
        /// </summary>
        public static void VerifyProperty(string address, string propertyName, string selection, string propertyValue)
        {
            try
            {
                MethodResult result;
                VerifyProperty(address, propertyName, selection, "M", propertyValue, out result);
                VerifyProperty(address, propertyName, selection, "C", propertyValue, out result);
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        /// <summary>
        /// Prints the value only after a successful StartScript on an authenticated Context. It
        /// reports the call first and then the name and value line.
        /// </summary>
        public static void PrintProperty(string address, string propertyName, string selection)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    string value = GetPropertyValue(GetAddress(address), new PropertyIdentifier(propertyName), GetSelection(selection), out result);
                    Report("PrintProperty", new[] { address, propertyName }, result);
                    Report(propertyName, value);
                }
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        private static void WriteReportLine(string propertyName, string value)
        {
            Console.WriteLine(string.Format("{0}: {1}", propertyName, value));
        }

        /// <summary>
        /// Writes "name: value" followed by a blank line; for example Report("Speed", "100") prints
        /// "Speed: 100" and then an empty line.
        /// </summary>
        private static void Report(string propertyName, string value)
        {
            WriteReportLine(propertyName, value);
            Console.WriteLine();
        }

        /// <summary>
        /// Internal alias that resolves the address and goes to the same InsertPort(Address) path
        /// as the public string overload.
        /// </summary>
        internal static void AddPort(string address, out MethodResult result)
        {
            InsertPort(GetAddress(address), out result);
        }

        public static void InsertPort(string address, out MethodResult result)
        {
            InsertPort(GetAddress(address), out result);
        }

        public static void AddVlan(string vlanId)
        {
            Try(result => AddVlan(vlanId, ref result));
        }

        public static void RemoveVlan(string vlanId)
        {
            Try(result => RemoveVlan(vlanId, ref result));
        }
        public static void SetVlanName(string vlanId, string vlanName)
        {
            Try(result => SetVlanName(vlanId, vlanName, ref result));
        }
        
        public static void AddPortToVlan(string address, string vlanId)
        {
            Try(result => AddPortToVlan(address, vlanId, ref result));
        }
        
        /// <summary>
        /// Replaces the incoming result with a new MethodResult. So, unlike the firmware overloads,
        /// an earlier failure does not stop this call. If the script fails to start or Context is
        /// not authenticated, nothing is changed and nothing is reported.
        /// </summary>
        public static void SetVlanName(string vlanId, string vlanName, ref MethodResult result)
        {
            result = new MethodResult();
            try
            {
                Context.StartScriptRef(ref result);
                if (result.Success && Context.IsAuthenticated)
                {
                    GetDataHandlerOfType<DatahandlerServiceWizardEthernet>().SetMixedVlanName(vlanId.ToInt(), vlanName);
                    
                    Report("SetVlanName", new[] { vlanId, vlanName }, result);
                }
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }
        
        /// <summary>
        /// Adds the VLAN with an empty name; SetVlanName can set the name afterwards.
        /// </summary>
        public static void AddVlan(string vlanId, ref MethodResult result)
        {
            result = new MethodResult();
            try
            {
                Context.StartScriptRef(ref result);
                if (result.Success && Context.IsAuthenticated)
                {
                    GetDataHandlerOfType<DatahandlerServiceWizardEthernet>().AddMixedVlan(vlanId.ToInt(), "");
                    
                    Report("AddVlan", new[] { vlanId }, result);
                }
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        /// <summary>
        /// Removes the VLAN through the Ethernet service wizard handler, following the same
        /// start-and-authenticate guard as AddVlan.
        /// </summary>
        public static void RemoveVlan(string vlanId, ref MethodResult result)
        {
            result = new MethodResult();
            try
            {
                Context.StartScriptRef(ref result);
                if (result.Success && Context.IsAuthenticated)
                {
                    GetDataHandlerOfType<DatahandlerServiceWizardEthernet>().RemoveMixedVlan(vlanId.ToInt());
                    
                    Report("RemoveVlan", new[] { vlanId }, result);
                }
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        /// <summary>
        /// The handler gets result by ref, so errors from adding the port show up in the Report
        /// that follows.
        /// </summary>
        public static void AddPortToVlan(string address, string vlanId, ref MethodResult result)
        {
            result = new MethodResult();
            try
            {
                Context.StartScriptRef(ref result);
                if (result.Success && Context.IsAuthenticated)
                {
                    GetDataHandlerOfType<DatahandlerServiceWizardEthernet>().AddPortToVlan(GetAddress(address), vlanId.ToInt(),  ref result);
                    
                    Report("AddPortToVlan", new[] { address, vlanId}, result);
                }
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        public static void RemovePortFromVlan(string address, string vlanId)
        {
            Try(result => RemovePortFromVlan(address, vlanId, ref result));
        }
        
        /// <summary>
        /// Works like AddPortToVlan: the handler's errors from removing the port land in result
        /// before the report.
        /// </summary>
        private static void RemovePortFromVlan(string address, string vlanId, ref MethodResult result)
        {
            result = new MethodResult();
            try
            {
                Context.StartScriptRef(ref result);
                if (result.Success && Context.IsAuthenticated)
                {
                    GetDataHandlerOfType<DatahandlerServiceWizardEthernet>().RemovePortFromVlan(GetAddress(address), vlanId.ToInt(), ref result);

                    Report("RemovePortFromVlan", new[] { address, vlanId }, result);
                }
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        /// <summary>
        /// Picks the handler by wizard. In the VRF wizard the port goes to the VrfDataHandler. In a
        /// service wizard the port is inserted and then validated by wizard steps. In any other
        /// case a new WizardDataHandler built around Context.WizardData does the insert.
        /// </summary>
        public static void InsertPort(Address address, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // Starts as OK, so the VRF and plain branches, which run no validation step, never
                // print the warning below.
                MethodResult tempResult = MethodResult.OK;

                if (Context.WizardData.WizardType == VRFWizard.WizardType)
                    ((WizardDataHandler)GetDataHandlerOfType<VrfDataHandler>()).InsertPort(address);
                
                else if (Context.DataHandler is ServiceWizardDataHandler)
                {
                    WizardDataHandler handler = GetDataHandlerOfType<ServiceWizardDataHandler>();
                    handler.InsertPort(address);
                    
                    //  These steps are taken so the ethernet wizard will take a new step that will reinitialize the selected ports and act according to
                    // the actions defined in the wizard's code based on those selections.
                    int originalWizardStep = Context.DataHandler.WizardData.WizardStep;
                    // Sets the step to port validation before TakeWizardStep. Validation failures
                    // land in tempResult and not in result.
                    Context.DataHandler.WizardData.WizardStep = (int) ServiceWizardDataHandler.ServiceWizardStep.checkValidPortSelection;
                    Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out tempResult);
                    // The as cast gives null for handlers that are not Ethernet handlers, so only
                    // an Ethernet selection that contains switch ports also runs the VLAN
                    // validation step.
                    if (handler as DatahandlerServiceWizardEthernet != null
                        && (handler as DatahandlerServiceWizardEthernet).SelectedPortsConatainSwitchPorts)
                    {
                        Context.DataHandler.WizardData.WizardStep = (int) ServiceWizardDataHandler.ServiceWizardStep.checkValidVlanSelection;
                        Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie,
                            out tempResult);
                    }
                    // Puts back the step saved before validation, so the wizard stays at the step
                    // it was on.
                    Context.DataHandler.WizardData.WizardStep = originalWizardStep;
                }
                else
                    new WizardDataHandler(Context.WizardData).InsertPort(address);

                Report("AddPort", new[] { address.ToString() }, result);

                // Validation problems do not fail the call; they only print a warning and the text
                // of the first error code.
                if (!tempResult.Success)
                {
                    Console.WriteLine("WARNING: a misconfiguration is detected on the service. If you don't " +
                                      "fix this, the Finish() will fail.");
                    Console.WriteLine(tempResult.ErrorCodes[0].ErrorText);
                }
            }
        }

        /// <summary>
        /// NullReferenceException is caught before the general handler and gets its own message
        /// about starting the wizard.
        /// </summary>
        public static void InsertPort(string address)
        {
            try
            {
                MethodResult result;
                InsertPort(GetAddress(address), out result);
            }
            catch (NullReferenceException)
            {
                Context.ReportError("NullreferenceException: Make sure you start the appropriate wizard.");
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        public static void RemovePort(string address)
        {
            Try(result => RemovePort(GetAddress(address), out result));
        }

        /// <summary>
        /// Uses the same wizard checks as InsertPort: a new VrfDataHandler for the VRF wizard, the
        /// current service wizard handler, or a new WizardDataHandler. Here the port is only
        /// removed, and no validation steps are taken.
        /// </summary>
        public static void RemovePort(Address address, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                WizardDataHandler handler;

                if (Context.WizardData.WizardType == VRFWizard.WizardType)
                    handler = new VrfDataHandler(Context.WizardData);
                else if (Context.DataHandler is ServiceWizardDataHandler)
                    handler = GetDataHandlerOfType<ServiceWizardDataHandler>();
                else
                    handler = new WizardDataHandler(Context.WizardData);

                handler.RemovePort(address);

                Report("RemovePort", new[] { address.ToString() }, result);
            }
        }

        public static void AddVlanTranslation(string address, string vlan)
        {
            Try(result => AddVlanTranslation(address, vlan, ref result));
        }

        public static void RemoveVlanTranslation(string address)
        {
            Try(result => RemoveVlanTranslation(address, ref result));
        }

        /// <summary>
        /// The text is converted with GetInt, with -1 as its second argument, before the integer
        /// overload runs.
        /// </summary>
        public static void SetVlanId(string vlan)
        {
            Try(result => SetVlanId(GetInt(vlan, -1), ref result));
        }

        /// <summary>
        /// Sets the per-node VLAN of the port to the given number through SetProperty, which
        /// receives the report name and arguments.
        /// </summary>
        private static void AddVlanTranslation(string address, string vlan, ref MethodResult result)
        {
            SetProperty<DatahandlerServiceWizardEthernet>(handler => handler.SetNodeVlan(GetAddress(address), vlan.ToInt()), ref result, "AddVlanTranslation", new [] { address, vlan });
        }

        private static void RemoveVlanTranslation(string address, ref MethodResult result)
        {
            // Removing a translation writes 0 through the same SetNodeVlan setter that
            // AddVlanTranslation uses.
            SetProperty<DatahandlerServiceWizardEthernet>(handler => handler.SetNodeVlan(GetAddress(address), 0), ref result, "RemoveVlanTranslation", new[] { address });
        }

        /// <summary>
        /// Sets the wizard's DefaultVlan to the given number through the same SetProperty path.
        /// </summary>
        internal static void SetVlanId(int vlan, ref MethodResult result)
        {
            SetProperty<DatahandlerServiceWizardEthernet>(handler => handler.DefaultVlan = vlan, ref result, "SetVlanId", new[] { vlan.ToString() });
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here and also accepts numeric text. A bad mode and a
        /// failed result are only printed to the console, not raised.
        /// </summary>
        public static void SetEthernetPortETreeMode(string portAddress, string mode)
        {
            MethodResult result = new MethodResult();

            PortETreeMode modeEnum;
            if (Enum.TryParse(mode, out modeEnum))
            {
                SetEthernetPortETreeMode(GetAddress(portAddress), modeEnum, ref result);
                if (!result.Success)
                {
                    Console.WriteLine(result.ToString());
                }
            }
            else
            {
                Console.WriteLine("Invalid mode. Use 'Root' or 'Leaf'.");
            }
        }

        /// <summary>
        /// A lambda cannot capture a ref parameter, so the handler writes its errors into the local
        /// tempresult. They are added to result after SetProperty returns.
        /// </summary>
        public static void SetEthernetPortETreeMode(Address portAddress, PortETreeMode mode, ref MethodResult result)
        {
            var tempresult = new MethodResult();
            
            SetProperty<DatahandlerServiceWizardEthernet>(handler => handler.SetPortETreeMode(portAddress, mode, ref tempresult),
                "SetEthernetPortETreeMode", new[] { portAddress.ToString(), mode.ToString() });

            result.AddErrorCodes(tempresult);
        }

        public static void SetETreeEnabled(string value)
        {
            // bool.Parse accepts "true" or "false" in any letter case and throws on any other
            // text. Nothing in this method catches that exception.
            SetETreeEnabled(bool.Parse(value));
        }

        public static void SetETreeEnabled(bool enabled)
        {
            SetProperty<DatahandlerServiceWizardEthernet>(handler => handler.ETreeEnabled = enabled, "SetETreeEnabled", new[] { enabled.ToString() });
        }

        public static void SetIsLocalService(string value)
        {
            // Parses the text the same way as SetETreeEnabled, so text other than true or false
            // throws here too.
            SetIsLocalService(bool.Parse(value));
        }

        public static void SetIsLocalService(bool enabled)
        {
            SetProperty<DatahandlerServiceWizardEthernet>(handler => ((ServiceWizardDataHandler)handler).IsLocalService = enabled, "SetIsLocalService", new[] { enabled.ToString() });
        }

        /// <summary>
        /// Deletes the protocol at the address through the network configurator after a successful
        /// start and authentication check, then reports.
        /// </summary>
        public static void DeleteProtocol(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    NetworkConfigurator.DeleteProtocol(GetAddress(address), Context.Cookie, out result);

                    Report("DeleteProtocol", new[] { address }, result);
                }
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }
        
        /// <summary>
        /// Targets the single all-nodes address instead of listing each node.
        /// </summary>
        public static void ConnectAll()
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                ConnectAll(new List<Address> { AllNodesAddress.CreateAllNodesAddress() }, ref result);
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        /// <summary>
        /// Does not start the script itself. Callers must first call Context.StartScript and pass
        /// in its successful result; the public ConnectAll does this.
        /// </summary>
        public static void ConnectAll(List<Address> addressList, ref MethodResult result)
        {
            if (result.Success && Context.IsAuthenticated)
            {
                Context.FirstElementManager.ConnectNodes(addressList, Context.Cookie, out result);
                Report("ConnectAll", new[] { addressList.ToCommaSeparatedString() }, result);
            }
        }

        public static void DisconnectAll()
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                DisconnectAll(new List<Address> { AllNodesAddress.CreateAllNodesAddress() }, ref result);
            }
            catch (Exception exception)
            {
                Context.ReportError(exception.Message);
            }
        }

        /// <summary>
        /// Like ConnectAll, needs a result from an earlier successful StartScript and an
        /// authenticated Context.
        /// </summary>
        public static void DisconnectAll(List<Address> addressList, ref MethodResult result)
        {
            if (result.Success && Context.IsAuthenticated)
            {
                Context.FirstElementManager.DisconnectNodes(addressList, Context.Cookie, out result);
                Report("DisconnectAll", new[] { addressList.ToCommaSeparatedString() }, result);
            }
        }

        /// <summary>
        /// Starts the script itself and adds the disconnect errors to result instead of replacing
        /// it. It writes no report.
        /// </summary>
        internal static void DisconnectNodes(List<Address> addressList, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                MethodResult ignoredResult;
                Context.FirstElementManager.DisconnectNodes(addressList, Context.Cookie, out ignoredResult);
                result.AddErrorCodes(ignoredResult);
            }
        }

        /// <summary>
        /// Both passwords go through GetEncryptedPassword before they are sent to the inventory
        /// manager.
        /// </summary>
        public static void ChangeSnmpPassword(string entryPointName, string adminPassword, string userPassword, string type = "")
        {
            Try(result =>
            {
                // An empty or unreadable type falls back to PasswordType.Both.
                Context.WcfInventoryManagerClient.ChangeSnmpPassword(entryPointName, adminPassword.GetEncryptedPassword(), userPassword.GetEncryptedPassword(),
                    ToEnum(type, PasswordType.Both), Context.Cookie, out result);

                // Masks each password as asterisks of the same length, so "secret" appears as
                // "******" in the report.
                Report("ChangeSnmpPassword",
                    new[] { entryPointName, new string('*', adminPassword.Length), new string('*', userPassword.Length) }, result);
            });
        }
    }
}
