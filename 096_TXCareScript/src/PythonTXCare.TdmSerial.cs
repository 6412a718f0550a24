/*
 * Script-level setters for service wizard settings: bandwidth profiles, MSTP region membership,
 * TDM and hitless-switching options, and serial/Ethernet port parameters. Most public methods take
 * strings, parse them with Convert, ToEnum, ToBool or the address helpers, and pass the typed
 * values to an overload that takes a ref MethodResult. Those overloads give SetProperty a lambda
 * for a particular wizard data handler type (TdmWizardDataHandler or
 * SerialEthernetWizardDataHandler), plus a report name and argument strings. The bandwidth methods
 * instead fetch a ServiceWizardDataHandler directly, write to it, and call TakeWizardStep. All
 * methods share the static Context as their state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;
using System.Security;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Service;
using static BELROBEX.NetworkConfigurator.Service.SerialEthernetDefines;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Applies one bandwidth and burst size to the service network and then runs wizard step 7.
        /// The result argument is replaced by the result that Context.StartScript produces.
        /// </summary>
        public static void SetBandwidthForAllLsps(int bandWidth, int burstSize, MethodResult result)
        {            
            Context.StartScript(out result);

            // Try supplies tempResult to the lambda. TakeWizardStep writes its errors into
            // tempResult, and they are copied into result afterwards.
            Try(tempResult =>
            {
                var dataHandler = GetDataHandlerOfType<ServiceWizardDataHandler>();
                // A voice handler only gets a console warning. Nothing is set and no wizard step
                // runs, but Report below is still called in both branches.
                if (dataHandler is IVoiceServiceWizardDataHandler)
                {
                    Console.WriteLine("Warning: SetBandwidthForAllLsps() is not available for Voice services.");
                }
                else
                {
                    // Both values must be on the handler before TakeWizardStep runs, because the
                    // step reads them from the handler rather than from arguments.
                    dataHandler.ServiceNetworkBandwidth = bandWidth;
                    dataHandler.ServiceNetworkBurstSize = burstSize;
                    TakeWizardStep(7, dataHandler, ref tempResult);
                    result.AddErrorCodes(tempResult);
                }
                Report("SetBandwidthForAllLsps", new string[] { bandWidth.ToString(), burstSize.ToString() }, result);
            });
        }

        /// <summary>
        /// String entry point. It starts from MethodResult.OK and forwards the first two strings
        /// after converting them with ToInt.
        /// </summary>
        public static void SetBandwidthForAllLsps(string bandWidth, string burstSize, string peekBandWidth, string peekBurstSize)
        {
            var result = MethodResult.OK;
            SetBandwidthForAllLsps(bandWidth.ToInt(), burstSize.ToInt(), result);
        }

        /// <summary>
        /// Gives every qualifying inserted port the same attachment-circuit bandwidth profile, then
        /// runs wizard step 8. Unlike the LSP variant, this method does not call
        /// Context.StartScript.
        /// </summary>
        public static void SetBandwidthForAllEndPoints(BandwidthProfile profile, MethodResult result)
        {
            Try(tempResult =>
            {
                var dataHandler = GetDataHandlerOfType<ServiceWizardDataHandler>();
                if (dataHandler is IVoiceServiceWizardDataHandler)
                {
                    Console.WriteLine("Warning: SetBandwidthForAllEndPoints() is not available for Voice services.");
                }
                else
                {
                    // A port qualifies if it is a backend switch port, or if it is not a switch
                    // port at all. For example, a port listed in AllSwitchPortsInTheNetwork but
                    // not among the backend ports is skipped, while a port in neither list gets
                    // the profile.
                    foreach (var addr in dataHandler.InsertedPorts.Where(p => dataHandler.AllBackendSwitchPortsInTheNetwork.Contains(p) || !dataHandler.AllSwitchPortsInTheNetwork.Contains(p)))
                    {
                        dataHandler.SetPortAcBandwidth(addr, profile);
                    }

                    // The step runs only after every qualifying port has its profile, so it sees
                    // the full set of per-port values.
                    TakeWizardStep(8, dataHandler, ref result);
                    result.AddErrorCodes(tempResult);
                }
                // The report lists the four profile fields in the order Cir, Cbs, Pir, Pbs.
                Report("SetBandwidthForAllEndPoints", new string[] { profile.Cir.ToString(), profile.Cbs.ToString(), profile.Pir.ToString(), profile.Pbs.ToString() }, result);
            });
        }

        public static void SetBandwidthForAllEndPoints(string bandWidth, string burstSize, string peekBandWidth, string peekBurstSize)
        {
            var result = MethodResult.OK;
            // The four strings go to the BandwidthProfile constructor in argument order:
            // bandwidth, burst size, peak bandwidth, peak burst size.
            SetBandwidthForAllEndPoints(new BandwidthProfile(bandWidth.ToInt(), burstSize.ToInt(), peekBandWidth.ToInt(), peekBurstSize.ToInt()), result);
        }

        /// <summary>
        /// String entry point. GetAddress resolves the text to an Address. Any exception it raises,
        /// or that escapes the typed overload, is reported through Context.ReportError using only
        /// its message and is not rethrown.
        /// </summary>
        public static void AddModuleToMstpRegion(string moduleAddress, string region)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                AddModuleToMstpRegion(GetAddress(moduleAddress), region, ref result);
            }
            catch (System.Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Records that a module belongs to an MSTP region. The record is made only when
        /// Context.StartScript reports success and the context is authenticated. In any other case
        /// it silently does nothing and does not report.
        /// </summary>
        public static void AddModuleToMstpRegion(Address moduleAddress, string region, ref MethodResult result)
        {
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // The handler is created fresh over Context.WizardData for this call, so the
                    // modification lands in the MstpModifications list that this wrapper exposes.
                    new ServiceWizardDataHandler(Context.WizardData).MstpModifications.AddIfNotInList(new MstpModificationInfo(moduleAddress, region));
                    Report("AddModuleToMstpRegion", new string[] { moduleAddress.ToString(), region }, result);
                }
            }
            catch (Exception e)
            {
                // Exceptions from StartScript, the handler or Report all end here as an error
                // message. By then result may already have been assigned by StartScript.
                Context.ReportError(e.Message);
            }
        }

        public static void SetNumberOfFramesPerPacket(string numFrames)
        {
            // Convert.ToInt32 turns null into 0, and throws for text that is not a number or does
            // not fit in an int. Either exception is raised inside the lambda handed to Try.
            Try(result => SetNumberOfFramesPerPacket(Convert.ToInt32(numFrames), ref result));
        }

        internal static void SetNumberOfFramesPerPacket(int numFrames, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.NumberOfFramesPerPacket = numFrames;
                }, ref result,
                "SetNumberOfFramesPerPacket",
                new string[] { numFrames.ToString() });
        }

        /// <summary>
        /// Has no string entry point in this file, so only callers that already hold an int can
        /// reach it.
        /// </summary>
        internal static void SetNumberOfAutoTimeSlots(int numSlots, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
            {
                handler.NumberOfAutoTimeSlots = numSlots;
            }, ref result,
                "SetNumberOfAutoTimeSlots",
                new string[] { numSlots.ToString() });
        }

        public static void SetJitterBufferSize(string pdv)
        {
            Try(result => SetJitterBufferSize(Convert.ToInt32(pdv), ref result));
        }

        /// <summary>
        /// The value is stored as NetworkJitter and reported under the name SetNetworkJitter, not
        /// SetJitterBufferSize.
        /// </summary>
        internal static void SetJitterBufferSize(int pdv, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.NetworkJitter = pdv;
                }, ref result,
                "SetNetworkJitter",
                new string[] { pdv.ToString() });
        }

        /// <summary>
        /// Uses the SetProperty overload without a MethodResult and is not wrapped in Try.
        /// Conversion happens inside the handler lambda, so a non-numeric string fails while
        /// SetProperty is running that callback.
        /// </summary>
        public static void SetPllTrackingBuffer(string jitter)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.PllTrackingBuffer = Convert.ToInt32(jitter);
                },
                "SetPllTrackingBuffer",
                new string[] { jitter });
        }

        public static void EnableHitlessSwitching(string connection, string enableSinglePath, string allowTransmissionInterrupt)
        {
            Try(result => EnableHitlessSwitchingWithRealTypes(GetAddress(connection), ToBool(enableSinglePath), ToBool(allowTransmissionInterrupt), ref result));
        }

        /// <summary>
        /// Turns on hitless switching for the connection, optionally followed by single path and
        /// then interrupt allowance. Each step is a separate SetProperty call sharing result, and
        /// the combined outcome is reported once at the end.
        /// </summary>
        internal static void EnableHitlessSwitchingWithRealTypes(Address connection, bool enableSinglePath, bool allowTransmissionInterrupt, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
            {
                handler.EnableHitlessSwitching(connection);
            }, ref result);

            // InterruptAllowed is set only when both flags are true. With enableSinglePath false,
            // allowTransmissionInterrupt is ignored: for example (false, true) only enables
            // hitless switching.
            if (enableSinglePath)
            {
                SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.SinglePath = true;
                }, ref result);

                if (allowTransmissionInterrupt)
                {
                    SetProperty<TdmWizardDataHandler>(handler =>
                    {
                        handler.InterruptAllowed = true;
                    }, ref result);
                }
            }
            // The null-conditional means a null connection appears as a null entry in the report
            // arguments instead of throwing here.
            Report("EnableHitlessSwitching", new string[] { connection?.ToString(), enableSinglePath.ToString(), allowTransmissionInterrupt.ToString() }, result);
        }

        public static void DisableHitlessSwitching()
        {
            Try(result => DisableHitlessSwitching(ref result));
        }

        /// <summary>
        /// Clears the three flags in the reverse of the order EnableHitlessSwitchingWithRealTypes
        /// sets them: interrupt allowance, then single path, then hitless switching. Only the last
        /// call carries a report name.
        /// </summary>
        public static void DisableHitlessSwitching(ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
            {
                handler.InterruptAllowed = false;
            }, ref result);
            SetProperty<TdmWizardDataHandler>(handler =>
            {
                handler.SinglePath = false;
            }, ref result);
            SetProperty<TdmWizardDataHandler>(handler =>
            {
                handler.HitlessSwitching = false;
            }, ref result, "DisableHitlessSwitching");
        }


        public static void SetHitlessSwitchingPathDelayDifference(string pdd)
        {
            Try(result => SetHitlessSwitchingPathDelayDifference(Convert.ToInt32(pdd), ref result));
        }

        /// <summary>
        /// Setting a path delay difference also switches hitless switching on. The flag is set in
        /// an earlier SetProperty call before the difference is written.
        /// </summary>
        internal static void SetHitlessSwitchingPathDelayDifference(int pdd, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
            {
                handler.HitlessSwitching = true;
            }, ref result);
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.HitlessSwitchingPathDelayDifference = pdd;
                }, ref result,
                "SetHitlessSwitchingPathDelayDifference",
                new string[] { pdd.ToString() });
        }

        public static void SetShortHaulLinkValue(Address portAddress, bool value, ref MethodResult result)
        {
            // SetShortHaulLink on the handler takes the port address together with the flag, so
            // each port is set on its own.
            SetProperty<TdmWizardDataHandler>(handler =>
            {
                handler.SetShortHaulLink(portAddress, value);
            }, ref result,
                "SetShortHaulLink",
                new string[] { portAddress.ToString(), value.ToString() });            
        }

        public static void SetShortHaulLink(string portAddress, string value)
        {
            // Convert.ToBoolean accepts "true" or "false" in any letter case, turns null into
            // false, and throws for anything else. GetPortAddress resolves the port text before
            // SetShortHaulLinkValue runs.
            Try(result => SetShortHaulLinkValue(GetPortAddress(portAddress), Convert.ToBoolean(value), ref result));
        }

        public static void EnableCESoP()
        {            
            SetProperty<TdmWizardDataHandler>(handler =>
            {
                // Sets the TDM type to Cesop with no other arguments. It uses the overload without
                // a MethodResult, so the outcome is not returned to the caller.
                handler.SetTdmTypeWithoutChecks(TdmDefines.TdmType.Cesop);
            }, "EnableCESoP");
        }

        #region Multidrop

        /// <summary>
        /// Multidrop consistency is stored as the Polling flag of the serial/Ethernet handler. The
        /// disable method below clears the same flag.
        /// </summary>
        public static void EnableMultidropConsistency()
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.Polling = true;
                }, "EnableMultidropConsistency");
        }

        public static void DisableMultidropConsistency()
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.Polling = false;
                }, "DisableMultidropConsistency");
        }

        public static void SetTdmProtocol(string protocol)
        {
            // The text is parsed with ToEnum before SetProperty runs, and TdmProtocol.Unknown is
            // given as the second argument. Neither this method nor the typed one takes a
            // MethodResult.
            SetTdmProtocolTyped(ToEnum(protocol, TdmDefines.TdmProtocol.Unknown));
        }

        public static void SetTdmProtocolTyped(TdmDefines.TdmProtocol protocol)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.SetTdmProtocolWithoutChecks(protocol);
                }, "SetTdmProtocol",
                new string[] { protocol.ToString() });
        }

        public static void SetSynchronizationType(string type)
        {
            // ToEnum is given SerialSyncType.Sync as its second argument. The typed overload
            // reports under the name SetSerialSyncType.
            Try(result => SetSynchronizationType(ToEnum(type, TdmDefines.SerialSyncType.Sync), ref result));                
        }

        internal static void SetSynchronizationType(TdmDefines.SerialSyncType type, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.SetSerialSyncTypeWithoutChecks(type);
                }, ref result,
                "SetSerialSyncType",
                new string[] { type.ToString() });
        }

        public static void SetAsynchronousPortMode(string mode)
        {
            // Asynchronous and synchronous port modes are separate enums and separate handler
            // setters, although both pass RS232 to ToEnum.
            Try(result => SetAsynchronousPortMode(ToEnum(mode, TdmDefines.SerialAsyncInterface.RS232), ref result));
        }

        internal static void SetAsynchronousPortMode(TdmDefines.SerialAsyncInterface mode, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.SetSerialAsyncInterfaceWithoutChecks(mode);
                }, ref result,
                "SetAsynchronousPortMode",
                new string[] { mode.ToString() });
        }

        public static void SetSynchronousPortMode(string mode)
        {
            Try(result => SetSynchronousPortMode(ToEnum(mode, TdmDefines.SerialSyncInterface.RS232), ref result));              
        }

        /// <summary>
        /// Reports under the name SetSerialSyncInterface, which matches the handler setter rather
        /// than the public method name.
        /// </summary>
        internal static void SetSynchronousPortMode(TdmDefines.SerialSyncInterface mode, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.SetSerialSyncInterfaceWithoutChecks(mode);
                }, ref result,
                "SetSerialSyncInterface",
                new string[] { mode.ToString() });
        }

        public static void SetBaudrate(string baudrate)
        {
            Try(result => SetBaudrate(Convert.ToInt32(baudrate), ref result));
        }

        internal static void SetBaudrate(int baudrate, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.Baudrate = baudrate;
                }, ref result,
                "SetBaudrate",
                new string[] { baudrate.ToString() });
        }

        public static void SetPinLayout(string pinLayout)
        {
            // Any letter case of "full" gives true, and every other string gives false. A null
            // string throws on ToLower inside the Try lambda.
            Try(result => SetPinLayout(pinLayout.ToLower().Equals("full"), ref result));
        }

        internal static void SetPinLayout(bool full, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    handler.FullMode = full;
                }, ref result,
                "SetPinLayout",
                new string[] { full.ToString() });
        }

        public static void SetDceDteMode(string dcedteMode)
        {
            Try(result => SetDceDteMode(ToEnum(dcedteMode, SerialEthernetDefines.DceDteModes.Dte), ref result));
        }

        /// <summary>
        /// DceDte is a SerialEthernetWizardDataHandler property, unlike the TDM settings above that
        /// go to TdmWizardDataHandler.
        /// </summary>
        internal static void SetDceDteMode(SerialEthernetDefines.DceDteModes dcedteMode, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.DceDte = dcedteMode;
                }, ref result,
                "SetDceDteMode",
                new string[] { dcedteMode.ToString() });
        }

        public static void SetAsyncSpeedOffset(string asyncSpeedOffset)
        {
            Try(result => SetAsyncSpeedOffset(Convert.ToInt32(asyncSpeedOffset), ref result));
        }

        /// <summary>
        /// The offset is parsed as a signed int, so text such as "-2" is accepted by
        /// Convert.ToInt32.
        /// </summary>
        internal static void SetAsyncSpeedOffset(int asyncSpeedOffset, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.AsyncSpeedOffset = asyncSpeedOffset;
                }, ref result,
                "SetAsyncSpeedOffset",
                new string[] { asyncSpeedOffset.ToString() });
        }

        public static void SetNumberOfStopBits(string numberOfStopBits)
        {
            Try(result => SetNumberOfStopBits(Convert.ToInt32(numberOfStopBits), ref result));
        }

        internal static void SetNumberOfStopBits(int numberOfStopBits, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.StopBits = numberOfStopBits;
                }, ref result,
                "SetNumberOfStopBits",
                new string[] { numberOfStopBits.ToString() });
        }

        public static void SetNumberOfDataBits(string numberOfDataBits)
        {
            Try(result => SetNumberOfDataBits(Convert.ToInt32(numberOfDataBits), ref result));
        }

        internal static void SetNumberOfDataBits(int numberOfDataBits, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.DataBits = numberOfDataBits;
                }, ref result,
                "SetNumberOfDataBits",
                new string[] { numberOfDataBits.ToString() });
        }

        public static void SetParity(string parity)
        {
            Try(result => SetParity(ToEnum(parity, SerialEthernetDefines.SerialParitySetting.NoParity), ref result));            
        }

        internal static void SetParity(SerialEthernetDefines.SerialParitySetting parity, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.Parity = parity;
                }, ref result,
                "SetParity",
                new string[] { parity.ToString() });
        }

        public static void SetAdvancedMode(string mode)
        {
            Try(result => SetAdvancedMode(ToEnum(mode, SerialEthernet.AdvancedModeProperty.SerialMode.DelimiterLineTerminationCharacter), ref result));
        }

        /// <summary>
        /// The mode is stored on the handler as AdvancedMode. The timer timeout, byte count and
        /// line termination setters that follow store their values under matching
        /// AdvancedMode-prefixed properties.
        /// </summary>
        internal static void SetAdvancedMode(SerialEthernet.AdvancedModeProperty.SerialMode mode, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.AdvancedMode = mode;
                }, ref result,
                "SetAdvancedMode",
                new string[] { mode.ToString() });
        }

        public static void SetTimerTimeout(string value)
        {
            Try(result => SetTimerTimeout(Convert.ToInt32(value), ref result));
        }

        internal static void SetTimerTimeout(int value, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.AdvancedModeTimerTimeout = value;
                }, ref result,
                "SetTimerTimeout",
                new string[] { value.ToString() });
        }

        public static void SetNumberOfBytes(string value)
        {
            Try(result => SetNumberOfBytes(Convert.ToInt32(value), ref result));
        }

        internal static void SetNumberOfBytes(int value, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.AdvancedModeNumberOfBytes = value;
                }, ref result,
                "SetNumberOfBytes",
                new string[] { value.ToString() });
        }

        public static void SetLineTerminationCharacter(string value)
        {
            // The termination character is given as decimal integer text and stored as an int, not
            // as a one-character string.
            Try(result => SetLineTerminationCharacter(Convert.ToInt32(value), ref result));
        }

        internal static void SetLineTerminationCharacter(int value, ref MethodResult result)
        {
            SetProperty<SerialEthernetWizardDataHandler>(handler =>
                {
                    handler.AdvancedModeLineTerminationCharacter = value;
                }, ref result,
                "SetLineTerminationCharacter",
                new string[] { value.ToString() });
        }

        /// <summary>
        /// Only "MASTER" in any letter case selects true. "SLAVE", any other text and typos all
        /// select false, and a null mode throws on ToUpper before SetProperty runs.
        /// </summary>
        public static void SetSerialEthernetPortMode(string portAddress, string mode) // value is either MASTER or SLAVE
        {
            if (mode.ToUpper() == "MASTER")
            {
                SetProperty<SerialEthernetWizardDataHandler>(handler =>
                    {
                        // GetAddress runs inside the lambda, so an address that cannot be resolved
                        // fails while SetProperty runs the callback. Only portAddress is reported,
                        // not the mode.
                        handler.SetSelectedMode(GetAddress(portAddress), true);
                    }, "SetSerialEthernetPortMode",
                     new string[] { portAddress });
            }
            else
            {
                SetProperty<SerialEthernetWizardDataHandler>(handler =>
                    {
                        handler.SetSelectedMode(GetAddress(portAddress), false);
                    }, "SetSerialEthernetPortMode",
                    new string[] { portAddress });
            }
        }

        public static void SetUsedTimeslots(string addr, string ts)
        {
            // The list is split on commas, and each piece is passed to GetIntRange. The returned
            // sequences are joined in order, so "1,5" becomes the values from GetIntRange("1")
            // followed by those from GetIntRange("5").
            Try(result => SetUsedTimeslotsWithValues(GetPortAddress(addr), ts.Split(',').SelectMany(GetIntRange).ToList(), ref result));
        }

        /// <summary>
        /// Selects every listed timeslot on the port through SelectTimeslot, one call per value in
        /// order. A repeated value is selected again.
        /// </summary>
        public static void SetUsedTimeslotsWithValues(Address address, IEnumerable<int> timeslots, ref MethodResult result)
        {
            SetProperty<TdmWizardDataHandler>(handler =>
                {
                    // ToList takes a snapshot of the sequence before ForEach. The sequence is read
                    // a second time by ToCommaSeparatedString for the report.
                    timeslots.ToList().ForEach(timeslot => handler.SelectTimeslot(address, timeslot));
                }, "SetUsedTimeslots",
                new string[] { address.ToString(), timeslots.ToCommaSeparatedString() });
        }

        #endregion // Multidrop
    }
}
