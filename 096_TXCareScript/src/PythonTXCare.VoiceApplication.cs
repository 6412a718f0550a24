/*
 * Lets scripts edit a voice protocol application held in a shared wizard data handler. The public
 * methods take text arguments, convert them and run the typed internal overloads inside Try, which
 * supplies the MethodResult they pass by ref. CreateVoiceApplication and ModifyVoiceApplication
 * fill that handler and leave its WizardStep at ApplyVoiceProtocolApp. The per-port setters then
 * fetch it with GetDataHandlerOfType and edit entries of FxsPortPropertiesDictionary keyed by port
 * Address, so a create or modify call has to come first. Most setters pass a RequiredServiceMode
 * check first, and nearly every method ends with a Report of its name and arguments, with
 * passwords shown as asterisks.
 */
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using System;
using System.Collections.Generic;
using System.Net;
using VoiceProtocolAppWizard = BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;

namespace TXCare_Script
{
    /// <summary>
    /// TXCare-WEB Script.
    /// </summary>
    public static partial class PythonTXCare
    {
        /// <summary>
        /// GetMyFxsPortAddress resolves the text address to a port of the current application. It
        /// returns null when the text does not parse or the port is not in the handler's
        /// dictionary, and the typed overload then changes nothing but still reports.
        /// </summary>
        public static void SetVoicePortAuthUserPassword(string portAddr, string password)
        {
            Try(result =>
            {
                SetVoicePortAuthUserPassword(GetMyFxsPortAddress(portAddr), password, ref result);
            });
        }

        public static void SetVoicePortUseCallWaitingService(string portAddr, string waitingService, string applyToAll)
        {
            // The flag is tri-state so that an absent value stays null. The typed overload treats
            // null and false alike: only a single port is changed.
            bool? all = GetBoolOptional(applyToAll, null);
            Try(result =>
            {
                // When all is true, the port text is ignored and null is passed, which sends the
                // typed overload into its apply-to-all loop. For example, a port plus applyToAll
                // "true" changes every port, not just the named one.
                SetVoicePortUseCallWaitingService(all == true ? null : GetMyFxsPortAddress(portAddr), GetBool(waitingService, false), all, ref result);
            });
        }

        public static void SetSipServer(string portAddr, string ip, string udpPort, string redundantIp, string applyToAll)
        {
            bool? all = GetBoolOptional(applyToAll, null);
            Try(result =>
            {
                // A null IP or a null UDP port is passed through unchanged, and the typed overload
                // skips that field. So a script can change only the port number and keep the
                // stored SIP server address.
                SetSipServer(all == true ? null : GetMyFxsPortAddress(portAddr), GetIpAddress(ip), GetIntOptional(udpPort, null), GetIpAddress(redundantIp), all, ref result);
            });
        }

        public static void SetRegistrationServer(string portAddr, string ip, string redundantIp, string applyToAll)
        {
            bool? all = GetBoolOptional(applyToAll, null);
            Try(result =>
            {
                // This uses the same port/all pattern as SetSipServer. Null IPs leave the existing
                // registration addresses as they are.
                SetRegistrationServer(all == true ? null : GetMyFxsPortAddress(portAddr), GetIpAddress(ip), GetIpAddress(redundantIp), all, ref result);
            });
        }

        /// <summary>
        /// Builds a fresh handler for the chosen service and fills it in two retrieval steps: first
        /// the service properties, then the FXS port properties. The result is not checked between
        /// the steps, so the second step runs even if the first one failed. Setting WizardStep only
        /// positions the handler at the apply step; nothing in this method applies any change.
        /// </summary>
        internal static void CreateVoiceApplication(Address serviceAddr, ref MethodResult result)
        {
            var dataHandler = CreateDataHandlerOfType<VoiceProtocolAppWizardDataHandler>(VoiceProtocolAppWizard.VoiceProtocolAppWizard.WizardType);
            dataHandler.SelectedServiceAddress = serviceAddr;
            // Service properties are retrieved before port properties. SelectedServiceMode,
            // ServiceProperties and FxsPortPropertiesDictionary, which the setters below read, all
            // come from this handler.
            TakeWizardStep((int)VoiceProtocolAppWizardStep.RetrieveVoiceServicePropertiesForService, dataHandler, ref result);
            TakeWizardStep((int)VoiceProtocolAppWizardStep.RetrieveFxsPortPropertiesForService, dataHandler, ref result);
            dataHandler.WizardStep = VoiceProtocolAppWizardStep.ApplyVoiceProtocolApp;

            // The method name comes from reflection, so renaming the method changes the reported
            // name. A null address is reported as null.
            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { serviceAddr != null ? serviceAddr.ToString() : null },
                result);
        }

        /// <summary>
        /// Loads an existing application through RetrieveVoiceApplication instead of building a new
        /// handler. It then marks the handler as modifying and positions it at the apply step, so
        /// the same setters can edit it.
        /// </summary>
        internal static void ModifyVoiceApplication(Address protocolAddr, ref MethodResult result)
        {
            var dataHandler = RetrieveVoiceApplication(protocolAddr, ref result);
            dataHandler.WizardStep = VoiceProtocolAppWizardStep.ApplyVoiceProtocolApp;
            dataHandler.IsModifying = true;

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { protocolAddr != null ? protocolAddr.ToString() : null },
                result);
        }

        /// <summary>
        /// DeleteProtocol takes its own out MethodResult and a session cookie from Context.
        /// AddErrorCodes then merges that result's error codes into the caller's result, so a
        /// failed delete shows up there.
        /// </summary>
        internal static void DeleteVoiceApplication(Address protocolAddr, ref MethodResult result)
        {
            MethodResult tmp;
            NetworkConfigurator.DeleteProtocol(protocolAddr, Context.Cookie, out tmp);
            result.AddErrorCodes(tmp);

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { protocolAddr != null ? protocolAddr.ToString() : null },
                result);
        }

        /// <summary>
        /// Retrieves the application into a handler and prints it only if result reports success.
        /// The Report call runs either way.
        /// </summary>
        internal static void PrintVoiceApplication(Address protocolAddr, ref MethodResult result)
        {
            var dataHandler = RetrieveVoiceApplication(protocolAddr, ref result);

            if (result.Success)
                PrintVoiceApplication(dataHandler);

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { protocolAddr != null ? protocolAddr.ToString() : null },
                result);
        }

        /// <summary>
        /// Sets the DTMF transmit mode on the current handler's service properties, with no
        /// service-mode check. When ServiceProperties is null the value is dropped, but the call is
        /// still reported.
        /// </summary>
        internal static void SetVoiceDtmfTransmitMode(global::BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties.DtmfTransmitModes mode, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
            if (dataHandler.ServiceProperties != null)
                dataHandler.ServiceProperties.DtmfTransmitMode = mode;

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { mode.ToString() },
                result);
        }

        /// <summary>
        /// The pattern is stored only when RequiredServiceMode returns true for this call, which
        /// names RemoteExtension as its third argument. The report uses a fixed name, not the
        /// reflected method name.
        /// </summary>
        internal static void SetVoiceValidInputPattern(string pattern, ref MethodResult result)
        {
            if (RequiredServiceMode("ValidInputPattern", null, BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.RemoteExtension))
            {
                var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                if (dataHandler.ServiceProperties != null)
                    dataHandler.ServiceProperties.ValidInputPattern = pattern;
            }

            Report(
                "SetVoicePortValidInputPattern",
                new[] { pattern },
                result);
        }

        /// <summary>
        /// Sets every port field in one call, and the meaning of var1 to var10 depends on
        /// SelectedServiceMode. In ServerLess mode they are hot-line flag and string. In
        /// RemoteExtension mode they are auth user, password, SIP IP and UDP port. In Server mode
        /// they are hot-line flag and string, auth user, password, call-waiting flag, SIP IP, UDP
        /// port, then redundant SIP, registration and redundant registration IPs. A null address
        /// does nothing and reports nothing.
        /// </summary>
        internal static void SetVoicePortProperties(Address address, string display, string user, global::BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties.AudioCodecType codec, string var1, string var2, string var3, string var4, string var5, string var6, string var7, string var8, string var9, string var10, ref MethodResult result)
        {
            if (address != null)
            {
                var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();

                // When display and user are both null and the codec is Invalid, the call means
                // "drop this port": its entry is removed from the application's port dictionary
                // and no report is made.
                if (display == null && user == null && codec == global::BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties.AudioCodecType.Invalid)
                {
                    dataHandler.FxsPortPropertiesDictionary.Remove(address);
                }
                else
                {
                    VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                    // The entry must already be in the dictionary. The helpers below index it
                    // directly, so this check is what keeps them from being given an unknown key.
                    if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(address, out port))
                    {
                        // The common fields are written as given, so a null display or user
                        // overwrites the stored value. Mode-specific fields follow the same rule.
                        SetVoicePortPropertiesCommon(dataHandler, address, display, user, codec);
                        // Any mode not listed keeps only the common fields and makes no report.
                        switch (dataHandler.SelectedServiceMode)
                        {
                            case BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess:
                                // var1 is read as a boolean through GetBool and var2 is the
                                // hot-line string; var3 to var10 are ignored in this mode.
                                SetVoicePortPropertiesServerless(dataHandler, address, GetBool(var1), var2);
                                Report(
                                    System.Reflection.MethodInfo.GetCurrentMethod().Name,
                                    new[] { address.ToString(), display, user, codec.ToString(), var1, var2 },
                                    result);
                                break;
                            case BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.RemoteExtension:
                                // var2 is the auth password, which is why the report shows
                                // asterisks in its place. var4 is read with GetInt as the SIP UDP
                                // port.
                                SetVoicePortPropertiesRemoteExtension(dataHandler, address, var1, var2, GetIpAddress(var3), GetInt(var4));
                                Report(
                                    System.Reflection.MethodInfo.GetCurrentMethod().Name,
                                    new[] { address.ToString(), display, user, codec.ToString(), var1, var2 != null ? "********" : null, var3, var4 },
                                    result);
                                break;
                            case BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.Server:
                                // Server mode applies all three groups: hot-line, then auth and
                                // SIP, then the server-only fields. This is why Server mode takes
                                // all ten extra arguments.
                                SetVoicePortPropertiesServerless(dataHandler, address, GetBool(var1), var2);
                                SetVoicePortPropertiesRemoteExtension(dataHandler, address, var3, var4, GetIpAddress(var6), GetInt(var7));
                                SetVoicePortPropertiesServer(dataHandler, address, GetBool(var5), GetIpAddress(var8), GetIpAddress(var9), GetIpAddress(var10));
                                // The password is var4 here, so its slots in the report are
                                // masked. The other arguments are logged as given.
                                Report(
                                    System.Reflection.MethodInfo.GetCurrentMethod().Name,
                                    new[] { address.ToString(), display, user, codec.ToString(), var1, var2, var3, var4 != null ? "********" : null, var4 != null ? "********" : null, var5, var6, var7, var8, var9, var10 },
                                    result);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // An unknown port is only a console warning. Nothing is written to result,
                        // so the call still counts as successful.
                        Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", address, dataHandler.CreatedProtocolAddress));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the three fields shared by all modes onto an existing dictionary entry. The
        /// caller must have confirmed the key is present.
        /// </summary>
        private static void SetVoicePortPropertiesCommon(VoiceProtocolAppWizard.IVoiceProtocolAppWizardDataHandler dataHandler, Address address, string display, string user, global::BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties.AudioCodecType codec)
        {
            dataHandler.FxsPortPropertiesDictionary[address].DisplayName = display;
            dataHandler.FxsPortPropertiesDictionary[address].UserName = user;
            dataHandler.FxsPortPropertiesDictionary[address].AudioCodec = codec;
        }

        /// <summary>
        /// These are the hot-line fields, written for the ServerLess and Server modes.
        /// </summary>
        private static void SetVoicePortPropertiesServerless(VoiceProtocolAppWizard.IVoiceProtocolAppWizardDataHandler dataHandler, Address address, bool hotline, string hotlineString)
        {
            dataHandler.FxsPortPropertiesDictionary[address].UseHotLineDialing = hotline;
            dataHandler.FxsPortPropertiesDictionary[address].HotLineDialingString = hotlineString;
        }

        /// <summary>
        /// These are the auth and SIP fields, written for the RemoteExtension and Server modes. The
        /// password is stored as given; masking happens only in reports.
        /// </summary>
        private static void SetVoicePortPropertiesRemoteExtension(VoiceProtocolAppWizard.IVoiceProtocolAppWizardDataHandler dataHandler, Address address, string authUser, string authPassword, IPAddress sipServer, int sipUdpPort)
        {
            dataHandler.FxsPortPropertiesDictionary[address].AuthUserName = authUser;
            dataHandler.FxsPortPropertiesDictionary[address].AuthUserPassword = authPassword;
            dataHandler.FxsPortPropertiesDictionary[address].SipServerIpAddress = sipServer;
            dataHandler.FxsPortPropertiesDictionary[address].SipUdpPort = sipUdpPort;
        }

        /// <summary>
        /// These are the call-waiting and redundant or registration server fields, written only for
        /// Server mode.
        /// </summary>
        private static void SetVoicePortPropertiesServer(VoiceProtocolAppWizard.IVoiceProtocolAppWizardDataHandler dataHandler, Address address, bool callWaiting, IPAddress redSipServer, IPAddress regServer, IPAddress redRegServer)
        {
            dataHandler.FxsPortPropertiesDictionary[address].UseCallWaitingService = callWaiting;
            dataHandler.FxsPortPropertiesDictionary[address].RedundantSipServerIpAddress = redSipServer;
            dataHandler.FxsPortPropertiesDictionary[address].RegistrationServerIpAddress = regServer;
            dataHandler.FxsPortPropertiesDictionary[address].RedundantRegistrationServerIpAddress = redRegServer;
        }

        /// <summary>
        /// Changes the display name of one port, with no service-mode check. A null address or an
        /// unknown port leaves everything unchanged, and the call is still reported.
        /// </summary>
        internal static void SetVoicePortDisplayName(Address portAddr, string display, ref MethodResult result)
        {
            if (portAddr != null)
            {
                VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                {
                    // The change is made on the object returned by TryGetValue, not written back
                    // through the dictionary indexer.
                    port.DisplayName = display;
                }
                else
                {
                    Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                }
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, display },
                result);
        }

        /// <summary>
        /// This follows the same pattern as SetVoicePortDisplayName, for the user name.
        /// </summary>
        internal static void SetVoicePortUserName(Address portAddr, string user, ref MethodResult result)
        {
            if (portAddr != null)
            {
                VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                {
                    port.UserName = user;
                }
                else
                {
                    Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                }
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, user },
                result);
        }

        /// <summary>
        /// A given port takes priority over applyToAll. With a null port and applyToAll true, every
        /// port in the application gets the codec. With a null port and applyToAll false or null,
        /// nothing changes.
        /// </summary>
        internal static void SetVoicePortAudioCodec(Address portAddr, global::BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties.AudioCodecType codec, bool? applyToAll, ref MethodResult result)
        {
            if (portAddr != null)
            {
                VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                {
                    port.AudioCodec = codec;
                }
                else
                {
                    Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                }
            }
            else if (applyToAll == true)
            {
                var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                foreach (var port in dataHandler.FxsPortPropertiesDictionary)
                    port.Value.AudioCodec = codec;
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, codec.ToString(), applyToAll.ToString() },
                result);
        }

        /// <summary>
        /// The hot-line flag is changed only when RequiredServiceMode allows it. The arguments
        /// match the switch above, where RemoteExtension is the one mode that writes no hot-line
        /// fields.
        /// </summary>
        internal static void SetVoicePortUseHotLineDialing(Address portAddr, bool hotline, ref MethodResult result)
        {
            if (portAddr != null)
            {
                if (RequiredServiceMode("UseHotLineDialing", null, BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.RemoteExtension))
                {
                    VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                    {
                        port.UseHotLineDialing = hotline;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                    }
                }
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, hotline.ToString() },
                result);
        }

        /// <summary>
        /// This uses the same gate as the hot-line flag, for the dial string a port uses.
        /// </summary>
        internal static void SetVoicePortHotLineDialingString(Address portAddr, string hotlineString, ref MethodResult result)
        {
            if (portAddr != null)
            {
                if (RequiredServiceMode("HotLineDialingString", null, BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.RemoteExtension))
                {
                    VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                    {
                        port.HotLineDialingString = hotlineString;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                    }
                }
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, hotlineString },
                result);
        }

        /// <summary>
        /// The auth user is gated with ServerLess as the third argument. This matches the switch
        /// above, where ServerLess is the one mode that writes no auth fields.
        /// </summary>
        internal static void SetVoicePortAuthUserName(Address portAddr, string user, ref MethodResult result)
        {
            if (portAddr != null)
            {
                if (RequiredServiceMode("AuthUserName", null, BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess))
                {
                    VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                    {
                        port.AuthUserName = user;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                    }
                }
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, user },
                result);
        }

        /// <summary>
        /// The password is stored as given and appears in the report only as asterisks, or as null
        /// when none was passed.
        /// </summary>
        internal static void SetVoicePortAuthUserPassword(Address portAddr, string password, ref MethodResult result)
        {
            if (portAddr != null)
            {
                if (RequiredServiceMode("AuthUserPassword", null, BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess))
                {
                    VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                    {
                        port.AuthUserPassword = password;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                    }
                }
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, password != null ? "********" : null },
                result);
        }

        /// <summary>
        /// The gate here names Server in the second argument, the mode in which the switch above
        /// writes call waiting. It is checked before the port test, so it covers both the
        /// single-port branch and the apply-to-all branch.
        /// </summary>
        internal static void SetVoicePortUseCallWaitingService(Address portAddr, bool waitingService, bool? applyToAll, ref MethodResult result)
        {
            if (RequiredServiceMode("UseCallWaitingService", BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.Server, null))
            {
                if (portAddr != null)
                {
                    VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                    {
                        port.UseCallWaitingService = waitingService;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                    }
                }
                else if (applyToAll == true)
                {
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    foreach (var port in dataHandler.FxsPortPropertiesDictionary)
                        port.Value.UseCallWaitingService = waitingService;
                }
            }

            // A missing applyToAll is reported as null rather than as text.
            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, waitingService.ToString(), applyToAll.HasValue ? applyToAll.ToString() : null },
                result);
        }

        /// <summary>
        /// This is gated like the auth setters. In both branches only non-null arguments are
        /// written. The redundant SIP address is also checked against SelectedServiceMode for
        /// Server. For example, in RemoteExtension mode with ip set, udpPort null and redundantIp
        /// set, only SipServerIpAddress changes.
        /// </summary>
        internal static void SetSipServer(Address portAddr, IPAddress ip, int? udpPort, IPAddress redundantIp, bool? applyToAll, ref MethodResult result)
        {
            if (RequiredServiceMode("SetSipServer", null, BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess))
            {
                if (portAddr != null)
                {
                    VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                    {
                        if (ip != null)
                            port.SipServerIpAddress = ip;
                        if (udpPort.HasValue)
                            port.SipUdpPort = udpPort.Value;
                        // The redundant address is a Server-mode field, so in other modes that
                        // pass the gate it is silently ignored.
                        if (redundantIp != null && dataHandler.SelectedServiceMode == BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.Server)
                            port.RedundantSipServerIpAddress = redundantIp;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                    }
                }
                else if (applyToAll == true)
                {
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    // Every port in the application gets the same non-null values; fields passed
                    // as null keep each port's own setting.
                    foreach (var port in dataHandler.FxsPortPropertiesDictionary)
                    {
                        if (ip != null)
                            port.Value.SipServerIpAddress = ip;
                        if (udpPort.HasValue)
                            port.Value.SipUdpPort = udpPort.Value;
                        if (redundantIp != null && dataHandler.SelectedServiceMode == BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.Server)
                            port.Value.RedundantSipServerIpAddress = redundantIp;
                    }
                }
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, ip != null ? ip.ToString() : null, udpPort.ToString(), redundantIp != null ? redundantIp.ToString() : null, applyToAll.HasValue ? applyToAll.ToString() : null },
                result);
        }

        /// <summary>
        /// The gate names Server in the second argument, like call waiting. Each of the two
        /// addresses is written only when it is not null, for one port or for all.
        /// </summary>
        internal static void SetRegistrationServer(Address portAddr, IPAddress ip, IPAddress redundantIp, bool? applyToAll, ref MethodResult result)
        {
            if (RequiredServiceMode("SetSipServer", BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.Server, null))
            {
                if (portAddr != null)
                {
                    VoiceProtocolAppWizard.Properties.FxsPortProperties port;
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    if (dataHandler.FxsPortPropertiesDictionary.TryGetValue(portAddr, out port))
                    {
                        if (ip != null)
                            port.RegistrationServerIpAddress = ip;
                        if (redundantIp != null)
                            port.RedundantRegistrationServerIpAddress = redundantIp;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Warning: Port {0} does not belong the voice application {1}.", portAddr, dataHandler.CreatedProtocolAddress));
                    }
                }
                else if (applyToAll == true)
                {
                    var dataHandler = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>();
                    foreach (var port in dataHandler.FxsPortPropertiesDictionary)
                    {
                        if (ip != null)
                            port.Value.RegistrationServerIpAddress = ip;
                        if (redundantIp != null)
                            port.Value.RedundantRegistrationServerIpAddress = redundantIp;
                    }
                }
            }

            Report(
                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                new[] { portAddr != null ? portAddr.ToString() : null, ip != null ? ip.ToString() : null, redundantIp != null ? redundantIp.ToString() : null, applyToAll.HasValue ? applyToAll.ToString() : null },
                result);
        }

        /// <summary>
        /// Turns text into a port Address, then checks that the port belongs to the current
        /// application's dictionary. It returns null in two cases: when GetPortAddress gives null,
        /// silently, and when the port is not in the application, after a console warning. Callers
        /// then treat the null as "no port".
        /// </summary>
        private static Address GetMyFxsPortAddress(string strAddr)
        {
            Address ret;
            ret = GetPortAddress(strAddr);
            if (ret != null)
            {
                if (GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>().FxsPortPropertiesDictionary.ContainsKey(ret))
                {
                    return ret;
                }
                else
                {
                    Console.WriteLine("Warning: FXS port {0} not found in application configuration.", ret);
                }
            }

            return null;
        }
        }
}
