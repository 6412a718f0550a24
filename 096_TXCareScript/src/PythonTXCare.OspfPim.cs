/*
 * Exposes OSPF and PIM configuration as static entry points that take plain string arguments, for
 * use by a Python scripting layer. Each public method parses its strings into an Address, bool,
 * int or enum and passes them to an internal overload. Any exception from parsing or from the call
 * chain is caught and sent to Context.ReportError, and the internal MethodResult is dropped. Each
 * internal overload first calls Context.StartScript and does work only when that succeeds and the
 * context is authenticated. OSPF settings go to the shared OSPFDataHandler, while PIM operations
 * drive wizard steps through Context.WizardData and Context.Cookie.
 */
using System;

using BELROBEX.Common;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.ElementManager;
using System.ServiceModel;
using BELROBEX.NetworkConfigurator.Wizard;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region ABR wizard

        /// <summary>
        /// Turns the ASBR flag of the OSPF virtual router at vrfAddress on or off. The write is
        /// applied only when AllowedToSetVrfAsbrProperty approves the handler; otherwise result
        /// gets an illegalProtocolPropertyValue error labelled "ASBR Router" and nothing is
        /// written.
        /// </summary>
        internal static void SetVirtualRouterASBRRouter(Address vrfAddress, bool value, out MethodResult result)
        {
            // StartScript produces the result object, so every later step reads or adds to the
            // result it returns.
            Context.StartScript(out result);
            // If the script cannot start or the session is not authenticated, the method returns
            // with no handler call and no Report, and the caller sees only the StartScript result.
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                // The same ASBR gate also guards the four redistribute setters and the
                // external-summary add and remove below. The ABR flag, ABR type and inter-area
                // summaries use the ABR gate instead.
                if (AllowedToSetVrfAsbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.SetVirtualRouterASBRRouter(vrfAddress, value);
                }
                else
                {
                    // The write is skipped rather than forced, and the error is added to the same
                    // result that Report logs next.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "ASBR Router"));
                }
                // Report runs on both branches, so a rejected write is logged with its arguments
                // and the added error code.
                Report("SetVirtualRouterASBRRouter", new[] { vrfAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Script-facing wrapper. For example, bool.Parse accepts "true" or "False" in any letter
        /// case, but "1" or "yes" throws FormatException. The catch then reports that message and
        /// the internal overload is never reached.
        /// </summary>
        public static void SetVirtualRouterASBRRouter(string address, string value)
        {
            try
            {
                // The out result is discarded here, so errors added by the gate reach the caller
                // only through Report.
                PythonTXCare.SetVirtualRouterASBRRouter(GetAddress(address), bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                // Only the exception message is forwarded. The stack trace and exception type are
                // not passed on.
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as the ASBR setter, but it is gated by AllowedToSetVrfAbrProperty and labelled
        /// "ABR Router" when refused.
        /// </summary>
        internal static void SetVirtualRouterABRRouter(Address vrfAddress, bool value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                // The ABR gate decides whether this VRF-level ABR property may be changed on the
                // current handler.
                if (AllowedToSetVrfAbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.SetVirtualRouterABRRouter(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "ABR Router"));
                }
                Report("SetVirtualRouterABRRouter", new[] { vrfAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Parses the address and the boolean text, then delegates. A parse failure is reported
        /// through Context.ReportError and nothing is written.
        /// </summary>
        public static void SetVirtualRouterABRRouter(string address, string value)
        {
            try
            {
                PythonTXCare.SetVirtualRouterABRRouter(GetAddress(address), bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Enables or disables redistribution of connected routes into OSPF for the VRF. It is
        /// gated by the ASBR check, not the ABR one.
        /// </summary>
        internal static void SetVirtualRouterRedistributeConnected(Address vrfAddress, bool value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                // Redistribution is tied to the ASBR permission. If that check refuses, the error
                // label is "RedistributeConnected" and the setter is not called.
                if (AllowedToSetVrfAsbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.SetVirtualRouterRedistributeConnected(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "RedistributeConnected"));
                }
                Report("SetVirtualRouterRedistributeConnected", new[] { vrfAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// String wrapper. For example, ("&lt;vrf&gt;", "true") becomes GetAddress(...) and true,
        /// which are then passed to the internal overload.
        /// </summary>
        public static void SetVirtualRouterRedistributeConnected(string address, string value)
        {
            try
            {
                PythonTXCare.SetVirtualRouterRedistributeConnected(GetAddress(address), bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Same pattern for static routes. It is ASBR-gated and labelled "Redistribute Static" when
        /// refused.
        /// </summary>
        internal static void SetVirtualRouterRedistributeStatic(Address vrfAddress, bool value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                if (AllowedToSetVrfAsbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.SetVirtualRouterRedistributeStatic(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Redistribute Static"));
                }
                Report("SetVirtualRouterRedistributeStatic", new[] { vrfAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Wrapper that parses the address and the flag. Exceptions are reported, not rethrown.
        /// </summary>
        public static void SetVirtualRouterRedistributeStatic(string address, string value)
        {
            try
            {
                PythonTXCare.SetVirtualRouterRedistributeStatic(GetAddress(address), bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Same pattern for RIP routes. It is ASBR-gated and labelled "Redistribute RIP" when
        /// refused.
        /// </summary>
        internal static void SetVirtualRouterRedistributeRIP(Address vrfAddress, bool value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                if (AllowedToSetVrfAsbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.SetVirtualRouterRedistributeRIP(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Redistribute RIP"));
                }
                Report("SetVirtualRouterRedistributeRIP", new[] { vrfAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Wrapper for the RIP redistribution flag. Parse errors are reported through
        /// Context.ReportError.
        /// </summary>
        public static void SetVirtualRouterRedistributeRIP(string address, string value)
        {
            try
            {
                PythonTXCare.SetVirtualRouterRedistributeRIP(GetAddress(address), bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Same pattern for BGP routes. It is ASBR-gated and labelled "Redistribute BGP" when
        /// refused.
        /// </summary>
        internal static void SetVirtualRouterRedistributeBGP(Address vrfAddress, bool value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                if (AllowedToSetVrfAsbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.SetVirtualRouterRedistributeBGP(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Redistribute BGP"));
                }
                Report("SetVirtualRouterRedistributeBGP", new[] { vrfAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Wrapper for the BGP redistribution flag, with the same parse-and-report handling.
        /// </summary>
        public static void SetVirtualRouterRedistributeBGP(string address, string value)
        {
            try
            {
                PythonTXCare.SetVirtualRouterRedistributeBGP(GetAddress(address), bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the ABR type enum on the VRF. It is gated by the ABR check and labelled "ABR Type"
        /// when refused.
        /// </summary>
        internal static void SetVirtualRouterABRType(Address vrfAddress, ABRType value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                // The ABR type shares the ABR gate with the ABR flag and the inter-area summary
                // ranges.
                if (AllowedToSetVrfAbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.SetVirtualRouterABRType(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "ABR Type"));
                }
                // value.ToString() on the enum logs its member name.
                Report("SetVirtualRouterABRType", new[] { vrfAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// The enum text must match an ABRType member name. Enum.Parse is called without
        /// ignoreCase, so the letter case must match too.
        /// </summary>
        public static void SetVirtualRouterABRType(string address, string value)
        {
            try
            {
                ABRType type = (ABRType)Enum.Parse(typeof(ABRType), value);
                // Enum.Parse throws on an unrecognised text, and the catch reports it through
                // Context.ReportError, so nothing is applied.
                PythonTXCare.SetVirtualRouterABRType(GetAddress(address), type, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets RFC1583Compatible directly on the OSPF handler. Unlike the VRF setters, it takes no
        /// address and goes through neither gate, so any authenticated script can change it.
        /// </summary>
        internal static void SetRFC1583Compatible(bool value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // This assigns a property rather than calling a per-VRF setter, so the flag
                // applies to the handler as a whole.
                GetDataHandlerOfType<OSPFDataHandler>().RFC1583Compatible = value;

                Report("SetRFC1583Compatible", new[] { value.ToString() }, result);
            }
        }

        /// <summary>
        /// Wrapper that only parses the boolean. Text such as "yes" throws and is reported.
        /// </summary>
        public static void SetRFC1583Compatible(string value)
        {
            try
            {
                PythonTXCare.SetRFC1583Compatible(bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Adds an inter-area summary range string for the VRF. It is ABR-gated and labelled
        /// "Range" when refused. The string is passed on without parsing or validation.
        /// </summary>
        internal static void AddVirtualRouterSummInterAreaRoutes(Address vrfAddress, string value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                // Inter-area summarising is allowed only when the ABR gate approves. External
                // summaries below use the ASBR gate instead.
                if (AllowedToSetVrfAbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.AddVirtualRouterSummInterAreaRoutes(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Range"));
                }
                // The raw range string is logged as given, next to the VRF address.
                Report("AddVirtualRouterSummInterAreaRoutes", new[] { vrfAddress.ToString(), value }, result);
            }
        }

        /// <summary>
        /// No parsing besides the address. The range text goes through unchanged.
        /// </summary>
        public static void AddVirtualRouterSummInterAreaRoutes(string address, string value)
        {
            try
            {
                PythonTXCare.AddVirtualRouterSummInterAreaRoutes(GetAddress(address), value, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Removes an inter-area summary range. Unlike Add, the handler call returns its own
        /// MethodResult.
        /// </summary>
        internal static void RemoveVirtualRouterSummInterAreaRoutes(Address vrfAddress, string value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                if (AllowedToSetVrfAbrProperty(ospfDataHandler))
                {
                    // The handler writes its out result into this method's result, so the
                    // StartScript result is replaced. Report then logs the handler's own outcome.
                    ospfDataHandler.RemoveVirtualRouterSummInterAreaRoutes(vrfAddress, value, out result);
                }
                else
                {
                    // When the ABR gate refuses, the StartScript result is kept and gets the
                    // "Range" error.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Range"));
                }
                Report("RemoveVirtualRouterSummInterAreaRoutes", new[] { vrfAddress.ToString(), value }, result);
            }
        }

        /// <summary>
        /// Wrapper for the removal. Its result, whether from the handler or from the gate, is not
        /// returned to the script.
        /// </summary>
        public static void RemoveVirtualRouterSummInterAreaRoutes(string address, string value)
        {
            try
            {
                PythonTXCare.RemoveVirtualRouterSummInterAreaRoutes(GetAddress(address), value, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Adds an external-route summary address for the VRF. It is ASBR-gated and labelled
        /// "Summary Address" when refused.
        /// </summary>
        internal static void AddVirtualRouterSummExtRoutes(Address vrfAddress, string value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                // External summaries follow the ASBR permission, the same as redistribution.
                if (AllowedToSetVrfAsbrProperty(ospfDataHandler))
                {
                    ospfDataHandler.AddVirtualRouterSummExtRoutes(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Summary Address"));
                }
                Report("AddVirtualRouterSummExtRoutes", new[] { vrfAddress.ToString(), value }, result);
            }
        }

        /// <summary>
        /// Passes the summary text through unchanged after resolving the address.
        /// </summary>
        public static void AddVirtualRouterSummExtRoutes(string address, string value)
        {
            try
            {
                PythonTXCare.AddVirtualRouterSummExtRoutes(GetAddress(address), value, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Removes an external summary. Like the inter-area removal, the handler supplies the
        /// result on the permitted path.
        /// </summary>
        internal static void RemoveVirtualRouterSummExtRoutes(Address vrfAddress, string value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                if (AllowedToSetVrfAsbrProperty(ospfDataHandler))
                {
                    // The out argument overwrites result, so Report reflects the outcome of the
                    // removal.
                    ospfDataHandler.RemoveVirtualRouterSummExtRoutes(vrfAddress, value, out result);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Summary Address"));
                }
                Report("RemoveVirtualRouterSummExtRoutes", new[] { vrfAddress.ToString(), value }, result);
            }
        }

        /// <summary>
        /// Wrapper for the external-summary removal. Exceptions are reported, not rethrown.
        /// </summary>
        public static void RemoveVirtualRouterSummExtRoutes(string address, string value)
        {
            try
            {
                PythonTXCare.RemoveVirtualRouterSummExtRoutes(GetAddress(address), value, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        #endregion

        #region Interface wizard

        /// <summary>
        /// Sets the OSPF retransmit interval on one interface inside a VRF. Interface settings use
        /// no permission gate: once authenticated, the value goes straight to the handler.
        /// </summary>
        internal static void SetInterfaceRetransmitInterval(Address vrfAddress, Address interfaceAddress, int value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The int is passed on with no range check here. Any range limits are left to the
                // handler.
                GetDataHandlerOfType<OSPFDataHandler>().SetInterfaceRetransmitInterval(vrfAddress, interfaceAddress, value);

                Report("SetInterfaceRetransmitInterval", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Resolves both addresses and int.Parse's the value. For example, "5" gives 5, while "5s"
        /// or "" throws and the exception is reported.
        /// </summary>
        public static void SetInterfaceRetransmitInterval(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                // The VRF and interface are resolved in argument order. A failure in either one
                // stops the call before anything is written.
                PythonTXCare.SetInterfaceRetransmitInterval(GetAddress(vrfAddress), GetAddress(interfaceAddress), int.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the interface transmit delay, using the same unguarded flow as the retransmit
        /// interval.
        /// </summary>
        internal static void SetInterfaceTransmitDelay(Address vrfAddress, Address interfaceAddress, int value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
               GetDataHandlerOfType<OSPFDataHandler>().SetInterfaceTransmitDelay(vrfAddress, interfaceAddress, value);

                Report("SetInterfaceTransmitDelay", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Same parsing as the other interface timers: two addresses and one integer.
        /// </summary>
        public static void SetInterfaceTransmitDelay(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                PythonTXCare.SetInterfaceTransmitDelay(GetAddress(vrfAddress), GetAddress(interfaceAddress), int.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the interface hello interval. This method does not relate it to the dead interval;
        /// each timer is set on its own.
        /// </summary>
        internal static void SetInterfaceHelloInterval(Address vrfAddress, Address interfaceAddress, int value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().SetInterfaceHelloInterval(vrfAddress, interfaceAddress, value);

                Report("SetInterfaceHelloInterval", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Integer wrapper for the hello interval.
        /// </summary>
        public static void SetInterfaceHelloInterval(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                PythonTXCare.SetInterfaceHelloInterval(GetAddress(vrfAddress), GetAddress(interfaceAddress), int.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the interface dead interval. It does no check against the hello interval.
        /// </summary>
        internal static void SetInterfaceDeadInterval(Address vrfAddress, Address interfaceAddress, int value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().SetInterfaceDeadInterval(vrfAddress, interfaceAddress, value);

                Report("SetInterfaceDeadInterval", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Integer wrapper for the dead interval. Values outside the Int32 range throw
        /// OverflowException, which is reported.
        /// </summary>
        public static void SetInterfaceDeadInterval(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                PythonTXCare.SetInterfaceDeadInterval(GetAddress(vrfAddress), GetAddress(interfaceAddress), int.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the OSPF cost of the interface, using the same unguarded flow.
        /// </summary>
        internal static void SetInterfaceCost(Address vrfAddress, Address interfaceAddress, int value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().SetInterfaceCost(vrfAddress, interfaceAddress, value);

                Report("SetInterfaceCost", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Integer wrapper for the interface cost.
        /// </summary>
        public static void SetInterfaceCost(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                PythonTXCare.SetInterfaceCost(GetAddress(vrfAddress), GetAddress(interfaceAddress), int.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Turns interface authentication on or off. When it is turned off, both key setters are
        /// also called, with empty strings.
        /// </summary>
        internal static void SetInterfaceAuthentication(Address vrfAddress, Address interfaceAddress, bool value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var ospfDataHandler = GetDataHandlerOfType<OSPFDataHandler>();
                // Authentication is set first, before the key setters are called.
                ospfDataHandler.SetInterfaceAuthentication(vrfAddress, interfaceAddress, value);

                // Only false triggers the key calls. Turning authentication on leaves the existing
                // keys as they are.
                if (!value)
                {
                    // The plain authentication key and the message-digest key are both given an
                    // empty value in the disable path.
                    ospfDataHandler.SetInterfaceAuthenticationKey(vrfAddress, interfaceAddress, "");
                    ospfDataHandler.SetInterfaceMessageDigestKey(vrfAddress, interfaceAddress, "");
                }

                // After the key handling, the same authentication value is applied again.
                ospfDataHandler.SetInterfaceAuthentication(vrfAddress, interfaceAddress, value);
                ospfDataHandler.SetInterfaceAuthentication(vrfAddress, interfaceAddress, value);

                // Only the on/off flag is logged here, not the keys set in the disable path.
                Report("SetInterfaceAuthentication", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Boolean wrapper for interface authentication.
        /// </summary>
        public static void SetInterfaceAuthentication(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                PythonTXCare.SetInterfaceAuthentication(GetAddress(vrfAddress), GetAddress(interfaceAddress), bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the plain authentication key of the interface. The text is passed on unchanged.
        /// </summary>
        internal static void SetInterfaceAuthenticationKey(Address vrfAddress, Address interfaceAddress, string value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().SetInterfaceAuthenticationKey(vrfAddress, interfaceAddress, value);

                // The key text is included in the Report arguments exactly as given.
                Report("SetInterfaceAuthenticationKey", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value }, result);
            }
        }

        /// <summary>
        /// No parsing of the key. Only the two addresses are resolved.
        /// </summary>
        public static void SetInterfaceAuthenticationKey(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                PythonTXCare.SetInterfaceAuthenticationKey(GetAddress(vrfAddress), GetAddress(interfaceAddress), value, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the message-digest key of the interface. The value is passed on unchanged.
        /// </summary>
        internal static void SetInterfaceMessageDigestKey(Address vrfAddress, Address interfaceAddress, string value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().SetInterfaceMessageDigestKey(vrfAddress, interfaceAddress, value);

                // As with the plain key, the digest key text is part of the reported arguments.
                Report("SetInterfaceMessageDigestKey", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value }, result);
            }
        }

        /// <summary>
        /// Wrapper that resolves the addresses and passes the digest key through.
        /// </summary>
        public static void SetInterfaceMessageDigestKey(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                PythonTXCare.SetInterfaceMessageDigestKey(GetAddress(vrfAddress), GetAddress(interfaceAddress), value, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Marks the interface as passive or not. The flag goes to the handler without a gate.
        /// </summary>
        internal static void SetInterfacePassive(Address vrfAddress, Address interfaceAddress, bool value
            , out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().SetInterfacePassive(vrfAddress, interfaceAddress, value);

                Report("SetInterfacePassive", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Boolean wrapper for the passive flag.
        /// </summary>
        public static void SetInterfacePassive(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                PythonTXCare.SetInterfacePassive(GetAddress(vrfAddress), GetAddress(interfaceAddress), bool.Parse(value), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the OSPF network type of the interface. The handler method it calls is named
        /// SetInterfaceType.
        /// </summary>
        internal static void SetOspfInterfaceType(Address vrfAddress, Address interfaceAddress, OSPFInterfaceType value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().SetInterfaceType(vrfAddress, interfaceAddress, value);

                Report("SetOspfInterfaceType", new[] { vrfAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
        }

        /// <summary>
        /// Parses the type from its member name. Text that names no OSPFInterfaceType member throws
        /// and is reported.
        /// </summary>
        public static void SetOspfInterfaceType(string vrfAddress, string interfaceAddress, string value)
        {
            try
            {
                // Enum.Parse throws on an unrecognised text here too, so the catch reports it
                // instead of applying a value.
                OSPFInterfaceType type = (OSPFInterfaceType)Enum.Parse(typeof(OSPFInterfaceType), value);
                PythonTXCare.SetOspfInterfaceType(GetAddress(vrfAddress), GetAddress(interfaceAddress), type, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Adds an OSPF VRF with the given router ID. The routerID string is passed on without
        /// parsing.
        /// </summary>
        internal static void AddOSPFVRF(Address vrfAddress, string routerID, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().AddVRF(vrfAddress, routerID);

                // The report name is "AddVRF", not the method's own name, so log entries show that
                // label.
                Report("AddVRF", new[] { vrfAddress.ToString(), routerID }, result);
            }
        }

        /// <summary>
        /// Only the address is resolved. The router ID text goes through unchanged.
        /// </summary>
        public static void AddOSPFVRF(string address, string routerId)
        {
            try
            {
                PythonTXCare.AddOSPFVRF(GetAddress(address), routerId, out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Adds an interface to an OSPF VRF. It is reported under the name "AddInterface".
        /// </summary>
        internal static void AddOSPFInterface(Address vrfAddress, Address itfAddress, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<OSPFDataHandler>().AddInterface(vrfAddress, itfAddress);

                Report("AddInterface", new[] { vrfAddress.ToString(), itfAddress.ToString() }, result);
            }
        }

        /// <summary>
        /// Resolves both addresses, then delegates.
        /// </summary>
        public static void AddOSPFInterface(string vrfAddress, string itfAddress)
        {
            try
            {
                PythonTXCare.AddOSPFInterface(GetAddress(vrfAddress), GetAddress(itfAddress), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        #region PIM wizard
        /// <summary>
        /// Creates a PIMDataHandler bound to the PIM wizard type and returns it through the
        /// IPIMDataHandler interface.
        /// </summary>
        private static IPIMDataHandler GetPIMDataHandler()
        {
            return CreateDataHandlerOfType<PIMDataHandler>(PIMWizard.WizardType);
        }

        /// <summary>
        /// Public helper that loads an existing PIM protocol through the wizard. It skips
        /// StartScript, the authentication check and Report, and passes the step's outcome back
        /// through the ref result.
        /// </summary>
        public static IPIMDataHandler RetrievePIM(Address address, ref MethodResult result)
        {
            var dh = GetPIMDataHandler();

            // The step and target address are set on the handler before the wizard step is taken,
            // so the request carries RetrievePIM for this address.
            dh.WizardStep = PIMWizardStep.RetrievePIM;
            dh.CreatedProtocol = address;

            //StartWizard
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            // The caller gets the handler that was prepared for the retrieve step, and
            // Context.WizardData holds what the step returned.
            return dh;
        }

        /// <summary>
        /// Starts a PIM creation through the given configurator. It takes the InitializePIM step,
        /// then fills in the name and component number and stages the CreatePIM step in
        /// Context.WizardData without taking it.
        /// </summary>
        internal static void CreatePIM(IWCFNetworkConfigurator nc, string name, int componentNumber, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                //StartWizard
                PIMDataHandler dh = CreateDataHandlerOfType<PIMDataHandler>(PIMWizard.WizardType);

                // InitializePIM and AllowPorts are set before the call, so the first wizard step
                // runs with ports allowed.
                dh.WizardStep = PIMWizardStep.InitializePIM;
                dh.AllowPorts = true;
                // The step's out value replaces result, so Report logs the outcome of the
                // initialize step.
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                // Name and component number are set only after the initialize step returns.
                dh.Name = name;
                dh.ComponentNumber = componentNumber;
                // CreatePIM is only recorded on the handler here. No TakeWizardStep follows in
                // this method.
                dh.WizardStep = PIMWizardStep.CreatePIM;
                // Copies the handler's wizard data into the context, so the next step taken from
                // the context starts from the staged CreatePIM state.
                Context.WizardData = ((WizardDataHandler)dh).WizardData;

                // The component number is logged as text, for example 3 becomes "3".
                Report("CreatePIM", new[] { name, componentNumber.ToString() }, result);
            }
        }

        /// <summary>
        /// Same sequence as the overload above, except the step goes through
        /// Context.WcfNetworkConfiguratorClient instead of a passed-in configurator.
        /// </summary>
        internal static void CreatePIM(string name, int componentNumber, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                //StartWizard
                PIMDataHandler dh = CreateDataHandlerOfType<PIMDataHandler>(PIMWizard.WizardType);

                dh.WizardStep = PIMWizardStep.InitializePIM;
                dh.AllowPorts = true;
                // The only difference from the other overload is which client runs the
                // InitializePIM step.
                Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                dh.Name = name;
                dh.ComponentNumber = componentNumber;
                dh.WizardStep = PIMWizardStep.CreatePIM;
                Context.WizardData = ((WizardDataHandler)dh).WizardData;

                Report("CreatePIM", new[] { name, componentNumber.ToString() }, result);
            }
        }

        /// <summary>
        /// Script entry for creating PIM. It checks the number with int.TryParse instead of letting
        /// a parse exception reach the catch.
        /// </summary>
        public static void CreatePIM(string name, string componentNumber)
        {
            try
            {
                // For example, "7" gives number 7, while "seven" or "" fails and goes to the else
                // branch.
                if (int.TryParse(componentNumber, out int number))
                {
                    // This overload uses the NetworkConfigurator property as the client for the
                    // initialize step.
                    PythonTXCare.CreatePIM(NetworkConfigurator, name, number, out MethodResult result);
                }
                else
                {
                    // With "seven", the reported text is "CreatePim: seven is not an integer." and
                    // no wizard step is taken.
                    Context.ReportError("CreatePim: " + componentNumber + " is not an integer.");
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Puts an existing PIM protocol into modify mode. It takes the RetrievePIM step for the
        /// address, sets ModifyMode, and stages CreatePIM in Context.WizardData.
        /// </summary>
        internal static void ModifyPIM(Address address, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                //StartWizard
                PIMDataHandler dh = CreateDataHandlerOfType<PIMDataHandler>(PIMWizard.WizardType);

                // AllowPorts is set before the retrieve step, the same as in creation.
                dh.AllowPorts = true;
                // The step type and target address must both be set before TakeWizardStep, because
                // the request is built from the handler's state.
                dh.WizardStep = PIMWizardStep.RetrievePIM;
                dh.CreatedProtocol = address;
                Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                // ModifyMode is set only after the retrieve step returns, so the retrieve request
                // itself is not marked as a modification.
                dh.ModifyMode = true;

                // As in CreatePIM, the CreatePIM step is staged in the context rather than taken
                // here.
                dh.WizardStep = PIMWizardStep.CreatePIM;
                Context.WizardData = ((WizardDataHandler)dh).WizardData;

                // Report logs the result of the retrieve step.
                Report("ModifyPIM", new[] { address.ToString() }, result);
            }
        }

        /// <summary>
        /// Wrapper that only resolves the address.
        /// </summary>
        public static void ModifyPIM(string address)
        {
            try
            {
                PythonTXCare.ModifyPIM(GetAddress(address), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the protocol at address through the given configurator. The result of
        /// DeleteProtocol replaces the StartScript result.
        /// </summary>
        internal static void DeletePIM(IWCFNetworkConfigurator nc, Address address, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The out argument overwrites result, so Report carries the deletion outcome.
                nc.DeleteProtocol(address, Context.Cookie, out result);

                Report("DeletePIM", new[] { address.ToString() }, result);
            }
        }

        /// <summary>
        /// Script entry for deletion. It uses the NetworkConfigurator property as the client.
        /// </summary>
        public static void DeletePIM(string address)
        {
            try
            {
                // The deletion result is not returned to the script. Errors reach the user only
                // through Report, or through ReportError if an exception is thrown.
                PythonTXCare.DeletePIM(NetworkConfigurator, GetAddress(address), out MethodResult result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        #endregion
    }
}
