/*
 * Builds Python script command lines for LSP-Ping, LSP-Trace, LM and DM measurements, and drives
 * the SyncE wizard from script calls that take their arguments as strings. Each export method
 * returns a one-element list holding either a DeleteMeasurement call or a Create...Measurement
 * call whose arguments are all quoted, with text fields passed through
 * GetEscapeStringForScripting. The SyncE setters turn their string inputs into addresses, booleans
 * or enums with the parsing helpers here and finish with Report. SyncESettings has to run first:
 * it creates the wizard data handler and fills it from the service, and every later setter checks
 * HasStartedWizard and fetches a handler with GetDataHandlerOfType. Per-port settings go through
 * SetSyncEProperty, which finds the row that belongs to a port and rewrites the property named by
 * a key plus that row index. PrintSyncE instead reads a fresh copy of the settings straight from
 * the service.
 */
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using BELROBEX.IWCF;
using BELROBEX.LmDm;
using BELROBEX.LspPingAndTrace;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.SyncE;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// This function exports a network LSP-Ping measurement
        /// </summary>
        /// <param name="delete"> optional, pass true, if deletion of element is needed</param>
        public static List<string> ExportNetworkLspPingMeasurement(string name, LspPingParameters parameters, bool delete = false)
        {
            // The list always ends up with exactly one line, either the delete command or the
            // create command.
            List<string> pythonCommand = new List<string>();

            // When deleting, only the escaped name is used and the parameters are ignored.
            if (delete)
            {
                pythonCommand.Add(String.Format("DeleteMeasurement(\"{0}\")", PythonTXCare.GetEscapeStringForScripting(name)));
                return pythonCommand;
            }

            // Both units start as the translated "Sec" and keep that value unless the reverse unit
            // map knows the parameter's unit.
            string receiveTimeOutTimeUnit = GuiTranslation.Translate("Sec");
            string sendIntervalTimeUnit = GuiTranslation.Translate("Sec");
            // The ContainsKey guard means a unit missing from the map falls back to the default
            // instead of throwing on the indexer.
            if (LspPingAndTraceUnits.LspPingAndTraceTimeUnitReverse.ContainsKey(parameters.LspPingReceiveTimeOutTimeUnit))
            {
                receiveTimeOutTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnitReverse[parameters.LspPingReceiveTimeOutTimeUnit];
            }
            if (LspPingAndTraceUnits.LspPingAndTraceTimeUnitReverse.ContainsKey(parameters.LspPingSendIntervalTimeUnit))
            {
                sendIntervalTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnitReverse[parameters.LspPingSendIntervalTimeUnit];
            }
            // Thirteen placeholders, with TtlValue in position 7. Numbers are formatted straight
            // into quotes, so the script receives every argument as a string literal. Only text
            // fields are escaped, because numeric values cannot contain a quote.
            pythonCommand.Add(String.Format("CreateTunnelPingMeasurement(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\", \"{8}\", \"{9}\", \"{10}\", \"{11}\",\"{12}\" )",
                PythonTXCare.GetEscapeStringForScripting(name),
                PythonTXCare.GetEscapeStringForScripting(parameters.ConnectionAddress),
                PythonTXCare.GetEscapeStringForScripting(parameters.LspId.ToString()),
                PythonTXCare.GetEscapeStringForScripting(parameters.SourceNode),
                PythonTXCare.GetEscapeStringForScripting(parameters.DestinationNode),
                parameters.NumberOfEchoRequests,
                parameters.PacketSize,
                parameters.TtlValue,
                parameters.ReceiveTimeout,
                PythonTXCare.GetEscapeStringForScripting(receiveTimeOutTimeUnit),
                parameters.SendInterval,
                PythonTXCare.GetEscapeStringForScripting(sendIntervalTimeUnit),
                parameters.TrafficClassField
                ));
            // The caller gets a single CreateTunnelPingMeasurement line such as
            // CreateTunnelPingMeasurement("m1", "...", ...), ready to append to a script.
            return pythonCommand;
        }

        /// <summary>
        /// This function exports a network LSP-Trace measurement
        /// </summary>
        /// <param name="delete"> optional, pass true, if deletion of element is needed</param>
        public static List<string> ExportNetworkLspTraceMeasurement(string name, LspTraceParameters parameters, bool delete = false)
        {
            // Same single-line result as the LSP-Ping export.
            List<string> pythonCommand = new List<string>();

            // Delete uses the same DeleteMeasurement command as the other measurement kinds, keyed
            // only by name.
            if (delete)
            {
                pythonCommand.Add(String.Format("DeleteMeasurement(\"{0}\")", PythonTXCare.GetEscapeStringForScripting(name)));
                return pythonCommand;
            }

            // Unit resolution mirrors the LSP-Ping export, but reads the LspTrace unit properties
            // of LspTraceParameters.
            string receiveTimeOutTimeUnit = GuiTranslation.Translate("Sec");
            string sendIntervalTimeUnit = GuiTranslation.Translate("Sec");
            if (LspPingAndTraceUnits.LspPingAndTraceTimeUnitReverse.ContainsKey(parameters.LspTraceReceiveTimeOutTimeUnit))
            {
                receiveTimeOutTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnitReverse[parameters.LspTraceReceiveTimeOutTimeUnit];
            }
            if (LspPingAndTraceUnits.LspPingAndTraceTimeUnitReverse.ContainsKey(parameters.LspTraceSendIntervalTimeUnit))
            {
                sendIntervalTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnitReverse[parameters.LspTraceSendIntervalTimeUnit];
            }
            // Twelve placeholders. Unlike the ping command there is no TTL argument, so
            // ReceiveTimeout moves up to position 7 and the later indices shift by one.
            pythonCommand.Add(String.Format("CreateTunnelTracerouteMeasurement(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\", \"{8}\", \"{9}\", \"{10}\", \"{11}\")",
                PythonTXCare.GetEscapeStringForScripting(name),
                PythonTXCare.GetEscapeStringForScripting(parameters.ConnectionAddress),
                PythonTXCare.GetEscapeStringForScripting(parameters.LspId.ToString()),
                PythonTXCare.GetEscapeStringForScripting(parameters.SourceNode),
                PythonTXCare.GetEscapeStringForScripting(parameters.DestinationNode),
                parameters.NumberOfEchoRequests,
                parameters.PacketSize,
                parameters.ReceiveTimeout,
                PythonTXCare.GetEscapeStringForScripting(receiveTimeOutTimeUnit),
                parameters.SendInterval,
                PythonTXCare.GetEscapeStringForScripting(sendIntervalTimeUnit),
                parameters.TrafficClassField
                ));
            // Returns the one-line list holding CreateTunnelTracerouteMeasurement.
            return pythonCommand;
        }

        /// <summary>
        /// This function exports a network LM measurement
        /// </summary>
        /// <param name="delete"> optional, pass true, if deletion of element is needed</param>
        public static List<string> ExportNetworkLmMeasurement(string name, LmParameters parameters, bool delete = false)
        {
            // LM and DM exports share one ten-argument layout and differ only in the command name.
            List<string> pythonCommand = new List<string>();

            // Deletion ignores the parameters and emits only DeleteMeasurement with the escaped
            // name.
            if (delete)
            {
                pythonCommand.Add(String.Format("DeleteMeasurement(\"{0}\")", PythonTXCare.GetEscapeStringForScripting(name)));
                return pythonCommand;
            }

            // Only the three address and node strings are escaped. VLAN priority, interval,
            // maximum time, message count and both pseudowire ids are formatted as they stand
            // inside quotes.
            pythonCommand.Add(String.Format("CreateLmMeasurement(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\", \"{8}\", \"{9}\")",
                PythonTXCare.GetEscapeStringForScripting(name),
                PythonTXCare.GetEscapeStringForScripting(parameters.ServiceAddress),
                PythonTXCare.GetEscapeStringForScripting(parameters.SourceNode),
                PythonTXCare.GetEscapeStringForScripting(parameters.DestinationNode),
                parameters.VlanPriority,
                parameters.Interval,
                parameters.MaximumTime,
                parameters.NumberOfMessages,
                parameters.SourceNodePseudowireId,
                parameters.DestinationNodePseudowireId));
            // Always a single CreateLmMeasurement or DeleteMeasurement line.
            return pythonCommand;
        }

        /// <summary>
        /// This function exports a network DM measurement
        /// </summary>
        /// <param name="delete"> optional, pass true, if deletion of element is needed</param>
        public static List<string> ExportNetworkDmMeasurement(string name, DmParameters parameters, bool delete = false)
        {
            // Builds the DM counterpart of the LM export with the same argument order.
            List<string> pythonCommand = new List<string>();

            // Delete short-circuits exactly as in the other exports.
            if (delete)
            {
                pythonCommand.Add(String.Format("DeleteMeasurement(\"{0}\")", PythonTXCare.GetEscapeStringForScripting(name)));
                return pythonCommand;
            }
            // Argument order must match CreateLmMeasurement: name, service address, source,
            // destination, VLAN priority, interval, maximum time, message count, then source and
            // destination pseudowire ids.
            pythonCommand.Add(String.Format("CreateDmMeasurement(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\", \"{8}\", \"{9}\")",
                PythonTXCare.GetEscapeStringForScripting(name),
                PythonTXCare.GetEscapeStringForScripting(parameters.ServiceAddress),
                PythonTXCare.GetEscapeStringForScripting(parameters.SourceNode),
                PythonTXCare.GetEscapeStringForScripting(parameters.DestinationNode),
                parameters.VlanPriority,
                parameters.Interval,
                parameters.MaximumTime,
                parameters.NumberOfMessages,
                parameters.SourceNodePseudowireId,
                parameters.DestinationNodePseudowireId));
            // Returns the one-line command list.
            return pythonCommand;
        }

        #region Help Methods

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static Address GetAddress(string addressString)
        {
            // Every typed address helper below starts from this conversion, so the uppercase
            // warning is printed once here and the typed helpers add their own warning only for a
            // type mismatch.
            var address = Address.FromString(addressString);
            if (address == null)
            {
                // A null result is only logged, not thrown, so callers must expect null back.
                Console.WriteLine("Warning: converting {0} to an address resulted in null (type should be in uppercase)", addressString);
            }
            // Returns null or the parsed address of any type, without checking the type.
            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator node address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static Address GetNodeAddress(string addressString)
        {
            // A null from GetAddress passes straight through, because the type check is skipped
            // when address is null.
            var address = GetAddress(addressString);
            // Keeps only NodeAddress. Any other parsed type is logged and turned into null.
            if (address != null && address.AddressType != AddressType.NodeAddress)
            {
                Console.WriteLine("Warning: converting {0} to a node address resulted in null (address is not a node address)", addressString);
                return null;
            }
            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator port address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static Address GetPortAddress(string addressString)
        {
            // Used by the SyncE setters to turn a script port string into an Address before it
            // reaches the data handler.
            var address = GetAddress(addressString);
            // Only PortAddress passes. A node or card string gives a warning and null.
            if (address != null && address.AddressType != AddressType.PortAddress)
            {
                Console.WriteLine("Warning: converting {0} to a port address resulted in null (address is not a port address)", addressString);
                return null;
            }
            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator card address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static Address GetCardAddress(string addressString)
        {
            // Same pattern as the node and port helpers, restricted to CardAddress.
            var address = GetAddress(addressString);
            if (address != null && address.AddressType != AddressType.CardAddress)
            {
                Console.WriteLine("Warning: converting {0} to a card address resulted in null (address is not a card address)", addressString);
                return null;
            }
            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator tunnel address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static Address GetTunnelAddress(string addressString)
        {
            // A tunnel here is an address whose type is ExternalLanAddress. Other types are
            // rejected with a warning and null.
            var address = GetAddress(addressString);
            if (address != null && address.AddressType != AddressType.ExternalLanAddress)
            {
                Console.WriteLine("Warning: converting {0} to a tunnel address resulted in null (address is not a tunnel address)", addressString);
                return null;
            }
            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator service address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static Address GetServiceAddress(string addressString)
        {
            // Accepts only ServiceAddress, such as the service addresses used by LM and DM
            // measurements.
            var address = GetAddress(addressString);
            if (address != null && address.AddressType != AddressType.ServiceAddress)
            {
                Console.WriteLine("Warning: converting {0} to a service address resulted in null (address is not a service address)", addressString);
                return null;
            }
            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator protocol address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static Address GetProtocolAddress(string addressString)
        {
            // Accepts any ProtocolAddress regardless of subtype. GetApplicationAddress narrows
            // this further.
            var address = GetAddress(addressString);
            if (address != null && address.AddressType != AddressType.ProtocolAddress)
            {
                Console.WriteLine("Warning: converting {0} to a protocol address resulted in null (address is not a protocol address)", addressString);
                return null;
            }
            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator application address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static Address GetApplicationAddress(string addressString)
        {
            // The check runs only for protocol addresses. A protocol address is rejected unless
            // its subtype is APPLICATION, while an address of any other type is returned
            // unchanged.
            var address = GetAddress(addressString);
            if (address != null && address.AddressType == AddressType.ProtocolAddress && address.AddressSubtype != AddressSubtypes.APPLICATION)
            {
                Console.WriteLine("Warning: converting {0} to a application address resulted in null (address is not a application address)", addressString);
                return null;
            }
            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in a NetworkConfigurator link address
        /// </summary>
        /// <param name="addressString">string value</param>
        /// <returns>address</returns>
        private static LinkAddress GetLinkAddress(string addressString)
        {
            // The `as` cast folds two cases into one null: a string that does not parse, and one
            // that parses to a non-link address. Both print the same uppercase warning.
            var address = Address.FromString(addressString) as LinkAddress;
            if (address == null)
            {
                Console.WriteLine("Warning: converting {0} to a link address resulted in null (type should be in uppercase)", addressString);
            }
            return address;
        }

        /// <summary>
        /// Parses an address and then overwrites its Number with the port number taken from the
        /// text.
        /// </summary>
        private static Address GetAddressWithPort(string addressString)
        {
            // Trims only for parsing. The later split works on the untrimmed string.
            var address = Address.FromString(addressString.Trim());
            if (address == null)
            {
                Console.WriteLine("Warning: converting {0} to an address resulted in null (type should be in uppercase)", addressString);
            }
            var port = Convert.ToInt32(addressString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[3].Substring(1));
            address.Number = port;

            return address;
        }

        /// <summary>
        /// Helper method to convert the given string in the enum converter
        /// </summary>
        /// <param name="enumStringValue">string value</param>
        /// <returns>enum (or the default value)</returns>
        private static T GetEnum<T>(string enumStringValue, T defaultValue = default(T)) where T : struct
        {
            // A null or empty string returns defaultValue silently. Only a non-empty, unparsable
            // string prints a warning.
            if (!string.IsNullOrEmpty(enumStringValue))
            {
                T result;
                // The parse ignores case, so "eec1" and "EEC1" both match. Enum.TryParse also
                // accepts numeric strings, even for values no member defines.
                if (Enum.TryParse<T>(enumStringValue, true, out result))
                {
                    return result;
                }
                Console.WriteLine("Warning: enum value({1}) is not valid! (Type={0})", typeof(T).Name, enumStringValue);
            }
            return defaultValue;
        }

        /// <summary>
        /// Helper method to convert the given string in a IP address
        /// </summary>
        /// <param name="ip">string value</param>
        /// <returns>ipaddress (can be null)</returns>
        private static IPAddress GetIpAddress(string ip)
        {
            // Empty input gives null with no warning, and invalid input gives null with a warning,
            // so callers cannot tell these apart by the result.
            if (!string.IsNullOrEmpty(ip))
            {
                IPAddress result;
                // IPAddress.TryParse accepts both IPv4 and IPv6 text.
                if (IPAddress.TryParse(ip, out result))
                {
                    return result;
                }
                Console.WriteLine("Warning: ip address({0}) value is not valid!", ip);
            }
            return null;
        }

        /// <summary>
        /// Empty input returns defaultValue silently. Text that Int32.TryParse rejects, including
        /// values outside the Int32 range, prints a warning and also returns defaultValue.
        /// </summary>
        private static int GetInt(string stringInt, int defaultValue = 0)
        {
            if (!string.IsNullOrEmpty(stringInt))
            {
                int result;
                if (Int32.TryParse(stringInt, out result))
                {
                    return result;
                }
                Console.WriteLine("Warning: integer({0}) value is not valid!", stringInt);
            }
            return defaultValue;
        }

        /// <summary>
        /// Nullable version of GetInt. With the default of null, callers can tell "not given or
        /// invalid" apart from a real 0.
        /// </summary>
        private static int? GetIntOptional(string stringInt, int? defaultValue = null)
        {
            if (!string.IsNullOrEmpty(stringInt))
            {
                int result;
                if (Int32.TryParse(stringInt, out result))
                {
                    return result;
                }
                Console.WriteLine("Warning: integer({0}) value is not valid!", stringInt);
            }
            return defaultValue;
        }

        /// <summary>
        /// Boolean.TryParse accepts only "true" or "false" in any case, so "1" or "0" warns and
        /// returns defaultValue.
        /// </summary>
        private static bool? GetBoolOptional(string stringBool, bool? defaultValue = null)
        {
            if (!string.IsNullOrEmpty(stringBool))
            {
                bool result;
                if (Boolean.TryParse(stringBool, out result))
                {
                    return result;
                }
                Console.WriteLine("Warning: boolean({0}) value is not valid!", stringBool);
            }
            return defaultValue;
        }

        /// <summary>
        /// Same rules as GetBoolOptional, but falls back to a plain bool (false unless given).
        /// </summary>
        private static bool GetBool(string stringBool, bool defaultValue = false)
        {
            if (!string.IsNullOrEmpty(stringBool))
            {
                bool result;
                if (Boolean.TryParse(stringBool, out result))
                {
                    return result;
                }
                Console.WriteLine("Warning: boolean({0}) value is not valid!", stringBool);
            }
            return defaultValue;
        }

        /// <summary>
        /// Double.TryParse uses the current culture, so whether "1.5" or "1,5" parses depends on
        /// the machine's settings.
        /// </summary>
        private static double GetDouble(string stringDouble, double defaultValue = 0)
        {
            if (!string.IsNullOrEmpty(stringDouble))
            {
                double result;
                if (Double.TryParse(stringDouble, out result))
                {
                    return result;
                }
                Console.WriteLine("Warning: double({0}) value is not valid!", stringDouble);
            }
            return defaultValue;
        }

        /// <summary>
        /// Helper function
        /// </summary>
        private static BELROBEX.Common.Selection GetSelection(string selection)
        {
            // Any string starting with "m" or "M" selects Measured, for example "measured" or "M".
            // Everything else, including the empty string, selects Configured. A null string
            // throws on ToUpper.
            return (selection.ToUpper().StartsWith("M")) ? BELROBEX.Common.Selection.Measured : BELROBEX.Common.Selection.Configured;
        }

        /// <summary>
        /// Helper method to check if the given network element already exists
        /// </summary>
        /// <param name="elementAddress">element address</param>
        /// <param name="functionName">name of the calling function (for logging)</param>
        /// <returns>true if the element exists</returns>
        private static bool CheckIfElementExists(Address elementAddress, string functionName)
        {
            MethodResult result;
            // Asks the network configurator service for the element, using the session cookie from
            // Context.
            var networkElementData = Context.WcfNetworkConfiguratorClient.GetNetworkElement(elementAddress, Context.Cookie, out result);
            // The element exists only if the call succeeded and also returned data. A successful
            // call with null data counts as missing.
            if (result.Success && networkElementData != null)
            {
                return true;
            }
            // Whatever the service reported, the reported error is always a fresh elementNotFound
            // for this address, credited to functionName.
            var errorCodes = new MethodResult();
            errorCodes.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, elementAddress));
            PythonTXCare.Report(functionName, new[] { elementAddress.ToString() }, errorCodes);
            return false;
        }

        /// <summary>
        /// Helper method to check if the given network link already exists
        /// </summary>
        /// <param name="linkAddress">link address</param>
        /// <param name="functionName">name of the calling function (for logging)</param>
        /// <returns>true if the link exists</returns>
        private static bool CheckIfLinkExists(Address linkAddress, string functionName)
        {
            MethodResult result;
            // Same existence check as CheckIfElementExists, but through the service's GetLink
            // call.
            var linkData = Context.WcfNetworkConfiguratorClient.GetLink(linkAddress, Context.Cookie, out result);
            if (result.Success && linkData != null)
            {
                return true;
            }
            // Failure is reported as elementNotFound for the link address, not with the service's
            // own result.
            var errorCodes = new MethodResult();
            errorCodes.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, linkAddress));
            PythonTXCare.Report(functionName, new[] { linkAddress.ToString() }, errorCodes);
            return false;
        }

        /// <summary>
        /// This function enables or disables SyncE Settings for an NE.
        /// 0 = SyncE Enabled = False
        /// 1 = SyncE Enabled = True
        /// </summary>
        public static void SyncESettings(string enableSyncE)
        {
            // The string goes through ToBool, and the call runs inside Try, which supplies the
            // MethodResult passed by ref.
            Try(result => PythonTXCare.SyncESettings(PythonTXCare.ToBool(enableSyncE), ref result));
        }

        internal static void SyncESettings(bool enableSyncE, ref MethodResult result)
        {
            // Creates the wizard data handler that later SyncE setters find through
            // HasStartedWizard and GetDataHandlerOfType, so this must run before them.
            var dataHandler = PythonTXCare.CreateDataHandlerOfType<SyncEWizardDataHandler>(BELROBEX.NetworkConfigurator.SyncE.SyncEWizard.WizardType);

            // Properties are retrieved first so the enable flag and the later per-port edits are
            // applied on top of the node's current SyncE settings.
            dataHandler.WizardStep = SyncEWizardDataHandler.SyncEWizardStep.RetrieveProperties;
            TakeWizardStep(dataHandler, ref result);

            // SetGenericSyncEProps follows each change to SynceEnabled here and to the EEC mode
            // index in SetEECMode.
            dataHandler.SynceEnabled = enableSyncE;
            dataHandler.SetGenericSyncEProps();

            // WizardStep is set to Finish without a TakeWizardStep call, so the handler stays
            // available for the per-port setters that follow.
            dataHandler.WizardStep = SyncEWizardDataHandler.SyncEWizardStep.Finish;
            Report("SyncESettings", new[] { enableSyncE.ToString() }, result);
        }

        /// <summary>
        /// This function sets the EEC operation mode that the
        /// EEC generator should operate in.
        /// 0 = EEC Option 1
        /// 1 = EEC Option 2
        /// </summary>
        public static void SetEECMode(string eecMode)
        {
            // The check runs before Try, so without a prior SyncESettings call the method returns
            // early and ToEnum is never reached. The string names the call the user is expected to
            // make first.
            if (!HasStartedWizard(BELROBEX.NetworkConfigurator.SyncE.SyncEWizard.WizardType, "SyncESettings()"))
            {
                return;
            }

            // Text that ToEnum cannot turn into a SyncEEecModeEnum falls back to EEC1.
            Try(result => PythonTXCare.SetEECMode(PythonTXCare.ToEnum(eecMode, SyncEWizardDataHandler.SyncEEecModeEnum.EEC1), ref result));
        }

        internal static void SetEECMode(SyncEWizardDataHandler.SyncEEecModeEnum eecMode, ref MethodResult result)
        {
            var dataHandler = PythonTXCare.GetDataHandlerOfType<SyncEWizardDataHandler>();
            // The handler stores the mode as an integer index, so the enum's numeric value is
            // written directly.
            dataHandler.SynceEecModeIndex = (int)eecMode;
            dataHandler.SetGenericSyncEProps();
            Report("SetEECMode", new[] { eecMode.ToString() }, result);
        }

        /// <summary>
        /// Sets a port to be enabled or disabled.
        /// 0 = Disabled
        /// 1 = Enabled
        /// </summary>
        public static void SetPortEnabled(string port, string value)
        {
            // The port string is resolved with GetPortAddress, so a non-port address arrives here
            // as null.
            Try(result => PythonTXCare.SetPortEnabled(PythonTXCare.GetPortAddress(port), PythonTXCare.ToBool(value), ref result));
        }

        internal static void SetPortEnabled(Address port, bool enable, ref MethodResult result)
        {
            if (!HasStartedWizard(BELROBEX.NetworkConfigurator.SyncE.SyncEWizard.WizardType, "SyncESettings()"))
            {
                return;
            }

            // Uses the handler created by SyncESettings rather than retrieving a new one.
            var dataHandler = PythonTXCare.GetDataHandlerOfType<SyncEWizardDataHandler>();

            dataHandler.SetPortEnabled(port, enable);
            // Enabling only flips the flag. Disabling also resets the SyncE row, if any, that
            // references this port.
            if (!enable)
            {
                foreach (var addressMap in dataHandler.SyncESlotNumbers)
                {
                    // Keys of SyncESlotNumbers are addresses whose parent is a node. Only keys
                    // under the port's node are searched.
                    if (addressMap.Key.ParentAddress.Equals(port.NodeAddress))
                    {
                        foreach (var slotRow in addressMap.Value)
                        {
                            // The slot number comes from the port's parent name after its first
                            // four characters, so a parent named "IFM-2" gives 2. A row matches
                            // when its slot equals that number and its port number at the same key
                            // and row equals port.Id. A parent name that does not fit this pattern
                            // makes Int32.Parse throw.
                            if (slotRow.Value == Int32.Parse(port.ParentAddress.Name.Substring(4)) &&
                                dataHandler.SyncEPortNumbers[addressMap.Key][slotRow.Key] == port.Id)
                            {
                                // Writes a fixed set of values into the matching row, with the
                                // fourth value set to 11 and all the others set to 0.
                                dataHandler.SetSyncEProps(
                                    addressMap.Key,
                                    slotRow.Key, 0, 0, 0, 11, 0, 0, 0, 0, 0);
                            }
                        }
                    }
                }
            }
            // Reported after the loop, whether or not any row matched.
            Report("SetPortEnabled", new[] { port.ToString(), enable.ToString() }, result);
        }

        /// <summary>
        /// This function sets the priority of a clock source port for a
        /// specific PEC.
        /// The highest priority is 1
        /// Setting the priority of a port to 0 disables the port as a
        /// slave source for SyncE.
        /// </summary>
        public static void SetClockPriority(string port, string value)
        {
            // value.ToInt(0) converts the priority text, with 0 as the fallback. Per the summary,
            // 0 disables the port as a slave source.
            Try(result => PythonTXCare.SetClockPriority(PythonTXCare.GetPortAddress(port), value.ToInt(0), ref result));
        }

        internal static void SetClockPriority(Address port, int priority, ref MethodResult result)
        {
            // Per-port properties are stored under a key plus row index, such as
            // "SYNCECLOCKPRIORITY_ROW" followed by the port's row number. SetSyncEProperty works
            // out that row.
            SetSyncEProperty("SYNCECLOCKPRIORITY_ROW", port.ToString(), priority);
            Report("SetClockPriority", new[] { port.ToString(), priority.ToString() }, result);
        }

        /// <summary>
        /// This function sets the provisioned quality level of the clock
        /// of an SyncE enabled IFM.
        /// QLID = (OPTION1 
        ///            0 = PRS
        ///            1 = STU
        ///            2 = ST2
        ///            3 = TNC
        ///            4 = ST3    
        ///            6 = SEC
        ///            8 = DUS
        ///            9 = ST3E
        ///            11 = DNU),
        ///        (OPTION2
        ///            0 = QL_1
        ///            1 = QL_2
        ///            2 = QL_3
        ///            3 = QL_4
        ///            4 = QL_5
        ///            5 = QL_6
        ///            6 = QL_7
        ///            7 = QL_8
        ///            8 = QL_9
        ///            9 = QL_10
        ///            10 = QL_11
        ///            11 = QL_INV)
        /// </summary>
        public static void SetProvisionedQL(string port, string value)
        {
            // Option 1 enum names for the quality level end in "QL", so a value that does not already
            // parse and lacks that suffix has it added before parsing. The check ignores case, so
            // "prsql" is left as it is.
            SyncEWizardDataHandler.SyncEProvisionedQLEnum parsedQL;
            // For example, "Dus" does not parse and has no suffix, so it becomes "DusQL". "QL_1"
            // parses as it stands, so it is kept.
            if (!value.ToUpper().EndsWith("QL") && !Enum.TryParse(value, true, out parsedQL))
            {
                value += "QL";
            }

            // Whatever still fails to parse falls back to DusQL.
            Try(result => PythonTXCare.SetProvisionedQL(PythonTXCare.GetPortAddress(port), PythonTXCare.ToEnum(value, SyncEWizardDataHandler.SyncEProvisionedQLEnum.DusQL), ref result));
        }

        internal static void SetProvisionedQL(Address port, SyncEWizardDataHandler.SyncEProvisionedQLEnum value, ref MethodResult result)
        {
            // The enum's numeric value is what gets stored in the property.
            SetSyncEProperty("SYNCEPROVISIONEDQL_ROW", port.ToString(), (int)value);
            Report("SetProvisionedQL", new[] { port.ToString(), value.ToString() }, result);
        }

        /// <summary>
        /// This function puts a SyncE port into terminal/external lockout.
        /// 0 = Disabled
        /// 1 = Enabled
        /// </summary>
        public static void SetLockOut(string port, string value)
        {
            // Unlike most setters here, the port string is not run through GetPortAddress.
            // SetSyncEProperty parses it with the untyped GetAddress, and the boolean is turned
            // into the truth-value enum before storage.
            var lockOut = BELROBEX.NetworkConfigurator.ScenarioExtensions.ToTruthValue(PythonTXCare.ToBool(value));
            // SetSyncEProperty runs its own Try, so this public method has no surrounding Try of
            // its own.
            SetSyncEProperty("SYNCELOCKOUT_ROW", port, (int)lockOut);
            // Reports with MethodResult.OK instead of a result produced by the property write.
            Report("SetLockOut", new[] { port, lockOut.ToString() }, MethodResult.OK);
        }

        /// <summary>
        /// This function invokes the Ethernet Synchronization Message
        /// Channel (ESMC) to be enabled for the specified port.
        /// 0 = Disabled
        /// 1 = Enabled  
        /// </summary>
        public static void SetSSMEnabled(string port, string value)
        {
            // Port and flag are converted before the internal overload runs inside Try.
            Try(result => PythonTXCare.SetSSMEnabled(PythonTXCare.GetPortAddress(port), PythonTXCare.ToBool(value), ref result));
        }

        internal static void SetSSMEnabled(Address port, bool value, ref MethodResult result)
        {
            // Booleans are stored as the integer value of the truth-value enum, not as true/false.
            SetSyncEProperty("SYNCESSMENABLED_ROW", port.ToString(), (int)BELROBEX.NetworkConfigurator.ScenarioExtensions.ToTruthValue(value));
            Report("SetSSMEnabled", new[] { port.ToString(), value.ToString() }, result);
        }

        /// <summary>
        /// This function determines whether or not a port uses the PDU.
        ///
        /// 0 = Port does not use PDU.
        /// 1 = Port uses PDU.
        /// </summary>
        public static void SetUsesPDU(string port, string value)
        {
            // Same conversion path as SetSSMEnabled: GetPortAddress, ToBool, then Try.
            Try(result => PythonTXCare.SetUsesPDU(PythonTXCare.GetPortAddress(port), PythonTXCare.ToBool(value), ref result));
        }

        internal static void SetUsesPDU(Address port, bool value, ref MethodResult result)
        {
            // Stored under the "SYNCEUSESPDUPROPERTY_ROW" key family, with a truth-value integer
            // like the other flag setters.
            SetSyncEProperty("SYNCEUSESPDUPROPERTY_ROW", port.ToString(), (int)BELROBEX.NetworkConfigurator.ScenarioExtensions.ToTruthValue(value));
            Report("SetUsesPDU", new[] { port.ToString(), value.ToString() }, result);
        }

        /// <summary>
        /// This function sets a SyncE switch request for a port.
        ///
        /// 0 = Request Forced Switch SF
        /// 1 = Request Forced Switch MS
        /// 2 = Request Manual Switch
        /// 3 = No Request
        /// </summary>
        public static void SetSwitchRequest(string port, string value)
        {
            // Unparsable text falls back to Clear. Like SetLockOut, the raw port string goes
            // straight to SetSyncEProperty.
            var switchRequest = PythonTXCare.ToEnum(value, SyncEWizardDataHandler.SyncESwitchRequestEnum.Clear);
            SetSyncEProperty("SYNCESWITCHREQUEST_ROW", port, (int)switchRequest);
            // Reported with MethodResult.OK, independent of whether SetSyncEProperty found a row.
            Report("SetSwitchRequest", new[] { port, switchRequest.ToString() }, MethodResult.OK);
        }

        /// <summary>
        /// This function clears the wait-to-restore timer for a given port.
        /// </summary>
        public static void SetClearWTR(string port)
        {
            // Takes no value. Clearing is always written as the truth value of true.
            Try(result => PythonTXCare.SetClearWTR(PythonTXCare.GetPortAddress(port), ref result));
        }

        internal static void SetClearWTR(Address port, ref MethodResult result)
        {
            // Writing true into the port's SYNCECLEARWTR row is the whole action of this method.
            SetSyncEProperty("SYNCECLEARWTR_ROW", port.ToString(), (int)BELROBEX.NetworkConfigurator.ScenarioExtensions.ToTruthValue(true));
            Report("SetClearWTR", new[] { port.ToString() }, result);
        }

        internal static SyncEWizardDataHandler RetrieveSyncE(out MethodResult result)
        {
            // A throwaway handler exists only to build retrieve-step wizard data. It does not go
            // through CreateDataHandlerOfType or check HasStartedWizard.
            var dataHandler = new SyncEWizardDataHandler(BELROBEX.NetworkConfigurator.SyncE.SyncEWizard.WizardType) { WizardStep = SyncEWizardDataHandler.SyncEWizardStep.RetrieveProperties };
            // The service fills the wizard data. Its outcome comes back through the out result,
            // which this method passes on to the caller unchanged.
            var filledNetworkWizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(dataHandler.WizardData, Context.Cookie, out result);

            // Wraps the filled data in a new handler so the typed SyncE properties can be read.
            return new SyncEWizardDataHandler(filledNetworkWizardData);
        }

        /// <summary>
        /// Retrieves the currently defined SyncE parameters and writes them to stdout.
        /// </summary>
        public static void PrintSyncE()
        {
            MethodResult result;
            // Reads a fresh copy from the service, so the output shows stored settings, not
            // unfinished edits in the wizard handler.
            var dataHandler = RetrieveSyncE(out result);
            dataHandler.SynceEnabled.ToString().WriteLineToConsole("SyncE Enabled");
            // The stored index is turned back into the enum through its string form. If that
            // fails, EEC2 is shown (not the EEC1 that SetEECMode falls back to).
            ToEnum(dataHandler.SynceEecModeIndex.ToString(), SyncEWizardDataHandler.SyncEEecModeEnum.EEC2).ToString().WriteLineToConsole("EEC Mode");

            var enabledPorts = new List<string>();
            // Collects only ports whose enabled flag is true.
            foreach (var portEnabledAddressValuePair in dataHandler.PortEnabledSettings)
            {
                if (portEnabledAddressValuePair.Value)
                {
                    enabledPorts.Add(portEnabledAddressValuePair.Key.ToString());
                }
            }
            Console.WriteLine(enabledPorts.GetSummary(0, "Enabled ports"));

            // Each key of SyncEPortNumbers is an address under a node, and each value maps row
            // indexes to port (connector) numbers.
            foreach (var nodeAddress in dataHandler.SyncEPortNumbers.Keys)
            {
                Console.WriteLine("Slave ports for node " + nodeAddress.NodeAddress);
                var portsForNode = dataHandler.SyncEPortNumbers[nodeAddress];
                // A row whose port number is 0 or less is an unused slot. The placeholder line is
                // printed only when no row in the node is in use.
                if (!portsForNode.Any(row => row.Value > 0))
                {
                    Console.WriteLine("    [No slave ports configured.]");
                    Console.WriteLine("");
                }
                foreach (var rowIndex in portsForNode.Keys)
                {
                    var connector = portsForNode[rowIndex];
                    // Only rows with a positive port number are printed as slave ports.
                    if (connector > 0)
                    {
                        var node = nodeAddress.NodeAddress;
                        var slot = dataHandler.SyncESlotNumbers[nodeAddress][rowIndex];
                        Console.WriteLine($"    PORT://{node.Name}/IFM-{slot}/P{connector}");

                        // Every per-row dictionary is indexed with the same node key and row index
                        // as SyncEPortNumbers.
                        dataHandler.SyncEClockPriorities[nodeAddress][rowIndex].ToString().WriteLineToConsole("        Clock Priority");
                        // The stored QL value is mapped to the enum with DusQL as the fallback,
                        // and "QL" is removed. DusQL therefore prints as "Dus", the short form
                        // SetProvisionedQL accepts back.
                        PythonTXCare.ToEnum(dataHandler.SyncEProvisionedQLs[nodeAddress][rowIndex].ToString(), SyncEWizardDataHandler.SyncEProvisionedQLEnum.DusQL).ToString().Replace("QL", string.Empty).WriteLineToConsole("        Provisioned QL");
                        dataHandler.SyncELockouts[nodeAddress][rowIndex].ToString().WriteLineToConsole("        Lockout");
                        dataHandler.SyncESsmEnableds[nodeAddress][rowIndex].ToString().WriteLineToConsole("        SSM Enabled");
                        dataHandler.SyncEUsesPdus[nodeAddress][rowIndex].ToString().WriteLineToConsole("        Uses PDU");
                        // The switch request is shown as its enum name, falling back to Clear like
                        // SetSwitchRequest.
                        PythonTXCare.ToEnum(dataHandler.SyncESwitchRequests[nodeAddress][rowIndex].ToString(), SyncEWizardDataHandler.SyncESwitchRequestEnum.Clear).ToString().WriteLineToConsole("        Switch Request");
                        dataHandler.SyncEClearWTRs[nodeAddress][rowIndex].ToString().WriteLineToConsole("        Clear WTR");
                        Console.WriteLine();
                    }
                }
            }
        }

        /// <summary>
        /// Shared path for every per-port SyncE setter: resolve the port to its handler key and
        /// row, then write the property.
        /// </summary>
        private static void SetSyncEProperty(string key, string portAddress, object value)
        {
            // Runs inside its own Try, whose result is separate from any result the calling setter
            // holds.
            Try(result =>
            {
                // Without a prior SyncESettings the write is skipped quietly inside Try. The
                // calling setter still goes on to Report.
                if (!HasStartedWizard(BELROBEX.NetworkConfigurator.SyncE.SyncEWizard.WizardType, "SyncESettings()"))
                {
                    return;
                }

                // Uses the untyped GetAddress, so any address string parses here. Whether it
                // belongs to a SyncE row is decided by GetSyncEKeysForPort.
                var port = PythonTXCare.GetAddress(portAddress);
                Address csmAddress;
                int rowIndex;
                var dataHandler = PythonTXCare.GetDataHandlerOfType<SyncEWizardDataHandler>();

                // If no handler key and row match the port, nothing is written and no warning is
                // printed here.
                if (GetSyncEKeysForPort(dataHandler, port, out csmAddress, out rowIndex))
                {
                    SetSyncEProperty(dataHandler, csmAddress, rowIndex, key, value);
                }
            });
        }

        private static void SetSyncEProperty(SyncEWizardDataHandler dataHandler, Address csmAddress, int rowIndex, string key, object value)
        {
            // The property name is the key with the row index appended. For key "SYNCELOCKOUT_ROW"
            // and row 3 it is "SYNCELOCKOUT_ROW3", and the entry for csmAddress is then selected.
            var propertyData = dataHandler.GetAllPropertiesByKey(key + rowIndex)[csmAddress];
            propertyData.SetValue(value);
            // The changed property data is written back under the same address and name it was
            // read from.
            dataHandler.SetProperty(csmAddress, key + rowIndex, propertyData);
        }
        #endregion

    }
}
